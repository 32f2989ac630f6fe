/*
 * Property bag with an id, consecutivo, EstatusUsoInterno, a Sucursal and a ProductoUsoInterno
 * list, which is null until set.
 */
using System.Collections.Generic;
using Common.ValueObjects;

namespace Common.Entities
{
    public class UsoInterno
    {
        public long idUsoInterno { get; set; }
        public int consecutivo { get; set; }
        public EstatusUsoInterno estatus { get; set; }
        public Sucursal sucursal { get; set; }
        public List<ProductoUsoInterno> productosUsoInterno { get; set; }
    }
}
