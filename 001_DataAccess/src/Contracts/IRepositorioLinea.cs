/*
 * Contract for Linea records, adding one catalogue query shaped by an esCombo flag.
 */
using Common.Entities;
using System.Collections.Generic;

namespace DataAccess.Contracts
{
    public interface IRepositorioLinea : IRepositorioGenerico<Linea>
    {
        IEnumerable<Linea> catalogo(bool esCombo);
    }
}
