/*
 * Declares ListadoPresupuestoRemision as an empty public class with no members.
 */
namespace Common.Listados
{
    public class ListadoPresupuestoRemision
    {
    }
}
