/*
 * Holds an integer consecutivo and a CatalogoTipoRemision tipo reference.
 */
using Common.Catalogs;

namespace Common.Entities
{
    public class Remision
    {
        public int consecutivo { get; set; }
        public CatalogoTipoRemision tipo { get; set; }
    }
}
