/*
 * Builds the SQL that checks for duplicate phone numbers and duplicate supplier-product links
 * before saving, plus a listing of a product's active suppliers. Both checks add a clause
 * excluding the record's own id only when an id above zero is passed. That lets the same query
 * serve inserts and updates, and any returned row means a duplicate exists.
 */
using Common.Objetos;
using System.Text;

namespace Common.Querys
{
    public class ConsultaVarias
    {
        public StringBuilder validarTelefonoExistente(long idTelefono)
        {
            StringBuilder query = new StringBuilder();

            query.Append("select idTelefono ");
            query.Append(string.Format("from {0} ", Tablas.TELEFONO));
            query.Append("where 1=1 ");
            query.Append("and telefono=@telefono ");

            // For an update with idTelefono 15, row 15 is skipped so the number does not match
            // itself; with 0, every row holding the number counts.
            if (idTelefono > 0)
            {
                query.Append("and idTelefono <>@idTelefono ");
            }

            return query;
        }

        public StringBuilder validarProveedorExistente(long idProveedorProducto)
        {
            StringBuilder query = new StringBuilder();

            query.Append("select idProveedor ");
            query.Append(string.Format("from {0} ", Tablas.PROVEEDOR_PRODUCTO));
            query.Append("where 1=1 ");
            query.Append("and idProveedor=@idProveedor ");
            query.Append("and idProducto=@idProducto ");

            // The same rule applies here: a positive id excludes that link, so editing it does not
            // report itself as a duplicate.
            if (idProveedorProducto > 0)
            {
                query.Append("and idProveedorProducto <>@idProveedorProducto ");
            }

            return query;
        }
        public StringBuilder proveedoresProducto()
        {
            StringBuilder query = new StringBuilder();

            query.Append("select A.idProveedorProducto,A.idProveedor, ");
            // Suppliers of person type F get first name and both surnames joined; any other type
            // shows nombre alone.
            query.Append("case C.tipoPersona when 'F' then concat(C.nombre, ' ', C.apellidoPaterno, ' ', C.apellidoMaterno) else C.nombre end as proveedor, ");
            query.Append("B.telefono, B.contacto, B.condicion, B.correo, A.idProducto, C.idPersona,A.fechaCreacion ");
            query.Append(string.Format("from {0} A ", Tablas.PROVEEDOR_PRODUCTO));
            query.Append(string.Format("inner join {0} B on A.idProveedor=B.idProveedor ", Tablas.PROVEEDOR));
            query.Append(string.Format("inner join {0} C on B.idPersona=C.idPersona ", Tablas.PERSONA));
            query.Append("where B.estatus=1 ");
            query.Append("and A.idProducto=@idProducto ");

            return query;
        }

    }
}
