/*
 * Builds the query that lists one branch's faltantes with product code and description, status as
 * text and dd/mm/yyyy dates, filtered by a status that arrives as a string.
 */
using System.Linq;
using System.Text;
using Common.Objetos;

namespace Common.Querys
{
    public class ConsultaFaltantes
    {
        /// <summary>
        /// Consulta que busca los faltantes de la sucursal seleccionada
        /// </summary>
        /// <param name="estatus"></param>
        /// <returns></returns>
        public StringBuilder buscarFaltantes(string estatus)
        {
            StringBuilder consulta = new StringBuilder();
            // Status codes 0 to 2 become labels, and any other code gives NULL.
            consulta.Append("select B.codigoInterno,B.descripcion,A.reporta,(case A.estatus when 0 then 'CREADO' when 1 then 'ATENDIDO' when 2 then 'CANCELADO' end) as estatus, ");
            consulta.Append("A.usuarioCreacion,DATE_FORMAT(A.fechaCreacion,'%d/%m/%Y') as fechaCreacion,A.usuarioAtencion,DATE_FORMAT(A.fechaAtencion,'%d/%m/%Y') as fechaAtencion ");
            //from
            consulta.Append(string.Format("from {0} A ", Tablas.FALTANTE));
            consulta.Append(string.Format("inner join {0} B on (A.idProducto=B.idProducto) ", Tablas.PRODUCTO));
            consulta.Append("where idSucursal=@idSucursal ");
            if (estatus=="3")
            {
                // "3" means all statuses. The self-comparison is false only when estatus is NULL,
                // so those rows are still left out.
                consulta.Append("and A.estatus=A.estatus ");
            }
            else{
                int estatusNumerico;
                // Any other text is parsed as an integer and written into the SQL; text that is
                // not a number leaves 0, so for example "x" filters to status 0 (CREADO).
                int.TryParse(estatus, out estatusNumerico);
                consulta.Append(string.Format("and A.estatus={0} ", estatusNumerico));
            }
            
            return consulta;
        }
    }
}
