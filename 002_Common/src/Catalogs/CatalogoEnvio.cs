/*
 * Declares the CatalogoEnvio catalog class, which has no members or behavior.
 */
namespace Common.Catalogs
{
    public class CatalogoEnvio
    {
    }
}
