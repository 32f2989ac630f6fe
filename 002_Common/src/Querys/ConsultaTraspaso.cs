/*
 * Builds MySQL text for traspasos: it reads a traspaso header and its products, moves its flow row
 * to a new FlujoPedido status, and copies trip 1 of the flow into a new trip. Most values go
 * through named parameters. The logged-in user from UsuarioLoginCache and the machine name are
 * written into the text as quoted literals after escaparCadena, and enum values are cast to int
 * and written as numbers.
 */
using System;
using System.Linq;
using System.Text;
using Common.Objetos;
using Common.Cache;

namespace Common.Querys
{
    public class ConsultaTraspaso
    {

        /// <summary>
        /// Query que busca todos los datos del pedido
        /// </summary>
        /// <returns></returns>
        public StringBuilder buscarTraspaso(Int64 idTraspaso = 0)
        {
            StringBuilder consulta = new StringBuilder();
            consulta.Append("select idTraspaso,consecutivo,numeroOrden,idSucursalOrigen,idSucursalDestino, estatus, ");
            consulta.Append("descuento,monto,iva,total,impreso,numeroImpresion,motivoCancelacion, usuarioCreacion, ");
            // ifnull(null, ...) always yields its second argument, so fechaEntrega is always
            // '0001-01-01 00:00:00' in this result.
            consulta.Append("fechaCreacion,usuarioCancelacion,fechaCancelacion,usuarioModificacion,fechaModificacion, chofer, idCamion, ifnull(null, '0001-01-01 00:00:00') as fechaEntrega,atendio ");
            consulta.Append(string.Format("from {0} ", Tablas.TRASPASO));
            consulta.Append("where idSucursalOrigen=@idSucursalOrigen ");
            //Se verifica si estamos buscando por id o consecutivo
            if (idTraspaso > 0)
            {
                // An idTraspaso above 0 searches by id, while 0 or a negative value searches by
                // consecutivo. The argument only picks the filter, and the caller still binds
                // @idTraspaso or @consecutivo.
                consulta.Append("and idTraspaso=@idTraspaso ");
            }
            else
            {
                consulta.Append("and consecutivo=@consecutivo ");
            }

            return consulta;
        }

        /// <summary>
        /// Query que busca los productos que pertencen al pedido seleccionado
        /// </summary>
        /// <returns></returns>
        public StringBuilder buscarProductosTraspaso(Boolean vieneDeTablero = false)
        {
            StringBuilder consulta = new StringBuilder();
            consulta.Append("select A.idProductoTraspaso, A.idTraspaso, A.idProducto, ");
            consulta.Append("A.cantidad, A.iva, A.subtotal, ");
            if (vieneDeTablero)
            {
                consulta.Append("A.descuento, B.descripcion, B.codigoInterno, B.productoReferencia, B.cantidadVenta, ");
                // From the board, the price comes from the product's current precioVenta, and
                // importe and total both equal round(cantidad × price, 2), ignoring descuento. For
                // example, 4 × 9.999 = 39.996 becomes 40.00.
                consulta.Append("B.precioVenta as precio, round(A.cantidad*B.precioVenta,2) as importe,round(A.cantidad*B.precioVenta,2) as total ");
            }
            else {
                consulta.Append("A.descuento, B.descripcion, B.codigoInterno, B.productoReferencia, B.cantidadVenta, ");
                // Otherwise the stored price, importe and total of the traspaso line are returned.
                consulta.Append("A.precio, A.importe,A.total "); 
            }
            consulta.Append(string.Format("from {0} A ", Tablas.PRODUCTO_TRASPASO));
            consulta.Append(string.Format("inner join {0} B ", Tablas.PRODUCTO));
            consulta.Append("where A.idTraspaso=@idTraspaso ");
            // This condition turns the join without an on clause into an inner join on the
            // product.
            consulta.Append("and A.idProducto =B.idProducto ");


            return consulta;
        }

        /// <summary>
        /// Query que actualiza el flujo del pedido dependiendo de los parametros
        /// </summary>
        /// <returns></returns>
        public StringBuilder updateFlujoTraspaso(Common.ValueObjects.FlujoPedido flujoTraspaso)
        {
            StringBuilder query = new StringBuilder();
            // The user name is escaped once and reused by every case that writes it as a literal.
            string usuario = escaparCadena(UsuarioLoginCache.username);
            switch (flujoTraspaso)
            {
                // GUARDADO, and any value without a case, returns an empty builder, so the caller
                // gets empty text.
                case Common.ValueObjects.FlujoPedido.GUARDADO:
                    break;
                case Common.ValueObjects.FlujoPedido.IMPRESO:
                    // The IMPRESO, CANCELADO, BLOQUEADO and CLIENTE updates have no numeroViaje
                    // filter, so they change every trip row of the traspaso.
                    query.Append(string.Format("update {0} set estatus={1},fechaImpreso=@fechaImpreso,usuarioImpresion='{2}',maquinaImpresion='{3}',impresora=@impresora where idTraspaso=@idTraspaso", Tablas.FLUJO_TRASPASO, (Int32)flujoTraspaso, usuario, escaparCadena(System.Environment.MachineName)));
                    break;
                case Common.ValueObjects.FlujoPedido.PROCESO:
                    // The PROCESO, CARGANDO, EN_RUTA, ENTREGADO and NO_ENTREGADO updates touch
                    // only the trip bound to @numeroViaje.
                    query.Append(string.Format("update {0} set estatus={1},fechaProceso=@fechaProceso,usuarioProceso='{2}' where idTraspaso=@idTraspaso and numeroViaje=@numeroViaje", Tablas.FLUJO_TRASPASO, (Int32)flujoTraspaso, usuario));
                    break;
                case Common.ValueObjects.FlujoPedido.CARGANDO:
                    query.Append(string.Format("update {0} set estatus={1},fechaCargando=@fechaCargando,usuarioCargando='{2}' where idTraspaso=@idTraspaso and numeroViaje=@numeroViaje", Tablas.FLUJO_TRASPASO, (Int32)flujoTraspaso, usuario));
                    break;
                case Common.ValueObjects.FlujoPedido.EN_RUTA:
                    // Leaving for the route also records driver, checker, truck, exit notes and
                    // trip cost.
                    query.Append(string.Format("update {0} set estatus={1},fechaRuta=@fechaRuta,usuarioRuta='{2}',chofer=@chofer,checador=@checador,observacionSalida=@observacionSalida,idCamion=@idCamion,costoViaje=@costoViaje where idTraspaso=@idTraspaso and numeroViaje=@numeroViaje", Tablas.FLUJO_TRASPASO, (Int32)flujoTraspaso, usuario));
                    break;
                case Common.ValueObjects.FlujoPedido.ENTREGADO:
                    query.Append(string.Format("update {0} set estatus={1},fechaEntregado=@fechaEntregado,usuarioEntregado='{2}',observacionEntrega=@observacionEntrega where idTraspaso=@idTraspaso and numeroViaje=@numeroViaje", Tablas.FLUJO_TRASPASO, (Int32)flujoTraspaso, usuario));
                    break;
                case Common.ValueObjects.FlujoPedido.CANCELADO:
                    query.Append(string.Format("update {0} set estatus={1},fechaCancelado=@fechaCancelado,usuarioCancelado='{2}',motivoCancelacion=@motivoCancelacion where idTraspaso=@idTraspaso", Tablas.FLUJO_TRASPASO, (Int32)flujoTraspaso, usuario));
                    break;
                case Common.ValueObjects.FlujoPedido.BLOQUEADO:
                    query.Append(string.Format("update {0} set estatus={1} where idTraspaso=@idTraspaso", Tablas.FLUJO_TRASPASO, (Int32)flujoTraspaso));
                    break;
                case Common.ValueObjects.FlujoPedido.CLIENTE:
                    query.Append(string.Format("update {0} set estatus={1},fechaClienteLleva=@fechaClienteLleva,usuarioClienteLleva='{2}' where idTraspaso=@idTraspaso", Tablas.FLUJO_TRASPASO, (Int32)flujoTraspaso, usuario));
                    break;
                case Common.ValueObjects.FlujoPedido.NO_ENTREGADO:
                    // NO_ENTREGADO takes the user from the @usuarioNoEntregado parameter instead
                    // of the cached login.
                    query.Append(string.Format("update {0} set estatus={1},fechaNoEntregado=@fechaNoEntregado,usuarioNoEntregado=@usuarioNoEntregado,observacionNoEntregado=@observacionNoEntregado where idTraspaso=@idTraspaso and numeroViaje=@numeroViaje", Tablas.FLUJO_TRASPASO, (Int32)flujoTraspaso));
                    break;
            }
            
            return query;
        }

        public StringBuilder replicarFlujo(int numeroViaje)
        {

            StringBuilder queryInsert = new StringBuilder();
            queryInsert.Append(string.Format("insert into {0} ", Tablas.FLUJO_TRASPASO));
            // The insert has no column list, so the values must follow the flow table's column
            // order. The new row starts at status IMPRESO, and now() fills one of its dates.
            queryInsert.Append(string.Format("select idTraspaso, {0} , fechaGuardado, fechaImpreso, maquinaImpresion, impresora, usuarioImpresion, now(), usuarioProceso, fechaCargando, '', ", (Int32)Common.ValueObjects.FlujoPedido.IMPRESO));
            queryInsert.Append("fechaRuta, '', '', -1, -1, -1, fechaEntregado, '', '', fechaCancelado, usuarioCancelado, ");
            // numeroViaje is written as a literal, the caller binds @esFaltante and @idTraspaso,
            // and several copied fields are reset to '' or -1 or 0.
            queryInsert.Append(string.Format("motivoCancelacion, {0},fechaClienteLleva,usuarioClienteLleva,fechaNoEntregado,'','',0,0,@esFaltante ", numeroViaje ));
            queryInsert.Append(string.Format("from {0} ", Tablas.FLUJO_TRASPASO));
            queryInsert.Append("where idTraspaso=@idTraspaso ");
            // The source is always trip 1; if that row is missing, nothing is inserted.
            queryInsert.Append("and numeroViaje=1 ");

            return queryInsert;
        }

        /// <summary>
        /// Makes a value usable inside a single-quoted MySQL literal. For example, a'b becomes a''b
        /// and a\b becomes a\\b.
        /// </summary>
        private static string escaparCadena(string valor)
        {
            if (valor == null)
            {
                // A null value is returned as null, and string.Format then writes it as an empty
                // string, so the literal becomes ''.
                return valor;
            }
            return valor.Replace("\\", "\\\\").Replace("'", "''");
        }

    }
}
