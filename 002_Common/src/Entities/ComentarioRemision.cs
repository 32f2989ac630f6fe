/*
 * Declares the ComentarioRemision entity class, which has no members or behavior.
 */
namespace Common.Entities
{
    public class ComentarioRemision
    {
    }
}
