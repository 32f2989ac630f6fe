/*
 * Carries one stock movement of a product at a branch: quantities, a TipoAjuste direction, an
 * OrigenAjuste source with its id and consecutive, and a numeric movement catalog id where
 * AjustesAlmacen holds the catalog object.
 */
using Common.ValueObjects;

namespace Common.Objetos
{
    public class MovimientoContrarioDTO
    {
        public long idProducto { get; set; }
        public long productoReferenciado { get; set; }
        public long idSucursal { get; set; }
        public double cantidad { get; set; }
        public double cantidadVenta { get; set; }
        public TipoAjuste tipo { get; set; }
        public string descripcion { get; set; }
        public int idCatalogoMovimiento { get; set; }
        public OrigenAjuste origen { get; set; }
        public long idOrigen { get; set; }
        public int consecutivo { get; set; }
    }
}
