/*
 * Single member LIBRE equals 1; default(ElementoDevolucion) is unnamed 0.
 */
namespace Common.ValueObjects
{
    public enum ElementoDevolucion
    {
        LIBRE = 1
    }
}
