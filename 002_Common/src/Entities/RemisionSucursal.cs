/*
 * Row of the branch remision listing, with client, address, date, FlujoPedido status, payment data
 * and EstatusVentas. ConsultaRemisionSucursal selects the same origin and destination columns both
 * under the string names and aliased as idSucursalOrigen and idSucursalDestino, so each name pair
 * is read from one column.
 */
using System;
using Common.ValueObjects;

namespace Common.Entities
{
    public class RemisionSucursal
    {
        public int idRemisionSucursal { get; set; }
        public long idRemision { get; set; }
        public int consecutivo { get; set; }
        public string cliente { get; set; }
        public string direccion { get; set; }
        public DateTime fecha { get; set; }
        public string sucursalOrigen { get; set; }
        public string sucursalDestino { get; set; }
        public FlujoPedido estatus { get; set; }
        public DateTime fechaEstatus { get; set; }
        public long idSucursalOrigen { get; set; }
        public long idSucursalDestino { get; set; }
        public string filtro { get; set; }
        public bool pagado { get; set; }
        public long sucursalPago { get; set; }
        public string usuarioPago { get; set; }
        public EstatusVentas estatusVentas { get; set; }
        public DateTime fechaPago { get; set; }
        public long idCliente { get; set; }
        public string estatusStr { get; set; }
    }
}
