/*
 * Contract for PagoLiquidacion records, adding a listing driven by a ReporteDTO and a lookup by
 * idPagoLiquidacion, both taking a TipoConexion.
 */
using Common.Entities;
using Common.Objetos;
using Common.ValueObjects;
using System.Collections.Generic;

namespace DataAccess.Contracts
{
    public interface IRepositorioPagoLiquidacion : IRepositorioGenerico<PagoLiquidacion>
    {
        IEnumerable<PagoLiquidacion> listadoFaturas(ReporteDTO reporteDTO, TipoConexion tipoConexion);
        PagoLiquidacion buscarPagoLiquidacionPorId(long idPagoLiquidacion, TipoConexion tipoConexion);
    }
}
