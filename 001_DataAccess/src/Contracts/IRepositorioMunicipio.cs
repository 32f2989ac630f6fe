/*
 * Contract for Municipio records, shaped like IRepositorioEstado: a full catalogue, an overload
 * filtered by idEstado with esCombo, and a lookup by id.
 */
using Common.Catalogs;
using Common.Entities;
using System.Collections.Generic;

namespace DataAccess.Contracts
{
    public interface IRepositorioMunicipio : IRepositorioGenerico<Municipio>
    {
        IEnumerable<CatalogoMunicipio> catalogo();
        IEnumerable<CatalogoMunicipio> catalogo(int idEstado, bool esCombo);
        Municipio municipioPorId(int idMunicipio);
    }
}
