/*
 * Contract for Marca records, adding one catalogue query shaped by an esCombo flag.
 */
using Common.Entities;
using System.Collections.Generic;

namespace DataAccess.Contracts
{
    public interface IRepositorioMarca : IRepositorioGenerico<Marca>
    {
        IEnumerable<Marca> catalogo(bool esCombo);
    }
}
