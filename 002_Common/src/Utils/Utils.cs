/*
 * Ceiling division at twelve per page: 13 gives (13+11)/12 = 2.
 */
namespace Common.Utils
{
    public class Utils
    {
        public static int numeroPaginas(int productos)
        {
            return (productos + 11) / 12;
        }
    }
}
