/*
 * Base class for database tests. Its constructor points each TipoConexion at a local MySQL
 * database named after it when no CONEXION_ variable is set, truncates all of that database's
 * tables, and logs in user 7 ("prueba") on branch 1. Helpers run raw SQL per connection or
 * parameterized StringBuilder queries, and flatten results into strings for equality asserts. All
 * tests share these databases, so parallel runs are disabled for the assembly.
 */
using Common.Cache;
using Common.Entities;
using Common.ValueObjects;
using DataAccess.Repositories;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Backend.Tests
{
    // Deja las cinco bases vacias antes de cada prueba y ejecuta SQL de preparacion y de revision.
    public abstract class Bd
    {
        protected Bd()
        {
            foreach (TipoConexion tipo in Enum.GetValues(typeof(TipoConexion)))
            {
                var variable = "CONEXION_" + tipo.ToString().ToUpper();
                // An existing variable takes precedence over the local default; the database name
                // is the enum name in lowercase.
                if (Environment.GetEnvironmentVariable(variable) == null)
                    Environment.SetEnvironmentVariable(variable, "server=127.0.0.1;user id=backend;password=backend;database=" + tipo.ToString().ToLower());
                var tablas = consultar(tipo, "select table_name from information_schema.tables where table_schema=database()");
                // All truncate statements are joined into one batch and sent in a single call.
                ejecutar(tipo, string.Concat(tablas.Rows.Cast<DataRow>().Select(fila => "truncate table `" + fila[0] + "`;")));
            }
            // Queries under test read the logged-in user from this cache; a test may override it
            // after construction.
            UsuarioLoginCache.idUsuario = 7;
            UsuarioLoginCache.username = "prueba";
            UsuarioLoginCache.sucursalActual = new Sucursal { idSucursal = 1 };
        }

        protected static int ejecutar(TipoConexion tipo, string sql)
        {
            return new RepositorioMaestro().ExecuteNonQuery(sql, tipo);
        }

        protected static DataTable consultar(TipoConexion tipo, string sql)
        {
            return new RepositorioMaestro().ExecuteReader(sql, tipo);
        }

        private class Consulta : RepositorioMaestro
        {
            public Consulta(object[] pares)
            {
                parameters = new List<MySqlParameter>();
                for (int i = 0; i < pares.Length; i += 2)
                    parameters.Add(new MySqlParameter((string)pares[i], pares[i + 1]));
            }
        }

        protected static DataTable leer(StringBuilder sql, params object[] pares)
        {
            return new Consulta(pares).ExecuteReaderParameters(sql.ToString());
        }

        protected static int correr(StringBuilder sql, params object[] pares)
        {
            return new Consulta(pares).ExecuteNonQuery(sql.ToString());
        }

        /// <summary>
        /// Rows are joined by | and columns by a space, with DateTime values written as yyyy-MM-dd
        /// HH:mm:ss. Two rows therefore give for example "1 Centro|2 Centro".
        /// </summary>
        protected static string filas(DataTable dt, params string[] columnas)
        {
            return string.Join("|", dt.Rows.Cast<DataRow>().Select(fila => string.Join(" ", columnas.Select(c => fila[c] is DateTime fecha ? fecha.ToString("yyyy-MM-dd HH:mm:ss") : fila[c]))));
        }

        /// <summary>
        /// Runs accion under a comma-decimal culture and restores the previous culture even if
        /// accion throws.
        /// </summary>
        protected static void conComaDecimal(Action accion)
        {
            var cultura = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("es-ES");
            try { accion(); } finally { CultureInfo.CurrentCulture = cultura; }
        }

        /// <summary>
        /// Returns null when there are no rows. A NULL first cell becomes an empty string through
        /// DBNull.ToString.
        /// </summary>
        protected static string valor(TipoConexion tipo, string sql)
        {
            var dt = consultar(tipo, sql);
            return dt.Rows.Count == 0 ? null : dt.Rows[0][0].ToString();
        }
    }
}
