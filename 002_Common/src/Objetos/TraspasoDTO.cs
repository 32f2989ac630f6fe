/*
 * Holds a traspaso id, consecutivo and EstatusVentas status.
 */
using Common.ValueObjects;

namespace Common.Objetos
{
    public class TraspasoDTO
    {
        public long idTraspaso { get; set; }
        public int consecutivo { get; set; }
        public EstatusVentas estatus { get; set; }
    }
}
