/*
 * Contract for Pago records: paying a batch, consolidated payments, per-element lookups and
 * deletion, a paid check, and Despago records.
 */
using Common.Entities;
using Common.ValueObjects;
using System.Collections.Generic;
using System.Data;

namespace DataAccess.Contracts
{
    public interface IRepositorioPago : IRepositorioGenerico<Pago>
    {
        bool pagar(IEnumerable<Pago> pagos, TipoConexion tipoConexion);
        DataTable pagosElemento(long idElemento, TipoConexion tipoConexion);
        long pagoConsolidado(List<PagoConsolidado> elementosPagar, TipoConexion tipoConexion);
        DataTable buscarPagoConsolidado(long idElemento, TipoConexion tipoConexion);
        /// <summary>
        /// eliminarPago and elementoPagado identify a payment by idElemento, Elemento and
        /// consecutivoElemento together.
        /// </summary>
        int eliminarPago(long idElemento, Elemento elemento, int consecutivoElemento, TipoConexion tipoConexion);
        bool elementoPagado(long idElemento, Elemento elemento, int consecutivoElemento, TipoConexion tipoConexion);
        /// <summary>
        /// despago is overloaded: passing a Despago returns an int, and passing an idDespago
        /// returns the Despago.
        /// </summary>
        int despago(Despago despago, TipoConexion tipoConexion);
        Despago despago(long idDespago, TipoConexion tipoConexion);
    }
}
