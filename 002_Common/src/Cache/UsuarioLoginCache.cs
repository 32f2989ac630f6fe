/*
 * Process-wide static fields for the logged-in user's id, name and Sucursal.
 */
using Common.Entities;

namespace Common.Cache
{
    public static class UsuarioLoginCache
    {
        public static int idUsuario;
        public static string username;
        public static Sucursal sucursalActual;
    }
}
