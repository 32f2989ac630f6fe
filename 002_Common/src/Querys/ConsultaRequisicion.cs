/*
 * Builds the SQL for requisitions: a listing for one branch within a creation-date range that
 * carries origin and destination area names, and an update that resets a requisition's status and
 * dispatch fields.
 */
using Common.Objetos;
using System.Text;

namespace Common.Querys
{
    public class ConsultaRequisicion
    {
        public StringBuilder obtenerRequisiciones()
        {
            StringBuilder query = new StringBuilder();
            query.Append("select	A.idRequisicion, ");
            query.Append("A.consecutivo, ");
            query.Append("A.idAreaOrigen as idOrigen, ");
            query.Append("B.descripcion as origen, ");
            query.Append("A.idAreaDestino as idDestino, ");
            query.Append("C.descripcion as destino, ");
            query.Append("A.estatus, ");
            query.Append("A.comentarios ");
            query.Append(string.Format("from {0} A ", Tablas.REQUISICION));
            // The area table is joined twice under separate aliases so origin and destination
            // descriptions come out as separate columns.
            query.Append(string.Format("inner	join {0} B on (A.idAreaOrigen=B.idArea) ", Tablas.AREA));
            query.Append(string.Format("inner	join {0} C on (A.idAreaDestino=C.idArea) ", Tablas.AREA));
            // Creation dates are compared as yyyy-mm-dd text, so the date parameters must use that
            // form; between includes both ends, so equal start and end return that whole day.
            query.Append("where DATE_FORMAT(A.fechaCreacion,'%Y-%m-%d') between @fechaInicio and @fechaFin ");
            query.Append("and A.idSucursal=@idSucursal");

            return query;
        }

        public StringBuilder regresarEstatus()
        {
            StringBuilder query = new StringBuilder();
            query.Append(string.Format("update {0} ", Tablas.REQUISICION));
            // Status goes back to 0, and driver and truck become -1; the row must match both the
            // id and consecutivo.
            query.Append("set estatus=0, ");
            query.Append("chofer=-1, ");
            query.Append("idCamion=-1, ");
            query.Append("comentariosEstatus='' ");
            query.Append("where idRequisicion=@idRequisicion ");
            query.Append("and consecutivo=@consecutivo ");
            return query;
        }
    }
}
