/*
 * Declares InformacionEnvioDTO as an empty public class with no members.
 */
namespace Common.Objetos
{
    public class InformacionEnvioDTO
    {
    }
}
