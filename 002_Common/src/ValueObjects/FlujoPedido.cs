/*
 * GUARDADO through FRENTE take 0 to 9, then NO_ENTREGADO jumps to 13, leaving 10 to 12 unnamed, so
 * PREPARADO is 14 and ENTREGA_EN_MOSTRADOR 15.
 */
namespace Common.ValueObjects
{
    public enum FlujoPedido
    {
        GUARDADO,
        IMPRESO,
        PROCESO,
        CARGANDO,
        EN_RUTA,
        ENTREGADO,
        CANCELADO,
        BLOQUEADO,
        CLIENTE,
        FRENTE,
        NO_ENTREGADO = 13,
        PREPARADO,
        ENTREGA_EN_MOSTRADOR
    }
}
