/*
 * Contract for Proveedor records, adding a CatalogoProveedor listing shaped by esCombo and a
 * lookup by idProveedor.
 */
using Common.Catalogs;
using Common.Entities;
using Common.ValueObjects;
using System.Collections.Generic;

namespace DataAccess.Contracts
{
    public interface IRepositorioProveedor : IRepositorioGenerico<Proveedor>
    {
        IEnumerable<CatalogoProveedor> catalogo(bool esCombo);
        Proveedor proveedorPorId(long idProveedor, TipoConexion tipoConexion);
    }
}
