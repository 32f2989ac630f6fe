/*
 * Builds MySQL text for syncing movimientos and remisiones between branches. listaMigrar reads
 * either this branch's pending movimientos or other branches' processed ones. Two updates copy
 * values from the validation table into the branch remisión table and the remisión table, and
 * remisionesNoExistentes lists validation rows with no local match. idSucursal arguments are
 * written into the text as numbers; the other values come from named parameters.
 */
using System;
using System.Linq;
using System.Text;
using Common.Objetos;
using Common.ValueObjects;

namespace Common.Querys
{
    public class ConsultaMovimientoSucursal
    {

        public StringBuilder listaMigrar(ModoMovimiento modoMovimiento)
        {
            StringBuilder consulta = new StringBuilder();
            consulta.Append("select idMovimientoSucursal, idEntidad, descripcion, tipoMovimiento, modoMovimiento, codigoModelo, identificador, idSucursalOrigen, estatus, usuarioCreacion, fechaCreacion, fechaModificacion, usuarioModificacion ");
            consulta.Append(string.Format("from {0} ", Tablas.MOVIMIENTO_SUCURSAL));
            // Only rows at or after the identifier bound to @identificador are returned, so a
            // caller can fetch just the rows from a given point onward.
            consulta.Append("where identificador>=@identificador ");
            consulta.Append("and modoMovimiento=@modoMovimiento ");

            if (modoMovimiento == ModoMovimiento.MIGRAR)
            {
                // In MIGRAR mode, only status 0 rows created by this branch are read.
                consulta.Append("and estatus=0 ");
                consulta.Append("and idSucursalOrigen=@idSucursalOrigen ");
            }
            else
            {
                // Any other mode reads status 1 rows that came from other branches.
                consulta.Append("and estatus=1 ");
                consulta.Append("and idSucursalOrigen not in (@idSucursalOrigen)");
                consulta.Append("and codigoModelo not in (17)");//Para evitar que iprima los traspasos de otras sucursales
            }
            // Ordering by movimiento id keeps the rows in creation order when they are replayed.
            consulta.Append("order by idMovimientoSucursal, idEntidad, tipoMovimiento ");

            return consulta;
        }

        public StringBuilder actualizarRemisionesSucursal(Int64 idSucursal)
        {
            StringBuilder consulta = new StringBuilder();
            // A MySQL multi-table update: each branch remisión row matched on idRemision and
            // origin branch takes status, consecutivo, status date and destination from the
            // validation row.
            consulta.Append(string.Format("update {0} A, ", Tablas.REMISION_SUCURSAL));
            consulta.Append(string.Format("{0} B ", Tablas.VALIDACION_REMISION_SUCURSAL));
            consulta.Append("set A.estatus=B.estatus, ");
            consulta.Append("A.consecutivo=B.consecutivo, ");
            consulta.Append("A.fechaEstatus=B.fechaEstatus, ");
            consulta.Append("A.sucursalDestino=B.sucursalDestino ");
            consulta.Append("where A.idRemision=B.idRemision ");
            consulta.Append("and A.sucursalOrigen=B.idSucursal ");
            consulta.Append(string.Format("and B.idSucursal={0}; ", idSucursal));

            return consulta;
        }

        public StringBuilder actualizarRemisionesPagosFrentes(long idSucursal)
        {
            StringBuilder query = new StringBuilder();
            // Remisiones matched on idRemision and consecutivo take the sales status and payment
            // data from the validation table.
            query.Append(string.Format("update {0} A, ", Tablas.REMISION));
            query.Append(string.Format("{0} B ", Tablas.VALIDACION_REMISION_SUCURSAL));
            //Informacion
            query.Append("set A.estatus=B.estatusVentas, ");
            query.Append("A.pagado=B.pagado, ");
            query.Append("A.fechaPago=B.fechaPago, ");
            query.Append("A.usuarioPago=B.usuarioPago, ");
            query.Append("A.sucursalPago=B.sucursalPago ");
            //Condiciones
            query.Append("where A.idRemision=B.idRemision ");
            query.Append("and A.consecutivo=B.consecutivo ");
            query.Append(string.Format("and B.idSucursal={0} ",idSucursal));
            // Rows whose status already matches are skipped, and validation statuses 0 and 4 never
            // overwrite a remisión.
            query.Append("and A.estatus<>B.estatusVentas ");
            query.Append("and B.estatusVentas not in (0,4); ");

            return query;
        }

        public StringBuilder remisionesNoExistentes(Int64 idSucursal)
        {
            //Query que devuelve las remisiones que no han sido importadas
            StringBuilder consulta = new StringBuilder();
            // The right join keeps every validation row, and the is-null test then keeps only the
            // rows that found no branch remisión with the same id and origin.
            consulta.Append("select B.idRemision, B.idSucursal, B.estatus, B.consecutivo, B.fechaEstatus, B.sucursalDestino ");
            consulta.Append(string.Format("from {0} A ", Tablas.REMISION_SUCURSAL));
            consulta.Append(string.Format("right join {0} B on (A.idRemision=B.idRemision and A.sucursalOrigen=B.idSucursal) ", Tablas.VALIDACION_REMISION_SUCURSAL));
            consulta.Append(string.Format("where B.idSucursal={0} ", idSucursal));
            consulta.Append("and A.idRemision is null; ");

            return consulta;
        }
    }
}
