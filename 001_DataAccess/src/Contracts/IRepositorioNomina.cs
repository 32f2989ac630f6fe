/*
 * Contract for Nomina records and the data tied to them. It covers ConceptoNomina catalogues,
 * lookup by period date or id, MovimientoNomina entries per employee, yearly listings and week
 * lists, processing, migration, and Ahorro and DetalleAhorro records.
 */
using Common.Catalogs;
using Common.Entities;
using Common.ValueObjects;
using System;
using System.Collections.Generic;

namespace DataAccess.Contracts
{
    public interface IRepositorioNomina : IRepositorioGenerico<Nomina>
    {
        /// <summary>
        /// The two concept catalogues and migrarDescargarMovimientosNomina are the only members
        /// here without a TipoConexion.
        /// </summary>
        List<ConceptoNomina> listaConceptosNomina(bool esCombo, bool quitarPercepciones);
        Nomina nominaPorFecha(DateTime fechaPeriodo, long idSucursal, TipoConexion tipoConexion);
        Nomina nominaPorId(long idNomina, TipoConexion tipoConexion);
        long altaMovimientoNomina(MovimientoNomina movimientoNomina, TipoConexion tipoConexion);
        List<MovimientoNomina> movimientosNominaEmpleado(long idEmpleado, long idNomina, bool verPercepciones, TipoConexion tipoConexion);
        List<Nomina> listaNomina(long idSucursal, bool esDescargar, int identificador, int anio, TipoConexion tipoConexion);
        long procesarNomina(Nomina nomina, TipoConexion tipoConexion);
        List<CatalogoGenerico> semanasNomina(long idSucursal, int anio, TipoConexion tipoConexion);
        /// <summary>
        /// Returns the movements as a DataTable, while movimientosNominaEmpleado returns a typed
        /// List&lt;MovimientoNomina&gt;.
        /// </summary>
        System.Data.DataTable tablaMovimientosNomina(long idNomina, long idEmpleado, TipoConexion tipoConexion);
        bool migrarDescargarMovimientosNomina(Nomina nomina, ModoMovimiento modoMovimiento);
        /// <summary>
        /// Despite the similar name, movimientosNominaPorIds returns a bool, while
        /// movimientosNominaPorId below returns the MovimientoNomina itself.
        /// </summary>
        bool movimientosNominaPorIds(long idMovimientoNomina, long idEmpleado, TipoConexion tipoConexion);
        List<ConceptoNomina> listaConceptosVacaciones();
        MovimientoNomina movimientosNominaPorId(long idMovimientoNomina, TipoConexion tipoConexion);
        long modificarMovimientoNomina(MovimientoNomina movimientoNomina, TipoConexion tipoConexion);
        bool eliminarMovimiento(long idMovimientoNomina, long idEmpleado, TipoConexion tipoConexion);
        /// <summary>
        /// The Ahorro save and update methods return an Ahorro rather than an id or a row count.
        /// </summary>
        Ahorro guardaAhorro(Ahorro ahorro, TipoConexion tipoConexion);
        Ahorro actualizarAhorro(Ahorro ahorro, TipoConexion tipoConexion);
        Ahorro obtenerAhorro(long idAhorro, TipoConexion tipoConexion);
        List<Ahorro> buscarAhorros(long idEmpleado,long idSucursal, TipoConexion tipoConexion);
        DetalleAhorro guardarDetalleAhorro(DetalleAhorro detalleAhorro, TipoConexion tipoConexion);
        /// <summary>
        /// obtenerDetalleAhorro takes a DetalleAhorro as its search input instead of an id.
        /// </summary>
        DetalleAhorro obtenerDetalleAhorro(DetalleAhorro detalleAhorro, TipoConexion tipoConexion);
        int validarEmpledosInactivosEnMovimientos(long idNomina, TipoConexion tipoConexion);
    }
}
