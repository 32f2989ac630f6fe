/*
 * Contract for Faltante records, adding an existence check and a listing filtered by an estatus
 * string that comes back as a DataTable.
 */
using Common.Entities;
using Common.ValueObjects;
using System.Data;

namespace DataAccess.Contracts
{
    public interface IRepositorioFaltante : IRepositorioGenerico<Faltante>
    {
        bool validarExistente(Faltante faltante, TipoConexion tipoConexion);
        DataTable listaFaltantes(string estatus, TipoConexion tipoConexion);
    }
}
