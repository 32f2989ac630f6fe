/*
 * Declares CatalogoEstado as an empty public class with no members.
 */
namespace Common.Catalogs
{
    public class CatalogoEstado
    {
    }
}
