/*
 * Single member CANCELADO equals 1; default(EstatusUsoInterno) is unnamed 0.
 */
namespace Common.ValueObjects
{
    public enum EstatusUsoInterno
    {
        CANCELADO = 1
    }
}
