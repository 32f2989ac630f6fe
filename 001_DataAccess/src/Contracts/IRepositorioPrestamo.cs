/*
 * Contract for Prestamo records and their MovimientoPrestamo entries. It lists by idEmpleado,
 * idSucursal and a Nomina, looks up by id, saves, processes and deletes movements, and terminates
 * a list of prestamos.
 */
using Common.Entities;
using Common.ValueObjects;
using System.Collections.Generic;

namespace DataAccess.Contracts
{
    public interface IRepositorioPrestamo : IRepositorioGenerico<Prestamo>
    {
        List<Prestamo> listadoPrestamos(long idEmpleado, long idSucursal, Nomina nomina, bool mostrarTerminados, TipoConexion tipoConexion);
        Prestamo prestamoPorId(long idPrestamo, TipoConexion tipoConexion);
        bool procesarMovimiento(MovimientoPrestamo movimientoPrestamo, TipoConexion tipoConexion);
        long guardarMovimiento(MovimientoPrestamo movimientoPrestamo, TipoConexion tipoConexion);
        MovimientoPrestamo obtenerMovimientosPorIds(long idPrestamo, long idMovimientoPrestamo, TipoConexion tipoConexion);
        /// <summary>
        /// eliminarMovimientos takes only idPrestamo, while guardarMovimientos takes the whole
        /// Prestamo.
        /// </summary>
        bool eliminarMovimientos(long idPrestamo, TipoConexion tipoConexion);
        bool guardarMovimientos(Prestamo prestamo, TipoConexion tipoConexion);
        /// <summary>
        /// terminarPrestamos is the only added member without a TipoConexion, and it takes a list
        /// of ids so that several prestamos go through in one call.
        /// </summary>
        bool terminarPrestamos(List<long> idsPrestamoTerminar, string usuarioTerminado);
    }
}
