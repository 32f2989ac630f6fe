/*
 * Contract for Orden records, in which guardar returns an OrdenDTO, the same type that buscar
 * takes to find an Orden.
 */
using Common.Entities;
using Common.Objetos;
using Common.ValueObjects;

namespace DataAccess.Contracts
{
    public interface IRepositorioOrden : IRepositorioGenerico<Orden>
    {
        OrdenDTO guardar(Orden orden, TipoConexion tipoConexion);
        Orden buscar(OrdenDTO ordenDTO, TipoConexion tipoConexion);
        /// <summary>
        /// cancelarDescontinuar is the only added member without a TipoConexion.
        /// </summary>
        long cancelarDescontinuar(Orden orden);
        long surtirOrden(Orden orden, TipoConexion tipoConexion);
        long surtirProductosOrden(Orden orden, TipoConexion tipoConexion);
        int quitarSurtido(Orden orden, TipoConexion tipoConexion);
        int actualizarPrecioNegociado(long idOrden, long idProducto, double precioCompraOrden, TipoConexion tipoConexion);
    }
}
