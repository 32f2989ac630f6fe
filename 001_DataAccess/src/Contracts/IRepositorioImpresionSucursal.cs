/*
 * Contract for ImpresionSucursal records, adding a lookup by idSucursal that takes no
 * TipoConexion.
 */
using Common.Entities;

namespace DataAccess.Contracts
{
    public interface IRepositorioImpresionSucursal : IRepositorioGenerico<ImpresionSucursal>
    {
        ImpresionSucursal datosImpresionSucursal(long idSucursal);
    }
}
