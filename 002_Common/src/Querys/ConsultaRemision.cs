/*
 * Builds the SQL text for reading, creating, editing and moving a remision through its delivery
 * flow, in the MySQL dialect (DATE_FORMAT, now(), concat). Each public method returns a
 * StringBuilder holding a command and runs nothing. The caller must bind every @-named parameter
 * that the returned text contains. The class keeps no state, and table names come from
 * Objetos.Tablas constants. Some methods change their WHERE or SET clauses based on their
 * arguments, so the set of parameters to bind depends on those same arguments.
 */
using Common.ValueObjects;
using System;
using System.Linq;
using System.Text;


namespace Common.Querys
{
    public class ConsultaRemision
    {
        public StringBuilder buscarRemision(Objetos.RemisionDTO remisionDTO)
        {
            string tablaRemision = (remisionDTO.soloLectura) ? Objetos.Tablas.REMISION_LECTURA : Objetos.Tablas.REMISION;

            StringBuilder sql = new StringBuilder();
            sql.Append("select idRemision, numeroCotizacion, consecutivo, ");
            sql.Append("tipo, idCliente, idDomicilio, fechaEntrega, ");
            sql.Append("idSucursal, recibe, estatus, descuento, ");
            sql.Append("monto, iva, parametro, envio, envioDomingo, ");
            sql.Append("total, impreso, atiende, entrega, fechaPago, ");
            sql.Append("motivoCancelacion, llaveComprobante, esFrente, ");
            sql.Append("fleteDomingo, pagado, envioExpress, ");
            sql.Append("envioCredito, mejoravit, montosCeros, numeroImpresion, usuarioCreacion, ");
            sql.Append("fechaCreacion, usuarioCancelacion, fechaCancelacion, comentarios, usuarioPago, sucursalPago, esTransferencia, equipoDeSeguridad ");
            sql.Append(String.Format("from {0} ", tablaRemision));
            // "1=1" is always true, so every optional condition below can begin with "and" no
            // matter which ones are added.
            sql.Append("where 1=1 ");

            if (remisionDTO.idRemision == 0)
            {
                sql.Append("and idSucursal=@idSucursal ");

                if (remisionDTO.consecutivo > 0)
                    sql.Append("and consecutivo=@consecutivo ");

                if (remisionDTO.numeroCotizacion > 0)
                    sql.Append("and numeroCotizacion=@numeroCotizacion ");
            }
            else
            {
                sql.Append("and idRemision=@idRemision ");
            }
            return sql;
        }

        /// <summary>
        /// Returns the product lines of one remision joined with their product data. soloLectura
        /// picks the line table, but product data always comes from Tablas.PRODUCTO. The product's
        /// current precioVenta is returned as tmpPrecioVenta, next to the line's stored precio.
        /// </summary>
        public StringBuilder buscarProductosRemision(bool soloLectura)
        {
            string tablaProductoRemision = (soloLectura) ? Objetos.Tablas.PRODUCTO_REMISION_LECTURA : Objetos.Tablas.PRODUCTO_REMISION;

            StringBuilder sql = new StringBuilder();
            sql.Append("select A.idProductoRemision, A.idRemision, A.idProducto, ");
            sql.Append("A.cantidad, A.precio, A.importe, A.iva, A.subtotal, ");
            sql.Append("A.descuento, A.total, B.descripcion, B.codigoInterno, B.productoReferencia, B.cantidadVenta, A.atipica, A.consecutivoPromocion, A.idIncidenciaCliente, A.precioCompra, B.precioVenta as tmpPrecioVenta ");
            sql.Append(String.Format("from {0} A ", tablaProductoRemision));
            sql.Append(String.Format("inner join {0} B on (A.idProducto =B.idProducto)", Objetos.Tablas.PRODUCTO));
            sql.Append("where A.idRemision=@idRemision ");
            return sql;
        }

        public StringBuilder generarRemision()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(String.Format("update {0} ", Objetos.Tablas.REMISION));
            sql.Append("set consecutivo=@consecutivo, ");
            sql.Append("estatus=@estatus, ");
            sql.Append("comentarios=@comentarios, ");
            sql.Append("fechaCreacion=@fechaCreacion, ");
            sql.Append("usuarioCreacion=@usuarioCreacion, ");
            sql.Append("fechaEntrega=@fechaEntrega ");
            sql.Append("where idRemision=@idRemision ");
            return sql;
        }

        public StringBuilder listaPresupuestosRemisiones(Objetos.RemisionDTO remisionDTO)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("select A.idRemision, A.numeroCotizacion, A.consecutivo, ");
            // Customers with tipoPersona 'M' show only nombre. Every other type shows nombre and
            // both surnames joined with spaces.
            sql.Append("(case when C.tipoPersona = 'M' then C.nombre else concat(C.nombre,' ', C.apellidoPaterno,' ', C.apellidoMaterno) end) as cliente, ");
            sql.Append("A.monto, A.atiende, A.fechaCreacion as fecha, A.estatus ");
            sql.Append(String.Format("from {0} A ", Objetos.Tablas.REMISION));
            sql.Append(String.Format("inner join {0} B on (A.idCliente=B.idCliente)", Objetos.Tablas.CLIENTE));
            sql.Append(String.Format("inner join {0} C on (B.idPersona=C.idPersona)", Objetos.Tablas.PERSONA));
            sql.Append("where DATE_FORMAT(A.fechaCreacion,'%Y-%m-%d') between @fechaInicio and @fechaFin ");

            // BUSCAR_COTIZACION keeps rows that have a quote number but no consecutivo yet. Any
            // other action keeps only rows that already have a consecutivo.
            if (remisionDTO.accion == AccionesRemision.BUSCAR_COTIZACION)
            {
                sql.Append("and A.numeroCotizacion>0 ");
                sql.Append("and A.consecutivo=0 ");
            }
            else
            {
                sql.Append("and A.consecutivo>0 ");
            }

            // "order by 1" sorts on the first selected column, idRemision, so the newest ids come
            // first.
            sql.Append("order by 1 desc ");
            return sql;
        }

        /// <summary>
        /// Builds the update for the flow row matching the target state. The enum's integer value
        /// is written straight into the text as the new estatus. The logged-in username and the
        /// machine name are inlined as quoted literals after escapar, while dates and other fields
        /// stay as parameters. GUARDADO and unlisted states return an empty builder, which the
        /// caller must not execute.
        /// </summary>
        public StringBuilder updateFlujoPedido(FlujoPedido flujoPedido,int numeroViaje=0)
        {
            String and = "";
            StringBuilder sql = new StringBuilder();
            switch (flujoPedido)
            {
                // GUARDADO has no update here, so the returned StringBuilder is empty.
                case FlujoPedido.GUARDADO:
                    break;
                case FlujoPedido.IMPRESO:
                    sql.Append(String.Format("update {0} " +
                        "set estatus={1}," +
                        "fechaImpreso=@fechaImpreso," +
                        "usuarioImpresion='{2}'," +
                        "maquinaImpresion='{3}'," +
                        "impresora=@impresora " +
                        "where idRemision=@idRemision"
                        , Objetos.Tablas.FLUJO_REMISION, (int)flujoPedido, escapar(Common.Cache.UsuarioLoginCache.username), escapar(System.Environment.MachineName)));
                    break;
                case FlujoPedido.PROCESO:

                    // PROCESO limits the update to @numeroViaje only when numeroViaje is above 0.
                    // With the default of 0, it updates every trip row of the remision.
                    if (numeroViaje > 0)
                        and = "and numeroViaje=@numeroViaje";

                    sql.Append(String.Format("update {0} " +
                        "set estatus={1}," +
                        "fechaProceso=@fechaProceso," +
                        "usuarioProceso='{2}' " +
                        "where idRemision=@idRemision {3}"
                        , Objetos.Tablas.FLUJO_REMISION, (int)flujoPedido, escapar(Common.Cache.UsuarioLoginCache.username), and));
                    break;
                // CARGANDO, EN_RUTA, ENTREGADO and NO_ENTREGADO always filter by @numeroViaje,
                // whatever the numeroViaje argument is. The caller must bind @numeroViaje for
                // these states.
                case FlujoPedido.CARGANDO:
                    sql.Append(String.Format("update {0} " +
                        "set estatus={1}," +
                        "fechaCargando=@fechaCargando," +
                        "usuarioCargando='{2}' " +
                        "where idRemision=@idRemision and numeroViaje=@numeroViaje"
                        , Objetos.Tablas.FLUJO_REMISION, (int)flujoPedido, escapar(Common.Cache.UsuarioLoginCache.username)));
                    break;
                case FlujoPedido.EN_RUTA:
                    sql.Append(String.Format("update {0} " +
                        "set estatus={1}," +
                        "fechaRuta=@fechaRuta," +
                        "usuarioRuta='{2}'," +
                        "chofer=@chofer," +
                        "checador=@checador," +
                        "observacionSalida=@observacionSalida," +
                        "idCamion=@idCamion," +
                        "costoViaje=@costoViaje " +
                        "where idRemision=@idRemision and numeroViaje=@numeroViaje"
                        , Objetos.Tablas.FLUJO_REMISION, (int)flujoPedido, escapar(Common.Cache.UsuarioLoginCache.username)));
                    break;
                case FlujoPedido.ENTREGADO:
                    sql.Append(String.Format("update {0} " +
                        "set estatus={1}," +
                        "fechaEntregado=@fechaEntregado," +
                        "usuarioEntregado='{2}'," +
                        "observacionEntrega=@observacionEntrega " +
                        "where idRemision=@idRemision and numeroViaje=@numeroViaje"
                        , Objetos.Tablas.FLUJO_REMISION, (int)flujoPedido, escapar(Common.Cache.UsuarioLoginCache.username)));
                    break;
                case FlujoPedido.CANCELADO:
                    sql.Append(String.Format("update {0} " +
                        "set estatus={1}," +
                        "fechaCancelado=@fechaCancelado," +
                        "usuarioCancelado='{2}'," +
                        "motivoCancelacion=@motivoCancelacion " +
                        "where idRemision=@idRemision"
                        , Objetos.Tablas.FLUJO_REMISION, (int)flujoPedido, escapar(Common.Cache.UsuarioLoginCache.username)));
                    break;
                // BLOQUEADO changes only the status, records no user or date, and affects every
                // trip row of the remision.
                case FlujoPedido.BLOQUEADO:
                    sql.Append(String.Format("update {0} " +
                        "set estatus={1} " +
                        "where idRemision=@idRemision"
                        , Objetos.Tablas.FLUJO_REMISION, (int)flujoPedido));
                    break;
                case FlujoPedido.CLIENTE:
                    sql.Append(String.Format("update {0} " +
                        "set estatus={1},"+
                        "fechaClienteLleva=@fechaClienteLleva,"+
                        "usuarioClienteLleva='{2}' " +
                        "where idRemision=@idRemision"
                        , Objetos.Tablas.FLUJO_REMISION, (int)flujoPedido, escapar(Common.Cache.UsuarioLoginCache.username)));
                    break;
                case FlujoPedido.FRENTE:
                    sql.Append(String.Format("update {0} " +
                        "set estatus={1}," +
                        "fechaFrente=@fechaFrente," +
                        "usuariofrente='{2}'," +
                        "idSucursalFrente=@idSucursalFrente " +
                        "where idRemision=@idRemision"
                        , Objetos.Tablas.FLUJO_REMISION, (int)flujoPedido, escapar(Common.Cache.UsuarioLoginCache.username)));
                    break;
                // Unlike the other states, NO_ENTREGADO takes the user from @usuarioNoEntregado
                // instead of inlining the logged-in username.
                case FlujoPedido.NO_ENTREGADO:
                    sql.Append(String.Format("update {0} " +
                        "set estatus={1}," +
                        "fechaNoEntregado=@fechaNoEntregado," +
                        "usuarioNoEntregado=@usuarioNoEntregado," +
                        "observacionNoEntregado=@observacionNoEntregado " +
                        "where idRemision=@idRemision and numeroViaje=@numeroViaje"
                        , Objetos.Tablas.FLUJO_REMISION, (int)flujoPedido));
                    break;
                default:
                    break;
            }

            return sql;
        }

        /// <summary>
        /// Doubles each backslash and each single quote so the value can sit inside a '...'
        /// literal. For example, O'Neil becomes O''Neil and a\b becomes a\\b. A null input returns
        /// null, which String.Format writes as nothing, so the literal ends up as ''.
        /// </summary>
        private static string escapar(string valor)
        {
            if (valor == null)
                return null;

            return valor.Replace("\\", "\\\\").Replace("'", "''");
        }

        public StringBuilder obtenerConceptosRemision()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("select A.idRemision,A.idProducto,B.codigoFiscal as ClaveProdServ,B.codigoInterno as NoIdentificacion,A.cantidad as Cantidad,B.descripcion as Descripcion, ");
            sql.Append("C.claveUnidadMedida as ClaveUnidad,round(A.precio/(1 + B.tasaCuota),2) as ValorUnitario, ");
            sql.Append("round(A.total/(1 + B.tasaCuota),2) as Importe,A.descuento as Descuento,round((A.total/(1 + B.tasaCuota))*B.tasaCuota,2) as montoImpuesto, ");
            sql.Append("D.unidad as Unidad,B.objImpuesto as ObjetoImp,B.impuesto as Impuesto,B.tipoFactor as TipoFactor,B.tasaCuota as TasaOCuota ");
            sql.Append(String.Format("from {0} A ", Objetos.Tablas.PRODUCTO_REMISION));
            sql.Append(String.Format("inner join {0} B on (A.idProducto=B.idProducto) ", Objetos.Tablas.PRODUCTO));
            sql.Append(String.Format("inner join {0} C on (B.idUnidadMedida=C.idUnidadMedida) ", Objetos.Tablas.UNIDAD_MEDIDA));
            sql.Append(String.Format("inner join {0} D on (B.idUnidad=D.idUnidad) ", Objetos.Tablas.CFDI_UNIDAD));
            sql.Append("where idRemision=@idRemision ");
            return sql;
        }

        public StringBuilder replicarFlujo(int numeroViaje)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("insert into flujoremision ");
            sql.Append(String.Format("select idRemision, {0} , fechaGuardado, fechaImpreso, maquinaImpresion, impresora, usuarioImpresion, now(), usuarioProceso, fechaCargando, '', ", (int)FlujoPedido.IMPRESO));
            sql.Append("fechaRuta, '', '', -1, -1, -1, fechaEntregado, '', '', fechaCancelado, usuarioCancelado, ");
            sql.Append(String.Format("motivoCancelacion, usuarioClienteLleva, fechaClienteLleva, usuarioFrente, fechaFrente, idSucursalFrente, {0},fechaNoEntregado,'','',0,0,@esFaltante ", numeroViaje));
            sql.Append(String.Format("from {0} ", Objetos.Tablas.FLUJO_REMISION));
            sql.Append("where idRemision=@idRemision ");
            sql.Append("and numeroViaje=1 ");
            return sql;
        }

        public StringBuilder cambiarDatos(bool cambiarEnvioExpress,bool cambioEnProductos)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(String.Format("update {0} set comentarios=@comentarios,fechaEntrega=@fechaEntrega,entrega=@entrega, esTransferencia=@esTransferencia, tipo=@tipo, mejoravit=@mejoravit, ",Objetos.Tablas.REMISION));
            sql.Append("recibe=@recibe, idCliente=@idCliente, idDomicilio=@idDomicilio, equipoDeSeguridad=@equipoDeSeguridad ");

            if (cambiarEnvioExpress | cambioEnProductos)
            {
                // The leading commas continue the SET list right after equipoDeSeguridad.
                sql.Append(",envioExpress=@envioExpress ");
                sql.Append(",iva=@iva ");
                sql.Append(",monto=@monto ");
                sql.Append(",total=@total ");
                sql.Append(",envio=@envio ");
                sql.Append(",envioDomingo=@envioDomingo ");
            }

            // The row must match both @consecutivo and @idRemision. If the two do not belong
            // together, no row is updated.
            sql.Append(" where consecutivo=@consecutivo and idRemision=@idRemision ");
            return sql;
        }

        /// <summary>
        /// Inserts a comment for a remision. elemento tags which part of the remision the comment
        /// belongs to, and listaComentarios filters on it.
        /// </summary>
        public StringBuilder guardarComentarios()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(String.Format("insert into {0} (idRemision,comentarios,usuarioCreacion,fechaCreacion,elemento) values ",Objetos.Tablas.COMENTARIO_REMISION));
            sql.Append("(@idRemision,@comentarios,@usuarioCreacion,@fechaCreacion,@elemento) ");
            return sql;
        }

        public StringBuilder listaComentarios()
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("select idComentarioRemision,idRemision,comentarios,usuarioCreacion,fechaCreacion,elemento ");
            sql.Append(String.Format("from {0} ", Objetos.Tablas.COMENTARIO_REMISION));
            sql.Append("where idRemision=@idRemision ");
            sql.Append("and elemento=@elemento ");
            sql.Append("order by idComentarioRemision desc ");
            return sql;
        }

        /// <summary>
        /// Produces two statements separated by semicolons, so the command must be run in a way
        /// that executes both. The remision's estatus becomes 0 when unpaid and 3 when paid. Its
        /// flow rows, for every trip since there is no numeroViaje filter, go back to IMPRESO when
        /// it was printed and to GUARDADO otherwise.
        /// </summary>
        public StringBuilder rehabilitar(bool pagado,bool impreso)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(String.Format("update {0} set ",Objetos.Tablas.REMISION));

            if (!pagado)
                sql.Append("estatus=0 ");
            else
                sql.Append("estatus=3 ");

            sql.Append("where idRemision=@idRemision; ");

            sql.Append(String.Format("update {0} set ", Objetos.Tablas.FLUJO_REMISION));

            if (impreso)
                sql.Append(String.Format("estatus = {0} ", (int)FlujoPedido.IMPRESO));
            else
                sql.Append(String.Format("estatus = {0} ", (int)FlujoPedido.GUARDADO));

            sql.Append("where idRemision=@idRemision; ");

            return sql;
        }
    }
}
