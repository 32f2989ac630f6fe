/*
 * Central list of table names as string constants, so SQL built elsewhere can refer to one
 * spelling per table. Each value is the constant's name lowercased with the underscores removed;
 * for example, PRODUCTO_SUCURSAL is "productosucursal". Several tables also have a separate
 * LECTURA counterpart. Because these are const, callers in other assemblies get the values copied
 * in when they compile, so renaming one needs those assemblies rebuilt.
 */
namespace Common.Objetos
{
    public class Tablas
    {
        /// <summary>
        /// Constants are listed alphabetically; a new table can go in order without affecting
        /// others, since each constant stands alone.
        /// </summary>
        public const string ADQUISICION_EMPLEADO = "adquisicionempleado";
        public const string AJUSTES_ALMACEN = "ajustesalmacen";
        public const string AREA = "area";
        public const string CATALOGO_ADQUISICION = "catalogoadquisicion";
        public const string CFDI_UNIDAD = "cfdiunidad";
        public const string CLIENTE = "cliente";
        public const string COMENTARIO_REMISION = "comentarioremision";
        public const string DESPAGO = "despago";
        public const string EMPLEADO = "empleado";
        public const string EMPLEADO_AREA = "empleadoarea";
        public const string ENVIO = "envio";
        public const string FALTANTE = "faltante";
        public const string FLUJO_REMISION = "flujoremision";
        /// <summary>
        /// Distinct table from FLUJO_REMISION; both names exist side by side.
        /// </summary>
        public const string FLUJO_REMISION_LECTURA = "flujoremisionlectura";
        public const string FLUJO_TRASPASO = "flujotraspaso";
        public const string FORMA_PAGO = "formapago";
        public const string MOVIMIENTO_SUCURSAL = "movimientosucursal";
        public const string ORDEN = "orden";
        public const string PAGO = "pago";
        public const string PAGO_CONSOLIDADO = "pagoconsolidado";
        public const string PERSONA = "persona";
        public const string PRODUCTO = "producto";
        public const string PRODUCTO_ADQUISICION = "productoadquisicion";
        public const string PRODUCTO_ENVIO = "productoenvio";
        public const string PRODUCTO_ORDEN = "productoorden";
        public const string PRODUCTO_REMISION = "productoremision";
        /// <summary>
        /// The LECTURA form of PRODUCTO_REMISION, a separate table name with its own constant.
        /// </summary>
        public const string PRODUCTO_REMISION_LECTURA = "productoremisionlectura";
        public const string PRODUCTO_SUCURSAL = "productosucursal";
        public const string PRODUCTO_TRASPASO = "productotraspaso";
        public const string PROVEEDOR = "proveedor";
        public const string PROVEEDOR_PRODUCTO = "proveedorproducto";
        public const string REMISION = "remision";
        /// <summary>
        /// The LECTURA form of REMISION; REMISION_SUCURSAL below is another distinct table.
        /// </summary>
        public const string REMISION_LECTURA = "remisionlectura";
        public const string REMISION_SUCURSAL = "remisionsucursal";
        public const string REQUISICION = "requisicion";
        public const string SUCURSAL = "sucursal";
        public const string TELEFONO = "telefono";
        public const string TICKET = "ticket";
        public const string TRASPASO = "traspaso";
        public const string UNIDAD_MEDIDA = "unidadmedida";
        public const string VALIDACION_REMISION_SUCURSAL = "validacionremisionsucursal";
    }
}
