/*
 * Contract for Renta records. It has the same shape as IRepositorioRemision for guardar, buscar,
 * actualizarNumeroImpresion, cancelar, pagar and the FlujoRemision members, with a RentaDTO in
 * place of a RemisionDTO.
 */
using Common.Entities;
using Common.ValueObjects;
using Common.Objetos;

namespace DataAccess.Contracts
{
    public interface IRepositorioRenta : IRepositorioGenerico<Renta>
    {
        Common.Objetos.RentaDTO guardar(Renta renta, TipoConexion tipoConexion);
        Renta buscar(RentaDTO rentaDTO, TipoConexion tipoConexion);
        /// <summary>
        /// Unlike the Remision version, this actualizarNumeroImpresion has no idTipoRemision
        /// parameter, and cancelar here takes a TipoConexion.
        /// </summary>
        void actualizarNumeroImpresion(long idRemision, string impresora, EstatusVentas estatusRemision);
        long cancelar(Renta renta, TipoConexion tipoConexion);
        FlujoRemision updateFlujoPedido(FlujoRemision flujoRemision, TipoConexion tipoConexion);
        bool pagar(long idRenta, string usuarioPago, long sucursalPago, EstatusVentas estatus, TipoConexion tipoConexion);
        FlujoRemision registrarFlujo(Renta renta, TipoConexion tipoConexion);
    }
}
