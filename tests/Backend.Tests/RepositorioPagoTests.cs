/*
 * Integration tests for RepositorioPago that show, by reading the tables, which writes made on
 * Matriz are also copied to the Sucursal connection. Payments are saved with entityAdd or pagar
 * and found again with pagosElemento and elementoPagado. Consolidated payments are stored in
 * groups that share one id. eliminarPago is checked for its effect on remisiones, envíos and
 * tickets, and despago for its per-branch counter. The pago and consolidado helpers build valid
 * records, and the tests change single fields to create each case.
 */
using Common.Entities;
using Common.ValueObjects;
using DataAccess.Repositories;
using System;
using System.Collections.Generic;
using Xunit;

namespace Backend.Tests
{
    public class RepositorioPagoTests : Bd
    {
        private readonly RepositorioPago repositorio = new RepositorioPago();

        /// <summary>
        /// contieneFrente is false unless set. It controls which pagar entries are copied to
        /// Sucursal.
        /// </summary>
        private static Pago pago(Elemento elemento, long idElemento, bool contieneFrente = false)
        {
            return new Pago
            {
                elemento = elemento, idElemento = idElemento, formaPago = new FormaPago { idFormaPago = 1 }, monto = 150.5,
                fecha = DateTime.Now, fechaElemento = DateTime.Today, maquina = "CAJA1", referencia = "REF", usuarioReportar = "ana",
                usuario = "ana", consecutivoElemento = 3, idSucursalElemento = 1, numeroViaje = 1, contieneFrente = contieneFrente
            };
        }

        private static string pagos(TipoConexion tipo)
        {
            // Lists elemento:idElemento in insertion order. ifnull turns an empty table into ""
            // instead of null.
            return valor(tipo, "select ifnull(group_concat(concat(elemento,':',idElemento) order by idPago),'') from pago");
        }

        [Fact]
        public void entityAddCopiaASucursalSoloEnvioYFleteDeMatriz()
        {
            repositorio.entityAdd(pago(Elemento.Envio, 10), TipoConexion.Matriz);
            repositorio.entityAdd(pago(Elemento.Flete, 11), TipoConexion.Matriz);
            repositorio.entityAdd(pago(Elemento.Pedido, 12), TipoConexion.Matriz);
            repositorio.entityAdd(pago(Elemento.Envio, 13), TipoConexion.Default);

            // Pedido, Flete and Envio are stored as 0, 1 and 2. Matriz keeps all three payments.
            Assert.Equal("2:10,1:11,0:12", pagos(TipoConexion.Matriz));
            // From Matriz only the Envio and Flete payments are copied to Sucursal. A Default
            // write copies nothing.
            Assert.Equal("2:10,1:11", pagos(TipoConexion.Sucursal));
            Assert.Equal("2:13", pagos(TipoConexion.Default));
            Assert.Equal("150.5 CAJA1 REF 3 1", valor(TipoConexion.Matriz, "select concat_ws(' ',monto,maquina,referencia,consecutivoElemento,numeroViaje) from pago where idElemento=12"));
        }

        [Fact]
        public void pagarEscribeEnSucursalUnaVezCadaPagoQueContieneFrente()
        {
            var sinReferencia = pago(Elemento.Pedido, 20);
            sinReferencia.referencia = null;
            // A null referencia is still accepted. Only the payment with contieneFrente reaches
            // Sucursal.
            Assert.True(repositorio.pagar(new List<Pago> { sinReferencia, pago(Elemento.Pedido, 21, true) }, TipoConexion.Default));
            Assert.True(repositorio.pagar(new List<Pago> { pago(Elemento.Envio, 22, true), pago(Elemento.Flete, 23), pago(Elemento.Pedido, 24) }, TipoConexion.Matriz));

            Assert.Equal("0:20,0:21", pagos(TipoConexion.Default));
            // Envio 22 is both an Envio from Matriz and marked contieneFrente, yet it appears only
            // once. Flete 23 is copied without the flag, and Pedido 24 is not copied.
            Assert.Equal("0:21,2:22,1:23", pagos(TipoConexion.Sucursal));
        }

        [Fact]
        public void pagarDevuelveFalseSiFallaUnPago()
        {
            var sinFormaPago = pago(Elemento.Pedido, 23);
            sinFormaPago.formaPago = null;
            // One payment with no formaPago makes the whole call return false.
            Assert.False(repositorio.pagar(new List<Pago> { sinFormaPago }, TipoConexion.Default));
        }

        [Fact]
        public void pagosElementoTraeLaDescripcionDeLaFormaDePago()
        {
            ejecutar(TipoConexion.Default, "insert into formapago (idFormaPago,descripcion) values (1,'EFECTIVO')");
            repositorio.entityAdd(pago(Elemento.Pedido, 30), TipoConexion.Default);

            // Each returned row carries the descripcion of its payment form from formapago.
            var dt = repositorio.pagosElemento(30, TipoConexion.Default);

            Assert.Single(dt.Rows);
            Assert.Equal("EFECTIVO", dt.Rows[0]["descripcion"]);
            // An element with no payments gives null, not an empty table.
            Assert.Null(repositorio.pagosElemento(31, TipoConexion.Default));
        }

        [Fact]
        public void elementoPagadoPorPagoOPorConsolidadoConEstatusCero()
        {
            repositorio.entityAdd(pago(Elemento.Pedido, 40), TipoConexion.Default);
            var cancelado = pago(Elemento.Pedido, 41);
            cancelado.estatus = 1;
            repositorio.entityAdd(cancelado, TipoConexion.Default);
            // A consolidated payment with estatus 0 for element 42 of elemento 3, added only
            // through SQL.
            ejecutar(TipoConexion.Default, "insert into pagoconsolidado (idPagoConsolidado,elemento,idElemento,consecutivoElemento,estatus) values (5,3,42,3,0)");

            // A match needs the same id, elemento and consecutivo. Changing any one of them gives
            // false.
            Assert.True(repositorio.elementoPagado(40, Elemento.Pedido, 3, TipoConexion.Default));
            Assert.False(repositorio.elementoPagado(40, Elemento.Pedido, 4, TipoConexion.Default));
            Assert.False(repositorio.elementoPagado(40, Elemento.Ticket, 3, TipoConexion.Default));
            // A payment with estatus 1 does not count as paid.
            Assert.False(repositorio.elementoPagado(41, Elemento.Pedido, 3, TipoConexion.Default));
            // Found only through the consolidated row, so pagoconsolidado is also checked.
            Assert.True(repositorio.elementoPagado(42, Elemento.Ticket, 3, TipoConexion.Default));
        }

        private static PagoConsolidado consolidado(long idElemento, bool esFrente)
        {
            return new PagoConsolidado
            {
                elemento = Elemento.Pedido, idElemento = idElemento, monto = 100, fechaElemento = DateTime.Today, consecutivoElemento = 7,
                totalConsolidado = 300, usuarioReportar = "ana", usuario = "ana", referencia = "", idSucursalElemento = 1, esFrente = esFrente
            };
        }

        [Fact]
        public void pagoConsolidadoSeEncuentraDesdeCualquieraDeSusElementos()
        {
            // Both entries are saved under one returned id. The assertion checks only its leading
            // digits.
            var id = repositorio.pagoConsolidado(new List<PagoConsolidado> { consolidado(50, false), consolidado(51, false) }, TipoConexion.Matriz);

            Assert.StartsWith("12", id.ToString());
            // Looking up one element returns every row of its group, here two.
            var dt = repositorio.buscarPagoConsolidado(51, TipoConexion.Matriz);
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal(id, (long)dt.Rows[0]["idPagoConsolidado"]);
            Assert.Null(repositorio.buscarPagoConsolidado(52, TipoConexion.Matriz));
            // No entry is esFrente, so nothing is copied to Sucursal.
            Assert.Equal("0", valor(TipoConexion.Sucursal, "select count(*) from pagoconsolidado"));
        }

        [Fact]
        public void pagoConsolidadoConFrenteSeCopiaASucursalSoloDesdeMatriz()
        {
            repositorio.pagoConsolidado(new List<PagoConsolidado> { consolidado(60, false), consolidado(61, true) }, TipoConexion.Matriz);
            repositorio.pagoConsolidado(new List<PagoConsolidado> { consolidado(62, true) }, TipoConexion.Default);

            // From Matriz one esFrente entry copies the whole group, including 60. The same entry
            // from Default is not copied.
            Assert.Equal("60,61", valor(TipoConexion.Sucursal, "select group_concat(idElemento order by idElemento) from pagoconsolidado"));
        }

        [Fact]
        public void eliminarPagoDePedidoReabreLaRemision()
        {
            // Remision 71 has no payment. It shows that eliminarPago changes nothing when there is
            // no payment to remove.
            ejecutar(TipoConexion.Default, "insert into remision (idRemision,consecutivo,estatus,pagado,sucursalPago) values (70,3,3,1,2),(71,4,3,1,2)");
            repositorio.entityAdd(pago(Elemento.Pedido, 70), TipoConexion.Default);

            Assert.True(repositorio.eliminarPago(70, Elemento.Pedido, 3, TipoConexion.Default) > 0);
            Assert.Equal(0, repositorio.eliminarPago(71, Elemento.Pedido, 4, TipoConexion.Default));

            Assert.Equal("", pagos(TipoConexion.Default));
            // Remision 70 goes back to estatus 0, pagado 0 and a null sucursalPago. Remision 71 is
            // left as it was.
            Assert.Equal("70 0 0 -|71 3 1 2", valor(TipoConexion.Default, "select group_concat(concat_ws(' ',idRemision,estatus,pagado,ifnull(sucursalPago,'-')) separator '|') from remision"));
        }

        [Fact]
        public void eliminarPagoDeEnvioReabreRemisionYEnvioDeCobroAunSinPago()
        {
            ejecutar(TipoConexion.Default, "insert into remision (idRemision,consecutivo,estatus,pagado,sucursalPago) values (80,3,3,1,2)");
            // Two envíos on one remisión: tipo 2 and tipo 1. No payment row exists.
            ejecutar(TipoConexion.Default, "insert into envio (idEnvio,idRemision,tipo,estatus,usuarioPago,fechaPago) values (1,80,2,11,'ana',now()),(2,80,1,11,'ana',now())");

            // For Envio the count is still above zero without a payment, because the remisión and
            // envío rows are updated anyway.
            Assert.True(repositorio.eliminarPago(80, Elemento.Envio, 3, TipoConexion.Default) > 0);

            Assert.Equal("0 0", valor(TipoConexion.Default, "select concat_ws(' ',estatus,pagado) from remision"));
            // Only the tipo 2 envío is reset, to estatus 10, an empty usuarioPago and the minimum
            // date. The tipo 1 envío keeps estatus 11 and its user.
            Assert.Equal("1 10  0001-01-01 00:00:00|2 11 ana", valor(TipoConexion.Default, "select group_concat(concat_ws(' ',idEnvio,estatus,usuarioPago,if(tipo=2,fechaPago,null)) order by idEnvio separator '|') from envio"));
        }

        [Fact]
        public void eliminarPagoDeTicketReabreElTicket()
        {
            ejecutar(TipoConexion.Default, "insert into ticket values (90,3,3,1)");
            repositorio.entityAdd(pago(Elemento.Ticket, 90), TipoConexion.Default);

            repositorio.eliminarPago(90, Elemento.Ticket, 3, TipoConexion.Default);

            Assert.Equal("0 0", valor(TipoConexion.Default, "select concat_ws(' ',estatus,pagado) from ticket"));
        }

        [Fact]
        public void despagoTomaElConsecutivoDeLaSucursalYSeLeeDeNuevo()
        {
            // Every field is fixed except the branch, which is the key for the consecutivo.
            Despago despago(long idSucursal) => new Despago
            {
                elemento = Elemento.Pedido, idElemento = 100, monto = 80.25, fechaElemento = new DateTime(2026, 5, 4), maquina = "CAJA1",
                sucursal = new Sucursal { idSucursal = idSucursal }, consecutivoElemento = 3, usuarioCreacion = "ana",
                fechaCreacion = new DateTime(2026, 5, 5, 10, 30, 0), motivo = "ERROR"
            };

            // Branch 1 gets 1 and then 2. Branch 2 starts its own count at 1.
            Assert.Equal(1, repositorio.despago(despago(1), TipoConexion.Default));
            Assert.Equal(2, repositorio.despago(despago(1), TipoConexion.Default));
            Assert.Equal(1, repositorio.despago(despago(2), TipoConexion.Default));

            // Looking up 2 returns the record with consecutivo 2, the second save for branch 1.
            var leido = repositorio.despago(2, TipoConexion.Default);
            Assert.Equal(2, leido.consecutivo);
            Assert.Equal(Elemento.Pedido, leido.elemento);
            Assert.Equal(100, leido.idElemento);
            Assert.Equal(80.25, leido.monto);
            Assert.Equal(new DateTime(2026, 5, 5, 10, 30, 0), leido.fechaCreacion);
            Assert.Equal("ERROR", leido.motivo);
            // A value with no record gives null.
            Assert.Null(repositorio.despago(9, TipoConexion.Default));
        }
    }
}
