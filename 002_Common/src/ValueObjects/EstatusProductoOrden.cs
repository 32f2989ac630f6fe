/*
 * Three members numbered 0 to 2; SIN_SURTIR is the default.
 */
namespace Common.ValueObjects
{
    public enum EstatusProductoOrden
    {
        SIN_SURTIR,
        Completo,
        Incompleto
    }
}
