/*
 * Declares the ComentarioProducto entity class, which has no members or behavior.
 */
namespace Common.Entities
{
    public class ComentarioProducto
    {
    }
}
