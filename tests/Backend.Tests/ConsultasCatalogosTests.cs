using Common.Querys;
using Common.ValueObjects;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Every test starts from the same fixture. Two personas, employee 1 (Ana) assigned only to
    /// area 2, two products, and three areas. VIEJA (area 3) has a last column of 0, and the area
    /// catalog leaves it out.
    /// </summary>
    public class ConsultasCatalogosTests : Bd
    {
        public ConsultasCatalogosTests()
        {
            ejecutar(TipoConexion.Default, "insert into persona values (1,'Ana','Ruiz','Gil','F'),(2,'Aceros SA','','','M'); insert into empleado values (1,1);" +
                "insert into producto (idProducto,codigoInterno,descripcion,cantidadVenta) values (1,'C1','CEMENTO',1),(2,'V1','VARILLA',1);" +
                "insert into area values (1,'COMPRAS',1,1,1),(2,'ALMACEN',1,0,1),(3,'VIEJA',1,0,0); insert into empleadoarea (idArea,idEmpleado) values (2,1)");
        }

        [Fact]
        public void faltantesTodosODeUnEstatus()
        {
            // Sucursal 2's row shares a product with sucursal 1. The @idSucursal filter must keep
            // it out of both results.
            ejecutar(TipoConexion.Default, "insert into faltante (idProducto,idSucursal,estatus,fechaCreacion) values (1,1,0,'2026-07-01'),(2,1,1,'2026-07-01'),(2,2,0,'2026-07-01')");
            var consulta = new ConsultaFaltantes();

            // Estatus "3" returns every estatus of the sucursal, while "1" returns only ATENDIDO
            // rows. Dates come back as dd/MM/yyyy.
            Assert.Equal("C1 CREADO 01/07/2026|V1 ATENDIDO 01/07/2026", filas(leer(consulta.buscarFaltantes("3"), "@idSucursal", 1), "codigoInterno", "estatus", "fechaCreacion"));
            Assert.Equal("V1 ATENDIDO", filas(leer(consulta.buscarFaltantes("1"), "@idSucursal", 1), "codigoInterno", "estatus"));
        }

        [Fact]
        public void areasActivasYLasDelEmpleado()
        {
            var consulta = new ConsultaAreas();

            // The catalog lists areas in id order and leaves out VIEJA. The encargado is the full
            // name of persona 1.
            Assert.Equal("COMPRAS Ana Ruiz Gil 1|ALMACEN Ana Ruiz Gil 0", filas(leer(consulta.catalogoAreas()), "descripcion", "encargado", "aplicaRequisicion"));
            // Unlike the catalog, this lists every area, VIEJA included. The employee's areas come
            // first with seleccionado 1.
            Assert.Equal("ALMACEN 1|COMPRAS 0|VIEJA 0", filas(leer(consulta.empleadoAreas(), "@idEmpleado", 1), "descripcion", "seleccionado"));
        }

        [Fact]
        public void adquisicionesDelEmpleadoYSusProductos()
        {
            ejecutar(TipoConexion.Default, "insert into catalogoadquisicion values ('014','UNIFORME');" +
                "insert into adquisicionempleado (idAdquisicionEmpleado,idEmpleado,codigoConcepto,monto,fechaCreacion,consecutivo) values (1,1,'014',300,'2026-07-01',1),(2,1,'014',100,'2026-07-02',2);" +
                "insert into productoadquisicion (idAdquisicion,idProducto,cantidad,importe) values (1,2,3,300)");

            // Newest consecutivo first. The concept text comes from catalogoadquisicion through
            // codigoConcepto.
            Assert.Equal("2 UNIFORME|1 UNIFORME", filas(leer(new ConsultaAdquisiciones().selectAdquisicionesEmpleado(), "@idEmpleado", 1), "consecutivo", "concepto"));
            Assert.Equal("VARILLA 3 300", filas(leer(new ConsultaAdquisicion().productosAdquisicion(), "@idAdquisicion", 1), "descripcion", "cantidad", "importe"));
        }

        [Fact]
        public void requisicionesYRegresarEstatusDeSoloUna()
        {
            ejecutar(TipoConexion.Default, "insert into requisicion (idRequisicion,consecutivo,idSucursal,idAreaOrigen,idAreaDestino,estatus,fechaCreacion,chofer,comentariosEstatus) values " +
                "(1,4,1,1,2,2,'2026-07-01',3,'EN CAMINO'),(2,4,2,2,1,2,'2026-07-01',3,'EN CAMINO')");
            var consulta = new ConsultaRequisicion();

            // Both requisiciones fall on the same date. Only the one of sucursal 1 is returned,
            // with its areas shown by description.
            Assert.Equal("1 COMPRAS ALMACEN", filas(leer(consulta.obtenerRequisiciones(), "@fechaInicio", "2026-07-01", "@fechaFin", "2026-07-01", "@idSucursal", 1), "idRequisicion", "origen", "destino"));
            // Both rows have consecutivo 4, so the update has to match idRequisicion as well. The
            // expected count is 1.
            Assert.Equal(1, correr(consulta.regresarEstatus(), "@idRequisicion", 1, "@consecutivo", 4));
            // The reset row gets estatus 0, chofer -1 and empty comentariosEstatus. Requisicion 2
            // keeps 2, 3 and EN CAMINO.
            Assert.Equal("0 -1 |2 3 EN CAMINO", valor(TipoConexion.Default, "select group_concat(concat_ws(' ',estatus,chofer,comentariosEstatus) order by idRequisicion separator '|') from requisicion"));
        }

        [Fact]
        public void telefonoYProveedorTomadosPorOtroRegistro()
        {
            ejecutar(TipoConexion.Default, "insert into telefono values (1,'5551234'); insert into proveedor values (5,2,'555','Luis','CONTADO','a@b.mx',1),(6,1,'','','','',0);" +
                "insert into proveedorproducto values (1,5,1,'2026-07-01'),(2,6,1,'2026-07-01')");
            var consulta = new ConsultaVarias();

            // Argument 0 checks every telefono. Argument 1 also excludes the @idTelefono being
            // edited, so its own number is not reported as taken.
            Assert.Equal("1", filas(leer(consulta.validarTelefonoExistente(0), "@telefono", "5551234"), "idTelefono"));
            Assert.Equal("", filas(leer(consulta.validarTelefonoExistente(1), "@telefono", "5551234", "@idTelefono", 1), "idTelefono"));
            // Same rule for proveedorproducto. Passing the row's own @idProveedorProducto leaves
            // no conflict.
            Assert.Equal("5", filas(leer(consulta.validarProveedorExistente(0), "@idProveedor", 5, "@idProducto", 1), "idProveedor"));
            Assert.Equal("", filas(leer(consulta.validarProveedorExistente(1), "@idProveedor", 5, "@idProducto", 1, "@idProveedorProducto", 1), "idProveedor"));
            // Proveedor 6 is also linked to product 1 but is not listed; its last column is 0. The
            // name comes from persona 2 and the contact from proveedor.
            Assert.Equal("Aceros SA Luis", filas(leer(consulta.proveedoresProducto(), "@idProducto", 1), "proveedor", "contacto"));
        }
    }
}
