/*
 * Single member CANCELADO equals 1; default(EstatusAdquisicion) is unnamed 0.
 */
namespace Common.ValueObjects
{
    public enum EstatusAdquisicion
    {
        CANCELADO = 1
    }
}
