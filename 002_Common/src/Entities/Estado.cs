/*
 * Declares Estado as an empty public class with no members.
 */
namespace Common.Entities
{
    public class Estado
    {
    }
}
