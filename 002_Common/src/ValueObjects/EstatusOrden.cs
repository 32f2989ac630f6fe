/*
 * Order status enum with no members declared.
 */
namespace Common.ValueObjects
{
    public enum EstatusOrden
    {
    }
}
