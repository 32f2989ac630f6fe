/*
 * Product line with product, reference and Sucursal ids plus four double quantities: cantidad,
 * cantidadOriginal, cantidadEnviar and cantidadVenta.
 */
namespace Common.Entities
{
    public class ProductoRemision
    {
        public long idProducto { get; set; }
        public long productoReferencia { get; set; }
        public long idSucursal { get; set; }
        public double cantidad { get; set; }
        public double cantidadOriginal { get; set; }
        public double cantidadEnviar { get; set; }
        public double cantidadVenta { get; set; }
    }
}
