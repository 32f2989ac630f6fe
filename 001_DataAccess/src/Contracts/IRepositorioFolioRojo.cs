/*
 * Contract for FolioRojo records. Three of its four added members address an element by an id
 * paired with an Elemento value, while validarFolioRojoExistente looks up by the folio number
 * alone.
 */
using Common.Entities;
using Common.ValueObjects;
using System.Collections.Generic;

namespace DataAccess.Contracts
{
    public interface IRepositorioFolioRojo : IRepositorioGenerico<FolioRojo>
    {
        int validarFolioRojo(long idElemento, Elemento elemento, TipoConexion tipoConexion);
        int validarFolioCapturado(long idElemento, Elemento elemento, TipoConexion tipoConexion);
        IEnumerable<FolioRojo> obtenerFoliosRemision(long idElemento, Elemento elemento, TipoConexion tipoConexion);
        int validarFolioRojoExistente(int folioRojo, TipoConexion tipoConexion);
    }
}
