/*
 * Contract for Persona records, adding only a lookup by idPersona that takes a TipoConexion.
 */
using Common.Entities;
using Common.ValueObjects;

namespace DataAccess.Contracts
{
    public interface IRepositorioPersona : IRepositorioGenerico<Persona>
    {
        Persona personaPorId(long idPersona, TipoConexion tipoConexion);
    }
}
