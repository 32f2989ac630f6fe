/*
 * Minimal order reference holding the id, the consecutive and the order type.
 */
using Common.ValueObjects;

namespace Common.Objetos
{
    public class OrdenDTO
    {
        public long idOrden { get; set; }
        public int consecutivo { get; set; }
        public TipoOrden tipoOrden { get; set; }
    }
}
