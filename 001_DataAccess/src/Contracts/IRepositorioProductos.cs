/*
 * Contract for Producto records. It covers catalogue listings, ProductoVenta lookup by
 * codigoBarra, lookup by id, saving and updating ProductoSucursal, price, weight and fiscal-code
 * updates, code checks, price validation and ComentarioProducto handling. catalogo is the only
 * added member without a TipoConexion.
 */
using Common.Catalogs;
using Common.Entities;
using Common.ValueObjects;
using System;
using System.Collections.Generic;
using Common.Views;

namespace DataAccess.Contracts
{
    public interface IRepositorioProductos : IRepositorioGenerico<Producto>
    {
        IEnumerable<CatalogoProducto> catalogo(bool esCombo);
        ProductoVenta productoVenta(string codigoBarra, TipoConexion tipoConexion);
        /// <summary>
        /// productoPorId takes idSucursalOrigen after the TipoConexion, whereas the other members
        /// put TipoConexion last.
        /// </summary>
        Producto productoPorId(long idProducto, TipoConexion tipoConexion, long idSucursalOrigen);
        long actualizarProductoSucursal(ProductoSucursal productoSucursal, TipoConexion tipoConexion);
        long guardarProductoSucursal(ProductoSucursal productoSucursal, TipoConexion tipoConexion);

        void actualizarPrecioProducto(long idProducto, double precioVenta, double precioCompra,
            DateTime fechaModificacion, TipoConexion tipoConexion);
        void actualizarPrecioCompraProducto(long idProducto, double precioCompra, TipoConexion tipoConexion);

        /// <summary>
        /// A single validarCodigoInterno flag travels with the codigoInternoBarra string, and the
        /// result is a bool.
        /// </summary>
        bool buscarProductoCodigo(string codigoInternoBarra, bool validarCodigoInterno, TipoConexion tipoConexion);

        int actualizarProductoContpaqi(long idProducto, int idUnidad, string codigoFiscal, TipoConexion tipoConexion);

        /// <summary>
        /// validacionPrecios takes product ids as strings, not as the longs used elsewhere in this
        /// interface.
        /// </summary>
        List<CatalogoProducto> validacionPrecios(List<string> idProductos, TipoConexion tipoConexion);

        List<ComentarioProducto> comentariosProducto(long idProducto, TipoConexion tipoConexion);
        long guardarComentarioProducto(ComentarioProducto comentarioProducto, TipoConexion tipoConexion);
        int eliminarComentarioProducto(long idComentarioProducto, TipoConexion tipoConexion);
        void actualizarPesoProducto(long idProducto, double peso, TipoConexion tipoConexion);
    }
}
