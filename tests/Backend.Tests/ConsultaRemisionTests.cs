/*
 * Checks the SQL built by ConsultaRemision by running it on seeded remisiones and reading results
 * back. The constructor loads remision 600 (quote 3, consecutivo 0, branch 1), remision 601
 * (consecutivo 8, branch 1, two flow trips) and remision 602 (branch 2). It also loads a read-only
 * copy of 600 with consecutivo 99 and one product with fiscal data. Each test binds parameters by
 * name through leer or correr and compares flattened rows or a concat_ws value.
 */
using Common.Cache;
using Common.Objetos;
using Common.Querys;
using Common.ValueObjects;
using System;
using System.Linq;
using Xunit;

namespace Backend.Tests
{
    public class ConsultaRemisionTests : Bd
    {
        private readonly ConsultaRemision consulta = new ConsultaRemision();

        public ConsultaRemisionTests()
        {
            ejecutar(TipoConexion.Default, "insert into persona values (9,'Juan','Perez','Lopez','F'),(10,'Aceros SA','','','M'); insert into cliente values (9,9),(10,10);" +
                "insert into remision (idRemision,numeroCotizacion,consecutivo,idSucursal,idCliente,monto,fechaCreacion) values (600,3,0,1,9,10,'2026-07-01'),(601,4,8,1,10,20,'2026-07-01'),(602,0,8,2,9,30,'2026-07-01');" +
                "insert into remisionlectura (idRemision,consecutivo,idSucursal) values (600,99,1);" +
                "insert into producto (idProducto,descripcion,codigoInterno,precioVenta,codigoFiscal,tasaCuota,idUnidadMedida,idUnidad) values (1,'CEMENTO','C1',120,'301',0.16,1,1);" +
                "insert into unidadmedida values (1,'H87'); insert into cfdiunidad values (1,'PIEZA');" +
                "insert into productoremision (idRemision,idProducto,cantidad,precio,total) values (601,1,2,116,232); insert into productoremisionlectura (idRemision,idProducto,cantidad) values (600,1,7);" +
                "insert into flujoremision (idRemision,numeroViaje,fechaGuardado) values (601,1,'2026-07-01'),(601,2,'2026-07-01')");
        }

        [Fact]
        public void buscarRemisionPorIdConsecutivoOCotizacion()
        {
            // The helper always binds all four parameters with branch 1, so only the DTO fields
            // change which filter the built query applies.
            string buscar(RemisionDTO dto) => filas(leer(consulta.buscarRemision(dto), "@idRemision", dto.idRemision, "@idSucursal", 1, "@consecutivo", dto.consecutivo, "@numeroCotizacion", dto.numeroCotizacion), "idRemision", "consecutivo");

            Assert.Equal("600 0", buscar(new RemisionDTO { idRemision = 600 }));
            // soloLectura switches the lookup to the remisionlectura copy, whose consecutivo is
            // 99.
            Assert.Equal("600 99", buscar(new RemisionDTO { idRemision = 600, soloLectura = true }));
            Assert.Equal("601 8", buscar(new RemisionDTO { consecutivo = 8 }));
            Assert.Equal("600 0", buscar(new RemisionDTO { numeroCotizacion = 3 }));
            // An empty DTO lists both branch-1 remisiones; 602 is excluded because it belongs to
            // branch 2.
            Assert.Equal("600 0|601 8", buscar(new RemisionDTO()));
        }

        [Fact]
        public void productosConceptosYGenerarRemision()
        {
            // tmpPrecioVenta carries the product's precioVenta (120), not the line price of 116.
            Assert.Equal("CEMENTO 2 120", filas(leer(consulta.buscarProductosRemision(false), "@idRemision", 601), "descripcion", "cantidad", "tmpPrecioVenta"));
            Assert.Equal("CEMENTO 7", filas(leer(consulta.buscarProductosRemision(true), "@idRemision", 600), "descripcion", "cantidad"));
            // The expected figures follow from the seeded line: a price of 116 / 1.16 = 100 per
            // unit, 2 units give 200, and 200 × 0.16 = 32 of tax.
            Assert.Equal("301 C1 H87 PIEZA 100 200 32", filas(leer(consulta.obtenerConceptosRemision(), "@idRemision", 601), "ClaveProdServ", "NoIdentificacion", "ClaveUnidad", "Unidad", "ValorUnitario", "Importe", "montoImpuesto"));

            // One row is affected, and the select that follows on remision 600 sees the new
            // consecutivo, comments, user and delivery date.
            Assert.Equal(1, correr(consulta.generarRemision(), "@idRemision", 600, "@consecutivo", 9, "@estatus", 0, "@comentarios", "OK", "@fechaCreacion", new DateTime(2026, 7, 2), "@usuarioCreacion", "ana", "@fechaEntrega", new DateTime(2026, 7, 3)));
            Assert.Equal("9 OK ana 2026-07-03 00:00:00", valor(TipoConexion.Default, "select concat_ws(' ',consecutivo,comentarios,usuarioCreacion,fechaEntrega) from remision where idRemision=600"));
        }

        [Fact]
        public void presupuestosContraRemisiones()
        {
            object[] fechas = { "@fechaInicio", "2026-07-01", "@fechaFin", "2026-07-01" };

            // BUSCAR_COTIZACION returns only quote 600, with the client's full name joined from
            // persona.
            Assert.Equal("600 Juan Perez Lopez", filas(leer(consulta.listaPresupuestosRemisiones(new RemisionDTO { accion = AccionesRemision.BUSCAR_COTIZACION }), fechas), "idRemision", "cliente"));
            // The default action returns remisiones 602 and 601 from both branches, with 602
            // listed first, and leaves out 600.
            Assert.Equal("602 Juan Perez Lopez|601 Aceros SA", filas(leer(consulta.listaPresupuestosRemisiones(new RemisionDTO()), fechas), "idRemision", "cliente"));
        }

        [Fact]
        public void updateFlujoPedidoDeCadaEstatus()
        {
            // A username containing a quote is set before the updates; the last assert checks that
            // it is stored unchanged in usuarioImpresion.
            UsuarioLoginCache.username = "o'neil";
            var fecha = new DateTime(2026, 7, 5);
            object[] pares = { "@idRemision", 601, "@numeroViaje", 2, "@impresora", "HP", "@chofer", 3, "@checador", 4, "@observacionSalida", "", "@idCamion", 5, "@costoViaje", 100, "@observacionEntrega", "",
                "@motivoCancelacion", "", "@idSucursalFrente", 2, "@usuarioNoEntregado", "ana", "@observacionNoEntregado", "", "@fechaImpreso", fecha, "@fechaProceso", fecha, "@fechaCargando", fecha, "@fechaRuta", fecha,
                "@fechaEntregado", fecha, "@fechaCancelado", fecha, "@fechaClienteLleva", fecha, "@fechaFrente", fecha, "@fechaNoEntregado", fecha };
            // Each pair is the estatus of trips 1 and 2 after one update with @numeroViaje 2.
            // IMPRESO, CANCELADO, BLOQUEADO, CLIENTE and FRENTE set both trips. PROCESO through
            // ENTREGADO, and NO_ENTREGADO (13), change only trip 2.
            var esperado = new[] { "1 1", "0 2", "0 3", "0 4", "0 5", "6 6", "7 7", "8 8", "9 9", "0 13" };
            var estatus = new[] { FlujoPedido.IMPRESO, FlujoPedido.PROCESO, FlujoPedido.CARGANDO, FlujoPedido.EN_RUTA, FlujoPedido.ENTREGADO, FlujoPedido.CANCELADO, FlujoPedido.BLOQUEADO, FlujoPedido.CLIENTE, FlujoPedido.FRENTE, FlujoPedido.NO_ENTREGADO };

            // Select is lazy, so the reset, update and read for each status run only when
            // Assert.Equal enumerates obtenido, before the asserts that follow it.
            var obtenido = estatus.Select(flujo =>
            {
                // Resetting every trip to 0 keeps one status from carrying over into the next
                // check.
                ejecutar(TipoConexion.Default, "update flujoremision set estatus=0");
                correr(consulta.updateFlujoPedido(flujo, 2), pares);
                return valor(TipoConexion.Default, "select group_concat(estatus order by numeroViaje separator ' ') from flujoremision");
            });

            Assert.Equal(esperado, obtenido);
            // Without the trip argument, PROCESO updates both flow rows of remision 601.
            Assert.Equal(2, correr(consulta.updateFlujoPedido(FlujoPedido.PROCESO), pares));
            // GUARDADO produces no statement at all.
            Assert.Equal("", consulta.updateFlujoPedido(FlujoPedido.GUARDADO).ToString());
            Assert.Equal("o'neil", valor(TipoConexion.Default, "select max(usuarioImpresion) from flujoremision"));
        }

        [Fact]
        public void replicarFlujoYCambiarDatos()
        {
            // replicarFlujo(3) adds trip 3 with estatus 1, the bound esFaltante value and the
            // fechaGuardado already stored for remision 601.
            Assert.Equal(1, correr(consulta.replicarFlujo(3), "@idRemision", 601, "@esFaltante", 1));
            Assert.Equal("1 3 1 2026-07-01 00:00:00", valor(TipoConexion.Default, "select concat_ws(' ',estatus,numeroViaje,esFaltante,fechaGuardado) from flujoremision where numeroViaje=3"));

            object[] datos = { "@idRemision", 601, "@consecutivo", 8, "@comentarios", "NUEVO", "@fechaEntrega", new DateTime(2026, 7, 9), "@entrega", new DateTime(2026, 7, 9), "@esTransferencia", 1, "@tipo", 3,
                "@mejoravit", 0, "@recibe", "ana", "@idCliente", 9, "@idDomicilio", 2, "@equipoDeSeguridad", 1, "@envioExpress", 50, "@iva", 16, "@monto", 100, "@total", 116, "@envio", 0, "@envioDomingo", 0 };
            // With both flags false, comentarios and tipo change, but monto stays 20 and
            // envioExpress stays 0 even though the parameters carry 100 and 50.
            Assert.Equal(1, correr(consulta.cambiarDatos(false, false), datos));
            Assert.Equal("NUEVO 3 20 0", valor(TipoConexion.Default, "select concat_ws(' ',comentarios,tipo,monto,envioExpress) from remision where idRemision=601"));
            // The first flag also writes the amounts: total becomes 116 and envioExpress becomes
            // 50.
            Assert.Equal(1, correr(consulta.cambiarDatos(true, false), datos));
            Assert.Equal("116 50", valor(TipoConexion.Default, "select concat_ws(' ',total,envioExpress) from remision where idRemision=601"));
        }

        [Fact]
        public void comentariosDeUnElemento()
        {
            // Three comments are saved for remision 601, two under elemento 1 and one under
            // elemento 2.
            foreach (var (texto, elemento) in new[] { ("PRIMERO", 1), ("SEGUNDO", 1), ("OTRO", 2) })
                correr(consulta.guardarComentarios(), "@idRemision", 601, "@comentarios", texto, "@usuarioCreacion", "ana", "@fechaCreacion", DateTime.Now, "@elemento", elemento);

            // Only the elemento 1 comments come back, in reverse order of saving.
            Assert.Equal("SEGUNDO|PRIMERO", filas(leer(consulta.listaComentarios(), "@idRemision", 601, "@elemento", 1), "comentarios"));
        }

        [Fact]
        public void rehabilitarSegunPagadoEImpreso()
        {
            // Both cases run on the same remision in sequence. Without pagado or impreso, the
            // remision and its flow end at 0. With both set, the remision gets estatus 3 and the
            // flow gets 1.
            foreach (var (pagado, impreso, esperado) in new[] { (false, false, "0 0"), (true, true, "3 1") })
            {
                correr(consulta.rehabilitar(pagado, impreso), "@idRemision", 601);
                Assert.Equal(esperado, valor(TipoConexion.Default, "select concat_ws(' ',A.estatus,max(B.estatus)) from remision A join flujoremision B on A.idRemision=B.idRemision where A.idRemision=601"));
            }
        }
    }
}
