/*
 * Runs ConsultaEnvios SQL against seeded envio, remision and catalog rows and checks chosen
 * columns as flattened strings. The constructor adds remision 500 (consecutivo 4, client 9) with
 * three envios from branch 1 to branch 2. Envio 1 is in estatus 0, envio 2 is in estatus 10 with
 * 50 remaining, and envio 3 was created on 2026-06-01 and cancelled on 2026-07-01.
 */
using Common.Querys;
using Common.ValueObjects;
using System.Linq;
using Xunit;

namespace Backend.Tests
{
    public class ConsultaEnviosTests : Bd
    {
        private readonly ConsultaEnvios consulta = new ConsultaEnvios();

        public ConsultaEnviosTests()
        {
            ejecutar(TipoConexion.Default, "insert into sucursal values (1,'Centro'),(2,'Norte'); insert into persona values (9,'Juan','Perez','Lopez','F'); insert into cliente values (9,9);" +
                "insert into remision (idRemision,consecutivo,tipo,idCliente,pagado,sucursalPago,fechaCreacion) values (500,4,2,9,1,2,'2026-06-30');" +
                "insert into producto (idProducto,descripcion) values (1,'CEMENTO');" +
                "insert into productoenvio (idEnvio,idProducto,cantidad,cantidadEnviar) values (1,1,10,4);" +
                "insert into envio (idEnvio,idRemision,consecutivo,idSucursalOrigen,idSucursalDestino,tipo,modoEnvio,estatus,restante,fechaCreacion,fechaEntrega,fechaCancelacion,esFaltante) values " +
                "(1,500,4,1,2,1,1,0,0,'2026-07-01','2026-07-02','0001-01-01',0),(2,500,4,1,2,2,3,10,50,'2026-07-01','2026-07-02','0001-01-01',0),(3,500,4,1,2,1,1,6,0,'2026-06-01','2026-06-01','2026-07-01',0)");
        }

        [Fact]
        public void pedidosEnviadosRecibidosYCancelados()
        {
            // Both live envios created on 2026-07-01 come back with the destination name and the
            // text forms of tipo and modoEnvio. The cancelled envio 3 is left out.
            Assert.Equal("1 0 Norte Crédito Por Cobrar|2 10 Norte Crédito Pagado", filas(leer(consulta.obtenerPedidosEnviados(), "@idSucursalOrigen", 1, "@fechaInicio", "2026-07-01", "@fechaFin", "2026-07-01"), "idEnvio", "estatus", "descripcion", "tipoCadena", "modoEnvio"));
            // With true, envio 3 is the only row returned even though it was created on
            // 2026-06-01; its cancellation date is the one inside the range.
            Assert.Equal("3 6", filas(leer(consulta.obtenerPedidosEnviados(true), "@idSucursalOrigen", 1, "@fechaInicio", "2026-07-01", "@fechaFin", "2026-07-01"), "idEnvio", "estatus"));
            Assert.Equal("1 Centro|2 Centro", filas(leer(consulta.obtenerPedidosRecibidos(), "@idSucursalDestino", 2, "@fechaInicio", "2026-07-02", "@fechaFin", "2026-07-02"), "idEnvio", "origen"));
            // Branch 1 is never a destination, so it gets no rows and filas returns an empty
            // string.
            Assert.Equal("", filas(leer(consulta.obtenerPedidosRecibidos(), "@idSucursalDestino", 1, "@fechaInicio", "2026-07-02", "@fechaFin", "2026-07-02"), "idEnvio"));
        }

        [Fact]
        public void informacionRemisionYProductosDelEnvio()
        {
            Assert.Equal("1 500 Centro 1", filas(leer(consulta.obtenerInformacionEnvio(), "@idEnvio", 1), "idEnvio", "idRemision", "descripcion", "numeroViaje"));
            Assert.Equal("500 2", filas(leer(consulta.buscarRemisionEnvio(), "@idRemision", 500, "@consecutivo", 4), "idRemision", "tipo"));
            // @idRemision is bound as 0 while the lookup goes by @idEnvio 1.
            Assert.Equal("CEMENTO 10 4", filas(leer(consulta.buscarProductosEnvio(), "@idEnvio", 1, "@idRemision", 0), "descripcion", "cantidad", "cantidadEnviar"));
        }

        [Fact]
        public void enviosDeCobroYEnvioExistente()
        {
            // Only envio 2 has a remaining amount (50), and it is the single row listed for
            // destination 2. The parameter is passed as @idSucusal with exactly that spelling.
            Assert.Equal("2 Juan Perez Lopez Centro Norte 50 Por Cobrar", filas(leer(consulta.buscarEnviosCobro(), "@idSucusal", 2, "@fechaInicio", "2026-07-01", "@fechaFin", "2026-07-01"), "idEnvio", "cliente", "origen", "destino", "monto", "estatus"));
            var existentes = filas(leer(consulta.buscarEnvioExistente(), "@idRemision", 500, "@consecutivo", 4, "@idSucursalOrigen", 1), "idEnvio", "pagado", "fechaEstatus", "idSucursalPago").Split('|');
            // The rows are sorted before comparing, so the check does not depend on the order the
            // query returns them in. Envio 2 shows the default 0001-01-01 as its fechaEstatus.
            Assert.Equal(new[] { "1 1 2026-07-01 00:00:00 2", "2 1 0001-01-01 00:00:00 2", "3 1 2026-07-01 00:00:00 2" }, existentes.OrderBy(x => x));
        }

        [Fact]
        public void replicarFlujoCreaElEnvioDeOtroViaje()
        {
            Assert.Equal(1, correr(consulta.replicarFlujo(2, 7), "@idEnvio", 1, "@esFaltante", 1));

            // concat_ws keeps the empty string from ifnull, so the trailing space shows that
            // fechaClienteLleva is NULL on the copy. The copy gets idCamion -1 and trip number 2.
            Assert.Equal("7 500 1 2 1 -1 ", valor(TipoConexion.Default, "select concat_ws(' ',idEnvio,idRemision,estatus,numeroViaje,esFaltante,idCamion,ifnull(fechaClienteLleva,'')) from envio where idEnvio=7"));
        }
    }
}
