/*
 * Builds MySQL command text for envío records and returns it as StringBuilder objects, which
 * callers run with their own named parameters such as @idSucursalOrigen, @fechaInicio, @fechaFin,
 * @idEnvio, @idRemision and @consecutivo. The listing queries filter by the sending or receiving
 * branch and a date window. The detail queries fetch one envío, its remisión, its products, or the
 * rows matching a remisión. replicarFlujo writes a copy of an envío's trip 1 as a new trip row.
 * Table names come from Tablas constants, and the class keeps no state, so its methods can be
 * called in any order.
 */
using Common.Objetos;
using Common.ValueObjects;
using System.Text;

namespace Common.Querys
{
    public class ConsultaEnvios
    {
        /// <summary>
        /// Realiza las buscqueda correspondiente a los pedidos enviados
        /// </summary>
        /// <returns></returns>
        public StringBuilder obtenerPedidosEnviados(bool buscarCancelados = false) {
            StringBuilder consulta = new StringBuilder();
            consulta.Append("select A.idEnvio, A.consecutivo, B.descripcion, A.estatus, A.idRemision, A.motivoCancelacion, A.fechaCancelacion, A.usuarioCancelacion, ");
            // fechaEntrega is read twice, the second time under the alias fechaPago, so the
            // fechaPago column in this result holds the delivery date.
            consulta.Append("A.fechaCreacion,A.fechaEntrega,A.total,A.abono,A.restante,A.fechaEntrega as fechaPago, ");
            //Otros
            consulta.Append("(case A.modoEnvio when 1 then 'Por Cobrar' when 2 then 'Pago Parcial' when 3 then 'Pagado' when 4 then 'Firma' end) as modoEnvio, ");
            // Both case expressions turn codes 1 to 4 into labels; any other code gives NULL
            // because neither case has an else branch.
            consulta.Append("(case C.tipo when 1 then 'Pedido' when 2 then 'Crédito' when 3 then 'N. sin Envio' when 4 then 'C. se lo Lleva' end) as tipoCadena, ");
            consulta.Append("D.descripcion as origen, ");
            consulta.Append("D.idSucursal, ");
            consulta.Append("A.comentarios, A.tipo, A.numeroViaje, A.viajeCompleto ");
            //from
            consulta.Append(string.Format("from {0} A inner join {1} B on (A.idSucursalDestino=B.idSucursal) ", Tablas.ENVIO, Tablas.SUCURSAL));
            consulta.Append(string.Format("inner join {0} C on (A.idRemision=C.idRemision) ", Tablas.REMISION));
            // D joins the branch table on the destination branch, the same row as B, so the
            // columns named origen and idSucursal hold the destination branch here.
            consulta.Append(string.Format("inner join {0} D on (A.idSucursalDestino=D.idSucursal) ", Tablas.SUCURSAL));
            // Only envíos whose origin is the branch bound to @idSucursalOrigen are listed.
            consulta.Append("where A.idSucursalOrigen=@idSucursalOrigen ");
            if (buscarCancelados)
            {
                // With buscarCancelados, only status 6 rows are kept; without it, every status is
                // listed.
                consulta.Append("and A.estatus=6 ");
            }
            consulta.Append("and ( ");
            // Dates are compared as 'YYYY-MM-DD' text, so @fechaInicio and @fechaFin must be in
            // that form. Both bounds are inclusive, so a row stamped late on the end day still
            // matches.
            consulta.Append("DATE_FORMAT(A.fechaEntrega,'%Y-%m-%d') between @fechaInicio and @fechaFin ");
            consulta.Append("or DATE_FORMAT(A.fechaCreacion,'%Y-%m-%d') between @fechaInicio and @fechaFin ");
            if (buscarCancelados)
            {
                // Cancelled rows can also enter the window through their cancellation date.
                consulta.Append("or DATE_FORMAT(A.fechaCancelacion,'%Y-%m-%d') between @fechaInicio and @fechaFin ");
            }
            // The parenthesis closes the OR group, so the branch filter and the status filter
            // apply to every date alternative.
            consulta.Append(") ");
            consulta.Append("order by A.estatus,A.idSucursalDestino, A.consecutivo, A.numeroViaje");

            // The text is returned without being run; the caller binds the parameters and executes
            // it.
            return consulta;

        }

        /// <summary>
        /// Realiza la busqueda correspondiente a los pedidos recibidoss
        /// </summary>
        /// <returns></returns>
        public StringBuilder obtenerPedidosRecibidos()
        {
            StringBuilder consulta = new StringBuilder();
            // This mirrors the sent list from the receiving side; fechaCreacion and fechaEntrega
            // are selected twice across these two lines, and fechaEntrega is also aliased as
            // fechaPago.
            consulta.Append("select A.idEnvio, A.consecutivo, B.descripcion, A.estatus, A.idRemision, A.motivoCancelacion, A.fechaCancelacion, A.usuarioCancelacion,A.fechaCreacion,A.fechaEntrega, ");
            consulta.Append("A.fechaCreacion,A.fechaEntrega,A.total,A.abono,A.restante,A.fechaEntrega as fechaPago, ");
            //Otros
            consulta.Append("(case A.modoEnvio when 1 then 'Por Cobrar' when 2 then 'Pago Parcial' when 3 then 'Pagado' when 4 then 'Firma' end) as modoEnvio, ");
            consulta.Append("(case C.tipo when 1 then 'Pedido' when 2 then 'Crédito' when 3 then 'N. sin Envio' when 4 then 'C. se lo Lleva' end) as tipoCadena, ");
            consulta.Append("D.descripcion as origen, ");
            consulta.Append("D.idSucursal, ");
            // Unlike the sent list, this query also returns viajePagado.
            consulta.Append("A.comentarios, A.tipo, A.numeroViaje, A.viajeCompleto, A.viajePagado ");
            //from
            consulta.Append(string.Format("from {0} A inner join {1} B on (A.idSucursalOrigen=B.idSucursal) ", Tablas.ENVIO, Tablas.SUCURSAL));
            consulta.Append(string.Format("inner join {0} C on (A.idRemision=C.idRemision) ", Tablas.REMISION));
            consulta.Append(string.Format("inner join {0} D on (A.idSucursalOrigen=D.idSucursal) ", Tablas.SUCURSAL));
            // The date test has no cancellation-date alternative and no status filter, so
            // cancelled envíos show up only by delivery or creation date.
            consulta.Append("where A.idSucursalDestino=@idSucursalDestino ");
            consulta.Append("and (DATE_FORMAT(A.fechaEntrega,'%Y-%m-%d') between @fechaInicio and @fechaFin or DATE_FORMAT(A.fechaCreacion,'%Y-%m-%d') between @fechaInicio and @fechaFin) ");
            consulta.Append("order by A.estatus,A.idSucursalOrigen, A.consecutivo, A.numeroViaje");

            return consulta;
        }

        public StringBuilder obtenerInformacionEnvio()
        {
            StringBuilder consulta = new StringBuilder();
            // Every envío column is read, plus the origin branch description as B.descripcion, for
            // a single envío.
            consulta.Append("select A.idEnvio,A.idRemision,A.consecutivo,A.fechaEntrega,A.idSucursalOrigen,A.tipo,A.modoEnvio,A.total,A.abono,A.restante,A.montosCeros,A.idSucursalDestino, A.envia,A.comentarios,A.estatus,A.numeroImpresion,A.fechaCargado,A.fechaEnRuta,A.fechaEntregado,A.observacionesSalida,A.chofer,A.checador, A.observacionesEntrega,A.motivoCancelacion,A.fechaCancelacion,A.usuarioCancelacion,A.usuarioCreacion,A.fechaCreacion,A.usuarioModificacion,A.fechaModificacion, B.descripcion,A.idCamion,A.fechaPago,A.usuarioPago, A.usuarioClienteLleva, A.fechaClienteLleva, A.fechaProceso, A.fechaBloqueo, A.numeroViaje, A.viajeCompleto, A.viajePagado,A.esFaltante,A.abonoOriginal,A.faltanteOriginal,A.montoOriginal ");
            consulta.Append(string.Format("from {0} A inner join {1} B on (A.idSucursalOrigen = B.idSucursal)", Tablas.ENVIO, Tablas.SUCURSAL));
            // idEnvio identifies at most one row.
            consulta.Append("where A.idEnvio=@idEnvio");

            return consulta;
        }

        public StringBuilder buscarRemisionEnvio()
        {
            StringBuilder query = new StringBuilder();
            query.Append("select idRemision, numeroCotizacion, consecutivo, ");
            query.Append("tipo, idCliente, idDomicilio, fechaEntrega, ");
            query.Append("idSucursal, recibe, estatus, descuento, ");
            query.Append("monto, iva, parametro, envio, envioDomingo, ");
            query.Append("total, impreso, atiende, entrega, fechaPago, ");
            query.Append("motivoCancelacion, llaveComprobante, esFrente, ");
            query.Append("fleteDomingo, pagado, envioExpress, ");
            query.Append("envioCredito, mejoravit, numeroImpresion, usuarioCreacion, ");
            query.Append("fechaCreacion, usuarioCancelacion, fechaCancelacion, comentarios, usuarioPago, sucursalPago, esTransferencia, equipoDeSeguridad ");
            query.Append(string.Format("from {0} ", Tablas.REMISION));
            // Both idRemision and consecutivo must match, so a remisión id with the wrong
            // consecutivo returns nothing.
            query.Append("where idRemision=@idRemision ");
            query.Append("and consecutivo=@consecutivo ");

            return query;
        }

        public StringBuilder buscarProductosEnvio()
        {
            StringBuilder consulta = new StringBuilder();
            consulta.Append("select A.idProductoenvio, A.idEnvio, A.idProducto, ");
            consulta.Append("A.cantidad,A.cantidadEnviar, A.precio, A.importe, A.iva, A.subtotal, ");
            consulta.Append("A.descuento, A.total, B.descripcion, B.codigoInterno, B.productoReferencia, B.cantidadVenta,A.atipica,A.consecutivoPromocion,A.idIncidenciaCliente,A.precioCompra ");
            //from
            consulta.Append(string.Format("from {0} A ", Tablas.PRODUCTO_ENVIO));
            consulta.Append(string.Format("inner join {0} B on (A.idProducto=B.idProducto) ", Tablas.PRODUCTO));
            // C joins the envío only to reach its idRemision for the alternative filter below.
            consulta.Append(string.Format("inner join {0} C on (A.idEnvio=C.idEnvio) ", Tablas.ENVIO));
            consulta.Append("where A.idEnvio=@idEnvio ");
            // SQL binds and tighter than or, so a row matches either by @idEnvio alone or by
            // @idRemision together with the product condition.
            consulta.Append("or \tC.idRemision=@idRemision ");
            consulta.Append("and A.idProducto = B.idProducto ");

            return consulta;
        }

        public StringBuilder buscarEnviosCobro()
        {
            StringBuilder consulta = new StringBuilder();
            consulta.Append("select A.idEnvio,A.consecutivo,B.fechaCreacion as fechaPedido,concat(D.nombre,' ', D.apellidoPaterno, ' ', D.apellidoMaterno) as cliente, ");
            consulta.Append("E.descripcion as origen,A.fechaCreacion as fechaEnvio,F.descripcion as destino,A.idSucursalOrigen,A.idSucursalDestino, ");
            // Status codes 10 to 12 become labels, and other statuses give NULL. The restante
            // balance is exposed as monto.
            consulta.Append("A.tipo,A.restante as monto,(case A.estatus when 10 then 'Por Cobrar' when 11 then 'Pagado' when 12 then 'Por Eliminar' end) as estatus, A.idRemision, A.numeroViaje, A.viajeCompleto, A.viajePagado ");
            consulta.Append(string.Format("from {0} A ", Tablas.ENVIO));
            consulta.Append(string.Format("inner join {0} B on (A.idRemision=B.idRemision) ", Tablas.REMISION));
            consulta.Append(string.Format("inner join {0} C on (B.idCliente=C.idCliente) ", Tablas.CLIENTE));
            // The client name is built from the person row; MySQL CONCAT returns NULL if any name
            // part is NULL.
            consulta.Append(string.Format("inner join {0} D on (C.idPersona=D.idPersona) ", Tablas.PERSONA));
            consulta.Append(string.Format("inner join {0} E on (A.idSucursalOrigen=E.idSucursal) ", Tablas.SUCURSAL));
            consulta.Append(string.Format("inner join {0} F on (A.idSucursalDestino=F.idSucursal) ", Tablas.SUCURSAL));
            consulta.Append("where DATE_FORMAT(A.fechaCreacion,'%Y-%m-%d') between @fechaInicio and @fechaFin ");
            // Only envíos with tipo 2 are listed.
            consulta.Append("and A.tipo = 2 ");
            // The same parameter @idSucusal is bound once and tested against both sides, so the
            // branch sees envíos it sent and envíos it received.
            consulta.Append("and (A.idSucursalOrigen = @idSucusal or A.idSucursalDestino = @idSucusal) ");

            return consulta;
        }

        public StringBuilder buscarEnvioExistente()
        {
            StringBuilder consulta = new StringBuilder();
            consulta.Append("select A.idEnvio,A.estatus,B.pagado, A.idSucursalDestino,B.sucursalPago as idSucursalPago, A.tipo, A.idRemision, A.numeroViaje, A.viajeCompleto, A.viajePagado, ");
            // fechaEstatus picks the date column that matches the current status. For example,
            // status 4 gives fechaEnRuta, and any status outside 0 to 8 falls back to
            // fechaModificacion.
            consulta.Append("(case A.estatus ");
            consulta.Append("when 0 then A.fechaCreacion ");
            consulta.Append("when 1 then A.fechaModificacion ");
            consulta.Append("when 2 then A.fechaProceso ");
            consulta.Append("when 3 then A.fechaCargado ");
            consulta.Append("when 4 then A.fechaEnRuta ");
            consulta.Append("when 5 then A.fechaEntregado ");
            consulta.Append("when 6 then A.fechaCancelacion ");
            consulta.Append("when 7 then A.fechaBloqueo ");
            consulta.Append("when 8 then A.fechaCLienteLleva ");
            consulta.Append("else A.fechaModificacion ");
            consulta.Append("end ) as fechaEstatus,esFaltante,abonoOriginal,faltanteOriginal,montoOriginal ");
            consulta.Append(string.Format("from {0} A ", Tablas.ENVIO));
            consulta.Append(string.Format("inner join {0} B on (A.idRemision=B.idRemision) ", Tablas.REMISION));
            consulta.Append("where A.idRemision=@idRemision ");
            consulta.Append("and A.consecutivo=@consecutivo ");
            consulta.Append("and A.idSucursalOrigen=@idSucursalOrigen ");
            // Rows whose remisión is paid come first, so a caller reading only the first row gets
            // a paid one when there is one.
            consulta.Append("order by B.pagado desc ");

            return consulta;
        }

        public StringBuilder replicarFlujo(int numeroViaje, long idEnvio)
        {
            StringBuilder queryInsert = new StringBuilder();
            queryInsert.Append("insert into envio ");
            // The insert lists no target columns, so the values must match the envio table's
            // column order exactly. Adding or reordering a column in that table requires changing
            // this list.
            queryInsert.Append(string.Format("select {0},idRemision,consecutivo,fechaEntrega,idSucursalOrigen,tipo,modoEnvio,total,abono,restante,montosCeros,idSucursalDestino, ", idEnvio));
            // The copied row gets status 1, '0001-01-01' placeholders for the process dates, and
            // empty or -1 values in several fields, while amounts, parties and creation data are
            // copied.
            queryInsert.Append("envia,comentarios,1,numeroImpresion,'0001-01-01','0001-01-01','0001-01-01','',-1,-1,'', ");
            queryInsert.Append("'','0001-01-01','',usuarioCreacion,fechaCreacion,usuarioModificacion,fechaModificacion,'0001-01-01', ");
            // The new trip number goes in as a literal, and @esFaltante sets the shortage flag.
            queryInsert.Append(string.Format("'0001-01-01',-1,fechaPago,usuarioPago,null,null,0,{0},0,0,@esFaltante,abonoOriginal,faltanteOriginal,montoOriginal ", numeroViaje));
            queryInsert.Append(string.Format("from {0} ", Tablas.ENVIO));
            queryInsert.Append("where idEnvio=@idEnvio ");
            // The copy is always taken from trip 1 of the source envío; if that row is missing,
            // nothing is inserted.
            queryInsert.Append("and numeroViaje=1 ");

            return queryInsert;
        }
    }
}
