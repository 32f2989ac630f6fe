/*
 * ABIERTO is 0 and thus the default; CANCELADO is 1.
 */
namespace Common.ValueObjects
{
    public enum EstatusVentas
    {
        ABIERTO,
        CANCELADO
    }
}
