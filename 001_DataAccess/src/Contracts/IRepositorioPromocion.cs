/*
 * Contract for Promocion records, adding lookups by consecutivo, by productoBase and by id, plus
 * promocionExistente, which returns an int for a productoBase.
 */
using Common.Entities;
using Common.ValueObjects;
using System.Collections.Generic;

namespace DataAccess.Contracts
{
    public interface IRepositorioPromocion : IRepositorioGenerico<Promocion>
    {
        Promocion buscarPromocion(int consecutivo, TipoConexion tipoConexion);
        IEnumerable<Promocion> buscarPromocionProducto(long productoBase, TipoConexion tipoConexion);
        int promocionExistente(long productoBase, TipoConexion tipoConexion);
        Promocion promocionPorId(long idPromocion, TipoConexion tipoConexion);
    }
}
