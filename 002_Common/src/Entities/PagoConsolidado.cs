/*
 * Consolidated payment view of one element, carrying its amount, total, status, TipoElemento,
 * reporting user and branch.
 */
using System;
using Common.ValueObjects;

namespace Common.Entities
{
    public class PagoConsolidado
    {
        /// <summary>
        /// Readonly field fixed at 12 on each instance, matching the pattern of Orden's field set
        /// to 11.
        /// </summary>
        public readonly int CODIGO_MODELO = 12;

        public Elemento elemento { get; set; }
        public long idElemento { get; set; }
        public double monto { get; set; }
        public DateTime fechaElemento { get; set; }
        public int estatus { get; set; }
        public int consecutivoElemento { get; set; }
        public TipoElemento tipoElemento { get; set; }
        public double totalConsolidado { get; set; }
        public string usuarioReportar { get; set; }
        public string usuario { get; set; }
        public string referencia { get; set; }
        public long idSucursalElemento { get; set; }
        public bool esFrente { get; set; }
    }
}
