/*
 * Consumo header with its id, consecutive, concept code, an EstatusPrestamo status, branch and
 * list of ProductoConsumo lines.
 */
using System.Collections.Generic;
using Common.ValueObjects;

namespace Common.Entities
{
    public class Consumo
    {
        public long idConsumo { get; set; }
        public int consecutivo { get; set; }
        public string codigoConcepto { get; set; }
        public EstatusPrestamo estatus { get; set; }
        public Sucursal sucursal { get; set; }
        public List<ProductoConsumo> productos { get; set; }
    }
}
