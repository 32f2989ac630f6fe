/*
 * Property bag for an Envio with an id, TipoEnvio, FlujoPedido status, Remision, destination
 * Sucursal and lines typed as ProductoRemision.
 */
using System.Collections.Generic;
using Common.ValueObjects;

namespace Common.Entities
{
    public class Envio
    {
        public long idEnvio { get; set; }
        public TipoEnvio tipo { get; set; }
        public FlujoPedido estatus { get; set; }
        public Remision remision { get; set; }
        public Sucursal sucursalDestino { get; set; }
        public List<ProductoRemision> productosEnvio { get; set; }
    }
}
