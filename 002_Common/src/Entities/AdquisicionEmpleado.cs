/*
 * Property bag with an id, consecutivo, EstatusAdquisicion, a Sucursal and a ProductoAdquisicion
 * list, which is null until assigned.
 */
using System.Collections.Generic;
using Common.ValueObjects;

namespace Common.Entities
{
    public class AdquisicionEmpleado
    {
        public long idAdquisicionEmpleado { get; set; }
        public int consecutivo { get; set; }
        public EstatusAdquisicion estatus { get; set; }
        public Sucursal sucursal { get; set; }
        public List<ProductoAdquisicion> productosAdquisicion { get; set; }
    }
}
