/*
 * Fourteen members numbered by position, from REMISION_PEDIDO at 0 to ADQUISICION at 13;
 * reordering them changes each member's number.
 */
namespace Common.ValueObjects
{
    public enum OrigenAjuste
    {
        REMISION_PEDIDO,
        REMISION_CREDITO,
        REMISION_NOTA_SIN_ENVIO,
        REMISION_CLIENTE_SE_LLEVA,
        RCN,
        TICKET,
        TRASPASO,
        FRENTE,
        ORDEN_COMPRA,
        ORDEN_TRASPASO,
        DEVOLUCION,
        USO_INTERNO,
        MATERIAL_DANIADO,
        ADQUISICION
    }
}
