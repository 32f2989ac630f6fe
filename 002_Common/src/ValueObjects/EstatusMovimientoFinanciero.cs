/*
 * Single member CANCELADO equals 1; the default value 0 is unnamed.
 */
namespace Common.ValueObjects
{
    public enum EstatusMovimientoFinanciero
    {
        CANCELADO = 1
    }
}
