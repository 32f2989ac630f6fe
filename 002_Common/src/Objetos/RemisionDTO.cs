/*
 * Search and action input for a remision. The tests show buscarRemision filtering by whichever id
 * is set and reading the read-only copy when soloLectura is true.
 */
using Common.Catalogs;
using Common.ValueObjects;

namespace Common.Objetos
{
    public class RemisionDTO
    {
        public long idRemision { get; set; }
        public int consecutivo { get; set; }
        public int numeroCotizacion { get; set; }
        public bool soloLectura { get; set; }
        public AccionesRemision accion { get; set; }
        public bool vieneDeRehabilitar { get; set; }
        public EstatusVentas estatus { get; set; }
        public CatalogoTipoRemision tipoRemision { get; set; }
    }
}
