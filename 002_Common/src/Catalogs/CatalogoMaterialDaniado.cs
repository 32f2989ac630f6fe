/*
 * Declares the CatalogoMaterialDaniado catalog class, which has no members or behavior.
 */
namespace Common.Catalogs
{
    public class CatalogoMaterialDaniado
    {
    }
}
