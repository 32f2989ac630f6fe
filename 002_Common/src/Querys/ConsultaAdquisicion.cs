/*
 * Builds the SQL text that lists the product lines of one acquisition, each joined to its product
 * row for code, description, reference and sale quantity; the caller must bind
 * @idAcquisicion-style parameter @idAdquisicion.
 */
using Common.Objetos;
using System.Text;

namespace Common.Querys
{
    public class ConsultaAdquisicion
    {
        public StringBuilder productosAdquisicion()
        {
            StringBuilder query = new StringBuilder();

            query.Append("select	A.idProductoAdquisicion,A.idAdquisicion,A.idProducto,A.cantidad,A.precio, ");
            query.Append("A.importe,B.codigoInterno,B.descripcion,B.productoReferencia,B.cantidadVenta ");
            query.Append(string.Format("from	{0} A ", Tablas.PRODUCTO_ADQUISICION));
            query.Append(string.Format("inner	join {0} B on (A.idProducto=B.idProducto) ", Tablas.PRODUCTO));
            // The always-true condition lets every filter after it begin with and.
            query.Append("where 1=1 ");
            query.Append("and idAdquisicion=@idAdquisicion ");

            return query;
        }

    }
}
