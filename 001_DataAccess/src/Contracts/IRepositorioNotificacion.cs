/*
 * Contract for Notificacion records plus SolicitudCancelacion requests. Notificaciones are read by
 * a date and a list of TipoNotificacion values without a TipoConexion. Solicitudes are saved,
 * updated, listed and looked up by an Elemento together with its id.
 */
using Common.Entities;
using Common.Objetos;
using Common.ValueObjects;
using System.Collections.Generic;

namespace DataAccess.Contracts
{
    public interface IRepositorioNotificacion : IRepositorioGenerico<Notificacion>
    {
        IEnumerable<Notificacion> notificaciones(System.DateTime fechaActual, List<TipoNotificacion> tipos);
        int guardarSolicitudCancelacion(SolicitudCancelacion solicitudCancelacion, TipoConexion tipoConexion);
        int actualizarSolicitudCancelacion(SolicitudCancelacion solicitudCancelacion, TipoConexion tipoConexion);
        List<SolicitudCancelacion> listaSolicitudesCancelacion(TipoConexion tipoConexion);
        SolicitudCancelacion obtenerSolicitudCancelacion(Elemento elemento, long idElemento, TipoConexion tipoConexion);
    }
}
