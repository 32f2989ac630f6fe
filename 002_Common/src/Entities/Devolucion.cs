/*
 * Property bag with an id, consecutivo, ElementoDevolucion, EstatusVentas status, a Sucursal and a
 * ProductoDevolucion list, which is null until set.
 */
using System.Collections.Generic;
using Common.ValueObjects;

namespace Common.Entities
{
    public class Devolucion
    {
        public long idDevolucion { get; set; }
        public int consecutivo { get; set; }
        public ElementoDevolucion elemento { get; set; }
        public EstatusVentas estatus { get; set; }
        public Sucursal sucursal { get; set; }
        public List<ProductoDevolucion> productosDevolucion { get; set; }
    }
}
