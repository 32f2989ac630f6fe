/*
 * Declares OrdenTallerEntregado as an empty public class with no members.
 */
namespace Common.Entities
{
    public class OrdenTallerEntregado
    {
    }
}
