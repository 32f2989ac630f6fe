/*
 * Integration tests that save orders through RepositorioOrden against a real database and then
 * check the stored rows with raw SQL. The orden helper builds an order with fixed values and
 * inserts the product rows it needs, so the tests can save it, read it back and then cancel it,
 * fill it, clear its fill or change its prices. Later steps take the idOrden and consecutivo that
 * guardar returns. The Default connection is used, except in one test that checks that saving on
 * Matriz keeps the caller's ids.
 */
using Common.Entities;
using Common.Objetos;
using Common.ValueObjects;
using DataAccess.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Backend.Tests
{
    public class RepositorioOrdenTests : Bd
    {
        /// <summary>
        /// A traspaso order, written as a cast. The assertions show it stored with tipoOrden 1 and
        /// with no proveedor.
        /// </summary>
        private static readonly TipoOrden TRASPASO = (TipoOrden)1;
        private readonly RepositorioOrden repositorio = new RepositorioOrden();

        /// <summary>
        /// Builds an unsaved order with productos lines whose product ids run from 1 upward. Each
        /// line asks for 10 units at 5.5.
        /// </summary>
        private static Orden orden(TipoOrden tipoOrden, int productos = 1)
        {
            System.Threading.Thread.Sleep(15);
            var orden = new Orden
            {
                tipoOrden = tipoOrden, proveedor = new Proveedor { idProveedor = 40 }, sucursalDestino = new Sucursal { idSucursal = 3 },
                sucursal = new Sucursal { idSucursal = 1 }, fechaEntrega = new DateTime(2026, 6, 1), comentarios = "URGENTE", maquina = "PC1",
                referenciaOrden = "", solicitante = "luis", usuarioSurtido = "", usuarioCancelacion = "", usuarioCreacion = "ana",
                fechaCreacion = new DateTime(2026, 5, 30, 9, 0, 0), usuarioModificacion = "", productosOrden = new List<ProductoOrden>()
            };
            for (int i = 1; i <= productos; i++)
            {
                // "insert ignore" lets repeated calls in one test reuse the same product ids
                // without duplicate-key errors. cantidadVenta 2 is the value that buscar later
                // reads back.
                ejecutar(TipoConexion.Default, string.Format("insert ignore into producto (idProducto,descripcion,codigoInterno,productoReferencia,cantidadVenta) values ({0},'PRODUCTO {0}','C{0}',{0},2)", i));
                orden.productosOrden.Add(new ProductoOrden { idProducto = i, cantidadSolicitada = 10, precioCompraActual = 5.5, precioCompraOrden = 5.5, idSucursal = 1, productoReferencia = i });
            }
            return orden;
        }

        [Fact]
        public void guardarTomaIdYConsecutivoDelFolioDeSuTipo()
        {
            var primera = repositorio.guardar(orden(TipoOrden.NormalPedido), TipoConexion.Default);
            var segunda = repositorio.guardar(orden(TipoOrden.COMPRA), TipoConexion.Default);
            var traspaso = repositorio.guardar(orden(TRASPASO, 2), TipoConexion.Default);

            // Only the leading digits of the generated id are checked, not the full value.
            Assert.StartsWith("11", primera.idOrden.ToString());
            // The normal order and the purchase share one counter and get 1 and 2, while the
            // traspaso counter starts again at 1.
            Assert.Equal(new[] { 1, 2, 1 }, new[] { primera.consecutivo, segunda.consecutivo, traspaso.consecutivo });
            // The folio table keeps one row per counter, as idFolio, idSucursal and consecutivo.
            // One counter reached 2 and the other is at 1.
            Assert.Equal("18 1 2|19 1 1", valor(TipoConexion.Default, "select group_concat(concat_ws(' ',idFolio,idSucursal,consecutivo) separator '|') from folio"));
            // tipoOrden is stored as 0 and 1, and the traspaso is saved with idProveedor 3. That
            // is the value of sucursalDestino, not of the proveedor (40).
            Assert.Equal("0 40|1 3", valor(TipoConexion.Default, string.Format("select group_concat(concat_ws(' ',tipoOrden,idProveedor) separator '|') from orden where idOrden in ({0},{1})", primera.idOrden, traspaso.idOrden)));
            // Every line of the order becomes its own productoorden row.
            Assert.Equal("2", valor(TipoConexion.Default, "select count(*) from productoorden where idOrden=" + traspaso.idOrden));
        }

        [Fact]
        public void guardarFueraDeDefaultUsaElIdQueTrae()
        {
            var copia = orden(TRASPASO);
            copia.idOrden = 555;
            copia.consecutivo = 9;

            // On Matriz, guardar keeps the idOrden and consecutivo it is given and does not touch
            // the folio counters.
            var guardada = repositorio.guardar(copia, TipoConexion.Matriz);

            Assert.Equal(555, guardada.idOrden);
            Assert.Equal(9, guardada.consecutivo);
            Assert.Equal("0", valor(TipoConexion.Matriz, "select count(*) from folio"));
        }

        [Fact]
        public void buscarAgrupaDoceProductosPorPagina()
        {
            // 13 lines are enough to fill one page of twelve and start a second.
            var guardada = repositorio.guardar(orden(TRASPASO, 13), TipoConexion.Default);

            // buscar finds an order by its consecutivo together with its type, not by its id.
            var leida = repositorio.buscar(new OrdenDTO { consecutivo = guardada.consecutivo, tipoOrden = TRASPASO }, TipoConexion.Default);

            Assert.Equal(guardada.idOrden, leida.idOrden);
            Assert.Equal(3, leida.sucursalDestino.idSucursal);
            // A traspaso comes back with a destination branch and a null proveedor. The normal
            // order in the next test is the reverse.
            Assert.Null(leida.proveedor);
            Assert.Equal("URGENTE", leida.comentarios);
            Assert.Equal(new DateTime(2026, 6, 1), leida.fechaEntrega);
            Assert.Equal(Enumerable.Range(1, 13), leida.productosOrden.Select(x => x.contador));
            // agrupadorPagina is 1 for the first twelve lines and 2 for the 13th.
            Assert.Equal(Enumerable.Repeat(1, 12).Concat(new[] { 2 }), leida.productosOrden.Select(x => x.agrupadorPagina));
            // descripcion and cantidadVenta come from the product table that orden filled.
            Assert.Equal("PRODUCTO 13", leida.productosOrden[12].descripcion);
            Assert.Equal(2, leida.productosOrden[12].cantidadVenta);
            // The same consecutivo under another type finds nothing and returns null.
            Assert.Null(repositorio.buscar(new OrdenDTO { consecutivo = guardada.consecutivo, tipoOrden = TipoOrden.NormalPedido }, TipoConexion.Default));
        }

        [Fact]
        public void buscarPedidoNormalTraeAlProveedor()
        {
            var guardada = repositorio.guardar(orden(TipoOrden.NormalPedido), TipoConexion.Default);

            var leida = repositorio.buscar(new OrdenDTO { consecutivo = guardada.consecutivo, tipoOrden = TipoOrden.NormalPedido }, TipoConexion.Default);

            Assert.Equal(40, leida.proveedor.idProveedor);
            Assert.Null(leida.sucursalDestino);
        }

        [Fact]
        public void cancelarDescontinuarGuardaMotivoUsuarioFechaYEstatus()
        {
            var guardada = repositorio.guardar(orden(TRASPASO), TipoConexion.Default);

            // Only idOrden and the cancellation fields are set. cancelarDescontinuar takes no
            // connection argument.
            repositorio.cancelarDescontinuar(new Orden { idOrden = guardada.idOrden, motivoCancelacion = "SIN STOCK", usuarioCancelacion = "ana", fechaCancelacion = new DateTime(2026, 6, 2), estatus = (EstatusOrden)3 });

            // The assertion reads back the reason, the user, the date at midnight and status 3,
            // with no where clause.
            Assert.Equal("SIN STOCK ana 2026-06-02 00:00:00 3", valor(TipoConexion.Default, "select concat_ws(' ',motivoCancelacion,usuarioCancelacion,fechaCancelacion,estatus) from orden"));
        }

        [Fact]
        public void surtirMarcaLaOrdenYCadaProductoCompletoOIncompleto()
        {
            var guardada = repositorio.guardar(orden(TRASPASO, 2), TipoConexion.Default);
            var leida = repositorio.buscar(new OrdenDTO { consecutivo = guardada.consecutivo, tipoOrden = TRASPASO }, TipoConexion.Default);
            leida.estatus = (EstatusOrden)1;
            leida.metodoSurtido = (MetodoSurtido)2;
            leida.referenciaOrden = "FACTURA 9";
            leida.usuarioSurtido = "luis";
            // Both surtir methods are given the same list, so the filled lines are the order's own
            // lines.
            leida.productosSurtidosOrden = leida.productosOrden;
            leida.productosOrden[0].cantidadSurtida = 10;
            // The second line gets 4 of its 10 units, which makes it incomplete. Its price is also
            // changed to 6.
            leida.productosOrden[1].cantidadSurtida = 4;
            leida.productosOrden[1].precioCompraOrden = 6;

            // Both surtir calls return the idOrden when they succeed.
            Assert.Equal(guardada.idOrden, repositorio.surtirOrden(leida, TipoConexion.Default));
            Assert.Equal(guardada.idOrden, repositorio.surtirProductosOrden(leida, TipoConexion.Default));

            Assert.Equal("1 2 FACTURA 9 luis", valor(TipoConexion.Default, "select concat_ws(' ',estatus,metodoSurtido,referenciaOrden,usuarioSurtido) from orden"));
            // A full line (10) gets estatusProducto 1 and keeps price 5.5. The partial line (4)
            // gets 2 and the new price 6.
            Assert.Equal("10 1 5.5|4 2 6", valor(TipoConexion.Default, "select group_concat(concat_ws(' ',cantidadSurtida,estatusProducto,precioCompraOrden) order by idProductoOrden separator '|') from productoorden"));
            // An order that does not exist returns 0 from both methods, even with a product line
            // in the list.
            Assert.Equal(0, repositorio.surtirOrden(new Orden { idOrden = 1 }, TipoConexion.Default));
            Assert.Equal(0, repositorio.surtirProductosOrden(new Orden { idOrden = 1, productosSurtidosOrden = new List<ProductoOrden> { new ProductoOrden { idProductoOrden = 99 } } }, TipoConexion.Default));
        }

        [Fact]
        public void guardarYSurtirEscribenDecimalesConComaDecimal()
        {
            var nueva = orden(TRASPASO);
            // A fractional quantity, to check that decimals reach the database intact.
            nueva.productosOrden[0].cantidadSolicitada = 2.5;

            // Saving, reading and filling all run inside conComaDecimal. The check runs outside
            // it, on the raw table values.
            conComaDecimal(() =>
            {
                var guardada = repositorio.guardar(nueva, TipoConexion.Default);
                var leida = repositorio.buscar(new OrdenDTO { consecutivo = guardada.consecutivo, tipoOrden = TRASPASO }, TipoConexion.Default);
                leida.productosSurtidosOrden = leida.productosOrden;
                leida.productosOrden[0].cantidadSurtida = 1.5;
                leida.productosOrden[0].precioCompraOrden = 6.25;
                Assert.Equal(guardada.idOrden, repositorio.surtirProductosOrden(leida, TipoConexion.Default));
            });

            // The values come back as 2.5, 1.5, 5.5 and 6.25. Since 1.5 is less than 2.5, the line
            // gets estatusProducto 2.
            Assert.Equal("2.5 1.5 5.5 6.25 2", valor(TipoConexion.Default, "select concat_ws(' ',cantidadSolicitada,cantidadSurtida,precioCompraActual,precioCompraOrden,estatusProducto) from productoorden"));
        }

        [Fact]
        public void quitarSurtidoDejaLaOrdenPendienteSinSurtir()
        {
            var guardada = repositorio.guardar(orden(TRASPASO, 2), TipoConexion.Default);
            // The raw updates have no where clause and mark the order and both lines as filled
            // before quitarSurtido runs.
            ejecutar(TipoConexion.Default, "update orden set estatus=1,metodoSurtido=2,referenciaOrden='F1'; update productoorden set cantidadSurtida=10,estatusProducto=1");

            Assert.True(repositorio.quitarSurtido(new Orden { idOrden = guardada.idOrden, tipoOrden = TRASPASO }, TipoConexion.Default) > 0);

            // The trailing space comes from concat_ws joining an empty referenciaOrden.
            Assert.Equal("0 0 ", valor(TipoConexion.Default, "select concat_ws(' ',estatus,metodoSurtido,referenciaOrden) from orden"));
            Assert.Equal("0 0|0 0", valor(TipoConexion.Default, "select group_concat(concat_ws(' ',cantidadSurtida,estatusProducto) separator '|') from productoorden"));
        }

        [Fact]
        public void actualizarPrecioNegociadoDeUnProducto()
        {
            var guardada = repositorio.guardar(orden(TRASPASO, 2), TipoConexion.Default);

            // The call changes one row: the line for product 2 of this order. Product 1 keeps 5.5.
            Assert.Equal(1, repositorio.actualizarPrecioNegociado(guardada.idOrden, 2, 4.75, TipoConexion.Default));

            Assert.Equal("5.5|4.75", valor(TipoConexion.Default, "select group_concat(precioCompraOrden order by idProducto separator '|') from productoorden"));
        }
    }
}
