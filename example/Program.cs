/*
 * Sample console entry point. It gives each CONEXION_ variable a local MySQL default when none is
 * set, then fills the static login cache with a sample user and Sucursal 1. It then prints every
 * FormaPago returned by RepositorioFormaPago.entityList.
 */
using Common.Cache;
using Common.Entities;
using DataAccess.Repositories;
using System;

namespace Example
{
    public class Program
    {
        public static void Main()
        {
            // These five names are the TipoConexion members uppercased, matching the variables
            // RepositorioMaestro reads.
            foreach (var nombre in new[] { "DEFAULT", "MATRIZ", "SUCURSAL", "LOCAL", "INTERNET" })
            {
                // A variable that is already set is kept, so real settings override the local
                // default database named after the connection.
                if (Environment.GetEnvironmentVariable("CONEXION_" + nombre) == null)
                    Environment.SetEnvironmentVariable("CONEXION_" + nombre, "server=127.0.0.1;user id=backend;password=backend;database=" + nombre.ToLower());
            }
            UsuarioLoginCache.idUsuario = 1;
            UsuarioLoginCache.username = "ejemplo";
            UsuarioLoginCache.sucursalActual = new Sucursal { idSucursal = 1 };

            // Each row prints its id, descripcion, minimum and comision, plus a note only when
            // requiereReferencia is true.
            foreach (var formaPago in new RepositorioFormaPago().entityList())
            {
                Console.WriteLine("{0} {1} minimo {2} comision {3}{4}", formaPago.idFormaPago, formaPago.descripcion,
                    formaPago.cantidadMinima, formaPago.comision, formaPago.requiereReferencia ? " (requiere referencia)" : "");
            }
        }
    }
}
