/*
 * Ticket lookup data: id, consecutive, sales status and an identificador number.
 */
using Common.ValueObjects;

namespace Common.Objetos
{
    public class TicketDTO
    {
        public long idTicket { get; set; }
        public int consecutivo { get; set; }
        public EstatusVentas estatus { get; set; }
        public int identificador { get; set; }
    }
}
