/*
 * Runs ConsultaTraspaso queries on seeded traspasos and flow rows and checks the results as
 * flattened strings. Traspasos 700 and 702 share consecutivo 5 but start at different branches.
 * Traspaso 700 has one product line of 4 units and two flow trips.
 */
using Common.Querys;
using Common.ValueObjects;
using System;
using System.Linq;
using Xunit;

namespace Backend.Tests
{
    public class ConsultaTraspasoTests : Bd
    {
        private readonly ConsultaTraspaso consulta = new ConsultaTraspaso();

        public ConsultaTraspasoTests()
        {
            ejecutar(TipoConexion.Default, "insert into traspaso (idTraspaso,consecutivo,idSucursalOrigen,idSucursalDestino) values (700,5,1,2),(701,6,1,3),(702,5,2,1);" +
                "insert into producto (idProducto,descripcion,precioVenta) values (1,'VARILLA',12.5);" +
                "insert into productotraspaso (idTraspaso,idProducto,cantidad,precio,importe,total) values (700,1,4,10,40,40);" +
                "insert into flujotraspaso (idTraspaso,numeroViaje,fechaGuardado) values (700,1,'2026-07-01'),(700,2,'2026-07-01')");
        }

        [Fact]
        public void buscarTraspasoPorIdOConsecutivoYSusProductos()
        {
            // The branch filter picks 700 over 702, and an unset fechaEntrega reads back as
            // 0001-01-01.
            Assert.Equal("700 0001-01-01 00:00:00", filas(leer(consulta.buscarTraspaso(), "@idSucursalOrigen", 1, "@consecutivo", 5), "idTraspaso", "fechaEntrega"));
            // Passing an id switches the search to @idTraspaso, so 701 is found even though
            // @consecutivo is still 5.
            Assert.Equal("701 6", filas(leer(consulta.buscarTraspaso(701), "@idSucursalOrigen", 1, "@idTraspaso", 701, "@consecutivo", 5), "idTraspaso", "consecutivo"));
            Assert.Equal("VARILLA 10 40", filas(leer(consulta.buscarProductosTraspaso(), "@idTraspaso", 700), "descripcion", "precio", "total"));
            // With true, the price comes from the product's precioVenta and the total is
            // recomputed as 12.5 × 4 = 50, instead of the stored 10 and 40.
            Assert.Equal("VARILLA 12.5 50", filas(leer(consulta.buscarProductosTraspaso(true), "@idTraspaso", 700), "descripcion", "precio", "total"));
        }

        [Fact]
        public void updateFlujoTraspasoDeCadaEstatusYReplicarFlujo()
        {
            var fecha = new DateTime(2026, 7, 5);
            object[] pares = { "@idTraspaso", 700, "@numeroViaje", 2, "@impresora", "HP", "@chofer", 3, "@checador", 4, "@observacionSalida", "", "@idCamion", 5, "@costoViaje", 100, "@observacionEntrega", "",
                "@motivoCancelacion", "", "@usuarioNoEntregado", "ana", "@observacionNoEntregado", "", "@fechaImpreso", fecha, "@fechaProceso", fecha, "@fechaCargando", fecha, "@fechaRuta", fecha,
                "@fechaEntregado", fecha, "@fechaCancelado", fecha, "@fechaClienteLleva", fecha, "@fechaNoEntregado", fecha };
            // These are the same statuses as for remisiones minus FRENTE. updateFlujoTraspaso
            // takes no trip argument, so the limit to trip 2 comes only from the @numeroViaje
            // parameter.
            var estatus = new[] { FlujoPedido.IMPRESO, FlujoPedido.PROCESO, FlujoPedido.CARGANDO, FlujoPedido.EN_RUTA, FlujoPedido.ENTREGADO, FlujoPedido.CANCELADO, FlujoPedido.BLOQUEADO, FlujoPedido.CLIENTE, FlujoPedido.NO_ENTREGADO };

            var obtenido = estatus.Select(flujo =>
            {
                ejecutar(TipoConexion.Default, "update flujotraspaso set estatus=0");
                correr(consulta.updateFlujoTraspaso(flujo), pares);
                return valor(TipoConexion.Default, "select group_concat(estatus order by numeroViaje separator ' ') from flujotraspaso");
            });

            // The expected pairs mirror the remision flow: IMPRESO, CANCELADO, BLOQUEADO and
            // CLIENTE set both trips, and the rest change only trip 2.
            Assert.Equal(new[] { "1 1", "0 2", "0 3", "0 4", "0 5", "6 6", "7 7", "8 8", "0 13" }, obtenido);
            Assert.Equal("", consulta.updateFlujoTraspaso(FlujoPedido.GUARDADO).ToString());
            Assert.Equal(1, correr(consulta.replicarFlujo(3), "@idTraspaso", 700, "@esFaltante", 1));
            // The replicated trip 3 starts in estatus 1 with esFaltante 1 and chofer -1.
            Assert.Equal("1 3 1 -1", valor(TipoConexion.Default, "select concat_ws(' ',estatus,numeroViaje,esFaltante,chofer) from flujotraspaso where numeroViaje=3"));
        }
    }
}
