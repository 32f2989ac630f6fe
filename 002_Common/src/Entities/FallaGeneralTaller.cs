/*
 * Declares the FallaGeneralTaller entity class, which has no members or behavior.
 */
namespace Common.Entities
{
    public class FallaGeneralTaller
    {
    }
}
