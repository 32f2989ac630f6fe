/*
 * Declares the CatalogoProveedor catalog class, which has no members or behavior.
 */
namespace Common.Catalogs
{
    public class CatalogoProveedor
    {
    }
}
