/*
 * Declares ProductoVenta as an empty public class with no members.
 */
namespace Common.Views
{
    public class ProductoVenta
    {
    }
}
