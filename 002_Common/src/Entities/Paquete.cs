/*
 * Declares Paquete as an empty public class with no members.
 */
namespace Common.Entities
{
    public class Paquete
    {
    }
}
