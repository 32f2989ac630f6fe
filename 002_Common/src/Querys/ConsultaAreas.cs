/*
 * Builds two read queries over areas: the active areas with their manager's full name, and every
 * area marked by whether a given employee is assigned to it.
 */
using Common.Objetos;
using System.Text;

namespace Common.Querys
{
    public class ConsultaAreas
    {
        public StringBuilder catalogoAreas()
        {
            StringBuilder query = new StringBuilder();
            query.Append("select	A.idArea, descripcion, concat(C.nombre,' ',C.apellidoPaterno,' ',C.apellidoMaterno) as encargado, A.idEmpleado, A.aplicaRequisicion, A.estatus ");
            query.Append(string.Format("from {0} A ", Tablas.AREA));
            // Because both joins are inner, an area whose idEmpleado has no employee or person row
            // is left out.
            query.Append(string.Format("inner	join {0} B on (A.idEmpleado=B.idEmpleado) ", Tablas.EMPLEADO));
            query.Append(string.Format("inner	join {0} C on (B.idPersona=C.idPersona) ", Tablas.PERSONA));
            query.Append("where A.estatus=1 ");

            return query;
        }

        public StringBuilder empleadoAreas()
        {
            StringBuilder query = new StringBuilder();

            query.Append("select	A.idArea, ");
            query.Append("A.descripcion, ");
            query.Append("(case when B.idEmpleadoArea is null then 0 else 1 end) as seleccionado ");
            query.Append(string.Format("from {0} A ", Tablas.AREA));
            // Keeping the employee test in the on clause rather than in where keeps every area in
            // the result; seleccionado is 1 only where an assignment row matches, so an unassigned
            // area still appears with 0.
            query.Append(string.Format("left join  {0} B on (A.idArea=B.idArea and B.idEmpleado=@idEmpleado) ", Tablas.EMPLEADO_AREA));
            query.Append("order by A.descripcion ");

            return query;
        }
    }
}
