/*
 * Contract for Remision records and the FlujoRemision flow attached to them. guardar returns a
 * RemisionDTO, which buscar takes back. The flow members register, update, replicate, read and
 * roll back FlujoRemision entries per numeroViaje. The envio members save, total, remove or mark
 * incomplete the ProductoEnvio items of a numeroViaje.
 */
using Common.Entities;
using Common.Facturacion40;
using Common.Listados;
using Common.Objetos;
using Common.ValueObjects;
using System.Collections.Generic;

namespace DataAccess.Contracts
{
    public interface IRepositorioRemision : IRepositorioGenerico<Remision>
    {
        Common.Objetos.RemisionDTO guardar(Remision remision, TipoConexion tipoConexion);
        Remision buscar(RemisionDTO remisionDTO, TipoConexion tipoConexion);
        /// <summary>
        /// generarRemision, actualizarNumeroImpresion, cancelar and rehabilitar take no
        /// TipoConexion, unlike the other added members.
        /// </summary>
        int generarRemision(Remision remision, string comentarios);
        /// <summary>
        /// idTipoRemision defaults to -1, so a caller that omits it passes -1 to the
        /// implementation.
        /// </summary>
        void actualizarNumeroImpresion(long idRemision, string impresora, EstatusVentas estatusRemision, int idTipoRemision = -1);
        long cancelar(Remision remision);
        bool pagar(long idRemision, string usuarioPago, long sucursalPago, EstatusVentas estatus, TipoConexion tipoConexion);
        IEnumerable<ListadoPresupuestoRemision> listaPresupuestosRemisiones(RemisionDTO remisionDTO, TipoConexion tipoConexion);
        FlujoRemision updateFlujoPedido(FlujoRemision flujoRemision, TipoConexion tipoConexion);
        /// <summary>
        /// Keyed by idRemision and numeroViaje, with the soloLectura flag placed last, after
        /// TipoConexion.
        /// </summary>
        FlujoRemision obtenerFlujoRemision(long idRemision, int numeroViaje, TipoConexion tipoConexion, bool soloLectura);
        FlujoRemision registrarFlujo(Remision remision, bool esEnvio, TipoConexion tipoConexion);
        /// <summary>
        /// Returns ComprobanteConcepto40 items from Common.Facturacion40 for a single idRemision.
        /// </summary>
        IEnumerable<ComprobanteConcepto40> conceptosFacturarRemision(long idRemision, TipoConexion tipoConexion);
        FlujoRemision replicarFlujo(FlujoRemision flujoRemision, TipoConexion tipoConexion);
        int numeroViajesActual(long idRemision, TipoConexion tipoConexion);
        int regresarFlujoRemisiones(long idRemision, FlujoPedido estatus, int numeroViaje, TipoConexion tipoConexion);
        int cambiarDatos(Remision remision, bool cambiarEnvioExpress, bool envioDomingo, TipoConexion tipoConexion);
        int guardarComentarios(ComentarioRemision comentario, TipoConexion tipoConexion);
        IEnumerable<ComentarioRemision> listaComentarios(long idRemision, Elemento elemento, TipoConexion tipoConexion);

        List<FlujoRemision> obtenerFlujosRemision(long idRemision, long idSucursal, TipoConexion tipoConexion);

        /// <summary>
        /// Besides the ProductoEnvio list for the viaje, it receives montoDivision, abono and
        /// restante as doubles, keyed by idRemisionTraspaso, numeroViaje and TipoElemento.
        /// </summary>
        int guardarProductosEnvioRemision(long idRemisionTraspaso, int numeroViaje, List<ProductoEnvio> productosViaje,
            TipoElemento tipoElemento, double montoDivision, double abono, double restante, TipoConexion tipoConexion);

        List<ProductoEnvio> productosEnvioTotales(long idRemision, int numeroViaje, TipoConexion tipoConexion);
        /// <summary>
        /// eliminarFlujoEnvio and marcarIncompletoFlujoEnvio address one numeroViaje, while
        /// eliminarTodoFlujoEnvio takes no numeroViaje.
        /// </summary>
        int eliminarFlujoEnvio(long idRemisionTraspaso, int numeroViaje,
            TipoElemento tipoElemento, TipoConexion tipoConexion);
        int marcarIncompletoFlujoEnvio(long idRemisionTraspaso, int numeroViaje,
            TipoElemento tipoElemento, TipoConexion tipoConexion);
        int eliminarTodoFlujoEnvio(long idRemisionTraspaso, TipoElemento tipoElemento, TipoConexion tipoConexion);
        long rehabilitar(Remision remision);
    }
}
