/*
 * Contract for MaterialDaniado records, adding save, search, a date-range listing and an existence
 * check by idOrigen; each added member takes a TipoConexion.
 */
using System;
using System.Collections.Generic;
using Common.Entities;
using Common.ValueObjects;
using Common.Catalogs;

namespace DataAccess.Contracts
{
    public interface IRepositorioMaterialDaniado : IRepositorioGenerico<MaterialDaniado>
    {
        /// <summary>
        /// guardar returns an int, while the inherited entityAdd returns a long.
        /// </summary>
        int guardar(MaterialDaniado requisicion, TipoConexion tipoConexion);
        MaterialDaniado buscar(MaterialDaniado materialDaniado, TipoConexion tipoConexion);
        IEnumerable<CatalogoMaterialDaniado> obtenerMaterialDaniado(DateTime fechaInicio, DateTime fechaFin, TipoConexion tipoConexion);
        int validarExistenciaMaterialDaniado(long idOrigen, TipoConexion tipoConexion);
    }
}
