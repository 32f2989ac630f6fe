/*
 * Contract for Estado records: the generic members, plus a full catalogue, an overload filtered by
 * idPais with esCombo, and a lookup by id.
 */
using Common.Catalogs;
using Common.Entities;
using System.Collections.Generic;

namespace DataAccess.Contracts
{
    public interface IRepositorioEstado : IRepositorioGenerico<Estado>
    {
        IEnumerable<CatalogoEstado> catalogo();
        IEnumerable<CatalogoEstado> catalogo(int idPais, bool esCombo);
        Estado estadoPorId(int idEstado);
    }
}
