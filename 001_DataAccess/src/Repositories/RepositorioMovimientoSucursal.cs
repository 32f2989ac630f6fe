/*
 * Reads and writes branch movement records and keeps remision and traspaso data in step between a
 * local MySQL database and an Internet one, with the target picked per call through TipoConexion.
 * Fixed SQL is built once in the constructor, and the lectura copy statements are rebuilt on each
 * call from a comma-joined id list. Single-row work passes values through the inherited parameters
 * list. Bulk work instead formats whole multi-row insert scripts as text, running string values
 * through escapar. The copy methods read each header, product and flujo set from Local and write
 * it to Internet in that order, and each later stage runs only when the earlier one reported
 * affected rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common.Entities;
using Common.Querys;
using Common.ValueObjects;
using DataAccess.Contracts;
using MySql.Data.MySqlClient;
using System.Data;
using System.Globalization;
using Common.Objetos;
using Common.Utils;
using Common.Cache;
using Entities = Common.Entities;
using ValueObjects = Common.ValueObjects;

namespace DataAccess.Repositories
{
    /// <summary>
    /// Every public method assigns a new list to the inherited parameters field before calling an
    /// Execute helper, because those helpers receive only the SQL text and the connection type. Any
    /// method that runs another query in between replaces that list, so the order of calls inside a
    /// method matters.
    /// </summary>
    public class RepositorioMovimientoSucursal : RepositorioMaestro, IRepositorioMovimientoSucursal
    {
        /// <summary>
        /// These statements are built once in the constructor with the table names from Tablas
        /// filled in. Their values come only from @ placeholders, so the same text is reused on
        /// every call.
        /// </summary>
        private StringBuilder insert;
        private StringBuilder selectObtenerId;
        private StringBuilder delete;
        private StringBuilder update;
        private StringBuilder selectValidarEjecucion;
        private StringBuilder insertRemisionSucursal;
        private StringBuilder selectRemisionSucursal;
        private StringBuilder updateRemisionSucursal;
        /// <summary>
        /// These builders are not set in the constructor. insertarRemisionesLectura and
        /// insertarTraspasoLectura both overwrite them on each call with SQL for the current id
        /// list, so after a call they hold whatever that last call built.
        /// </summary>
        private StringBuilder insertRemisionTraspasoLectura;
        private StringBuilder insertProductoRemisionLectura;
        private StringBuilder deleteRemisionLectura;
        private StringBuilder deleteProductoRemisionTraspasoLectura;
        private StringBuilder selectRemisionTraspasoLectura;
        private StringBuilder selectProductoRemisionTraspasoLectura;
        private StringBuilder insertFlujoRemisionTraspasoLectura;
        private StringBuilder deleteFlujoRemisionTraspasoLectura;
        private StringBuilder selectFlujoRemisionTraspasoLectura;

        /// <summary>
        /// Prepares the reusable SQL text. The lectura statements are left unset until a copy
        /// method builds them.
        /// </summary>
        public RepositorioMovimientoSucursal()
            : base()
        {
            // Builds a new movement id in the database from the model code followed by the first
            // 16 characters of NOW(3) formatted as YYYYMMDDhhmmss plus microseconds. That keeps
            // the date, the time to the second and the first two fraction digits. For model code
            // 7, the result is 7 followed by those 16 digits.
            selectObtenerId = new StringBuilder("select CONCAT(@CODIGO_MODELO,left(date_format(NOW(3),'%Y%m%d%H%i%s%f'),16)) as idMovimientoSucursal");

            // Column order here matches the parameter names that entityAdd adds one for one. A new
            // column needs both a name and a placeholder here, and a parameter there.
            insert = new StringBuilder(string.Format(""
                + "insert into {0} "
                + "(idMovimientoSucursal,idEntidad,descripcion,tipoMovimiento,modoMovimiento,codigoModelo,identificador,idSucursalOrigen,estatus,usuarioCreacion,fechaCreacion,fechaModificacion,usuarioModificacion) values ",
                Tablas.MOVIMIENTO_SUCURSAL)
                + "(@idMovimientoSucursal,@idEntidad,@descripcion,@tipoMovimiento,@modoMovimiento,@codigoModelo,@identificador,@idSucursalOrigen,@estatus,@usuarioCreacion,@fechaCreacion,@fechaModificacion,@usuarioModificacion)");

            // Deletes any earlier movement that has the same entity, type, mode, status and origin
            // branch. Running this before the insert makes the row for that combination a
            // replacement rather than a second copy.
            delete = new StringBuilder(string.Format(""
                + "delete from {0} where idEntidad=@idEntidad and tipoMovimiento=@tipoMovimiento and modoMovimiento=@modoMovimiento and estatus=@estatus and idSucursalOrigen=@idSucursalOrigen",
                Tablas.MOVIMIENTO_SUCURSAL));

            update = new StringBuilder(string.Format(""
                + "update {0} set estatus=@estatus where idMovimientoSucursal=@idMovimientoSucursal",
                Tablas.MOVIMIENTO_SUCURSAL));

            // A row is returned only for a movement whose estatus is 2. validarEjecucionExistente
            // treats any returned row as already executed.
            selectValidarEjecucion = new StringBuilder(string.Format(""
                + "select idMovimientoSucursal as ejecutado from {0} where idMovimientoSucursal=@idMovimientoSucursal and estatus=2",
                Tablas.MOVIMIENTO_SUCURSAL));

            insertRemisionSucursal = new StringBuilder(string.Format(""
                + "insert into {0} "
                + "(idRemision,consecutivo,cliente,direccion,fecha,sucursalOrigen,sucursalDestino,estatus,fechaEstatus) values "
                + "(@idRemision,@consecutivo,@cliente,@direccion,@fecha,@sucursalOrigen,@sucursalDestino,@estatus,@fechaEstatus)",
                Tablas.REMISION_SUCURSAL));

            selectRemisionSucursal = new StringBuilder(string.Format(""
                + "select estatus from {0} where idRemision=@idRemision",
                Tablas.REMISION_SUCURSAL));

            // Only estatus, consecutivo, fechaEstatus and sucursalDestino change on an existing
            // remision. cliente, direccion, fecha and sucursalOrigen keep their stored values,
            // even though registrarRemisionSucursal also binds them.
            updateRemisionSucursal = new StringBuilder(string.Format(""
                + "update {0} set estatus=@estatus, consecutivo=@consecutivo, fechaEstatus=@fechaEstatus, sucursalDestino=@sucursalDestino where idRemision=@idRemision;",
                Tablas.REMISION_SUCURSAL));
        }

        /// <summary>
        /// Turns null into an empty string, so a null column is written as '' and not as NULL.
        /// Other values are passed through ToString and MySqlHelper.EscapeString before being
        /// placed inside quotes, so a value like it's is written as it\'s.
        /// </summary>
        private static string escapar(object valor)
        {
            return MySqlHelper.EscapeString(valor == null ? "" : valor.ToString());
        }

        /// <summary>
        /// Returns the movement id when the insert affects a row, and 0 otherwise. It also returns
        /// 0 when an id had to be generated but the id query returned nothing. The movement object
        /// is changed in place: it may receive a generated id, and an estatus of -2 becomes 1.
        /// </summary>
        public long entityAdd(Entities.MovimientoSucursal movimientoSucursal, ValueObjects.TipoConexion tipoConexion)
        {
            long newId = 0;

            parameters = new List<MySqlParameter>();
            // && binds tighter than ||, so an id is generated only for a zero id on the Local
            // connection, or for a zero id with estatus -2 on either connection. For example, id 0
            // with estatus 1 on Internet skips generation and inserts id 0 as given.
            if (movimientoSucursal.idMovimientoSucursal == 0 && tipoConexion == Common.ValueObjects.TipoConexion.Local || movimientoSucursal.idMovimientoSucursal == 0 && movimientoSucursal.estatus == -2)
            {
                parameters.Add(new MySqlParameter("@CODIGO_MODELO", movimientoSucursal.CODIGO_MODELO));
                // Only @CODIGO_MODELO is in the list at this point, which is all the id query
                // needs.
                var data = ExecuteReaderParameters(selectObtenerId.ToString(), tipoConexion);
                if (data == null || data.Rows.Count == 0)
                {
                    return newId;
                }
                DataRow row = data.Rows[0];
                // long.Parse throws OverflowException when the concatenated text exceeds long's
                // range. With 16 time digits, a model code of three or more digits can reach that
                // range.
                movimientoSucursal.idMovimientoSucursal = long.Parse(row["idMovimientoSucursal"].ToString());
            }

            // The -2 check runs after id generation on purpose. Moving it earlier would turn -2
            // into 1 before the condition above could see it, and no id would be generated on
            // Internet.
            if (movimientoSucursal.estatus == -2)
            {
                movimientoSucursal.estatus = 1;
            }

            // The list is cleared because the delete must not see @CODIGO_MODELO. It uses the
            // status already converted from -2, so it removes rows stored with status 1.
            parameters.Clear();
            parameters.Add(new MySqlParameter("@idEntidad", movimientoSucursal.idEntidad));
            parameters.Add(new MySqlParameter("@tipoMovimiento", movimientoSucursal.tipoMovimiento));
            parameters.Add(new MySqlParameter("@modoMovimiento", movimientoSucursal.modoMovimiento));
            parameters.Add(new MySqlParameter("@estatus", movimientoSucursal.estatus));
            parameters.Add(new MySqlParameter("@idSucursalOrigen", movimientoSucursal.idSucursalOrigen));
            ExecuteNonQuery(delete.ToString(), tipoConexion);

            parameters.Clear();
            parameters.Add(new MySqlParameter("@idMovimientoSucursal", movimientoSucursal.idMovimientoSucursal));
            parameters.Add(new MySqlParameter("@idEntidad", movimientoSucursal.idEntidad));
            parameters.Add(new MySqlParameter("@descripcion", movimientoSucursal.descripcion));
            parameters.Add(new MySqlParameter("@tipoMovimiento", movimientoSucursal.tipoMovimiento));
            parameters.Add(new MySqlParameter("@modoMovimiento", movimientoSucursal.modoMovimiento));
            parameters.Add(new MySqlParameter("@codigoModelo", movimientoSucursal.codigoModelo));
            // identificador is not taken from the object. It is today's local date as yyMMdd, six
            // digits: two for the year, then month, then day.
            parameters.Add(new MySqlParameter("@identificador", DateTime.Now.ToString("yyMMdd")));
            parameters.Add(new MySqlParameter("@idSucursalOrigen", movimientoSucursal.idSucursalOrigen));
            parameters.Add(new MySqlParameter("@estatus", movimientoSucursal.estatus));
            parameters.Add(new MySqlParameter("@usuarioCreacion", movimientoSucursal.usuarioCreacion));
            parameters.Add(new MySqlParameter("@fechaCreacion", movimientoSucursal.fechaCreacion));
            parameters.Add(new MySqlParameter("@fechaModificacion", movimientoSucursal.fechaModificacion));
            parameters.Add(new MySqlParameter("@usuarioModificacion", movimientoSucursal.usuarioModificacion));
            var rows = ExecuteNonQuery(insert.ToString(), tipoConexion);
            if (rows > 0)
            {
                newId = movimientoSucursal.idMovimientoSucursal;
            }

            return newId;
        }

        /// <summary>
        /// Changes only the status of one movement, matched by id, and returns that id when a row
        /// was affected or 0 otherwise.
        /// </summary>
        public long entityUpdate(Entities.MovimientoSucursal movimientoSucursal, ValueObjects.TipoConexion tipoConexion)
        {
            long newId = 0;
            parameters = new List<MySqlParameter>();
            parameters.Add(new MySqlParameter("@idMovimientoSucursal", movimientoSucursal.idMovimientoSucursal));
            parameters.Add(new MySqlParameter("@estatus", movimientoSucursal.estatus));
            parameters.Add(new MySqlParameter("@fechaModificacion", DateTime.Now));
            parameters.Add(new MySqlParameter("@usuarioModificacion", UsuarioLoginCache.username));
            var rows = ExecuteNonQuery(update.ToString(), tipoConexion);
            if (rows > 0)
            {
                newId = movimientoSucursal.idMovimientoSucursal;
            }

            return newId;
        }

        /// <summary>
        /// Loads the movements to migrate for one mode and identificador, limited to the branch
        /// currently held in UsuarioLoginCache.sucursalActual. The returned list is empty when the
        /// query yields null or no rows.
        /// </summary>
        public IEnumerable<Entities.MovimientoSucursal> listaMovimientos(ValueObjects.ModoMovimiento modoMovimiento, int identificador, ValueObjects.TipoConexion tipoConexion)
        {
            parameters = new List<MySqlParameter>();
            parameters.Add(new MySqlParameter("@identificador", identificador));
            parameters.Add(new MySqlParameter("@modoMovimiento", (int)modoMovimiento));
            parameters.Add(new MySqlParameter("@idSucursalOrigen", UsuarioLoginCache.sucursalActual.idSucursal));
            // The SQL text depends on the mode and comes from
            // ConsultaMovimientoSucursal.listaMigrar. The three parameters above are the values it
            // can bind.
            var result = ExecuteReaderParameters(new ConsultaMovimientoSucursal().listaMigrar(modoMovimiento).ToString(), tipoConexion);
            List<Entities.MovimientoSucursal> movimientosSucursal = new List<Entities.MovimientoSucursal>();

            if (result != null && result.Rows.Count > 0)
            {
                foreach (DataRow row in result.Rows)
                {
                    // Every column is parsed from its text form. A NULL or non-numeric value in a
                    // numeric column makes int.Parse or long.Parse throw, and the whole call fails
                    // instead of skipping that row.
                    movimientosSucursal.Add(new Entities.MovimientoSucursal
                    {
                        idMovimientoSucursal = long.Parse(row["idMovimientoSucursal"].ToString()),
                        idEntidad = long.Parse(row["idEntidad"].ToString()),
                        descripcion = row["descripcion"].ToString(),
                        tipoMovimiento = (ValueObjects.TipoMovimiento)int.Parse(row["tipoMovimiento"].ToString()),
                        modoMovimiento = (ValueObjects.ModoMovimiento)int.Parse(row["modoMovimiento"].ToString()),
                        codigoModelo = int.Parse(row["codigoModelo"].ToString()),
                        identificador = int.Parse(row["identificador"].ToString()),
                        idSucursalOrigen = int.Parse(row["idSucursalOrigen"].ToString()),
                        estatus = int.Parse(row["estatus"].ToString()),
                        usuarioCreacion = row["usuarioCreacion"].ToString(),
                        fechaCreacion = Convert.ToDateTime(row["fechaCreacion"].ToString()),
                        fechaModificacion = Convert.ToDateTime(row["fechaModificacion"].ToString()),
                        usuarioModificacion = row["usuarioModificacion"].ToString(),
                    });
                }
            }

            return movimientosSucursal;
        }

        /// <summary>
        /// True when the movement id exists with estatus 2, and false when it is missing, has
        /// another status, or the query returns null.
        /// </summary>
        public bool validarEjecucionExistente(long idMovimientoSucursal, TipoConexion tipoConexion)
        {
            parameters = new List<MySqlParameter>();
            parameters.Add(new MySqlParameter("@idMovimientoSucursal", idMovimientoSucursal));
            var result = ExecuteReaderParameters(selectValidarEjecucion.ToString(), tipoConexion);
            if (result != null && result.Rows.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Inserts or updates one remision in both databases, deciding separately for each whether
        /// the idRemision already exists there.
        /// </summary>
        public void registrarRemisionSucursal(RemisionSucursal remisionSucursal)
        {
            // Both existence checks run before the parameter list is built, because
            // validarRemisionSucursal replaces parameters with a list holding only @idRemision.
            // Running either check later would leave the insert or update without its values.
            var remisionSucursalExisteLocal = validarRemisionSucursal(remisionSucursal, TipoConexion.Local);
            var remisionSucursalExisteInternet = validarRemisionSucursal(remisionSucursal, TipoConexion.Internet);

            parameters = new List<MySqlParameter>();
            parameters.Add(new MySqlParameter("@idRemision", remisionSucursal.idRemision));
            parameters.Add(new MySqlParameter("@consecutivo", remisionSucursal.consecutivo));
            parameters.Add(new MySqlParameter("@cliente", remisionSucursal.cliente));
            parameters.Add(new MySqlParameter("@direccion", remisionSucursal.direccion));
            parameters.Add(new MySqlParameter("@fecha", remisionSucursal.fecha));
            parameters.Add(new MySqlParameter("@sucursalOrigen", remisionSucursal.sucursalOrigen));
            parameters.Add(new MySqlParameter("@sucursalDestino", remisionSucursal.sucursalDestino));
            parameters.Add(new MySqlParameter("@estatus", remisionSucursal.estatus));
            parameters.Add(new MySqlParameter("@fechaEstatus", remisionSucursal.fechaEstatus));

            // The same parameter list serves both statements. The insert uses all nine values,
            // while the update uses only five of them.
            if (remisionSucursalExisteLocal)
            {
                ExecuteNonQuery(updateRemisionSucursal.ToString(), TipoConexion.Local);
            }
            else
            {
                ExecuteNonQuery(insertRemisionSucursal.ToString(), TipoConexion.Local);
            }



            // The Internet decision uses the check made before any write. A remision missing only
            // there is inserted there, while the Local copy is updated.
            if (remisionSucursalExisteInternet)
            {
                ExecuteNonQuery(updateRemisionSucursal.ToString(), TipoConexion.Internet);
            }
            else
            {
                ExecuteNonQuery(insertRemisionSucursal.ToString(), TipoConexion.Internet);
            }
        }

        /// <summary>
        /// Lists remisiones for one day, using the local query or the Internet query depending on
        /// the connection. The Internet rows also carry an estatusFrente column that feeds
        /// estatusStr.
        /// </summary>
        public IEnumerable<RemisionSucursal> remisionesSucursal(DateTime fecha, TipoConexion tipoConexion)
        {
            List<RemisionSucursal> remisiones = new List<RemisionSucursal>();
            DataTable result;
            parameters = new List<MySqlParameter>();
            // The date is sent as yyyy-MM-dd text, so only the calendar day of fecha reaches the
            // query and its time of day is ignored.
            parameters.Add(new MySqlParameter("@fecha", fecha.ToString("yyyy-MM-dd")));

            if (tipoConexion == TipoConexion.Local)
            {
                result = ExecuteReaderParameters(new ConsultaRemisionSucursal().remisionesSucursalLocales().ToString(), tipoConexion);
            }
            else
            {
                // This is the same Internet query builder that remisionesSucursalPorCliente calls
                // with a client id. Here it receives 0.
                result = ExecuteReaderParameters(new ConsultaRemisionSucursal().remisionesSucursalInternet(0).ToString(), tipoConexion);
            }

            if (result != null && result.Rows.Count > 0)
            {
                foreach (DataRow row in result.Rows)
                {
                    // pagado is true only when the column text is exactly "1". filtro joins
                    // consecutivo, cliente and direccion with single spaces, for example "15 ACME
                    // Main St".
                    var remision = new RemisionSucursal
                    {
                        idRemisionSucursal = int.Parse(row["idRemisionSucursal"].ToString()),
                        idRemision = long.Parse(row["idRemision"].ToString()),
                        consecutivo = int.Parse(row["consecutivo"].ToString()),
                        cliente = row["cliente"].ToString(),
                        direccion = row["direccion"].ToString(),
                        fecha = Convert.ToDateTime(row["fecha"].ToString()),
                        sucursalOrigen = row["sucursalOrigen"].ToString(),
                        sucursalDestino = row["sucursalDestino"].ToString(),
                        estatus = (FlujoPedido)int.Parse(row["estatus"].ToString()),
                        fechaEstatus = Convert.ToDateTime(row["fechaEstatus"].ToString()),
                        idSucursalOrigen = long.Parse(row["idSucursalOrigen"].ToString()),
                        filtro = row["consecutivo"].ToString() + " " + row["cliente"].ToString() + " " + row["direccion"].ToString(),
                        idSucursalDestino = long.Parse(row["idSucursalDestino"].ToString()),
                        pagado = row["pagado"].ToString().Equals("1"),
                        sucursalPago = long.Parse(row["sucursalPago"].ToString()),
                        usuarioPago = row["usuarioPago"].ToString(),
                        estatusVentas = (EstatusVentas)int.Parse(row["estatusVentas"].ToString()),
                        fechaPago = Convert.ToDateTime(row["fechaPago"].ToString()),
                        idCliente = long.Parse(row["idCliente"].ToString()),
                    };
                    // For Local rows estatusStr is just the FlujoPedido name. An integer with no
                    // matching enum member prints as its number.
                    remision.estatusStr = remision.estatus.ToString();

                    if (tipoConexion == TipoConexion.Internet)
                    {
                        // Internet rows append a dash and the estatusFrente name unless
                        // estatusFrente is -1. For example, estatus 3 with estatusFrente -1 gives
                        // the name of 3 alone, while estatusFrente 5 gives name3-name5.
                        remision.estatusStr = ((FlujoPedido)int.Parse(row["estatus"].ToString())).ToString() + (int.Parse(row["estatusFrente"].ToString()) == -1 ? "" : "-" + ((FlujoPedido)int.Parse(row["estatusFrente"].ToString())).ToString());
                    }

                    remisiones.Add(remision);
                }
            }

            return remisiones;
        }
        private bool validarRemisionSucursal(RemisionSucursal remisionSucursal, TipoConexion tipoConexion)
        {
            parameters = new List<MySqlParameter>();
            parameters.Add(new MySqlParameter("@idRemision", remisionSucursal.idRemision));
            var result = ExecuteReaderParameters(selectRemisionSucursal.ToString(), tipoConexion);
            if (result != null && result.Rows.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs the no-parameter query that ConsultaMovimientoSucursal builds for the branch and
        /// maps each returned row to a ValidarRemisionSucursal. The list is empty when no rows come
        /// back.
        /// </summary>
        public IEnumerable<ValidarRemisionSucursal> remisionesNoExistentes(IEnumerable<RemisionSucursal> remisiones, long idSucursal, TipoConexion tipoConexion)
        {
            List<ValidarRemisionSucursal> remisionesPagos = new List<ValidarRemisionSucursal>();
            var result = ExecuteReader(new ConsultaMovimientoSucursal().remisionesNoExistentes(idSucursal).ToString(), tipoConexion);
            // result is used without a null check here, unlike in the other readers.
            if (result.Rows.Count > 0)
            {
                foreach (DataRow row in result.Rows)
                {
                    remisionesPagos.Add(new ValidarRemisionSucursal
                    {
                        idRemision = long.Parse(row["idRemision"].ToString()),
                        idSucursal = long.Parse(row["idSucursal"].ToString()),
                        estatus = (FlujoPedido)int.Parse(row["estatus"].ToString()),
                        consecutivo = int.Parse(row["consecutivo"].ToString()),
                        fechaEstatus = Convert.ToDateTime(row["fechaEstatus"].ToString()),
                        sucursalDestino = long.Parse(row["sucursalDestino"].ToString()),
                    });
                }
            }

            return remisionesPagos;
        }

        /// <summary>
        /// Replaces the branch's validation rows in both databases with the given remisiones, runs
        /// the follow-up update from ConsultaMovimientoSucursal, and then runs the Internet-only
        /// pagos-frentes update. It returns false if any step throws and true otherwise.
        /// </summary>
        public bool insertarRemisionesValidar(IEnumerable<RemisionSucursal> remisiones, long idSucursal)
        {
            try
            {

                // The script starts by deleting every validation row for idSucursal, so the insert
                // that follows holds exactly the passed remisiones. idSucursal is a long formatted
                // straight into the text.
                StringBuilder insertValidarRemisionSucursal = new StringBuilder(string.Format(""
                + "delete from {0} where idSucursal={1}; insert into {0} (idRemision,idSucursal,estatus,consecutivo,fechaEstatus,sucursalDestino,pagado,sucursalPago,usuarioPago,estatusVentas,fechaPago) values ",
                Tablas.VALIDACION_REMISION_SUCURSAL, idSucursal));
                List<string> registrosRemisionesSucursal = new List<string>();
                foreach (RemisionSucursal remisionSucursal in remisiones)
                {
                    // Each remision becomes one tuple of eleven values in the column order above.
                    // pagado is a bool and prints as True or False, which MySQL reads as 1 or 0.
                    // Text and dates are quoted, and usuarioPago is escaped.
                    registrosRemisionesSucursal.Add(
                        string.Format("({0},{1},{2},{3},'{4}',{5},", remisionSucursal.idRemision, idSucursal, (int)remisionSucursal.estatus, remisionSucursal.consecutivo, remisionSucursal.fechaEstatus.ToString("yyyy-MM-dd HH:mm:ss"), remisionSucursal.sucursalDestino) +
                        string.Format("{0},{1},'{2}',{3},'{4}')", remisionSucursal.pagado, remisionSucursal.sucursalPago, escapar(remisionSucursal.usuarioPago), (int)remisionSucursal.estatusVentas, remisionSucursal.fechaPago.ToString("yyyy-MM-dd HH:mm:ss"))
                    );
                }
                // With no remisiones the values list comes out empty, and MySQL rejects "values ;"
                // as a syntax error.
                insertValidarRemisionSucursal.Append(string.Join(",", registrosRemisionesSucursal));
                insertValidarRemisionSucursal.Append(";");
                // The update is appended to the same script so it runs right after the new
                // validation rows are in place, in one call per connection.
                insertValidarRemisionSucursal.Append(new ConsultaMovimientoSucursal().actualizarRemisionesSucursal(idSucursal).ToString());
                // The identical script runs on Local first and then on Internet. An exception on
                // Internet reaches the catch after the Local run has already executed.
                ExecuteNonQuery(insertValidarRemisionSucursal.ToString(), TipoConexion.Local);
                ExecuteNonQuery(insertValidarRemisionSucursal.ToString(), TipoConexion.Internet);

                // This update runs only on Internet, after the validation rows there have been
                // refreshed.
                StringBuilder actualizarRemisionesFrentes = new StringBuilder(new ConsultaMovimientoSucursal().actualizarRemisionesPagosFrentes(idSucursal).ToString());
                ExecuteNonQuery(actualizarRemisionesFrentes.ToString(), TipoConexion.Internet);

                return true;
            }
            catch (Exception)
            {
                // Any exception from building or running the SQL is turned into false, with no
                // detail passed back.
                return false;
            }
        }

        /// <summary>
        /// Inserts all given remisiones in one multi-row statement on the chosen connection and
        /// returns the count from ExecuteNonQuery. Nothing is deleted first, so rows already
        /// present stay where they are.
        /// </summary>
        public int registrarRemisionSucursalFaltantes(IEnumerable<RemisionSucursal> remisiones, TipoConexion tipoConexion)
        {
            StringBuilder insertRemisionSucursalFaltantes = new StringBuilder(string.Format(""
                + "insert into {0} "
                + "(idRemision,consecutivo,cliente,direccion,fecha,sucursalOrigen,sucursalDestino,estatus,fechaEstatus,pagado,sucursalPago,usuarioPago,estatusVentas,fechaPago,idCliente) values ",
                Tablas.REMISION_SUCURSAL));

            List<string> registrosRemisionesSucursal = new List<string>();

            foreach (RemisionSucursal remisionSucursal in remisiones)
            {
                // The fifteen values follow the column list above. cliente, direccion and
                // usuarioPago are escaped and quoted, dates use yyyy-MM-dd HH:mm:ss, and pagado
                // prints as True or False.
                registrosRemisionesSucursal.Add(
                    string.Format("({0},{1},'{2}','{3}','{4}',{5},{6},{7},'{8}',", remisionSucursal.idRemision, remisionSucursal.consecutivo, escapar(remisionSucursal.cliente),
                    escapar(remisionSucursal.direccion), remisionSucursal.fecha.ToString("yyyy-MM-dd HH:mm:ss"), remisionSucursal.sucursalOrigen, remisionSucursal.sucursalDestino,
                    (int)remisionSucursal.estatus, remisionSucursal.fechaEstatus.ToString("yyyy-MM-dd HH:mm:ss")) +
                    string.Format("{0},{1},'{2}',{3},'{4}',{5})", remisionSucursal.pagado, remisionSucursal.sucursalPago, escapar(remisionSucursal.usuarioPago),
                    (int)remisionSucursal.estatusVentas, remisionSucursal.fechaPago.ToString("yyyy-MM-dd HH:mm:ss"), remisionSucursal.idCliente)
                    );
            }
            insertRemisionSucursalFaltantes.Append(string.Join(",", registrosRemisionesSucursal));
            insertRemisionSucursalFaltantes.Append(";");

            // An empty sequence yields "values ;", which MySQL rejects as a syntax error.
            return ExecuteNonQuery(insertRemisionSucursalFaltantes.ToString(), tipoConexion);
        }

        /// <summary>
        /// Copies the listed remisiones of one branch, with their products and flujo rows, from
        /// Local tables into the lectura tables on Internet. The stale lectura rows for the same
        /// ids are deleted first. It returns true whenever it finishes without an exception, even
        /// if nothing was copied.
        /// </summary>
        public bool insertarRemisionesLectura(IEnumerable<RemisionSucursal> remisiones, long idSucursal)
        {
            parameters = new List<MySqlParameter>();
            List<string> registros = new List<string>();

            parameters.Add(new MySqlParameter("@idSucursal", idSucursal));
            // The ids are joined with commas for use in IN lists. For example, remisiones 10 and
            // 11 give "10,11". An empty sequence gives "in ()", which MySQL rejects.
            string idRemisiones = string.Join(",", remisiones.Select(x => x.idRemision.ToString()));

            // These three deletes do not run here. They are prefixed to the header insert below,
            // so the cleanup happens on Internet in the same call as that insert.
            deleteProductoRemisionTraspasoLectura = new StringBuilder(string.Format(""
               + "delete from {0} where idRemision in ({1});",
               Tablas.PRODUCTO_REMISION_LECTURA, idRemisiones));

            deleteRemisionLectura = new StringBuilder(string.Format(""
               + "delete from {0} where idRemision in ({1}) and idSucursal=@idSucursal;",
               Tablas.REMISION_LECTURA, idRemisiones));

            deleteFlujoRemisionTraspasoLectura = new StringBuilder(string.Format(""
               + "delete from {0} where idRemision in ({1});",
               Tablas.FLUJO_REMISION_LECTURA, idRemisiones));

            // Only remisiones that belong to idSucursal are read. Ids of other branches in the
            // list are not copied, but they still appear in the product and flujo deletes.
            selectRemisionTraspasoLectura = new StringBuilder(string.Format(""
                + "select * from {0} where idRemision in ({1}) and idSucursal=@idSucursal ",
                Tablas.REMISION, idRemisiones));

            // The source is always the Local database. Nothing is deleted or written when this
            // select returns null or no rows.
            var result = ExecuteReaderParameters(selectRemisionTraspasoLectura.ToString(), TipoConexion.Local);
            if (result != null && result.Rows.Count > 0)
            {

                insertRemisionTraspasoLectura = new StringBuilder(string.Format(""
                   + "insert into {0} ("
                   + "idRemision, numeroCotizacion, consecutivo, tipo, idCliente, idDomicilio, fechaEntrega, idSucursal, recibe, estatus, descuento, monto, iva, parametro, "
                   + "envio, envioDomingo, total, impreso, atiende, entrega, fechaPago, motivoCancelacion, llaveComprobante, esFrente, fleteDomingo, pagado, envioExpress, "
                   + "envioCredito, mejoravit, montosCeros, numeroImpresion, usuarioCreacion, fechaCreacion, usuarioCancelacion, fechaCancelacion, comentarios, usuarioPago, "
                   + "sucursalPago, esTransferencia, equipoDeSeguridad) values ",
                   Tablas.REMISION_LECTURA));

                string sucursalPago = "";

                foreach (DataRow row in result.Rows)
                {
                    // A blank sucursalPago is written as an unquoted null. Any other value is
                    // written as it came back.
                    sucursalPago = row["sucursalPago"].ToString().Trim().Length == 0 ? "null" : row["sucursalPago"].ToString();
                    // InvariantCulture keeps decimals such as monto, iva and total with a dot.
                    // Under a comma-decimal culture, 1234.5 would otherwise print as 1234,5 and
                    // split into two values. Dates are reformatted to yyyy-MM-dd HH:mm:ss, and
                    // text columns are escaped and quoted.
                    registros.Add
                        (
                            string.Format(CultureInfo.InvariantCulture, "({0},{1},{2},{3},{4},{5},'{6}',", row["idRemision"], row["numeroCotizacion"], row["consecutivo"], row["tipo"], row["idCliente"], row["idDomicilio"], Convert.ToDateTime(row["fechaEntrega"]).ToString("yyyy-MM-dd HH:mm:ss")) +
                            string.Format(CultureInfo.InvariantCulture, "{0},'{1}',{2},{3},{4},{5},{6},{7},{8},{9},{10},", row["idSucursal"], escapar(row["recibe"]), row["estatus"], row["descuento"], row["monto"], row["iva"], row["parametro"], row["envio"], row["envioDomingo"], row["total"], row["impreso"]) +
                            string.Format(CultureInfo.InvariantCulture, "'{0}','{1}','{2}','{3}','{4}',{5},{6},", escapar(row["atiende"]), Convert.ToDateTime(row["entrega"]).ToString("yyyy-MM-dd HH:mm:ss"), Convert.ToDateTime(row["fechaPago"]).ToString("yyyy-MM-dd HH:mm:ss"), escapar(row["motivoCancelacion"]), escapar(row["llaveComprobante"]), row["esFrente"], row["fleteDomingo"]) +
                            string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5},'{6}','{7}',", row["pagado"], row["envioExpress"], row["envioCredito"], row["mejoravit"], row["montosCeros"], row["numeroImpresion"], escapar(row["usuarioCreacion"]), Convert.ToDateTime(row["fechaCreacion"]).ToString("yyyy-MM-dd HH:mm:ss")) +
                            string.Format("'{0}','{1}','{2}','{3}',", escapar(row["usuarioCancelacion"]), Convert.ToDateTime(row["fechaCancelacion"]).ToString("yyyy-MM-dd HH:mm:ss"), escapar(row["comentarios"]), escapar(row["usuarioPago"])) +
                            sucursalPago + $"," +
                            $"{row["esTransferencia"]}," +
                            $"{row["equipoDeSeguridad"]})"
                        );
                }

                // registros is filled once per source row, so it is non-empty whenever the select
                // returned rows.
                if (registros.Count() > 0)
                {

                    insertRemisionTraspasoLectura.Append(string.Join(",", registros));
                    insertRemisionTraspasoLectura.Append(";");

                    // The deletes come before the insert in one batch, so the lectura copy is
                    // replaced and not duplicated. Products and flujo rows are deleted first by
                    // idRemision, then headers for the branch.
                    var rows = ExecuteNonQuery(deleteProductoRemisionTraspasoLectura.ToString() + deleteRemisionLectura.ToString() + deleteFlujoRemisionTraspasoLectura.ToString() + insertRemisionTraspasoLectura.ToString(), TipoConexion.Internet);

                    // Products are copied only when the header batch reported affected rows.
                    if (rows > 0)
                    {

                        selectProductoRemisionTraspasoLectura = new StringBuilder(string.Format(""
                            + "select * from {0} where idRemision in ({1}) ",
                            Tablas.PRODUCTO_REMISION, idRemisiones));

                        // Products are selected by idRemision alone, without the branch filter
                        // used for headers, so this uses ExecuteReader with no parameters.
                        result = ExecuteReader(selectProductoRemisionTraspasoLectura.ToString(), TipoConexion.Local);
                        if (result != null && result.Rows.Count > 0)
                        {

                            insertProductoRemisionLectura = new StringBuilder(string.Format(""
                               + "insert into {0} ("
                               + "idRemision, idProducto, cantidad, precio, importe, iva, subtotal, descuento, total, atipica, consecutivoPromocion, idIncidenciaCliente, precioCompra) values ",
                               Tablas.PRODUCTO_REMISION_LECTURA));

                            // registros is reused for the product tuples, so it must be cleared
                            // first or the header tuples would be sent again.
                            registros.Clear();

                            foreach (DataRow row in result.Rows)
                            {
                                registros.Add
                                    (
                                        string.Format(CultureInfo.InvariantCulture, "({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12})", row["idRemision"], row["idProducto"], row["cantidad"], row["precio"], row["importe"], row["iva"], row["subtotal"], row["descuento"],
                                        row["total"], row["atipica"], row["consecutivoPromocion"], row["idIncidenciaCliente"], row["precioCompra"])
                                    );
                            }

                            insertProductoRemisionLectura.Append(string.Join(",", registros));
                            insertProductoRemisionLectura.Append(";");

                            rows = ExecuteNonQuery(insertProductoRemisionLectura.ToString(), TipoConexion.Internet);
                        }
                    }

                    // rows holds the product insert count when products were copied. Otherwise it
                    // still holds the header batch count, so flujo is copied even when there were
                    // no products.
                    if (rows > 0)
                    {
                        selectFlujoRemisionTraspasoLectura = new StringBuilder(string.Format(""
                            + "select * from {0} where idRemision in ({1}) ",
                            Tablas.FLUJO_REMISION, idRemisiones));

                        // Flujo rows are read from Local by idRemision, in the same way as the
                        // products.
                        result = ExecuteReader(selectFlujoRemisionTraspasoLectura.ToString(), TipoConexion.Local);
                        if (result != null && result.Rows.Count > 0)
                        {

                            insertFlujoRemisionTraspasoLectura = new StringBuilder(string.Format(""
                                + "insert into {0} ("
                                + "idRemision,estatus,fechaGuardado,fechaImpreso,maquinaImpresion,impresora,usuarioImpresion,fechaProceso,"
                                + "usuarioProceso,fechaCargando,usuarioCargando,fechaRuta,usuarioRuta,observacionSalida,"
                                + "chofer,checador,idCamion,fechaEntregado,usuarioEntregado,observacionEntrega,fechaCancelado,"
                                + "usuarioCancelado,motivoCancelacion,usuarioClienteLleva,fechaClienteLleva,usuarioFrente,"
                                + "fechaFrente,idSucursalFrente,numeroViaje,fechaNoEntregado,usuarioNoEntregado,observacionNoEntregado,costoViaje,viajeCompleto,"
                                + "esFaltante) values ",
                                Tablas.FLUJO_REMISION_LECTURA));

                            registros.Clear();

                            foreach (DataRow row in result.Rows)
                            {
                                // A NULL fechaClienteLleva becomes DateTime.MinValue and is
                                // written as 0001-01-01 00:00:00. The other date columns go
                                // straight to Convert.ToDateTime, which throws on DBNull.
                                registros.Add
                                    (
                                        string.Format("({0},{1},'{2}','{3}','{4}',", row["idRemision"], row["estatus"], Convert.ToDateTime(row["fechaGuardado"]).ToString("yyyy-MM-dd HH:mm:ss"), Convert.ToDateTime(row["fechaImpreso"]).ToString("yyyy-MM-dd HH:mm:ss"), escapar(row["maquinaImpresion"])) +
                                        string.Format("'{0}','{1}','{2}','{3}','{4}','{5}',", escapar(row["impresora"]), escapar(row["usuarioImpresion"]), Convert.ToDateTime(row["fechaProceso"]).ToString("yyyy-MM-dd HH:mm:ss"), escapar(row["usuarioProceso"]), Convert.ToDateTime(row["fechaCargando"]).ToString("yyyy-MM-dd HH:mm:ss"), escapar(row["usuarioCargando"])) +
                                        string.Format("'{0}','{1}','{2}',{3},{4},{5},", Convert.ToDateTime(row["fechaRuta"]).ToString("yyyy-MM-dd HH:mm:ss"), escapar(row["usuarioRuta"]), escapar(row["observacionSalida"]), row["chofer"], row["checador"], row["idCamion"]) +
                                        string.Format("'{0}','{1}','{2}','{3}','{4}',", Convert.ToDateTime(row["fechaEntregado"]).ToString("yyyy-MM-dd HH:mm:ss"), escapar(row["usuarioEntregado"]), escapar(row["observacionEntrega"]), Convert.ToDateTime(row["fechaCancelado"]).ToString("yyyy-MM-dd HH:mm:ss"), escapar(row["usuarioCancelado"])) +
                                        string.Format("'{0}','{1}','{2}','{3}','{4}',", escapar(row["motivoCancelacion"]), escapar(row["usuarioClienteLleva"]), Convert.ToDateTime(row["fechaClienteLleva"] == DBNull.Value ? DateTime.MinValue : row["fechaClienteLleva"]).ToString("yyyy-MM-dd HH:mm:ss"), escapar(row["usuarioFrente"]), Convert.ToDateTime(row["fechaFrente"]).ToString("yyyy-MM-dd HH:mm:ss")) +
                                        string.Format("{0},{1},'{2}','{3}','{4}',", row["idSucursalFrente"], row["numeroViaje"], Convert.ToDateTime(row["fechaNoEntregado"]).ToString("yyyy-MM-dd HH:mm:ss"), escapar(row["usuarioNoEntregado"]), escapar(row["observacionNoEntregado"])) +
                                        string.Format(CultureInfo.InvariantCulture, "{0},{1},{2})", row["costoViaje"], row["viajeCompleto"], row["esFaltante"])
                                    );
                            }

                            insertFlujoRemisionTraspasoLectura.Append(string.Join(",", registros));
                            insertFlujoRemisionTraspasoLectura.Append(";");

                            // The return value is kept in rows, but nothing after this step reads
                            // it.
                            rows = ExecuteNonQuery(insertFlujoRemisionTraspasoLectura.ToString(), TipoConexion.Internet);
                        }
                    }
                }
            }

            // The result does not depend on what was copied. Callers learn of failures only
            // through exceptions.
            return true;
        }

        /// <summary>
        /// Runs the Internet remision query for one client and maps each row as remisionesSucursal
        /// does for Internet, including the estatusFrente suffix in estatusStr.
        /// </summary>
        public IEnumerable<RemisionSucursal> remisionesSucursalPorCliente(long idCliente, TipoConexion tipoConexion)
        {
            List<RemisionSucursal> remisiones = new List<RemisionSucursal>();
            parameters = new List<MySqlParameter>();
            parameters.Add(new MySqlParameter("@idCliente", idCliente));

            // The connection comes from the caller, but the SQL is always the Internet variant. A
            // connection whose tables lack estatusFrente would make the row mapping throw.
            var result = ExecuteReaderParameters(new ConsultaRemisionSucursal().remisionesSucursalInternet(idCliente).ToString(), tipoConexion);

            if (result != null && result.Rows.Count > 0)
            {
                foreach (DataRow row in result.Rows)
                {
                    remisiones.Add(new RemisionSucursal
                    {
                        idRemisionSucursal = int.Parse(row["idRemisionSucursal"].ToString()),
                        idRemision = long.Parse(row["idRemision"].ToString()),
                        consecutivo = int.Parse(row["consecutivo"].ToString()),
                        cliente = row["cliente"].ToString(),
                        direccion = row["direccion"].ToString(),
                        fecha = Convert.ToDateTime(row["fecha"].ToString()),
                        sucursalOrigen = row["sucursalOrigen"].ToString(),
                        sucursalDestino = row["sucursalDestino"].ToString(),
                        estatus = (FlujoPedido)int.Parse(row["estatus"].ToString()),
                        fechaEstatus = Convert.ToDateTime(row["fechaEstatus"].ToString()),
                        idSucursalOrigen = long.Parse(row["idSucursalOrigen"].ToString()),
                        filtro = row["consecutivo"].ToString() + " " + row["cliente"].ToString() + " " + row["direccion"].ToString(),
                        idSucursalDestino = long.Parse(row["idSucursalDestino"].ToString()),
                        pagado = row["pagado"].ToString().Equals("1"),
                        sucursalPago = long.Parse(row["sucursalPago"].ToString()),
                        usuarioPago = row["usuarioPago"].ToString(),
                        estatusVentas = (EstatusVentas)int.Parse(row["estatusVentas"].ToString()),
                        fechaPago = Convert.ToDateTime(row["fechaPago"].ToString()),
                        idCliente = long.Parse(row["idCliente"].ToString()),
                        estatusStr = ((FlujoPedido)int.Parse(row["estatus"].ToString())).ToString() + (int.Parse(row["estatusFrente"].ToString()) == -1 ? "" : "-" + ((FlujoPedido)int.Parse(row["estatusFrente"].ToString())).ToString())
                    });
                }
            }

            return remisiones;
        }

        /// <summary>
        /// Lists traspasos for one day from the local query or the Internet query. On Internet the
        /// query is also built with consecutivo, which the local query does not use.
        /// </summary>
        public IEnumerable<TraspasoSucursal> traspasosSucursal(DateTime fecha, int consecutivo, TipoConexion tipoConexion)
        {
            List<TraspasoSucursal> traspasos = new List<TraspasoSucursal>();
            DataTable result;
            parameters = new List<MySqlParameter>();
            // As with remisiones, only the yyyy-MM-dd day of fecha is sent.
            parameters.Add(new MySqlParameter("@fecha", fecha.ToString("yyyy-MM-dd")));



            if (tipoConexion == TipoConexion.Local)
            {
                result = ExecuteReaderParameters(new ConsultaRemisionSucursal().traspasosSucursalLocales().ToString(), tipoConexion);
            }
            else
            {
                result = ExecuteReaderParameters(new ConsultaRemisionSucursal().traspasosSucursalInternet(consecutivo).ToString(), tipoConexion);
            }

            if (result != null && result.Rows.Count > 0)
            {
                foreach (DataRow row in result.Rows)
                {
                    // filtro is consecutivo, origin and destination in upper case. paginas comes
                    // from Utils.numeroPaginas applied to the product count. total is parsed with
                    // the current culture's double.Parse.
                    TraspasoSucursal traspaso = new TraspasoSucursal
                    {
                        idTraspaso = long.Parse(row["idTraspaso"].ToString()),
                        consecutivo = int.Parse(row["consecutivo"].ToString()),
                        fecha = Convert.ToDateTime(row["fecha"].ToString()),
                        idSucursalOrigen = long.Parse(row["idSucursalOrigen"].ToString()),
                        sucursalOrigen = row["sucursalOrigen"].ToString(),
                        sucursalDestino = row["sucursalDestino"].ToString(),
                        idSucursalDestino = long.Parse(row["idSucursalDestino"].ToString()),
                        estatusTraspaso = (EstatusVentas)int.Parse(row["estatusTraspaso"].ToString()),
                        usuarioCreacion = row["usuarioCreacion"].ToString(),
                        atendio = row["atendio"].ToString(),
                        filtro = $"{row["consecutivo"]} {row["sucursalOrigen"]} {row["sucursalDestino"]}".ToUpper(),
                        fechaEntrega = Convert.ToDateTime(row["fechaEntrega"].ToString()),
                        total = double.Parse(row["total"].ToString()),
                        productos = int.Parse(row["productos"].ToString()),
                        paginas = Utils.numeroPaginas(int.Parse(row["productos"].ToString()))
                    };
                    traspasos.Add(traspaso);
                }
            }

            return traspasos;
        }

        /// <summary>
        /// Copies the listed traspasos from one origin branch, with their products and flujo rows,
        /// from Local to Internet, replacing what Internet holds for those ids. It follows the same
        /// staged header, product and flujo order as insertarRemisionesLectura, and returns true
        /// whenever it completes.
        /// </summary>
        public bool insertarTraspasoLectura(IEnumerable<TraspasoSucursal> traspasos, long idSucursal)
        {
            parameters = new List<MySqlParameter>();
            List<string> registros = new List<string>();

            parameters.Add(new MySqlParameter("@idSucursal", idSucursal));
            // The ids are joined into an IN list, for example "5,9". An empty sequence gives "in
            // ()", which MySQL rejects.
            string idTraspasos = string.Join(",", traspasos.Select(x => x.idTraspaso.ToString()));

            // These statements reuse the remision-named fields. They delete from the same traspaso
            // tables that the select reads, but they run on Internet in the header batch, not on
            // Local.
            deleteProductoRemisionTraspasoLectura = new StringBuilder(string.Format(""
               + "delete from {0} where idTraspaso in ({1});",
               Tablas.PRODUCTO_TRASPASO, idTraspasos));

            deleteRemisionLectura = new StringBuilder(string.Format(""
               + "delete from {0} where idTraspaso in ({1}) and idSucursalOrigen=@idSucursal;",
               Tablas.TRASPASO, idTraspasos));

            deleteFlujoRemisionTraspasoLectura = new StringBuilder(string.Format(""
               + "delete from {0} where idTraspaso in ({1});",
               Tablas.FLUJO_TRASPASO, idTraspasos));

            // Only traspasos whose idSucursalOrigen matches idSucursal are read, through the
            // @idSucursal parameter.
            selectRemisionTraspasoLectura = new StringBuilder(string.Format(""
                + "select * from {0} where idTraspaso in ({1}) and idSucursalOrigen=@idSucursal ",
                Tablas.TRASPASO, idTraspasos));

            var result = ExecuteReaderParameters(selectRemisionTraspasoLectura.ToString(), TipoConexion.Local);
            if (result != null && result.Rows.Count > 0)
            {

                // The header insert targets Tablas.TRASPASO on Internet, the same table the select
                // reads on Local.
                insertRemisionTraspasoLectura = new StringBuilder(string.Format(""
                    + "insert into {0} ("
                    + "idTraspaso, consecutivo, numeroOrden, idSucursalOrigen, idSucursalDestino, estatus, descuento, monto, iva, total, impreso, numeroImpresion, motivoCancelacion, "
                    + "usuarioCreacion, fechaCreacion, usuarioCancelacion, fechaCancelacion, usuarioModificacion, fechaModificacion, chofer, idCamion, fechaEntrega, atendio) values ",
                    Tablas.TRASPASO));

                foreach (DataRow row in result.Rows)
                {

                    // The 23 values follow the column list above. Numbers use InvariantCulture,
                    // dates are reformatted, and text is escaped and quoted.
                    registros.Add
                        (
                            string.Format(CultureInfo.InvariantCulture, "({0},{1},{2},{3},{4},{5},{6},", row["idTraspaso"], row["consecutivo"], row["numeroOrden"], row["idSucursalOrigen"], row["idSucursalDestino"], row["estatus"], row["descuento"]) +
                            string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},'{5}','{6}','{7}','{8}','{9}','{10}',", row["monto"], row["iva"], row["total"], row["impreso"], row["numeroImpresion"], escapar(row["motivoCancelacion"]), escapar(row["usuarioCreacion"]), Convert.ToDateTime(row["fechaCreacion"]).ToString("yyyy-MM-dd HH:mm:ss"), escapar(row["usuarioCancelacion"]), Convert.ToDateTime(row["fechaCancelacion"]).ToString("yyyy-MM-dd HH:mm:ss"), escapar(row["usuarioModificacion"])) +
                            string.Format("'{0}',{1},{2},'{3}','{4}')", Convert.ToDateTime(row["fechaModificacion"]).ToString("yyyy-MM-dd HH:mm:ss"), row["chofer"], row["idCamion"], Convert.ToDateTime(row["fechaEntrega"]).ToString("yyyy-MM-dd HH:mm:ss"), escapar(row["atendio"]))
                        );
                }

                if (registros.Count() > 0)
                {

                    insertRemisionTraspasoLectura.Append(string.Join(",", registros));
                    insertRemisionTraspasoLectura.Append(";");

                    // As for remisiones, the three deletes precede the header insert in one
                    // Internet call. Products and flujo rows are deleted by id alone, and headers
                    // only for the origin branch.
                    var rows = ExecuteNonQuery(deleteProductoRemisionTraspasoLectura.ToString() + deleteRemisionLectura.ToString() + deleteFlujoRemisionTraspasoLectura.ToString() + insertRemisionTraspasoLectura.ToString(), TipoConexion.Internet);

                    if (rows > 0)
                    {

                        selectProductoRemisionTraspasoLectura = new StringBuilder(string.Format(""
                            + "select * from {0} where idTraspaso in ({1}) ",
                            Tablas.PRODUCTO_TRASPASO, idTraspasos));

                        // Products are read from Local by idTraspaso only, through the
                        // parameterless ExecuteReader.
                        result = ExecuteReader(selectProductoRemisionTraspasoLectura.ToString(), TipoConexion.Local);
                        if (result != null && result.Rows.Count > 0)
                        {

                            insertProductoRemisionLectura = new StringBuilder(string.Format(""
                               + "insert into {0} ("
                               + "idTraspaso, idProducto, cantidad, precio, importe, iva, subtotal, descuento, total) values ",
                               Tablas.PRODUCTO_TRASPASO));

                            registros.Clear();

                            foreach (DataRow row in result.Rows)
                            {
                                registros.Add
                                    (
                                        string.Format(CultureInfo.InvariantCulture, "({0},{1},{2},{3},{4},{5},{6},{7},{8})", row["idTraspaso"], row["idProducto"], row["cantidad"], row["precio"], row["importe"], row["iva"], row["subtotal"], row["descuento"], row["total"])
                                    );
                            }

                            insertProductoRemisionLectura.Append(string.Join(",", registros));
                            insertProductoRemisionLectura.Append(";");

                            // This result decides whether flujo rows are copied next. If no
                            // products were found, rows keeps the header batch count.
                            rows = ExecuteNonQuery(insertProductoRemisionLectura.ToString(), TipoConexion.Internet);
                        }
                    }

                    if (rows > 0)
                    {

                        // The columns are named explicitly, in the order of the insert below.
                        // ifnull maps a NULL fechaClienteLleva to 0001-01-01 00:00:00 so
                        // Convert.ToDateTime does not meet DBNull.
                        selectFlujoRemisionTraspasoLectura = new StringBuilder(string.Format(""
                            + "select idTraspaso, estatus, fechaGuardado, fechaImpreso, maquinaImpresion, impresora, usuarioImpresion, fechaProceso, "
                            + "usuarioProceso, fechaCargando, usuarioCargando, fechaRuta, usuarioRuta, observacionSalida, "
                            + "chofer, checador, idCamion, fechaEntregado, usuarioEntregado, observacionEntrega, fechaCancelado, "
                            + "usuarioCancelado, motivoCancelacion, numeroViaje, ifnull(fechaClienteLleva,'0001-01-01 00:00:00') as fechaClienteLleva, usuarioClienteLleva, "
                            + "fechaNoEntregado, usuarioNoEntregado, observacionNoEntregado, costoViaje, viajeCompleto, esFaltante "
                            + "from {0} where idTraspaso in ({1}) ",
                            Tablas.FLUJO_TRASPASO, idTraspasos));

                        result = ExecuteReader(selectFlujoRemisionTraspasoLectura.ToString(), TipoConexion.Local);
                        if (result != null && result.Rows.Count > 0)
                        {

                            insertFlujoRemisionTraspasoLectura = new StringBuilder(string.Format(""
                                + "insert into {0} ("
                                + "idTraspaso, estatus, fechaGuardado, fechaImpreso, maquinaImpresion, impresora, usuarioImpresion, fechaProceso, "
                                + "usuarioProceso, fechaCargando, usuarioCargando, fechaRuta, usuarioRuta, observacionSalida, "
                                + "chofer, checador, idCamion, fechaEntregado, usuarioEntregado, observacionEntrega, fechaCancelado, "
                                + "usuarioCancelado, motivoCancelacion, numeroViaje, fechaClienteLleva, usuarioClienteLleva, "
                                + "fechaNoEntregado, usuarioNoEntregado, observacionNoEntregado, costoViaje, viajeCompleto, esFaltante) values ",
                                Tablas.FLUJO_TRASPASO));

                            registros.Clear();

                            foreach (DataRow row in result.Rows)
                            {
                                // Each tuple follows the explicit column order of the select and
                                // the insert. costoViaje is formatted with InvariantCulture so a
                                // decimal keeps its dot.
                                registros.Add
                                    (
                                        string.Format("({0},{1},'{2}','{3}','{4}',", row["idTraspaso"], row["estatus"], Convert.ToDateTime(row["fechaGuardado"]).ToString("yyyy-MM-dd HH:mm:ss"), Convert.ToDateTime(row["fechaImpreso"]).ToString("yyyy-MM-dd HH:mm:ss"), escapar(row["maquinaImpresion"])) +
                                        string.Format("'{0}','{1}','{2}','{3}','{4}','{5}',", escapar(row["impresora"]), escapar(row["usuarioImpresion"]), Convert.ToDateTime(row["fechaProceso"]).ToString("yyyy-MM-dd HH:mm:ss"), escapar(row["usuarioProceso"]), Convert.ToDateTime(row["fechaCargando"]).ToString("yyyy-MM-dd HH:mm:ss"), escapar(row["usuarioCargando"])) +
                                        string.Format("'{0}','{1}','{2}',{3},{4},{5},", Convert.ToDateTime(row["fechaRuta"]).ToString("yyyy-MM-dd HH:mm:ss"), escapar(row["usuarioRuta"]), escapar(row["observacionSalida"]), row["chofer"], row["checador"], row["idCamion"]) +
                                        string.Format("'{0}','{1}','{2}','{3}','{4}',", Convert.ToDateTime(row["fechaEntregado"]).ToString("yyyy-MM-dd HH:mm:ss"), escapar(row["usuarioEntregado"]), escapar(row["observacionEntrega"]), Convert.ToDateTime(row["fechaCancelado"]).ToString("yyyy-MM-dd HH:mm:ss"), escapar(row["usuarioCancelado"])) +
                                        string.Format("'{0}','{1}','{2}','{3}','{4}',", escapar(row["motivoCancelacion"]), row["numeroViaje"], Convert.ToDateTime(row["fechaClienteLleva"]).ToString("yyyy-MM-dd HH:mm:ss"), escapar(row["usuarioClienteLleva"]), Convert.ToDateTime(row["fechaNoEntregado"]).ToString("yyyy-MM-dd HH:mm:ss")) +
                                        string.Format(CultureInfo.InvariantCulture, "'{0}','{1}',{2},{3},{4})", escapar(row["usuarioNoEntregado"]), escapar(row["observacionNoEntregado"]), row["costoViaje"], row["viajeCompleto"], row["esFaltante"])
                                    );
                            }

                            insertFlujoRemisionTraspasoLectura.Append(string.Join(",", registros));
                            insertFlujoRemisionTraspasoLectura.Append(";");

                            // The count stored here is not read again.
                            rows = ExecuteNonQuery(insertFlujoRemisionTraspasoLectura.ToString(), TipoConexion.Internet);
                        }
                    }
                }
            }

            // The method returns true whenever it completes, whatever was copied.
            return true;
        }

        /// <summary>
        /// Listing all movements is not offered by this repository, and any call throws
        /// NotSupportedException.
        /// </summary>
        public IEnumerable<Entities.MovimientoSucursal> entityList()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Removing a movement by id is not offered here either. Cleanup happens through the delete
        /// inside entityAdd.
        /// </summary>
        public int entityRemove(long id, TipoConexion tipoConexion)
        {
            throw new NotSupportedException();
        }
    }
}
