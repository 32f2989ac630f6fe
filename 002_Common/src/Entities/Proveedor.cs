/*
 * Supplier reference that carries only its numeric id.
 */
namespace Common.Entities
{
    public class Proveedor
    {
        public long idProveedor { get; set; }
    }
}
