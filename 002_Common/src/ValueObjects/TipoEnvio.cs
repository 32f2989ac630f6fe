/*
 * Single member RECIBIDO equals 1; default(TipoEnvio) is unnamed 0.
 */
namespace Common.ValueObjects
{
    public enum TipoEnvio
    {
        RECIBIDO = 1
    }
}
