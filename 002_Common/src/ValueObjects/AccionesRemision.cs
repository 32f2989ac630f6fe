/*
 * Single member BUSCAR_COTIZACION, explicitly numbered 1.
 */
namespace Common.ValueObjects
{
    public enum AccionesRemision
    {
        BUSCAR_COTIZACION = 1
    }
}
