/*
 * Holds an order record: its type, supplier, origin and destination branches, status, supply
 * method, comments and references, and who created, supplied, cancelled or last changed it and
 * when. productosOrden and productosSurtidosOrden are two separate ProductoOrden lists, so the two
 * sets of lines are held apart on the same order.
 */
using System;
using System.Collections.Generic;
using Common.ValueObjects;

namespace Common.Entities
{
    public class Orden
    {
        /// <summary>
        /// Readonly field fixed at 11 on every instance. It is a field rather than a property,
        /// unlike every other member here.
        /// </summary>
        public readonly int CODIGO_MODELO = 11;

        public long idOrden { get; set; }
        public int consecutivo { get; set; }
        public TipoOrden tipoOrden { get; set; }
        public Proveedor proveedor { get; set; }
        public Sucursal sucursalDestino { get; set; }
        public Sucursal sucursal { get; set; }
        public DateTime fechaEntrega { get; set; }
        public EstatusOrden estatus { get; set; }
        public MetodoSurtido metodoSurtido { get; set; }
        public string comentarios { get; set; }
        public string maquina { get; set; }
        public string referenciaOrden { get; set; }
        public string solicitante { get; set; }
        public string usuarioSurtido { get; set; }
        public DateTime fechaSurtido { get; set; }
        public string motivoCancelacion { get; set; }
        public string usuarioCancelacion { get; set; }
        public DateTime fechaCancelacion { get; set; }
        public string usuarioCreacion { get; set; }
        public DateTime fechaCreacion { get; set; }
        public DateTime fechaModificacion { get; set; }
        public string usuarioModificacion { get; set; }
        public List<ProductoOrden> productosOrden { get; set; }
        public List<ProductoOrden> productosSurtidosOrden { get; set; }
    }
}
