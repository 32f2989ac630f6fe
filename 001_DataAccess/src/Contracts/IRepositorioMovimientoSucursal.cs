/*
 * Contract for MovimientoSucursal records that also covers RemisionSucursal and TraspasoSucursal
 * data. It lists movements by ModoMovimiento, checks whether a movement has already run, and
 * bulk-inserts and reads remisiones and traspasos for an idSucursal. registrarRemisionSucursal and
 * the three collection insert methods take no TipoConexion, while the queries do.
 */
using Common.Entities;
using Common.ValueObjects;
using System;
using System.Collections.Generic;

namespace DataAccess.Contracts
{
    public interface IRepositorioMovimientoSucursal : IRepositorioGenerico<MovimientoSucursal>
    {
        IEnumerable<MovimientoSucursal> listaMovimientos(ModoMovimiento modoMovimiento, int identificador, TipoConexion tipoConexion);
        bool validarEjecucionExistente(long idMovimientoSucursal, TipoConexion tipoConexion);
        void registrarRemisionSucursal(RemisionSucursal remisionSucursal);
        IEnumerable<RemisionSucursal> remisionesSucursal(DateTime fecha, TipoConexion tipoConexion);
        bool insertarRemisionesValidar(IEnumerable<RemisionSucursal> remisiones, long idSucursal);
        /// <summary>
        /// Takes the same remisiones collection and idSucursal as insertarRemisionesValidar, but
        /// returns ValidarRemisionSucursal items instead of a bool.
        /// </summary>
        IEnumerable<ValidarRemisionSucursal> remisionesNoExistentes(IEnumerable<RemisionSucursal> remisiones, long idSucursal, TipoConexion tipoConexion);
        int registrarRemisionSucursalFaltantes(IEnumerable<RemisionSucursal> remisiones, TipoConexion tipoConexion);
        bool insertarRemisionesLectura(IEnumerable<RemisionSucursal> remisiones, long idSucursal );
        IEnumerable<RemisionSucursal> remisionesSucursalPorCliente(long idCliente, TipoConexion tipoConexion);
        bool insertarTraspasoLectura(IEnumerable<TraspasoSucursal> traspasos, long idSucursal);
        /// <summary>
        /// Traspasos are read by a fecha plus a consecutivo, whereas remisionesSucursal takes only
        /// a fecha.
        /// </summary>
        IEnumerable<TraspasoSucursal> traspasosSucursal(DateTime fecha, int consecutivo, TipoConexion tipoConexion);
    }
}
