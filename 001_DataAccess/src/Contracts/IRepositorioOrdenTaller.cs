/*
 * Contract for OrdenTaller records organised around a flow. avanzarFlujo and
 * obtenerFlujoOrdenTaller work with a FlujoOrdenTaller. OrdenTallerRevision, OrdenTallerEnTaller,
 * OrdenTallerFinalizado and OrdenTallerEntregado each have their own guardar, actualizar and
 * obtener trio, with obtener keyed by idOrdenTaller.
 */
using Common.Catalogs;
using Common.Entities;
using Common.Listados;
using Common.Objetos;
using Common.ValueObjects;
using System;
using System.Collections.Generic;

namespace DataAccess.Contracts
{
    public interface IRepositorioOrdenTaller : IRepositorioGenerico<OrdenTaller>
    {
        List<OrdenTaller> ordenes(long idOrdenTaller, DateTime fechaInicio, DateTime fechaFin, bool todosNoEntregados, TipoConexion tipoConexion);
        int avanzarFlujo(FlujoOrdenTaller flujoOrdenTaller, TipoConexion tipoConexion);
        FlujoOrdenTaller obtenerFlujoOrdenTaller(long idOrdenTaller, TipoConexion tipoConexion);
        /// <summary>
        /// In every stage trio, guardar and actualizar return an int, while obtener returns the
        /// stage object.
        /// </summary>
        int guardarTallerRevision(OrdenTallerRevision ordenTallerRevision, TipoConexion tipoConexion);
        int actualizarTallerRevision(OrdenTallerRevision ordenTallerRevision, TipoConexion tipoConexion);
        OrdenTallerRevision obtenerTallerRevision(long idOrdenTaller, TipoConexion tipoConexion);
        int guardarTallerEnTaller(OrdenTallerEnTaller ordenTallerEnTaller, TipoConexion tipoConexion);
        int actualizarTallerEnTaller(OrdenTallerEnTaller ordenTallerEnTaller, TipoConexion tipoConexion);
        OrdenTallerEnTaller obtenerTallerEnTaller(long idOrdenTaller, TipoConexion tipoConexion);
        int guardarTallerFinalizado(OrdenTallerFinalizado ordenTallerFinalizado, TipoConexion tipoConexion);
        int actualizarTallerFinalizado(OrdenTallerFinalizado ordenTallerFinalizado, TipoConexion tipoConexion);
        OrdenTallerFinalizado obtenerTallerFinalizado(long idOrdenTaller, TipoConexion tipoConexion);
        int guardarTallerEntregado(OrdenTallerEntregado ordenTallerEntregado, TipoConexion tipoConexion);
        int actualizarTallerEntregado(OrdenTallerEntregado ordenTallerEntregado, TipoConexion tipoConexion);
        OrdenTallerEntregado obtenerTallerEntregado(long idOrdenTaller, TipoConexion tipoConexion);
        /// <summary>
        /// Because codigosFalla is a params array, fallasTaller can be called with any number of
        /// codes, including none. It is the only member here without a TipoConexion.
        /// </summary>
        List<FallaGeneralTaller> fallasTaller(params string[] codigosFalla);
        FallaGeneralTaller fallaPorCodigo(string codigoFalla, TipoConexion tipoConexion);
    }
}
