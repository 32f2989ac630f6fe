/*
 * Product line with product and reference ids and three double quantities: cantidad,
 * cantidadDevolver and cantidadVenta.
 */
namespace Common.Entities
{
    public class ProductoDevolucion
    {
        public long idProducto { get; set; }
        public long productoReferencia { get; set; }
        public double cantidad { get; set; }
        public double cantidadDevolver { get; set; }
        public double cantidadVenta { get; set; }
    }
}
