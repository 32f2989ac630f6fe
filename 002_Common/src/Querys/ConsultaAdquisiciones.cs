/*
 * Builds the SQL text that lists one employee's acquisition records, newest first by creation
 * date, with each concept code replaced by its description from the acquisition catalogue.
 */
using Common.Objetos;
using System.Text;

namespace Common.Querys
{
    public class ConsultaAdquisiciones
    {
        public StringBuilder selectAdquisicionesEmpleado()
        {
            StringBuilder query = new StringBuilder();

            query.Append("select A.idAdquisicionEmpleado,C.descripcion as concepto,A.comentarios,A.monto,A.fecha,A.estatus,A.fechaCreacion, A.usuarioCreacion, A.periodos, A.consecutivo,A.idSucursal,A.comentariosEstatus ");
            query.Append(string.Format("from {0} A ", Tablas.ADQUISICION_EMPLEADO));
            // This join selects no columns; it only drops records whose employee row is missing.
            query.Append(string.Format("inner join {0} B on (A.idEmpleado=B.idEmpleado) ", Tablas.EMPLEADO));
            query.Append(string.Format("inner join {0} C on (A.codigoConcepto=C.codigo) ", Tablas.CATALOGO_ADQUISICION));
            query.Append("where A.idEmpleado=@idEmpleado ");
            query.Append("order by A.fechaCreacion desc");

            return query;
        }

    }
}
