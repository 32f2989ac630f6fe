/*
 * Contract for Paquete records, adding a ProductoPaquete list by idPaquete and one lookup that
 * takes both an id and a codigo together with an esPorCodigo flag.
 */
using Common.Entities;
using Common.ValueObjects;
using System.Collections.Generic;

namespace DataAccess.Contracts
{
    public interface IRepositorioPaquete : IRepositorioGenerico<Paquete>
    {
        List<ProductoPaquete> productosPaquete(long idPaquete, TipoConexion tipoConexion);
        Paquete buscarPaquetePorIdCodigo(long idPaquete, string codigo, bool esPorCodigo, TipoConexion tipoConexion);
    }
}
