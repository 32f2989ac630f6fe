/*
 * Product line with product and reference ids plus the double quantities cantidad and
 * cantidadVenta.
 */
namespace Common.Entities
{
    public class ProductoAdquisicion
    {
        public long idProducto { get; set; }
        public long productoReferencia { get; set; }
        public double cantidad { get; set; }
        public double cantidadVenta { get; set; }
    }
}
