/*
 * Describes a Despago against an element: the Elemento kind, id, consecutive and date, the amount,
 * the branch and the machine, a reason text, and the user and time of creation.
 */
using System;
using Common.ValueObjects;

namespace Common.Entities
{
    public class Despago
    {
        public int idDespago { get; set; }
        public int consecutivo { get; set; }
        public Elemento elemento { get; set; }
        public long idElemento { get; set; }
        public double monto { get; set; }
        public DateTime fechaElemento { get; set; }
        public string maquina { get; set; }
        public Sucursal sucursal { get; set; }
        public int consecutivoElemento { get; set; }
        public string usuarioCreacion { get; set; }
        public DateTime fechaCreacion { get; set; }
        public string motivo { get; set; }
    }
}
