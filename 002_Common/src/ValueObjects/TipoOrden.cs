/*
 * COMPRA aliases NormalPedido, so both are 0 and compare equal.
 */
namespace Common.ValueObjects
{
    public enum TipoOrden
    {
        NormalPedido,
        COMPRA = NormalPedido
    }
}
