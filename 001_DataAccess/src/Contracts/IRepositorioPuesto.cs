/*
 * Contract for Puesto records, adding one catalogue query shaped by an esCombo flag.
 */
using Common.Entities;
using System.Collections.Generic;

namespace DataAccess.Contracts
{
    public interface IRepositorioPuesto : IRepositorioGenerico<Puesto>
    {
        IEnumerable<Puesto> catalogo(bool esCombo);
    }
}
