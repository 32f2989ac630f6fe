/*
 * Single member CANCELADO equals 1; default(EstatusPrestamo) is unnamed 0.
 */
namespace Common.ValueObjects
{
    public enum EstatusPrestamo
    {
        CANCELADO = 1
    }
}
