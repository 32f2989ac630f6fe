/*
 * Declares the ParametroGeneral entity class, which has no members or behavior.
 */
namespace Common.Entities
{
    public class ParametroGeneral
    {
    }
}
