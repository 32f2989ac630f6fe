/*
 * Holds remision, Sucursal and destination ids, a FlujoPedido status, consecutivo and the time
 * that status was set.
 */
using System;
using Common.ValueObjects;

namespace Common.Entities
{
    public class ValidarRemisionSucursal
    {
        public long idRemision { get; set; }
        public long idSucursal { get; set; }
        public FlujoPedido estatus { get; set; }
        public int consecutivo { get; set; }
        public DateTime fechaEstatus { get; set; }
        public long sucursalDestino { get; set; }
    }
}
