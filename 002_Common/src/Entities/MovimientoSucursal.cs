/*
 * Flat, mutable record of a branch movement that holds entity and origin Sucursal ids,
 * TipoMovimiento, ModoMovimiento, an integer estatus, and creation and modification audit fields.
 */
using System;
using Common.ValueObjects;

namespace Common.Entities
{
    public class MovimientoSucursal
    {
        /// <summary>
        /// Readonly instance value fixed at 13; nothing here copies it into the settable
        /// codigoModelo, which starts at 0.
        /// </summary>
        public readonly int CODIGO_MODELO = 13;

        public long idMovimientoSucursal { get; set; }
        public long idEntidad { get; set; }
        public string descripcion { get; set; }
        public TipoMovimiento tipoMovimiento { get; set; }
        public ModoMovimiento modoMovimiento { get; set; }
        public int codigoModelo { get; set; }
        public int identificador { get; set; }
        public long idSucursalOrigen { get; set; }
        public int estatus { get; set; }
        public string usuarioCreacion { get; set; }
        public DateTime fechaCreacion { get; set; }
        public DateTime fechaModificacion { get; set; }
        public string usuarioModificacion { get; set; }
    }
}
