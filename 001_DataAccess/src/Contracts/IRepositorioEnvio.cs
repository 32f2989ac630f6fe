/*
 * Declares the data-access contract for Envio records. It inherits the add, remove, update and
 * list members of IRepositorioGenerico, and it adds lookups, date-range listings, a print counter
 * and one method for each status change. Every member declared here takes a TipoConexion, so a
 * caller must supply one on each call.
 */
using Common.Catalogs;
using Common.Entities;
using Common.Objetos;
using Common.ValueObjects;
using System;
using System.Collections.Generic;

namespace DataAccess.Contracts
{
    public interface IRepositorioEnvio : IRepositorioGenerico<Envio>
    {
        List<InformacionEnvioDTO> buscarEnvioExistente(EnvioDTO envioDTO, TipoConexion tipoConexion);
        /// <summary>
        /// Differs from pedidosRecibidos in two ways: it filters on idSucursalOrigen rather than
        /// idSucursalDestino, and it takes an extra buscarCancelados flag.
        /// </summary>
        IEnumerable<CatalogoEnvio> pedidosEnviados(long idSucursalOrigen, DateTime fechaInicio, DateTime fechaFin, TipoConexion tipoConexion, bool buscarCancelados);
        IEnumerable<CatalogoEnvio> pedidosRecibidos(long idSucursalDestino, DateTime fechaInicio, DateTime fechaFin, TipoConexion tipoConexion);
        Envio obtenerInformacionEnvio(long idEnvio, TipoConexion tipoConexion);
        Remision buscarRemisionEnvio(RemisionDTO remisionDTO, TipoConexion tipoConexion);
        int actualizarNumeroImpresionEnvioRemision(long idEnvio, long idRemision, TipoConexion tipoConexion);
        FlujoPedido obtenerEstatusEnvio(long idEnvio, TipoConexion tipoConexion);
        void cambiarEstatusCargado(Envio envio, TipoConexion tipoConexion);
        void cambiarEstatusEnRuta(Envio envio, TipoConexion tipoConexion);
        void cambiarEstatusEntregado(Envio envio, TipoConexion tipoConexion);
        int cancelarEnvio(Envio envio, TipoConexion tipoConexion);
        int cambiarEstatusImpreso(long idEnvio, TipoConexion tipoConexion);
        Envio obtenerEnvioPorConsecutivo(EnvioDTO envioDTO, TipoConexion tipoConexion);
        void cambiarEstatusProceso(Envio envio, TipoConexion tipoConexion);
        void cambiarEstatusBloqueo(Envio envio, TipoConexion tipoConexion);
        int eliminarEnvioExistente(long idRemision, TipoEnvio tipoEnvio, TipoConexion tipoConexion);
        /// <summary>
        /// Returns a plain DataTable instead of typed entities, so callers work with its rows and
        /// columns directly.
        /// </summary>
        System.Data.DataTable buscarEnviosCobro(long idSucusal, DateTime fechaInicio, DateTime fechaFin, TipoConexion tipoConexion);
        bool cambiarEstatusPago(Envio envio, TipoConexion tipoConexion);
        bool cambiarEstatusPorEliminarEnvioCobro(Envio envio, long idSucursal, int cuantosEnviosExistentes, TipoConexion tipoConexion);
        void cambiarEstatusCliente(Envio envio, TipoConexion tipoConexion);
        /// <summary>
        /// Parallels IRepositorioRemision.regresarFlujoRemisiones, but it is keyed by idEnvio and
        /// takes no numeroViaje.
        /// </summary>
        int regresarFlujoRemisiones(long idEnvio, FlujoPedido estatus, TipoConexion tipoConexion);
        /// <summary>
        /// Takes both the Envio id and the Remision id, plus numeroViajes and an esFaltante flag;
        /// numeroViajesActual below is keyed by the same idRemision.
        /// </summary>
        int replicarEnvioViaje(long idEnvio, long idRemision, int numeroViajes, bool esFaltante, TipoConexion tipoConexion);
        int numeroViajesActual(long idRemision, TipoConexion tipoConexion);
    }
}
