/*
 * Contract for ProveedorProducto records. Its listing returns the same CatalogoProveedor type as
 * IRepositorioProveedor, but filtered by idProducto.
 */
using Common.Catalogs;
using Common.Entities;
using Common.ValueObjects;
using System.Collections.Generic;

namespace DataAccess.Contracts
{
    public interface IRepositorioProveedorProducto : IRepositorioGenerico<ProveedorProducto>
    {
        IEnumerable<CatalogoProveedor> proveedoresProducto(long idProducto, bool esCombo, TipoConexion tipoConexion);
        /// <summary>
        /// Takes the link id together with idProveedor and idProducto, and returns a long.
        /// </summary>
        long validarProveedorExistente(long idProductoProveedor, long idProveedor, long idProducto, TipoConexion tipoConexion);
        ProveedorProducto proveedorProductoPorId(long idProveedorProducto, TipoConexion tipoConexion);
    }
}
