/*
 * Declares Nomina as an empty public class with no members.
 */
namespace Common.Entities
{
    public class Nomina
    {
    }
}
