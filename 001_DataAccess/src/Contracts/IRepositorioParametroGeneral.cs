/*
 * Contract for ParametroGeneral records, adding parametrosActivos, which returns plain strings and
 * takes no TipoConexion.
 */
using Common.Entities;
using System.Collections.Generic;

namespace DataAccess.Contracts
{
    public interface IRepositorioParametroGeneral : IRepositorioGenerico<ParametroGeneral>
    {
        List<string> parametrosActivos();
    }
}
