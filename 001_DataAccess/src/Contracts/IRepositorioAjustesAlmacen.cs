/*
 * Declares the AjustesAlmacen repository contract. It inherits
 * IRepositorioGenerico<AjustesAlmacen> and adds fourteen guardarMovimientos methods that each
 * return an int. Each method takes one source object, such as an Envio, Orden, Devolucion, Vale or
 * a DTO with its product lines. Twelve of them also take a TipoConexion, the same selector
 * RepositorioMaestro uses to pick a connection.
 */
using Common.Entities;
using Common.Objetos;
using Common.ValueObjects;
using System.Collections.Generic;

namespace DataAccess.Contracts
{
    public interface IRepositorioAjustesAlmacen : IRepositorioGenerico<AjustesAlmacen>
    {
        int guardarMovimientosFrente(Envio envio, TipoEnvio tipoEnvio, TipoConexion tipoConexion);
        /// <summary>
        /// vieneDeModificacion defaults to false, so callers that omit it get false; product lines
        /// come as a separate sequence from the RemisionDTO.
        /// </summary>
        int guardarMovimientosRemision(RemisionDTO remisionDTO, IEnumerable<ProductoRemision> productosRemision, TipoConexion tipoConexion, bool vieneDeModificacion = false);
        /// <summary>
        /// Takes no TipoConexion, like guardarMovimientosUsoInterno.
        /// </summary>
        int guardarMovimientosTicket(TicketDTO ticketDTO, IEnumerable<ProductoTicket> productosTicket);
        int guardarMovimientosTraspaso(TraspasoDTO traspasoDTO, IEnumerable<ProductoTraspaso> productosTraspaso, TipoConexion tipoConexion);
        int guardarMovimientosOrdenSurtida(Orden orden, TipoConexion tipoConexion);
        int guardarMovimientosDevolucion(Devolucion devolucion, TipoConexion tipoConexion);
        int guardarMovimientosAjustesAlmacen(AjustesAlmacen ajustesAlmacen, TipoConexion tipoConexion);
        int guardarMovimientosUsoInterno(UsoInterno usoInterno);
        int guardarMovimientosMaterialDaniado(MaterialDaniado materialDaniado, TipoConexion tipoConexion);
        int guardarMovimientosAdquisicion(AdquisicionEmpleado adquisicionEmpleado, TipoConexion tipoConexion);
        int guardarMovimientosConsumo(Consumo consumo, TipoConexion tipoConexion);
        int guardarMovimientosVale(Vale vale, TipoConexion tipoConexion);
        /// <summary>
        /// The only method taking a list of MovimientoContrarioDTO instead of a single document.
        /// </summary>
        int guardarMovimientosContrarios(List<MovimientoContrarioDTO> movimientosContrarios, TipoConexion tipoConexion);
        int guardarMovimientosOrdenQuitarSurtido(Orden orden, TipoConexion tipoConexion);
    }
}
