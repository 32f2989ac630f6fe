using Common.Catalogs;
using Common.Entities;
using Common.Objetos;
using Common.ValueObjects;
using DataAccess.Repositories;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The constructor seeds reference product 1 with existencia 100 in producto, 100 in sucursal 1
    /// and 50 in sucursal 2. Sucursal 3 has no row.
    /// </summary>
    public class RepositorioAjustesAlmacenTests : Bd
    {
        private readonly RepositorioAjustesAlmacen repositorio = new RepositorioAjustesAlmacen();
        private static readonly Sucursal sucursal = new Sucursal { idSucursal = 1 };

        public RepositorioAjustesAlmacenTests()
        {
            ejecutar(TipoConexion.Default, "insert into producto (idProducto,productoReferencia,existencia) values (1,1,100); insert into productosucursal values (1,1,100),(1,2,50)");
        }

        /// <summary>
        /// Returns "producto.existencia productosucursal.existencia" for the given sucursal.
        /// </summary>
        private static string existencia(long idSucursal = 1)
        {
            return valor(TipoConexion.Default, "select concat(A.existencia,' ',B.existencia) from producto A, productosucursal B where A.idProducto=1 and B.idProducto=1 and B.idSucursal=" + idSucursal);
        }

        private static string[] ajustes()
        {
            // concat_ws skips NULL columns, so a NULL field would shift every later position in
            // the expected strings. The order is descripcion, catalog, tipo, origen, cantidad,
            // before, after, sucursal, idOrigen, numeroOrigen, usuario, consecutivo.
            var dt = consultar(TipoConexion.Default, "select concat_ws(';',descripcion,idCatalogoMovimiento,tipo,origen,cantidad,cantidadAnterior,cantidadPosterior,idSucursal,idOrigen,numeroOrigen,idUsuario,consecutivo) from ajustesalmacen order by idAjusteAlmacen");
            return dt.Rows.Cast<DataRow>().Select(x => x[0].ToString()).ToArray();
        }

        /// <summary>
        /// Sets only the properties T actually has; a missing name is skipped through ?. The result
        /// is product 2, which refers to product 1 with cantidadVenta 5. Stock therefore moves by
        /// cantidad × 5: cantidad 2 moves 10 units.
        /// </summary>
        private static T producto<T>(double cantidad) where T : new()
        {
            var producto = new T();
            foreach (var (nombre, valor) in new (string, object)[] { ("idProducto", 2L), ("productoReferencia", 1L), ("cantidadVenta", 5.0), ("idSucursal", 1L), ("cantidad", cantidad) })
                typeof(T).GetProperty(nombre)?.SetValue(producto, valor);
            return producto;
        }

        /// <summary>
        /// With cantidad 3 and cantidadVenta 5, the stock moves 15 units.
        /// </summary>
        private static AjustesAlmacen ajuste(TipoAjuste tipo, int idCatalogoMovimiento, long idSucursal, int identificador)
        {
            return new AjustesAlmacen
            {
                idProducto = 2, productoReferenciado = 1, idSucursal = idSucursal, tipo = tipo, cantidad = 3, cantidadVenta = 5, descripcion = "AJUSTE MANUAL",
                origen = OrigenAjuste.RCN, catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = idCatalogoMovimiento }, identificador = identificador, idUsuario = 7
            };
        }

        [Fact]
        public void entityAddCuentaElConsecutivoPorIdentificadorMovimientoYSucursal()
        {
            // The consecutivo restarts for each distinct (movement, sucursal, identificador).
            // (5,1,1) twice gives 1 then 2, and every other combination starts at 1.
            foreach (var (catalogo, idSucursal, identificador) in new[] { (5, 1, 1), (5, 1, 1), (5, 2, 1), (5, 1, 2), (3, 1, 1) })
                Assert.Equal(1, repositorio.entityAdd(ajuste(TipoAjuste.SALIDA, catalogo, idSucursal, identificador), TipoConexion.Default));

            Assert.Equal("1 2 1 1 1", valor(TipoConexion.Default, "select group_concat(consecutivo order by idAjusteAlmacen separator ' ') from ajustesalmacen"));
        }

        [Fact]
        public void guardarMovimientosAjustesAlmacenSumaEntradasYRestaSalidas()
        {
            // Entrada in sucursal 1: 100 + 15 = 115.
            repositorio.guardarMovimientosAjustesAlmacen(ajuste(TipoAjuste.ENTRADA, 1, 1, 1), TipoConexion.Default);
            // Salida in sucursal 2: 50 - 15 = 35.
            repositorio.guardarMovimientosAjustesAlmacen(ajuste(TipoAjuste.SALIDA, 2, 2, 1), TipoConexion.Default);
            // Sucursal 3 has no productosucursal row, so this call writes no ajuste.
            repositorio.guardarMovimientosAjustesAlmacen(ajuste(TipoAjuste.SALIDA, 2, 3, 1), TipoConexion.Default);

            // producto.existencia ends equal to the last sucursal written (35), not a total across
            // sucursales.
            Assert.Equal("35 35", existencia(2));
            Assert.Equal("115", valor(TipoConexion.Default, "select existencia from productosucursal where idSucursal=1"));
            // The ajuste records cantidad 3 as given, while before and after are in units of the
            // reference product.
            Assert.Equal(new[] { "AJUSTE MANUAL;1;0;4;3;100;115;1;0;0;7;1", "AJUSTE MANUAL;2;1;4;3;50;35;2;0;0;7;1" }, ajustes());
        }

        private static RemisionDTO remision(EstatusVentas estatus, string tipo = "PEDIDO")
        {
            return new RemisionDTO { idRemision = 500, consecutivo = 12, estatus = estatus, tipoRemision = new CatalogoTipoRemision { descripcion = tipo } };
        }

        [Fact]
        public void guardarMovimientosRemisionVentaYCancelacion()
        {
            repositorio.guardarMovimientosRemision(remision(EstatusVentas.ABIERTO), new[] { producto<ProductoRemision>(2) }, TipoConexion.Default);
            // A cancellation is an entrada under movement 3 with a "CANCELACION" prefix: 90 + 10 =
            // 100.
            repositorio.guardarMovimientosRemision(remision(EstatusVentas.CANCELADO, "CRÉDITO"), new[] { producto<ProductoRemision>(2) }, TipoConexion.Default);
            // An unrecognised remision type keeps its own text but gets origen 4. Its movement 5
            // row is the second of that movement, so its consecutivo is 2.
            repositorio.guardarMovimientosRemision(remision(EstatusVentas.ABIERTO, "OTRA"), new[] { producto<ProductoRemision>(1) }, TipoConexion.Default);

            Assert.Equal("95 95", existencia());
            Assert.Equal(new[] { "PEDIDO: 12;5;1;0;2;100;90;1;500;12;7;1", "CANCELACION CRÉDITO: 12;3;0;1;2;90;100;1;500;12;7;1", "OTRA: 12;5;1;4;1;100;95;1;500;12;7;2" }, ajustes());
        }

        [Fact]
        public void guardarMovimientosRemisionModificacionYRehabilitacion()
        {
            var menos = producto<ProductoRemision>(3);
            menos.cantidadOriginal = 5;
            var mas = producto<ProductoRemision>(5);
            mas.cantidadOriginal = 4;
            var rehabilitada = remision(EstatusVentas.CANCELADO, "NOTA SIN ENVÍO");
            rehabilitada.vieneDeRehabilitar = true;

            // With the modification flag, only the difference from cantidadOriginal moves. Going
            // from 5 to 3 returns 2 units (+10, 100→110); going from 4 to 5 takes 1 more (-5,
            // 110→105). The recorded cantidad is that difference.
            repositorio.guardarMovimientosRemision(remision(EstatusVentas.ABIERTO, "CLIENTE SE LO LLEVA"), new[] { menos, mas }, TipoConexion.Default, true);
            // A cancelled remision with vieneDeRehabilitar is taken out again as a salida (-5,
            // 105→100). The method also sets the DTO's estatus to ABIERTO.
            repositorio.guardarMovimientosRemision(rehabilitada, new[] { producto<ProductoRemision>(1) }, TipoConexion.Default);

            Assert.Equal("100 100", existencia());
            Assert.Equal(EstatusVentas.ABIERTO, rehabilitada.estatus);
            Assert.Equal(new[] { "CLIENTE SE LO LLEVA: 12-AJUSTE;3;0;3;2;100;110;1;500;12;7;1", "CLIENTE SE LO LLEVA: 12-AJUSTE;5;1;3;1;110;105;1;500;12;7;1", "NOTA SIN ENVÍO: 12-REHABILITACIÓN;5;1;2;1;105;100;1;500;12;7;2" }, ajustes());
        }

        [Fact]
        public void guardarMovimientosTicketVentaYCancelacion()
        {
            repositorio.guardarMovimientosTicket(new TicketDTO { idTicket = 8, consecutivo = 4, estatus = EstatusVentas.ABIERTO, identificador = 260101 }, new[] { producto<ProductoTicket>(2) });
            repositorio.guardarMovimientosTicket(new TicketDTO { idTicket = 8, consecutivo = 4, estatus = EstatusVentas.CANCELADO, identificador = 260101 }, new[] { producto<ProductoTicket>(2) });

            Assert.Equal(new[] { "TICKET: 4;5;1;5;2;100;90;1;8;4;7;1", "CANCELACION TICKET: 4;3;0;5;2;90;100;1;8;4;7;1" }, ajustes());
            // Ticket rows store the ticket's own identificador, 260101.
            Assert.Equal("260101", valor(TipoConexion.Default, "select min(identificador) from ajustesalmacen"));
        }

        private static Envio envio(FlujoPedido estatus, TipoEnvio tipo)
        {
            var producto = producto<ProductoRemision>(3);
            // Stock moves by cantidadEnviar (2 × 5 = 10), but the ajuste records cantidad 3.
            producto.cantidadEnviar = 2;
            return new Envio
            {
                idEnvio = 9, estatus = estatus, tipo = tipo, sucursalDestino = new Sucursal { idSucursal = 1 },
                remision = new Remision { consecutivo = 12, tipo = new CatalogoTipoRemision { idTipo = 2 } }, productosEnvio = new List<ProductoRemision> { producto }
            };
        }

        [Fact]
        public void guardarMovimientosFrenteSegunEstatusYTipo()
        {
            // Each envio estatus, TipoEnvio and second argument gives a different movement: 15 is
            // an entrada and 16 a salida. The consecutivo counts within each movement: 16 reaches
            // 4 and 15 reaches 2.
            repositorio.guardarMovimientosFrente(envio(FlujoPedido.EN_RUTA, 0), 0, TipoConexion.Default);
            repositorio.guardarMovimientosFrente(envio(FlujoPedido.PREPARADO, 0), 0, TipoConexion.Default);
            // A second argument of -2 turns an EN_RUTA envio into a "REENVIO" cancellation, which
            // is a salida, instead of the plain entrada.
            repositorio.guardarMovimientosFrente(envio(FlujoPedido.EN_RUTA, 0), (TipoEnvio)(-2), TipoConexion.Default);
            repositorio.guardarMovimientosFrente(envio(FlujoPedido.EN_RUTA, TipoEnvio.RECIBIDO), 0, TipoConexion.Default);
            repositorio.guardarMovimientosFrente(envio(FlujoPedido.PREPARADO, TipoEnvio.RECIBIDO), 0, TipoConexion.Default);
            // ENTREGA_EN_MOSTRADOR is a salida described as "CLIENTE LLEVA".
            repositorio.guardarMovimientosFrente(envio(FlujoPedido.ENTREGA_EN_MOSTRADOR, 0), 0, TipoConexion.Default);

            Assert.Equal("80 80", existencia());
            Assert.Equal(new[]
            {
                "FRENTE CRÉDITO: 12;15;0;7;3;100;110;1;9;12;7;1",
                "CANCELACION FRENTE CRÉDITO: 12;16;1;7;3;110;100;1;9;12;7;1",
                "CANCELACION FRENTE CRÉDITO: 12 REENVIO;16;1;7;3;100;90;1;9;12;7;2",
                "FRENTE RECIBIDO CRÉDITO: 12;16;1;7;3;90;80;1;9;12;7;3",
                "CANCELACION FRENTE RECIBIDO CRÉDITO: 12;15;0;7;3;80;90;1;9;12;7;2",
                "FRENTE RECIBIDO CRÉDITO: 12 - CLIENTE LLEVA;16;1;7;3;90;80;1;9;12;7;4"
            }, ajustes());
        }

        [Fact]
        public void guardarMovimientosEscribenEnLaSucursalQueLeen()
        {
            var recibido = envio(FlujoPedido.EN_RUTA, TipoEnvio.RECIBIDO);
            recibido.sucursalDestino = new Sucursal { idSucursal = 2 };
            // The DB already has cantidadSurtida 2, so surtido 6 adds only 4 × 5 = 20.
            ejecutar(TipoConexion.Default, "insert into productoorden (idProductoOrden,idOrden,idProducto,cantidadSolicitada,cantidadSurtida) values (1,4,2,10,2)");
            var orden = new Orden { idOrden = 4, consecutivo = 21, tipoOrden = TipoOrden.COMPRA, sucursal = new Sucursal { idSucursal = 2 } };
            orden.productosSurtidosOrden = orden.productosOrden = new List<ProductoOrden> { productoOrden(1, EstatusProductoOrden.Incompleto, 6) };

            repositorio.guardarMovimientosFrente(recibido, 0, TipoConexion.Default);
            repositorio.guardarMovimientosOrdenSurtida(orden, TipoConexion.Default);
            repositorio.guardarMovimientosOrdenQuitarSurtido(orden, TipoConexion.Default);

            // All three calls read and write sucursalDestino or orden.sucursal (2): 50→40→60→10.
            // Sucursal 1 stays at 100.
            Assert.Equal("100", valor(TipoConexion.Default, "select existencia from productosucursal where idSucursal=1"));
            Assert.Equal("10 10", existencia(2));
            Assert.Equal("2 50 40|2 40 60|2 60 10", valor(TipoConexion.Default, "select group_concat(concat_ws(' ',idSucursal,cantidadAnterior,cantidadPosterior) order by idAjusteAlmacen separator '|') from ajustesalmacen"));
        }

        [Fact]
        public void guardarMovimientosTraspasoSalidaYCancelacion()
        {
            repositorio.guardarMovimientosTraspaso(new TraspasoDTO { idTraspaso = 3, consecutivo = 6, estatus = EstatusVentas.ABIERTO }, new[] { producto<ProductoTraspaso>(2) }, TipoConexion.Default);
            repositorio.guardarMovimientosTraspaso(new TraspasoDTO { idTraspaso = 3, consecutivo = 6, estatus = EstatusVentas.CANCELADO }, new[] { producto<ProductoTraspaso>(2) }, TipoConexion.Default);

            // Note the space before the colon in "TRASPASO :". The cancellation uses movement 19
            // as an entrada.
            Assert.Equal(new[] { "TRASPASO : 6;7;1;6;2;100;90;1;3;6;7;1", "CANCELACION TRASPASO: 6;19;0;6;2;90;100;1;3;6;7;1" }, ajustes());
        }

        private static ProductoOrden productoOrden(int idProductoOrden, EstatusProductoOrden estatus, double cantidadSurtida)
        {
            var producto = producto<ProductoOrden>(0);
            producto.idProductoOrden = idProductoOrden;
            producto.estatusProducto = estatus;
            producto.cantidadSolicitada = 10;
            producto.cantidadSurtida = cantidadSurtida;
            return producto;
        }

        [Fact]
        public void guardarMovimientosOrdenSurtidaSoloLoPendiente()
        {
            // Only product 1 produces a row: Incompleto, with surtido 6 against 2 in the DB.
            // SIN_SURTIR, a zero difference and Completo add nothing.
            ejecutar(TipoConexion.Default, "insert into productoorden (idProductoOrden,idOrden,idProducto,cantidadSolicitada,cantidadSurtida) values (1,4,2,10,2),(2,4,2,10,0),(3,4,2,10,0),(4,4,2,10,0)");
            var orden = new Orden
            {
                idOrden = 4, consecutivo = 21, tipoOrden = TipoOrden.COMPRA, sucursal = sucursal, productosSurtidosOrden = new List<ProductoOrden>
                {
                    productoOrden(1, EstatusProductoOrden.Incompleto, 6), productoOrden(2, EstatusProductoOrden.SIN_SURTIR, 5),
                    productoOrden(3, EstatusProductoOrden.Incompleto, 0), productoOrden(4, EstatusProductoOrden.Completo, 11)
                }
            };

            repositorio.guardarMovimientosOrdenSurtida(orden, TipoConexion.Default);
            // Switching the order type changes only the text and origen. productoorden is not
            // updated, so the same 4 pending units are added again: 120→140.
            orden.tipoOrden = (TipoOrden)1;
            orden.productosSurtidosOrden.RemoveRange(1, 3);
            repositorio.guardarMovimientosOrdenSurtida(orden, TipoConexion.Default);

            Assert.Equal(new[] { "ORDEN COMPRA 21;1;0;8;4;100;120;1;4;21;7;1", "ORDEN TRASPASO 21;1;0;9;4;120;140;1;4;21;7;2" }, ajustes());
        }

        [Fact]
        public void guardarMovimientosOrdenQuitarSurtidoRestaLoSolicitado()
        {
            // Removing surtido subtracts cantidadSolicitada (10 × 5 = 50), not cantidadSurtida.
            var orden = new Orden { idOrden = 4, consecutivo = 21, tipoOrden = TipoOrden.COMPRA, sucursal = sucursal, productosOrden = new List<ProductoOrden> { productoOrden(1, EstatusProductoOrden.Completo, 10) } };

            repositorio.guardarMovimientosOrdenQuitarSurtido(orden, TipoConexion.Default);

            Assert.Equal(new[] { "SURTIDO REGRESADO - ORDEN COMPRA 21;12;1;8;10;100;50;1;4;21;7;1" }, ajustes());
        }

        [Fact]
        public void guardarMovimientosDevolucionLibreYCancelacion()
        {
            var producto = producto<ProductoDevolucion>(9);
            // The stock moves by cantidadDevolver (2 × 5 = 10); cantidad 9 is ignored.
            producto.cantidadDevolver = 2;
            repositorio.guardarMovimientosDevolucion(new Devolucion { idDevolucion = 5, consecutivo = 2, sucursal = sucursal, productosDevolucion = new List<ProductoDevolucion> { producto } }, TipoConexion.Default);
            repositorio.guardarMovimientosDevolucion(new Devolucion { idDevolucion = 5, consecutivo = 2, elemento = ElementoDevolucion.LIBRE, sucursal = sucursal, productosDevolucion = new List<ProductoDevolucion> { producto } }, TipoConexion.Default);
            // The cancellation is a salida under movement 28, so its consecutivo restarts at 1.
            repositorio.guardarMovimientosDevolucion(new Devolucion { idDevolucion = 5, consecutivo = 2, estatus = EstatusVentas.CANCELADO, sucursal = sucursal, productosDevolucion = new List<ProductoDevolucion> { producto } }, TipoConexion.Default);

            Assert.Equal(new[] { "DEVOLUCION: 2;3;0;10;2;100;110;1;5;2;7;1", "DEVOLUCION LIBRE: 2;3;0;10;2;110;120;1;5;2;7;2", "CANCELACION DEVOLUCION: 2;28;1;10;2;120;110;1;5;2;7;1" }, ajustes());
        }

        [Fact]
        public void guardarMovimientosValeEntradaYCancelacion()
        {
            repositorio.guardarMovimientosVale(new Vale { idVale = 6, consecutivo = 3, sucursal = sucursal, productosVale = new List<ProductoVale> { producto<ProductoVale>(2) } }, TipoConexion.Default);
            repositorio.guardarMovimientosVale(new Vale { idVale = 6, consecutivo = 3, estatus = EstatusMovimientoFinanciero.CANCELADO, sucursal = sucursal, productosVale = new List<ProductoVale> { producto<ProductoVale>(2) } }, TipoConexion.Default);
            // A vale without productosVale writes nothing and does not throw.
            repositorio.guardarMovimientosVale(new Vale { idVale = 6, sucursal = sucursal }, TipoConexion.Default);

            Assert.Equal(new[] { "VALE: 3;3;0;10;2;100;110;1;6;3;7;1", "CANCELACION VALE: 3;5;1;10;2;110;100;1;6;3;7;1" }, ajustes());
        }

        [Fact]
        public void guardarMovimientosUsoInternoSalidaYCancelacion()
        {
            // This call takes no connection argument, yet its rows land where ajustes() reads.
            repositorio.guardarMovimientosUsoInterno(new UsoInterno { idUsoInterno = 7, consecutivo = 4, sucursal = sucursal, productosUsoInterno = new List<ProductoUsoInterno> { producto<ProductoUsoInterno>(2) } });
            repositorio.guardarMovimientosUsoInterno(new UsoInterno { idUsoInterno = 7, consecutivo = 4, estatus = EstatusUsoInterno.CANCELADO, sucursal = sucursal, productosUsoInterno = new List<ProductoUsoInterno> { producto<ProductoUsoInterno>(2) } });

            Assert.Equal(new[] { "USO INTERNO: 4;6;1;11;2;100;90;1;7;4;7;1", "CANCELACIÓN USO INTERNO: 4;27;0;11;2;90;100;1;7;4;7;1" }, ajustes());
        }

        [Fact]
        public void guardarMovimientosMaterialDaniadoEsEntrada()
        {
            var producto = producto<ProductoMaterialDaniado>(0);
            producto.cantidadDaniada = 2;
            // consecutivoOrigen is padded to five digits in the description: 12 becomes "00012".
            repositorio.guardarMovimientosMaterialDaniado(new MaterialDaniado { idMaterialDaniado = 8, consecutivo = 5, origen = "REMISION", consecutivoOrigen = 12, sucursal = sucursal, productosMaterialDaniado = new List<ProductoMaterialDaniado> { producto } }, TipoConexion.Default);

            Assert.Equal(new[] { "MATERIAL DANIADO: 5, REMISION: 00012;20;0;12;2;100;110;1;8;5;7;1" }, ajustes());
        }

        [Fact]
        public void guardarMovimientosAdquisicionSalidaYCancelacion()
        {
            repositorio.guardarMovimientosAdquisicion(new AdquisicionEmpleado { idAdquisicionEmpleado = 9, consecutivo = 6, sucursal = sucursal, productosAdquisicion = new List<ProductoAdquisicion> { producto<ProductoAdquisicion>(2) } }, TipoConexion.Default);
            repositorio.guardarMovimientosAdquisicion(new AdquisicionEmpleado { idAdquisicionEmpleado = 9, consecutivo = 6, estatus = EstatusAdquisicion.CANCELADO, sucursal = sucursal, productosAdquisicion = new List<ProductoAdquisicion> { producto<ProductoAdquisicion>(2) } }, TipoConexion.Default);

            Assert.Equal(new[] { "ADQUISICION: 6;26;1;13;2;100;90;1;9;6;7;1", "CANCELACION ADQUISICION: 6;25;0;13;2;90;100;1;9;6;7;1" }, ajustes());
        }

        [Fact]
        public void guardarMovimientosConsumoSoloProductosConCodigo()
        {
            // A product whose codigoProducto is blank or whitespace gets no movement.
            var conCodigo = producto<ProductoConsumo>(2);
            conCodigo.codigoProducto = "P1";
            var sinCodigo = producto<ProductoConsumo>(4);
            sinCodigo.codigoProducto = " ";
            repositorio.guardarMovimientosConsumo(new Consumo { idConsumo = 10, consecutivo = 7, codigoConcepto = "014", sucursal = sucursal, productos = new List<ProductoConsumo> { conCodigo, sinCodigo } }, TipoConexion.Default);
            repositorio.guardarMovimientosConsumo(new Consumo { idConsumo = 10, consecutivo = 7, codigoConcepto = "001", estatus = EstatusPrestamo.CANCELADO, sucursal = sucursal, productos = new List<ProductoConsumo> { conCodigo } }, TipoConexion.Default);

            // Concept "014" adds a "UNIFORME" prefix. The cancellation, under concept "001", reads
            // only "CANCELACION ADQUISICION".
            Assert.Equal(new[] { "UNIFORME ADQUISICION: 7;26;1;13;2;100;90;1;10;7;7;1", "CANCELACION ADQUISICION: 7;25;0;13;2;90;100;1;10;7;7;1" }, ajustes());
            // ajustesalmacen stores the reference product (1), not product 2 as sent.
            Assert.Equal("1", valor(TipoConexion.Default, "select min(idProducto) from ajustesalmacen"));
        }

        [Fact]
        public void guardarMovimientosUsanLaConexionQueReciben()
        {
            // Matriz gets its own copy of the stock. Every call below must write only there,
            // leaving Default at 100 with no ajustes.
            ejecutar(TipoConexion.Matriz, "insert into producto (idProducto,productoReferencia,existencia) values (1,1,100); insert into productosucursal values (1,1,100)");
            var consumo = producto<ProductoConsumo>(2);
            consumo.codigoProducto = "P1";
            var contrario = new MovimientoContrarioDTO { idProducto = 2, productoReferenciado = 1, idSucursal = 1, cantidad = 2, cantidadVenta = 5, tipo = TipoAjuste.ENTRADA, idCatalogoMovimiento = 30 };

            repositorio.guardarMovimientosAdquisicion(new AdquisicionEmpleado { consecutivo = 6, sucursal = sucursal, productosAdquisicion = new List<ProductoAdquisicion> { producto<ProductoAdquisicion>(2) } }, TipoConexion.Matriz);
            repositorio.guardarMovimientosConsumo(new Consumo { consecutivo = 7, codigoConcepto = "001", sucursal = sucursal, productos = new List<ProductoConsumo> { consumo } }, TipoConexion.Matriz);
            repositorio.guardarMovimientosVale(new Vale { consecutivo = 3, sucursal = sucursal, productosVale = new List<ProductoVale> { producto<ProductoVale>(2) } }, TipoConexion.Matriz);
            repositorio.guardarMovimientosContrarios(new List<MovimientoContrarioDTO> { contrario }, TipoConexion.Matriz);

            // Adquisicion -10, consumo -10, vale +10, then the ENTRADA contrario inverted into a
            // salida -10.
            Assert.Equal("100 90|90 80|80 90|90 80", valor(TipoConexion.Matriz, "select group_concat(concat_ws(' ',cantidadAnterior,cantidadPosterior) order by idAjusteAlmacen separator '|') from ajustesalmacen"));
            Assert.Equal("80", valor(TipoConexion.Matriz, "select existencia from productosucursal"));
            Assert.Equal("100 100", existencia());
            Assert.Empty(ajustes());
        }

        [Fact]
        public void guardarMovimientosContrariosInvierteCadaMovimiento()
        {
            MovimientoContrarioDTO contrario(TipoAjuste tipo) => new MovimientoContrarioDTO
            {
                idProducto = 2, productoReferenciado = 1, idSucursal = 1, cantidad = 2, cantidadVenta = 5, tipo = tipo, descripcion = "REVERSA",
                idCatalogoMovimiento = 30, origen = OrigenAjuste.TICKET, idOrigen = 11, consecutivo = 8
            };

            // The return value is the number of movements written. Each tipo is inverted: SALIDA
            // is written as an entrada and ENTRADA as a salida.
            Assert.Equal(2, repositorio.guardarMovimientosContrarios(new List<MovimientoContrarioDTO> { contrario(TipoAjuste.SALIDA), contrario(TipoAjuste.ENTRADA) }, TipoConexion.Default));

            Assert.Equal(new[] { "REVERSA;30;0;5;2;100;110;1;11;8;7;1", "REVERSA;30;1;5;2;110;100;1;11;8;7;2" }, ajustes());
        }
    }
}
