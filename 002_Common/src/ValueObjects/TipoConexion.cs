/*
 * Member names, uppercased, select the CONEXION_ environment variables read by RepositorioMaestro.
 */
namespace Common.ValueObjects
{
    public enum TipoConexion
    {
        Default,
        Matriz,
        Sucursal,
        Local,
        Internet
    }
}
