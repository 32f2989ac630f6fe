/*
 * Holds one stock adjustment of a product at a branch: the quantity, a TipoAjuste direction
 * (ENTRADA or SALIDA), the OrigenAjuste source with its id and number, the user, the date and a
 * movement catalog entry, plus quantities before and after the change. The class has no behavior,
 * so callers fill and read every property.
 */
using System;
using Common.Catalogs;
using Common.ValueObjects;

namespace Common.Entities
{
    public class AjustesAlmacen
    {
        public long idAjusteAlmacen { get; set; }
        public long idProducto { get; set; }
        public double cantidad { get; set; }
        public string descripcion { get; set; }
        public long idSucursal { get; set; }
        public TipoAjuste tipo { get; set; }
        public DateTime fecha { get; set; }
        public OrigenAjuste origen { get; set; }
        public int idUsuario { get; set; }
        public CatalogoMovimientos catalogoMovimientos { get; set; }
        public long idOrigen { get; set; }
        public int numeroOrigen { get; set; }
        public double cantidadAnterior { get; set; }
        public double cantidadPosterior { get; set; }
        public double cantidadVenta { get; set; }
        public long productoReferenciado { get; set; }
        public int identificador { get; set; }
        public int consecutivo { get; set; }
    }
}
