/*
 * Movement mode enum with a single member, MIGRAR, whose value is 0.
 */
namespace Common.ValueObjects
{
    public enum ModoMovimiento
    {
        MIGRAR
    }
}
