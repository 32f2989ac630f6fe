/*
 * Adjustment direction: by declaration order, ENTRADA has value 0 and SALIDA value 1.
 */
namespace Common.ValueObjects
{
    public enum TipoAjuste
    {
        ENTRADA,
        SALIDA
    }
}
