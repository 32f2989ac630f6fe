/*
 * Builds MySQL SELECT text that lists remisiones and traspasos between branches, in a local form
 * and an internet form. Each public method starts from a fresh StringBuilder returned by a private
 * base, then appends its own extra columns, filter and order by consecutivo. The date filters
 * format A.fecha or A.fechaCreacion as yyyy-MM-dd and compare the result with an @fecha parameter
 * that the caller must bind.
 */
using System.Text;
using Common.Objetos;

namespace Common.Querys
{
    public class ConsultaRemisionSucursal
    {
        /// <summary>
        /// Returns only the column list with no from clause, so every caller must append one.
        /// sucursalOrigen and sucursalDestino are each selected twice, once under their own name
        /// and once aliased as the id columns.
        /// </summary>
        private StringBuilder remisionesSucursal()
        {
            StringBuilder consulta = new StringBuilder();
            consulta.Append("select A.idRemisionSucursal, A.idRemision, A.consecutivo, A.cliente, A.direccion, A.fecha, A.sucursalOrigen, A.sucursalDestino, A.estatus, A.fechaEstatus, ");
            consulta.Append("A.sucursalOrigen as idSucursalOrigen, A.sucursalDestino as idSucursalDestino, A.pagado, A.sucursalPago, A.usuarioPago, A.estatusVentas, A.fechaPago, A.idCliente ");
            return consulta;
        }

        public StringBuilder remisionesSucursalLocales()
        {
            StringBuilder consulta = remisionesSucursal();
            consulta.Append(string.Format("from {0} A ", Tablas.REMISION_SUCURSAL));
            consulta.Append("where DATE_FORMAT(A.fecha,'%Y-%m-%d')=@fecha ");
            consulta.Append("order by A.consecutivo ");

            return consulta;
        }

        public StringBuilder remisionesSucursalInternet(long idCliente)
        {
            StringBuilder consulta = remisionesSucursal();
            // This must be appended before from, because it extends the select list; that is why
            // the text starts with a comma. It yields the highest estatus among the flow rows with
            // idSucursalFrente > 0, or -1 when there are none.
            consulta.Append(string.Format(", ifnull((select max(B.estatus) from {0} B where B.idRemision=A.idRemision and B.idSucursalFrente>0),-1) as estatusFrente ", Tablas.FLUJO_REMISION_LECTURA));
            consulta.Append(string.Format("from {0} A ", Tablas.REMISION_SUCURSAL));
            // A positive idCliente filters by client and needs @idCliente bound. Zero or a
            // negative value falls back to the @fecha filter.
            if (idCliente > 0)
            {
                consulta.Append("where A.idCliente=@idCliente ");
            }
            else
            {
                consulta.Append("where DATE_FORMAT(A.fecha,'%Y-%m-%d')=@fecha ");
            }
            consulta.Append("order by A.consecutivo ");

            return consulta;
        }

        private StringBuilder traspasosSucursal()
        {
            StringBuilder consulta = new StringBuilder();
            consulta.Append("select A.idTraspaso, A.consecutivo, A.fechaCreacion as fecha, A.idSucursalOrigen, B.descripcion as sucursalOrigen, C.descripcion as sucursalDestino, A.idSucursalDestino, ");
            // productos counts the lines of each traspaso through a correlated subquery.
            consulta.Append(string.Format("A.estatus as estatusTraspaso, A.usuarioCreacion, A.atendio, A.fechaEntrega, A.total, (select count(*) from {0} D where D.idTraspaso=A.idTraspaso) as productos ", Tablas.PRODUCTO_TRASPASO));
            consulta.Append(string.Format("from {0} A ", Tablas.TRASPASO));
            // The inner joins drop any traspaso whose origin or destination branch has no sucursal
            // row.
            consulta.Append(string.Format("inner join {0} B on (A.idSucursalOrigen=B.idSucursal) ", Tablas.SUCURSAL));
            consulta.Append(string.Format("inner join {0} C on (A.idSucursalDestino=C.idSucursal) ", Tablas.SUCURSAL));
            return consulta;
        }

        public StringBuilder traspasosSucursalLocales()
        {
            StringBuilder consulta = traspasosSucursal();
            consulta.Append("where DATE_FORMAT(A.fechaCreacion,'%Y-%m-%d')=@fecha ");
            consulta.Append("order by A.consecutivo ");

            return consulta;
        }

        public StringBuilder traspasosSucursalInternet(int consecutivo)
        {
            StringBuilder consulta = traspasosSucursal();
            // A positive consecutivo is formatted straight into the SQL text, so no parameter is
            // bound for it. For 0 or less, the @fecha date filter is used instead.
            if (consecutivo > 0)
            {
                consulta.Append(string.Format("where A.consecutivo={0} ", consecutivo));
            }
            else
            {
                consulta.Append("where DATE_FORMAT(A.fechaCreacion,'%Y-%m-%d')=@fecha ");
            }
            consulta.Append("order by A.consecutivo ");

            return consulta;
        }
    }
}
