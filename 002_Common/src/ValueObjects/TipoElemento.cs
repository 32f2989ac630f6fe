/*
 * Enum with no members; only its default value 0 exists.
 */
namespace Common.ValueObjects
{
    public enum TipoElemento
    {
    }
}
