/*
 * Runs MySQL statements for subclasses. Each call opens its own connection chosen by TipoConexion,
 * builds a command and disposes both before returning. Reads come back fully buffered in a
 * DataTable, and writes return the affected-row count. Callers stage values in the protected
 * parameters list beforehand. ExecuteReaderParameters and ExecuteNonQuery copy that list onto the
 * command, and ExecuteReader ignores it. These methods do not clear the list.
 */
using Common.ValueObjects;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;

namespace DataAccess.Repositories
{
    public class RepositorioMaestro
    {
        protected List<MySqlParameter> parameters;

        private MySqlConnection obtenerConexion(TipoConexion tipoConexion)
        {
            // For example, TipoConexion.Matriz reads CONEXION_MATRIZ; the connection is returned
            // already open and the caller's using block disposes it.
            var cadenaConexion = Environment.GetEnvironmentVariable("CONEXION_" + tipoConexion.ToString().ToUpper());
            var conexion = new MySqlConnection(cadenaConexion);
            conexion.Open();
            return conexion;
        }

        private MySqlCommand crearComando(string sql, MySqlConnection conexion, bool conParametros)
        {
            var comando = new MySqlCommand(sql, conexion);
            if (conParametros && parameters != null)
            {
                foreach (var parametro in parameters)
                {
                    // Cloning keeps the shared list's own parameter objects out of this command's
                    // collection, so the list can be reused on the next call.
                    comando.Parameters.Add(parametro.Clone());
                }
            }
            return comando;
        }

        private DataTable leer(string sql, TipoConexion tipoConexion, bool conParametros)
        {
            using (var conexion = obtenerConexion(tipoConexion))
            using (var comando = crearComando(sql, conexion, conParametros))
            using (var adaptador = new MySqlDataAdapter(comando))
            {
                var dataTable = new DataTable();
                adaptador.Fill(dataTable);
                return dataTable;
            }
        }

        public DataTable ExecuteReader(string sql, TipoConexion tipoConexion)
        {
            return leer(sql, tipoConexion, false);
        }

        public DataTable ExecuteReaderParameters(string sql, TipoConexion tipoConexion = TipoConexion.Default)
        {
            return leer(sql, tipoConexion, true);
        }

        public int ExecuteNonQuery(string sql, TipoConexion tipoConexion = TipoConexion.Default)
        {
            using (var conexion = obtenerConexion(tipoConexion))
            using (var comando = crearComando(sql, conexion, true))
            {
                return comando.ExecuteNonQuery();
            }
        }
    }
}
