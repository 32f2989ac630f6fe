/*
 * Product line with product, reference and Sucursal ids plus the double quantities cantidad and
 * cantidadVenta.
 */
namespace Common.Entities
{
    public class ProductoTicket
    {
        public long idProducto { get; set; }
        public long productoReferencia { get; set; }
        public long idSucursal { get; set; }
        public double cantidad { get; set; }
        public double cantidadVenta { get; set; }
    }
}
