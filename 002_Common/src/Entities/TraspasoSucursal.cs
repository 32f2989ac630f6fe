/*
 * Flat, mutable row for a traspaso that holds the origin and destination Sucursal as both id and
 * name, an EstatusVentas status, people fields, a filtro string, a total, a productos count and
 * paginas. Unset dates stay at DateTime.MinValue, and nothing here derives paginas from productos.
 */
using System;
using Common.ValueObjects;

namespace Common.Entities
{
    public class TraspasoSucursal
    {
        public long idTraspaso { get; set; }
        public int consecutivo { get; set; }
        public DateTime fecha { get; set; }
        public long idSucursalOrigen { get; set; }
        public string sucursalOrigen { get; set; }
        public string sucursalDestino { get; set; }
        public long idSucursalDestino { get; set; }
        public EstatusVentas estatusTraspaso { get; set; }
        public string usuarioCreacion { get; set; }
        public string atendio { get; set; }
        public string filtro { get; set; }
        public DateTime fechaEntrega { get; set; }
        public double total { get; set; }
        public int productos { get; set; }
        public int paginas { get; set; }
    }
}
