/*
 * Records payments, consolidated payments and payment reversals (despagos) in MySQL through the
 * inherited RepositorioMaestro helpers. Each public method first fills the shared parameters field
 * and then calls ExecuteReaderParameters or ExecuteNonQuery with only the SQL text and a
 * connection. So parameters must be rebuilt, or cleared, before every statement, and calls on one
 * instance must not overlap. The constructor builds the SQL text once. On the Matriz connection,
 * some writes are repeated on the Sucursal connection: Envio and Flete payments, payments flagged
 * contieneFrente, and consolidations that include a frente element. Reads return null rather than
 * an empty table when nothing matches.
 */
using Common.Entities;
using Common.Objetos;
using Common.ValueObjects;
using DataAccess.Contracts;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;


namespace DataAccess.Repositories
{
    public class RepositorioPago:RepositorioMaestro,IRepositorioPago
    {
        /// <summary>
        /// Holds SQL text fixed at construction with the Tablas names filled in. Values are always
        /// passed as @-parameters and never formatted into these strings.
        /// </summary>
        private StringBuilder insert;
        private StringBuilder selectPagos;
        private StringBuilder selectSecuenciaIdentificador;
        private StringBuilder selectIdConsolidado;
        private StringBuilder selectPagosConsolidado;
        private StringBuilder deleteForDespago;
        private StringBuilder updateForDespago;
        private StringBuilder selectPagoExistente;
        private StringBuilder selectDespago;
        private StringBuilder insertDespago;

        public RepositorioPago()
        {
            insert = new StringBuilder(string.Format(
                "insert into {0} (" +
                "elemento," +
                "idElemento," +
                "idFormaPago," +
                "monto," +
                "fecha," +
                "fechaElemento," +
                "maquina," +
                "estatus," +
                "comision," +
                "cambio," +
                "referencia," +
                "usuarioReportar," +
                "usuario," +
                "consecutivoElemento," +
                "idSucursalElemento,"+
                "numeroViaje) "+
                "values " +
                "(" +
                "@elemento," +
                "@idElemento," +
                "@idFormaPago," +
                "@monto," +
                "@fecha," +
                "@fechaElemento," +
                "@maquina," +
                "@estatus," +
                "@comision," +
                "@cambio," +
                "@referencia," +
                "@usuarioReportar," +
                "@usuario," +
                "@consecutivoElemento," +
                "@idSucursalElemento,"+
                "@numeroViaje)",
                Tablas.PAGO));

            // Joins each payment to its payment method so callers get the method's descripcion
            // beside the stored amounts. It filters only by idElemento, so payments of different
            // elemento kinds that share an id all come back.
            selectPagos = new StringBuilder(string.Format(
                "select " +
                "A.idFormaPago,B.descripcion,A.monto,A.referencia,A.comision,A.elemento,A.idElemento,A.cambio,A.estatus,A.idSucursalElemento,A.usuario,A.fecha,A.usuarioReportar,A.numeroViaje " +
                "from {0} A inner join {1} B on (A.idFormaPago=B.idFormaPago) " +
                "where idElemento=@idElemento",
                Tablas.PAGO, Tablas.FORMA_PAGO));

            // Builds the consolidation id in the database: CODIGO_MODELO followed by the first 16
            // characters of the server clock as yyyyMMddHHmmss plus microseconds. That keeps whole
            // seconds and the first two fractional digits, which is hundredths of a second. The
            // result is parsed as a long, so the code plus 16 digits must be all digits and fit in
            // 19 digits.
            selectSecuenciaIdentificador = new StringBuilder(
                "select CONCAT(@CODIGO_MODELO,left(date_format(NOW(3),'%Y%m%d%H%i%s%f'),16)) as idPagoConsolidado");

            selectIdConsolidado = new StringBuilder(string.Format(
                "select idPagoConsolidado from {0} where idElemento=@idElemento",
                Tablas.PAGO_CONSOLIDADO));

            selectPagosConsolidado = new StringBuilder(string.Format(
                "select " +
                "idPagoConsolidado,elemento,idElemento,monto,fecha,fechaElemento,estatus,consecutivoElemento,tipoElemento,totalConsolidado,idSucursalElemento,idSucursalElemento " +
                "from {0} where idPagoConsolidado=@idPagoConsolidado",
                Tablas.PAGO_CONSOLIDADO));

            deleteForDespago = new StringBuilder(string.Format(
                "delete from {0} where idElemento=@idElemento and elemento=@elemento and consecutivoElemento=@consecutivoElemento",
                Tablas.PAGO));

            // A row in either the individual payment table or the consolidated table with
            // estatus=0 counts as paid. The UNION also removes duplicate key rows.
            selectPagoExistente = new StringBuilder(string.Format(
                "select idElemento,elemento,consecutivoElemento from {0} " +
                "where idElemento=@idElemento and elemento=@elemento and consecutivoElemento=@consecutivoElemento and estatus=0 " +
                "union " +
                "select idElemento,elemento,consecutivoElemento from {1} " +
                "where idElemento=@idElemento and elemento=@elemento and consecutivoElemento=@consecutivoElemento and estatus=0",
                Tablas.PAGO, Tablas.PAGO_CONSOLIDADO));

            insertDespago = new StringBuilder(string.Format(
                "insert into {0} (" +
                "consecutivo," +
                "elemento," +
                "idElemento," +
                "monto," +
                "fechaElemento," +
                "maquina," +
                "idSucursal," +
                "consecutivoElemento," +
                "usuarioCreacion," +
                "fechaCreacion," +
                "motivo) " +
                "values " +
                "(" +
                "@consecutivo," +
                "@elemento," +
                "@idElemento," +
                "@monto," +
                "@fechaElemento," +
                "@maquina," +
                "@idSucursal," +
                "@consecutivoElemento," +
                "@usuarioCreacion," +
                "@fechaCreacion," +
                "@motivo)",
                Tablas.DESPAGO));

            selectDespago = new StringBuilder(string.Format("select idDespago,consecutivo,elemento,idElemento,monto,fechaElemento,maquina,idSucursal,consecutivoElemento,usuarioCreacion,fechaCreacion,motivo from {0} where idDespago = @idDespago ", Tablas.DESPAGO));
        }

        /// <summary>
        /// Works in two steps: it finds the consolidation id that holds idElemento, then returns
        /// every row of that consolidation. Only the first matching row's id is used. If nothing
        /// matches, or the stored id is 0, the result is null.
        /// </summary>
        public DataTable buscarPagoConsolidado(long idElemento, TipoConexion tipoConexion)
        {
            parameters = new List<MySqlParameter>();
            parameters.Add(new MySqlParameter("@idElemento", idElemento));
            DataTable dt = ExecuteReaderParameters(selectIdConsolidado.ToString(), tipoConexion);
            if (dt != null&& dt.Rows.Count>0)
            {
                var row = dt.Rows[0];
                var idPagoConsolidado=long.Parse(row["idPagoConsolidado"].ToString());
                if (idPagoConsolidado == 0)
                    return null;
                // The same parameters list is reused. It is cleared so @idElemento does not go
                // along with the second query.
                parameters.Clear();
                parameters.Add(new MySqlParameter("@idPagoConsolidado", idPagoConsolidado));
                dt = ExecuteReaderParameters(selectPagosConsolidado.ToString(), tipoConexion);
                return dt;
            }
            return null;
        }

        /// <summary>
        /// Inserts one payment row and returns the affected row count. When a second insert runs,
        /// its count replaces the first.
        /// </summary>
        public long entityAdd(Pago pago,TipoConexion tipoConexion)
        {
            parameters = new List<MySqlParameter>();
            parameters.Add(new MySqlParameter("@idPago", pago.idPago));
            parameters.Add(new MySqlParameter("@elemento", pago.elemento));
            parameters.Add(new MySqlParameter("@idElemento", pago.idElemento));
            parameters.Add(new MySqlParameter("@idFormaPago", pago.formaPago.idFormaPago));
            parameters.Add(new MySqlParameter("@monto", pago.monto));
            parameters.Add(new MySqlParameter("@fecha", pago.fecha));
            parameters.Add(new MySqlParameter("@fechaElemento", pago.fechaElemento));
            parameters.Add(new MySqlParameter("@maquina", pago.maquina));
            parameters.Add(new MySqlParameter("@estatus", pago.estatus));
            parameters.Add(new MySqlParameter("@comision", pago.comision));
            parameters.Add(new MySqlParameter("@cambio", pago.cambio));
            parameters.Add(new MySqlParameter("@referencia", pago.referencia));
            parameters.Add(new MySqlParameter("@usuarioReportar", pago.usuarioReportar));
            parameters.Add(new MySqlParameter("@usuario", pago.usuario));
            parameters.Add(new MySqlParameter("@consecutivoElemento", pago.consecutivoElemento));
            parameters.Add(new MySqlParameter("@idSucursalElemento", pago.idSucursalElemento));
            parameters.Add(new MySqlParameter("@numeroViaje",pago.numeroViaje));

            var returned = ExecuteNonQuery(insert.ToString(), tipoConexion);
            // Envio and Flete payments written to Matriz are also written to Sucursal with the
            // same parameter values. pagar depends on this when it decides whether it still has to
            // mirror a payment.
            if ((pago.elemento == Elemento.Envio || pago.elemento == Elemento.Flete) && tipoConexion == TipoConexion.Matriz)
            {
                returned = ExecuteNonQuery(insert.ToString(), TipoConexion.Sucursal);
            }

            return returned;
        }

        /// <summary>
        /// Inserts each payment in order through entityAdd. Any exception stops the loop and
        /// returns false. Rows written before the failure are not undone here.
        /// </summary>
        public bool pagar(IEnumerable<Pago> pagos, TipoConexion tipoConexion)
        {
            try
            {
                foreach(var pago in pagos)
                {
                    entityAdd(pago, tipoConexion);
                    // A frente payment is copied to Sucursal only when entityAdd has not already
                    // done so. Otherwise an Envio or Flete frente payment written to Matriz would
                    // land in Sucursal twice.
                    if(pago.contieneFrente && !((pago.elemento == Elemento.Envio || pago.elemento == Elemento.Flete) && tipoConexion == TipoConexion.Matriz))
                    {
                        entityAdd(pago, TipoConexion.Sucursal);
                    }
                }
            }
            catch
            {
                // The exception is swallowed, so callers see only false and not the cause.
                return false;
            }
            return true;

        }

        /// <summary>
        /// Creates one consolidated payment that covers several elements. It first generates the
        /// shared id in the database, then writes all elements in a single multi-row insert. On
        /// Matriz, the same statement is repeated on Sucursal if any element is a frente. The
        /// method returns the generated id, or 0 when no id row came back or the id parsed to 0.
        /// The id is returned once generated, whatever row count the insert reports.
        /// </summary>
        public long pagoConsolidado(List<PagoConsolidado> elementosPagar, TipoConexion tipoConexion)
        {
            long idPagoConsolidado = 0;
            parameters = new List<MySqlParameter>();
            parameters.Add(new MySqlParameter("@CODIGO_MODELO", new PagoConsolidado().CODIGO_MODELO));
            DataTable dt = ExecuteReaderParameters(selectSecuenciaIdentificador.ToString(), tipoConexion);
            if (dt != null && dt.Rows.Count > 0)
            {
                var row = dt.Rows[0];
                // long.Parse throws if the generated value is not numeric or overflows a long.
                idPagoConsolidado = long.Parse(row["idPagoConsolidado"].ToString());
                if (idPagoConsolidado == 0)
                    return idPagoConsolidado;
                StringBuilder sqlInsert = new StringBuilder(string.Format("insert into {0} (idPagoConsolidado,elemento,idElemento,monto,fecha,fechaElemento,estatus,consecutivoElemento,tipoElemento,totalConsolidado,usuarioReportar,usuario,referencia,idSucursalElemento) values ", Tablas.PAGO_CONSOLIDADO));
                List<string> values = new List<string>();
                // The @CODIGO_MODELO parameter stays in the list next to the row parameters and is
                // not named in the insert text.
                parameters.Add(new MySqlParameter("@idPagoConsolidado", idPagoConsolidado));
                int indice = 0;
                foreach (var pc in elementosPagar)
                {
                    // Each element gets its own parameter names suffixed with its position. With
                    // two elements the rows are "(@idPagoConsolidado,@elemento0,…)" and
                    // "(@idPagoConsolidado,@elemento1,…)". Every row shares one
                    // @idPagoConsolidado, and fecha comes from the server's now().
                    values.Add(string.Format("(@idPagoConsolidado,@elemento{0},@idElemento{0},@monto{0},now(),@fechaElemento{0},@estatus{0},@consecutivoElemento{0},@tipoElemento{0},@totalConsolidado{0},@usuarioReportar{0},@usuario{0},@referencia{0},@idSucursalElemento{0})", indice));
                    parameters.Add(new MySqlParameter("@elemento" + indice, (int)pc.elemento));
                    parameters.Add(new MySqlParameter("@idElemento" + indice, pc.idElemento));
                    parameters.Add(new MySqlParameter("@monto" + indice, pc.monto));
                    // fechaElemento is sent as yyyy-MM-dd text, so any time of day is dropped.
                    parameters.Add(new MySqlParameter("@fechaElemento" + indice, pc.fechaElemento.ToString("yyyy-MM-dd")));
                    parameters.Add(new MySqlParameter("@estatus" + indice, (int)pc.estatus));
                    parameters.Add(new MySqlParameter("@consecutivoElemento" + indice, pc.consecutivoElemento));
                    parameters.Add(new MySqlParameter("@tipoElemento" + indice, (int)pc.tipoElemento));
                    parameters.Add(new MySqlParameter("@totalConsolidado" + indice, pc.totalConsolidado));
                    parameters.Add(new MySqlParameter("@usuarioReportar" + indice, pc.usuarioReportar));
                    parameters.Add(new MySqlParameter("@usuario" + indice, pc.usuario));
                    parameters.Add(new MySqlParameter("@referencia" + indice, pc.referencia));
                    parameters.Add(new MySqlParameter("@idSucursalElemento" + indice, pc.idSucursalElemento));
                    indice++;
                }
                sqlInsert.Append(string.Join(",", values));
                sqlInsert.Append(";");
                var returned = ExecuteNonQuery(sqlInsert.ToString(), tipoConexion);
                // The Sucursal copy runs only if the Matriz insert reported rows, and only for
                // Matriz. A Sucursal call never mirrors anywhere.
                if (returned > 0 && tipoConexion==TipoConexion.Matriz)
                {
                    var contieneFrente = elementosPagar.Where(x => x.esFrente).Count() > 0;
                    if (contieneFrente)
                    {
                        returned = ExecuteNonQuery(sqlInsert.ToString(), TipoConexion.Sucursal);
                    }
                }
            }
            return idPagoConsolidado;
        }

        /// <summary>
        /// Returns the payments of idElemento with their method descriptions, or null when there
        /// are none.
        /// </summary>
        public DataTable pagosElemento(long idElemento, TipoConexion tipoConexion)
        {
            parameters = new List<MySqlParameter>();
            parameters.Add(new MySqlParameter("@idElemento", idElemento));
            DataTable dt = ExecuteReaderParameters(selectPagos.ToString(), tipoConexion);
            if (dt != null&&dt.Rows.Count>0)
            {
                return dt;
            }
            return null;
        }

        /// <summary>
        /// Reverses a payment. It deletes the matching payment rows and then resets the paid state
        /// of the source document. updateForDespago is rebuilt on each call, so no text from an
        /// earlier call carries over. The method returns the row count of the last statement it
        /// ran.
        /// </summary>
        public int eliminarPago(long idElemento, Elemento elemento, int consecutivoElemento, TipoConexion tipoConexion)
        {
            updateForDespago = new StringBuilder("");
            parameters = new List<MySqlParameter>();
            parameters.Add(new MySqlParameter("@idElemento", idElemento));
            parameters.Add(new MySqlParameter("@elemento", (int)elemento));
            parameters.Add(new MySqlParameter("@consecutivoElemento", consecutivoElemento));

            // Flete, Pedido and Envio all live in the remision table, matched by idRemision and
            // consecutivo. Ticket uses the ticket table. Any other elemento gets no update text.
            if(elemento==Elemento.Flete|| elemento==Elemento.Pedido || elemento==Elemento.Envio)
            {
                updateForDespago.Append(string.Format("update {0} set estatus=0,pagado=0,sucursalPago=null where idRemision=@idElemento and consecutivo=@consecutivoElemento;", Tablas.REMISION));
                if (elemento == Elemento.Envio)
                {
                    // For Envio, the envio rows with tipo=2 for the remision are also changed:
                    // estatus is set to 10, usuarioPago is cleared, and fechaPago is set to the
                    // default DateTime formatted with a zero time.
                    updateForDespago.Append(string.Format("update {0} set estatus=10,fechaPago='{1}',usuarioPago='' where idRemision=@idElemento and tipo=2;", Tablas.ENVIO, new DateTime().ToString("yyyy-MM-dd 00:00:00")));
                }
            }else if(elemento==Elemento.Ticket)
            {
                updateForDespago.Append(string.Format("update {0} set estatus=0,pagado=0 where idTicket=@idElemento and consecutivo=@consecutivoElemento;", Tablas.TICKET));
            }



            var returned = ExecuteNonQuery(deleteForDespago.ToString(), tipoConexion);
            // Normally the document is reset only if the delete removed something. Flete and Envio
            // are reset even when no payment row was deleted.
            if (returned > 0 || elemento==Elemento.Flete  || elemento==Elemento.Envio)
            {
                returned = ExecuteNonQuery(updateForDespago.ToString(), tipoConexion);
            }
            return returned;
        }

        /// <summary>
        /// Only the existence of a row matters here. The selected columns are not read.
        /// </summary>
        public bool elementoPagado(long idElemento, Elemento elemento, int consecutivoElemento, TipoConexion tipoConexion)
        {
            parameters = new List<MySqlParameter>();
            parameters.Add(new MySqlParameter("@idElemento", idElemento));
            parameters.Add(new MySqlParameter("@elemento", (int)elemento));
            parameters.Add(new MySqlParameter("@consecutivoElemento", consecutivoElemento));
            DataTable dt = ExecuteReaderParameters(selectPagoExistente.ToString(), tipoConexion);
            if (dt != null&&dt.Rows.Count>0)
                return true;
            return false;
        }

        /// <summary>
        /// Records a reversal. It draws the next consecutivo from the database function
        /// obtenerSecuencia for the reversal's branch and then inserts the row. It returns the
        /// consecutivo on success and -1 otherwise. The passed Despago is changed: its consecutivo
        /// is set even when the insert then fails or does not run.
        /// </summary>
        public int despago(Despago despago, TipoConexion tipoConexion)
        {
            parameters = new List<MySqlParameter>();
     
            parameters.Add(new MySqlParameter("@elemento", despago.elemento));
            parameters.Add(new MySqlParameter("@idElemento", despago.idElemento));
            parameters.Add(new MySqlParameter("@monto", despago.monto));
            parameters.Add(new MySqlParameter("@fechaElemento", despago.fechaElemento));
            parameters.Add(new MySqlParameter("@maquina", despago.maquina));
            parameters.Add(new MySqlParameter("@idSucursal", despago.sucursal.idSucursal));
            parameters.Add(new MySqlParameter("@consecutivoElemento", despago.consecutivoElemento));
            parameters.Add(new MySqlParameter("@usuarioCreacion", despago.usuarioCreacion));
            parameters.Add(new MySqlParameter("@fechaCreacion", despago.fechaCreacion));
            parameters.Add(new MySqlParameter("@motivo", despago.motivo));

            // The insert parameters are added before this query, so the sequence query receives
            // @idSucursal from the same list. @consecutivo is appended only after the value is
            // known.
            DataTable dt = ExecuteReaderParameters("select obtenerSecuencia('31', @idSucursal) as consecutivo", tipoConexion);
            if (dt != null && dt.Rows.Count > 0)
            {

                despago.consecutivo = int.Parse(dt.Rows[0]["consecutivo"].ToString());
                parameters.Add(new MySqlParameter("@consecutivo", despago.consecutivo));

                // A consecutivo of 0 or less is treated as no sequence, and nothing is inserted.
                if (despago.consecutivo > 0)
                {
                    var returned = ExecuteNonQuery(insertDespago.ToString(), tipoConexion);
                    if (returned>0)
                    {
                        return despago.consecutivo;
                    }
                }

            }

            return -1;
        }

        /// <summary>
        /// Loads a reversal by id. The branch is filled only with its idSucursal. Returns null when
        /// no row matches, and throws if a numeric or date column cannot be parsed.
        /// </summary>
        public Despago despago(long idDespago, TipoConexion tipoConexion)
        {
            Despago despago = null;


            parameters = new List<MySqlParameter>();

            parameters.Add(new MySqlParameter("@idDespago", idDespago));

            DataTable dt = ExecuteReaderParameters(selectDespago.ToString(), tipoConexion);
            if (dt != null && dt.Rows.Count > 0)
            {
                var row = dt.Rows[0];
                despago = new Despago();
                despago.idDespago = int.Parse(row["idDespago"].ToString());
                despago.consecutivo = int.Parse(row["consecutivo"].ToString());
                despago.elemento = (Elemento)int.Parse(row["elemento"].ToString());
                despago.idElemento = long.Parse(row["idElemento"].ToString());
                despago.monto = double.Parse(row["monto"].ToString());
                despago.fechaElemento = Convert.ToDateTime(row["fechaElemento"].ToString());
                despago.maquina = row["maquina"].ToString();
                despago.sucursal = new Sucursal() { idSucursal = long.Parse(row["idSucursal"].ToString()) };
                despago.consecutivoElemento = int.Parse(row["consecutivoElemento"].ToString());
                despago.usuarioCreacion = row["usuarioCreacion"].ToString();
                despago.fechaCreacion = Convert.ToDateTime(row["fechaCreacion"].ToString());
                despago.motivo = row["motivo"].ToString();
            }

            return despago;
            
        }

        /// <summary>
        /// Payments are listed per element through pagosElemento. The generic list, remove and
        /// update members are not supported.
        /// </summary>
        public IEnumerable<Pago> entityList()
        {
            throw new NotSupportedException();
        }

        public int entityRemove(long id, TipoConexion tipoConexion)
        {
            throw new NotSupportedException();
        }

        public long entityUpdate(Pago entity, TipoConexion tipoConexion)
        {
            throw new NotSupportedException();
        }
    }
}
