/*
 * Builds MySQL text for órdenes: a lookup of one orden, its product lines joined with the catalog,
 * a reset of its surtido, and a per-product price change. Every value comes from named parameters,
 * so the caller binds @idOrden and the other keys.
 */
using System.Linq;
using System.Text;
using Common.Objetos;

namespace Common.Querys
{
    public class ConsultaOrden
    {
        /// <summary>
        /// Query que busca una orden especifica
        /// </summary>
        /// <returns></returns>
        public StringBuilder buscarOrden()
        {
            StringBuilder consulta = new StringBuilder();
            consulta.Append("select idOrden,consecutivo,tipoOrden,idProveedor,idSucursal,fechaEntrega, ");
            consulta.Append("estatus,metodoSurtido,comentarios,maquina,referenciaOrden,solicitante, ");
            consulta.Append("usuarioSurtido,fechaSurtido,motivoCancelacion,usuarioCancelacion,fechaCancelacion, ");
            consulta.Append("usuarioCreacion,fechaCreacion,fechaModificacion,usuarioModificacion ");
            consulta.Append(string.Format("from {0} ", Tablas.ORDEN));
            // Branch, consecutivo and tipoOrden are used together to find the orden.
            consulta.Append("where idSucursal=@idSucursal ");
            consulta.Append("and consecutivo=@consecutivo ");
            consulta.Append("and tipoOrden=@tipoOrden ");

            return consulta;
        }
        /// <summary>
        /// Query que busca los productos de una orden especifica
        /// </summary>
        /// <returns></returns>
        public StringBuilder buscarProductosOrden()
        {
            StringBuilder consulta = new StringBuilder();
            consulta.Append("select A.idProductoOrden,A.idOrden,A.idProducto,A.cantidadSolicitada,A.cantidadSurtida, ");
            consulta.Append("A.precioCompraActual,A.precioCompraOrden,A.idSucursal,A.estatusProducto,A.productoReferencia, ");
            // Both A.productoReferencia and B.productoReferencia are selected, so the result has
            // two columns with that name.
            consulta.Append("B.descripcion, B.codigoInterno, B.productoReferencia, B.cantidadVenta ");
            consulta.Append(string.Format("from {0} A ", Tablas.PRODUCTO_ORDEN));
            // The join has no on clause; the product match in the where clause below makes it act
            // as an inner join.
            consulta.Append(string.Format("inner join {0} B ", Tablas.PRODUCTO));
            consulta.Append("where A.idOrden=@idOrden ");
            consulta.Append("and A.idProducto =B.idProducto ");

            return consulta;
        }

        /// <summary>
        /// Query que quita el surtido y deja pendiente la orden seleccionada
        /// </summary>
        /// <returns></returns>
        public StringBuilder quitarSurtido()
        {
            StringBuilder consulta = new StringBuilder();
            // Two statements in one command text, so the connection must accept multiple
            // statements. The orden returns to status 0 with no surtido method and an empty
            // reference.
            consulta.Append(string.Format("update {0} set estatus=0,metodoSurtido=0,referenciaOrden='' where idOrden=@idOrden and tipoOrden=@tipoOrden; ", Tablas.ORDEN));
            // Every product line of the orden is set back to zero supplied and status 0; this
            // statement does not check tipoOrden.
            consulta.Append(string.Format("update {0} set cantidadSurtida=0,estatusProducto=0 where idOrden=@idOrden; ", Tablas.PRODUCTO_ORDEN));

            return consulta;
        }

        public StringBuilder actualizarPrecioNegociado()
        {
            StringBuilder consulta = new StringBuilder();
            // Only the one product line identified by idOrden and idProducto gets the negotiated
            // price.
            consulta.Append(string.Format("update {0} set precioCompraOrden=@precioCompraOrden where idOrden=@idOrden and idProducto=@idProducto; ", Tablas.PRODUCTO_ORDEN));

            return consulta;
        }

    }
}
