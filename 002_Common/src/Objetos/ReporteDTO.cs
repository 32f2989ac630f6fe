/*
 * Declares ReporteDTO as an empty public class with no members.
 */
namespace Common.Objetos
{
    public class ReporteDTO
    {
    }
}
