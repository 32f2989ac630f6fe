/*
 * Holds a single settable integer, idCatalogoMovimiento, and nothing else.
 */
namespace Common.Catalogs
{
    public class CatalogoMovimientos
    {
        public int idCatalogoMovimiento { get; set; }
    }
}
