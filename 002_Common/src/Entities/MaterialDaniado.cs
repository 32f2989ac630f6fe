/*
 * Damaged-material record tied to an origin name and its consecutive, a branch, and a list of
 * ProductoMaterialDaniado lines.
 */
using System.Collections.Generic;

namespace Common.Entities
{
    public class MaterialDaniado
    {
        public long idMaterialDaniado { get; set; }
        public int consecutivo { get; set; }
        public string origen { get; set; }
        public int consecutivoOrigen { get; set; }
        public Sucursal sucursal { get; set; }
        public List<ProductoMaterialDaniado> productosMaterialDaniado { get; set; }
    }
}
