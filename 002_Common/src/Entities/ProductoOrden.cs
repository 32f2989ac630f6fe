/*
 * One product line of an order: requested and supplied quantities, current and order purchase
 * prices, branch, description, internal code and an EstatusProductoOrden status. agrupadorPagina
 * and contador are plain ints with no logic here, and productoReferencia and cantidadVenta repeat
 * the pair found on the other product line entities.
 */
using Common.ValueObjects;

namespace Common.Entities
{
    public class ProductoOrden
    {
        public int idProductoOrden { get; set; }
        public long idOrden { get; set; }
        public long idProducto { get; set; }
        public double cantidadSolicitada { get; set; }
        public double cantidadSurtida { get; set; }
        public double precioCompraActual { get; set; }
        public double precioCompraOrden { get; set; }
        public long idSucursal { get; set; }
        public string descripcion { get; set; }
        public string codigoInterno { get; set; }
        public long productoReferencia { get; set; }
        public int agrupadorPagina { get; set; }
        public EstatusProductoOrden estatusProducto { get; set; }
        public double cantidadVenta { get; set; }
        public int contador { get; set; }
    }
}
