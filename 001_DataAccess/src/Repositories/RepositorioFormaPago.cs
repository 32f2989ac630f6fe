/*
 * Reads the payment-method catalogue from the Matriz connection and maps each row to a FormaPago.
 * Only reading is implemented; the add, remove and update members of the repository contract throw
 * NotSupportedException.
 */
using Common.Entities;
using DataAccess.Contracts;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using Common.Objetos;
using Common.ValueObjects;

namespace DataAccess.Repositories
{
    public class RepositorioFormaPago : RepositorioMaestro, IRepositorioFormaPago
    {
        private string selectCatalogo;
        public RepositorioFormaPago()
        {
            selectCatalogo = string.Format("select idFormaPago,descripcion,cantidadMinima,comision,requiereReferencia from {0}",
                Tablas.FORMA_PAGO);
        }

        public IEnumerable<FormaPago> entityList()
        {
            List<FormaPago> formasPago = new List<FormaPago>();
            DataTable dt = ExecuteReader(selectCatalogo, TipoConexion.Matriz);
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    // Each field is parsed from its text form, so a null or non-numeric value in a
                    // numeric column throws. requiereReferencia is true only when the stored text
                    // is exactly "1".
                    formasPago.Add(new FormaPago()
                    {
                        idFormaPago = int.Parse(row["idFormaPago"].ToString()),
                        descripcion = row["descripcion"].ToString(),
                        cantidadMinima = double.Parse(row["cantidadMinima"].ToString()),
                        comision = double.Parse(row["comision"].ToString()),
                        requiereReferencia = row["requiereReferencia"].ToString().Equals("1")

                    });
                }
            }
            // If the table has no rows, an empty list is returned, never null.
            return formasPago;

        }

        /// <summary>
        /// The catalogue is read-only through this repository, and each write member fails the same
        /// way.
        /// </summary>
        public long entityAdd(FormaPago entity, TipoConexion tipoConexion)
        {
            throw new NotSupportedException();
        }

        public int entityRemove(long id, TipoConexion tipoConexion)
        {
            throw new NotSupportedException();
        }

        public long entityUpdate(FormaPago entity, TipoConexion tipoConexion)
        {
            throw new NotSupportedException();
        }
    }
}
