/*
 * Base contract that every repository interface in this document extends. Entity must be a
 * reference type, and entityList is its one member without a TipoConexion.
 */
using Common.ValueObjects;
using System.Collections.Generic;

namespace DataAccess.Contracts
{
    public interface IRepositorioGenerico<Entity> where Entity : class
    {
        long entityAdd(Entity entity, TipoConexion tipoConexion);
        int entityRemove(long id, TipoConexion tipoConexion);
        long entityUpdate(Entity entity, TipoConexion tipoConexion);
        IEnumerable<Entity> entityList();
    }
}
