/*
 * Property bag with an id, consecutivo, EstatusMovimientoFinanciero, a Sucursal and a ProductoVale
 * list, which is null until set.
 */
using System.Collections.Generic;
using Common.ValueObjects;

namespace Common.Entities
{
    public class Vale
    {
        public long idVale { get; set; }
        public int consecutivo { get; set; }
        public EstatusMovimientoFinanciero estatus { get; set; }
        public Sucursal sucursal { get; set; }
        public List<ProductoVale> productosVale { get; set; }
    }
}
