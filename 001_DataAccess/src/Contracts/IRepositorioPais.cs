/*
 * Contract for Pais records, adding a catalogue query shaped by esCombo and a textoNacionalidad
 * string.
 */
using Common.Entities;
using System.Collections.Generic;

namespace DataAccess.Contracts
{
    public interface IRepositorioPais : IRepositorioGenerico<Pais>
    {
        IEnumerable<Pais> catalogo(bool esCombo, string textoNacionalidad);
    }
}
