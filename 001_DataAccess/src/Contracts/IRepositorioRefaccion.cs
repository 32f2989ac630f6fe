/*
 * Contract for Refaccion records and their RefaccionServicio links. It adds a catalogue, a lookup,
 * and save, list, validate, quantity update and delete for links, plus a code check. catalogo is
 * the only added member without a TipoConexion.
 */
using Common.Entities;
using Common.ValueObjects;
using System.Collections.Generic;

namespace DataAccess.Contracts
{
    public interface IRepositorioRefaccion : IRepositorioGenerico<Refaccion>
    {
        List<Refaccion> catalogo(bool esCombo);
        Refaccion refaccionPorId(long idRefaccion, TipoConexion tipoConexion);
        long guardarRefaccionServicio(RefaccionServicio refaccionServicio, TipoConexion tipoConexion);
        List<RefaccionServicio> refaccionesServicio(long idServicio, TipoConexion tipoConexion);
        bool validarRefaccionServicio(RefaccionServicio refaccionServicio, TipoConexion tipoConexion);
        int actualizarCantidadServicioRefaccion(RefaccionServicio refaccionServicio, TipoConexion tipoConexion);
        int eliminarServicioRefaccion(RefaccionServicio refaccionServicio, TipoConexion tipoConexion);
        /// <summary>
        /// validarCodigoExistente takes idRefaccion alongside the codigo, not the codigo alone.
        /// </summary>
        bool validarCodigoExistente(string codigo, long idRefaccion, TipoConexion tipoConexion);
    }
}
