using Common.Entities;
using Common.ValueObjects;
using DataAccess.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Backend.Tests
{
    public class RepositorioMovimientoSucursalTests : Bd
    {
        private readonly RepositorioMovimientoSucursal repositorio = new RepositorioMovimientoSucursal();
        private static readonly DateTime hoy = new DateTime(2026, 7, 1, 10, 0, 0);

        private static MovimientoSucursal movimiento(int estatus, long id = 0)
        {
            // The pause stops back-to-back entityAdd calls from landing on the same generated id,
            // which the tests require to differ.
            System.Threading.Thread.Sleep(15);
            return new MovimientoSucursal
            {
                idMovimientoSucursal = id, idEntidad = 5, descripcion = "REMISION 5", tipoMovimiento = (TipoMovimiento)1, modoMovimiento = ModoMovimiento.MIGRAR,
                codigoModelo = 11, idSucursalOrigen = 1, estatus = estatus, usuarioCreacion = "ana", fechaCreacion = hoy, fechaModificacion = hoy, usuarioModificacion = ""
            };
        }

        [Fact]
        public void entityAddReemplazaElMovimientoPendienteDeLaMismaEntidad()
        {
            // Adding a second pending movement for the same entity replaces the first. Only one
            // row remains, with the new id.
            var primero = repositorio.entityAdd(movimiento(0), TipoConexion.Local);
            var segundo = repositorio.entityAdd(movimiento(0), TipoConexion.Local);

            Assert.StartsWith("13", segundo.ToString());
            Assert.NotEqual(primero, segundo);
            // identificador is today's date as yyMMdd from DateTime.Now, not from fechaCreacion.
            Assert.Equal(segundo.ToString() + " 5 1 0 11 " + DateTime.Now.ToString("yyMMdd"), valor(TipoConexion.Local, "select group_concat(concat_ws(' ',idMovimientoSucursal,idEntidad,tipoMovimiento,modoMovimiento,codigoModelo,identificador)) from movimientosucursal"));
        }

        [Fact]
        public void entityAddFueraDeLocalUsaSuIdSalvoEstatusMenosDos()
        {
            // Outside Local, the given id is stored as is.
            Assert.Equal(77, repositorio.entityAdd(movimiento(1, 77), TipoConexion.Internet));
            // Estatus -2 makes entityAdd generate an id. Afterwards only the new row remains, and
            // it is stored with estatus 1.
            var nuevo = repositorio.entityAdd(movimiento(-2), TipoConexion.Internet);

            Assert.StartsWith("13", nuevo.ToString());
            Assert.Equal("1", valor(TipoConexion.Internet, "select group_concat(distinct estatus) from movimientosucursal"));
            Assert.Equal(nuevo.ToString(), valor(TipoConexion.Internet, "select group_concat(idMovimientoSucursal) from movimientosucursal"));
        }

        [Fact]
        public void entityUpdateYValidarEjecucionExistente()
        {
            repositorio.entityAdd(movimiento(1, 80), TipoConexion.Internet);
            // Estatus 1 does not count as executed; estatus 2 does.
            Assert.False(repositorio.validarEjecucionExistente(80, TipoConexion.Internet));

            Assert.Equal(80, repositorio.entityUpdate(new MovimientoSucursal { idMovimientoSucursal = 80, estatus = 2 }, TipoConexion.Internet));

            Assert.True(repositorio.validarEjecucionExistente(80, TipoConexion.Internet));
            // Updating an id with no row returns 0 instead of the id.
            Assert.Equal(0, repositorio.entityUpdate(new MovimientoSucursal { idMovimientoSucursal = 81, estatus = 2 }, TipoConexion.Internet));
        }

        [Fact]
        public void listaMovimientosMigrarLosPropiosPendientesYSinoLosDeOtrasSucursales()
        {
            ejecutar(TipoConexion.Internet, "insert into movimientosucursal (idMovimientoSucursal,idEntidad,modoMovimiento,codigoModelo,identificador,idSucursalOrigen,estatus) values " +
                "(1,10,0,11,260701,1,0),(2,11,0,11,260630,1,0),(3,12,0,11,260701,2,0),(4,13,0,11,260701,1,1)," +
                "(5,20,1,11,260701,2,1),(6,21,1,17,260701,2,1),(7,22,1,11,260701,1,1),(8,23,1,11,260701,3,0)");

            // MIGRAR returns only sucursal 1's estatus 0 rows with the given identificador. Entity
            // 11 has another date, 12 another sucursal and 13 estatus 1.
            Assert.Equal(new long[] { 10 }, repositorio.listaMovimientos(ModoMovimiento.MIGRAR, 260701, TipoConexion.Internet).Select(x => x.idEntidad));
            // Mode 1 returns only other sucursales' estatus 1 rows of codigoModelo 11. Entity 21
            // is another model, 22 is from sucursal 1 and 23 has estatus 0.
            var descargar = repositorio.listaMovimientos((ModoMovimiento)1, 260701, TipoConexion.Internet).ToList();
            Assert.Equal(new long[] { 20 }, descargar.Select(x => x.idEntidad));
            Assert.Equal(2, descargar[0].idSucursalOrigen);
        }

        private static RemisionSucursal remisionSucursal(long idRemision, FlujoPedido estatus)
        {
            return new RemisionSucursal
            {
                idRemision = idRemision, consecutivo = 4, cliente = "O'Brien", direccion = "CENTRO", fecha = hoy, sucursalOrigen = "1", sucursalDestino = "2",
                estatus = estatus, fechaEstatus = hoy, pagado = true, sucursalPago = 2, usuarioPago = "ana", estatusVentas = (EstatusVentas)3, fechaPago = hoy, idCliente = 9
            };
        }

        [Fact]
        public void registrarRemisionSucursalActualizaDondeExisteEInsertaDondeNo()
        {
            ejecutar(TipoConexion.Local, "insert into remisionsucursal (idRemision,consecutivo,estatus) values (300,1,0)");

            // An existing Local row is updated in place. Internet, which had no row, gets an
            // insert.
            repositorio.registrarRemisionSucursal(remisionSucursal(300, FlujoPedido.EN_RUTA));

            Assert.Equal("4 4 2 2026-07-01 10:00:00", valor(TipoConexion.Local, "select concat_ws(' ',consecutivo,estatus,sucursalDestino,fechaEstatus) from remisionsucursal"));
            Assert.Equal("4 4 O'Brien 1 2", valor(TipoConexion.Internet, "select concat_ws(' ',consecutivo,estatus,cliente,sucursalOrigen,sucursalDestino) from remisionsucursal"));
        }

        [Fact]
        public void registrarRemisionSucursalFaltantesGuardaSuFechaEstatusSinCambiarElRegistroDeUna()
        {
            var faltante = remisionSucursal(303, FlujoPedido.EN_RUTA);
            faltante.fechaEstatus = hoy.AddHours(2);

            // The faltantes path writes only to the given connection and keeps each item's own
            // fechaEstatus.
            repositorio.registrarRemisionSucursalFaltantes(new[] { faltante }, TipoConexion.Local);
            repositorio.registrarRemisionSucursal(remisionSucursal(304, FlujoPedido.IMPRESO));

            Assert.Equal("303 2026-07-01 12:00:00|304 2026-07-01 10:00:00", valor(TipoConexion.Local, "select group_concat(concat_ws(' ',idRemision,fechaEstatus) order by idRemisionSucursal separator '|') from remisionsucursal"));
            Assert.Equal("304", valor(TipoConexion.Internet, "select group_concat(idRemision) from remisionsucursal"));

            // Copying Local to Internet inserts without checking for existing rows, so 304 ends up
            // twice.
            repositorio.registrarRemisionSucursalFaltantes(repositorio.remisionesSucursal(hoy, TipoConexion.Local), TipoConexion.Internet);

            Assert.Equal("303 2026-07-01 12:00:00|304 2026-07-01 10:00:00|304 2026-07-01 10:00:00", valor(TipoConexion.Internet, "select group_concat(concat_ws(' ',idRemision,fechaEstatus) order by idRemision, idRemisionSucursal separator '|') from remisionsucursal"));
        }

        [Fact]
        public void remisionesSucursalLocalesEInternetConSuFrente()
        {
            var remisiones = new List<RemisionSucursal> { remisionSucursal(301, FlujoPedido.EN_RUTA), remisionSucursal(302, FlujoPedido.IMPRESO) };
            remisiones[1].fecha = hoy.AddDays(1);
            remisiones[1].idCliente = 10;
            // The return value is the number of rows inserted.
            Assert.Equal(2, new RepositorioMovimientoSucursal().registrarRemisionSucursalFaltantes(remisiones, TipoConexion.Local));
            repositorio.registrarRemisionSucursalFaltantes(remisiones, TipoConexion.Internet);
            ejecutar(TipoConexion.Internet, "insert into flujoremisionlectura (idRemision,estatus,idSucursalFrente) values (301,5,2)");

            // Only remisiones dated on that day: 302, a day later, is excluded by date but still
            // found by client.
            var locales = repositorio.remisionesSucursal(hoy, TipoConexion.Local).ToList();
            var internet = repositorio.remisionesSucursal(hoy, TipoConexion.Internet).ToList();
            var delCliente = repositorio.remisionesSucursalPorCliente(10, TipoConexion.Internet).ToList();

            Assert.Equal(301, locales.Single().idRemision);
            Assert.Equal("EN_RUTA", locales[0].estatusStr);
            // filtro is "consecutivo cliente direccion".
            Assert.Equal("4 O'Brien CENTRO", locales[0].filtro);
            Assert.True(locales[0].pagado);
            Assert.Equal(2, locales[0].idSucursalDestino);
            Assert.Equal((EstatusVentas)3, locales[0].estatusVentas);
            // On Internet the frente estatus from flujoremisionlectura is appended after a hyphen.
            Assert.Equal("EN_RUTA-ENTREGADO", internet.Single().estatusStr);
            Assert.Equal(302, delCliente.Single().idRemision);
            Assert.Equal("IMPRESO", delCliente[0].estatusStr);
        }

        [Fact]
        public void insertarRemisionesValidarYRemisionesNoExistentes()
        {
            ejecutar(TipoConexion.Local, "insert into remisionsucursal (idRemision,sucursalOrigen,estatus) values (310,1,0)");
            ejecutar(TipoConexion.Internet, "insert into remision (idRemision,consecutivo,estatus) values (310,4,0),(311,4,0)");
            var abierta = remisionSucursal(310, FlujoPedido.EN_RUTA);
            abierta.estatusVentas = EstatusVentas.ABIERTO;

            // The Local row gets the new estatus and consecutivo, and each remision gets a
            // validacion row for sucursal 1. On Internet remision 311 is updated to estatus 3 and
            // pagado 1. The ABIERTO one (310) keeps 0 and 0.
            Assert.True(repositorio.insertarRemisionesValidar(new[] { abierta, remisionSucursal(311, FlujoPedido.ENTREGADO) }, 1));

            Assert.Equal("4 4", valor(TipoConexion.Local, "select concat_ws(' ',estatus,consecutivo) from remisionsucursal"));
            Assert.Equal("2", valor(TipoConexion.Internet, "select count(*) from validacionremisionsucursal where idSucursal=1"));
            Assert.Equal("310 0 0|311 3 1", valor(TipoConexion.Internet, "select group_concat(concat_ws(' ',idRemision,estatus,pagado) order by idRemision separator '|') from remision"));
            // Returns what Internet has but Local lacks, only for the given sucursal.
            var faltantes = repositorio.remisionesNoExistentes(null, 1, TipoConexion.Local).ToList();
            Assert.Equal(311, faltantes.Single().idRemision);
            Assert.Equal(FlujoPedido.ENTREGADO, faltantes[0].estatus);
            Assert.Empty(repositorio.remisionesNoExistentes(null, 2, TipoConexion.Local));
            // An empty list returns false.
            Assert.False(repositorio.insertarRemisionesValidar(new RemisionSucursal[0], 1));
        }

        [Fact]
        public void insertarRemisionesLecturaCopiaRemisionProductosYFlujoAInternet()
        {
            ejecutar(TipoConexion.Local, "insert into remision (idRemision,consecutivo,idSucursal,recibe,total) values (320,4,1,'D''Angelo',150.5),(321,5,2,'',0);" +
                "insert into productoremision (idRemision,idProducto,cantidad,total) values (320,1,2,100),(320,2,1,50.5);" +
                "insert into flujoremision (idRemision,estatus,numeroViaje,observacionSalida,fechaClienteLleva) values (320,4,1,'SIN NOVEDAD',null),(320,2,2,'','2026-07-01 11:00:00')");
            ejecutar(TipoConexion.Internet, "insert into remisionlectura (idRemision,consecutivo,idSucursal) values (320,1,1); insert into productoremisionlectura (idRemision,idProducto) values (320,9)");

            // Run under a comma decimal separator, so 150.5 must still be written as 150.5.
            conComaDecimal(() => Assert.True(repositorio.insertarRemisionesLectura(new[] { remisionSucursal(320, 0), remisionSucursal(321, 0) }, 1)));

            // Remision 320 on Internet is replaced: consecutivo 1→4, and its old product 9 is
            // dropped. Remision 321 belongs to sucursal 2 and is not copied. A NULL sucursalPago
            // stays NULL.
            Assert.Equal("320 4 D'Angelo 150.5 -", valor(TipoConexion.Internet, "select group_concat(concat_ws(' ',idRemision,consecutivo,recibe,total,ifnull(sucursalPago,'-'))) from remisionlectura"));
            Assert.Equal("1 2|2 1", valor(TipoConexion.Internet, "select group_concat(concat_ws(' ',idProducto,cantidad) order by idProducto separator '|') from productoremisionlectura"));
            // A NULL fechaClienteLleva arrives as a year-1 date, not NULL. The empty
            // observacionSalida leaves a double space.
            Assert.Equal("4 1 SIN NOVEDAD 1|2 2  2026", valor(TipoConexion.Internet, "select group_concat(concat_ws(' ',estatus,numeroViaje,observacionSalida,year(fechaClienteLleva)) order by numeroViaje separator '|') from flujoremisionlectura"));
        }

        [Fact]
        public void insertarTraspasoLecturaYTraspasosSucursalConPaginas()
        {
            ejecutar(TipoConexion.Local, "insert into sucursal values (1,'Centro'),(2,'Norte');" +
                "insert into traspaso (idTraspaso,consecutivo,idSucursalOrigen,idSucursalDestino,estatus,total,usuarioCreacion,fechaCreacion,atendio) values (330,8,1,2,0,99.5,'ana','2026-07-01 09:00:00','luis');" +
                "insert into flujotraspaso (idTraspaso,estatus,observacionSalida) values (330,1,'O''K')");
            // Thirteen products are enough to span two pages.
            for (int i = 1; i <= 13; i++)
                ejecutar(TipoConexion.Local, "insert into productotraspaso (idTraspaso,idProducto,cantidad) values (330," + i + ",1)");
            ejecutar(TipoConexion.Internet, "insert into sucursal values (1,'Centro'),(2,'Norte')");
            var locales = repositorio.traspasosSucursal(hoy, 0, TipoConexion.Local).ToList();

            conComaDecimal(() => Assert.True(repositorio.insertarTraspasoLectura(locales, 1)));

            // On Internet, consecutivo 8 finds the copy by DateTime.Today, while 0 with the same
            // date returns nothing. The filtro holds the sucursal names in upper case.
            var copiado = repositorio.traspasosSucursal(DateTime.Today, 8, TipoConexion.Internet).Single();
            Assert.Equal(new object[] { 330L, "8 CENTRO NORTE", 13, 2, 99.5, "luis" }, new object[] { copiado.idTraspaso, copiado.filtro, copiado.productos, copiado.paginas, copiado.total, copiado.atendio });
            Assert.Equal("1 O'K", valor(TipoConexion.Internet, "select concat_ws(' ',estatus,observacionSalida) from flujotraspaso"));
            Assert.Equal(locales.Single().idTraspaso, copiado.idTraspaso);
            Assert.Empty(repositorio.traspasosSucursal(DateTime.Today, 0, TipoConexion.Internet));
        }
    }
}
