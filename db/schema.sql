-- Esquema de cada base de datos (Default, Matriz, Sucursal, Local, Internet).
-- Un indicador que el codigo compara con "1" es INT, no TINYINT(1); una fecha vacia es '0001-01-01 00:00:00'.

create table formapago (
  idFormaPago int not null primary key,
  descripcion varchar(100) null default '',
  cantidadMinima double not null default 0,
  comision double not null default 0,
  requiereReferencia int not null default 0
);

create table folio (
  idFolio int not null,
  idSucursal bigint not null,
  consecutivo int not null,
  primary key (idFolio, idSucursal)
);

delimiter ;;
create function obtenerSecuencia(pIdFolio int, pIdSucursal bigint) returns int
modifies sql data
begin
  insert into folio (idFolio, idSucursal, consecutivo) values (pIdFolio, pIdSucursal, 1)
    on duplicate key update consecutivo = consecutivo + 1;
  return (select consecutivo from folio where idFolio = pIdFolio and idSucursal = pIdSucursal);
end;;
delimiter ;

create table sucursal (
  idSucursal bigint not null primary key,
  descripcion varchar(100) null default ''
);

create table persona (
  idPersona bigint not null primary key,
  nombre varchar(100) null default '',
  apellidoPaterno varchar(100) null default '',
  apellidoMaterno varchar(100) null default '',
  tipoPersona char(1) not null default 'F'
);

create table cliente (
  idCliente bigint not null primary key,
  idPersona bigint not null
);

create table pago (
  idPago bigint not null auto_increment primary key,
  elemento int not null,
  idElemento bigint not null,
  idFormaPago int not null,
  monto double not null default 0,
  fecha datetime not null default '0001-01-01 00:00:00',
  fechaElemento datetime not null default '0001-01-01 00:00:00',
  maquina varchar(100) null default '',
  estatus int not null default 0,
  comision double not null default 0,
  cambio double not null default 0,
  referencia varchar(100) null default '',
  usuarioReportar varchar(100) null default '',
  usuario varchar(100) null default '',
  consecutivoElemento int not null default 0,
  idSucursalElemento bigint not null default 0,
  numeroViaje int not null default 0
);

create table pagoconsolidado (
  idPagoConsolidado bigint not null,
  elemento int not null,
  idElemento bigint not null,
  monto double not null default 0,
  fecha datetime not null default '0001-01-01 00:00:00',
  fechaElemento datetime not null default '0001-01-01 00:00:00',
  estatus int not null default 0,
  consecutivoElemento int not null default 0,
  tipoElemento int not null default 0,
  totalConsolidado double not null default 0,
  usuarioReportar varchar(100) null default '',
  usuario varchar(100) null default '',
  referencia varchar(100) null default '',
  idSucursalElemento bigint not null default 0
);

create table despago (
  idDespago int not null auto_increment primary key,
  consecutivo int not null,
  elemento int not null,
  idElemento bigint not null,
  monto double not null default 0,
  fechaElemento datetime not null default '0001-01-01 00:00:00',
  maquina varchar(100) null default '',
  idSucursal bigint not null,
  consecutivoElemento int not null default 0,
  usuarioCreacion varchar(100) null default '',
  fechaCreacion datetime not null default '0001-01-01 00:00:00',
  motivo varchar(255) null default ''
);

create table remision (
  idRemision bigint not null primary key,
  numeroCotizacion int not null default 0,
  consecutivo int not null default 0,
  tipo int not null default 1,
  idCliente bigint not null default 0,
  idDomicilio bigint not null default 0,
  fechaEntrega datetime not null default '0001-01-01 00:00:00',
  idSucursal bigint not null default 0,
  recibe varchar(100) null default '',
  estatus int not null default 0,
  descuento double not null default 0,
  monto double not null default 0,
  iva double not null default 0,
  parametro double not null default 0,
  envio double not null default 0,
  envioDomingo double not null default 0,
  total double not null default 0,
  impreso int not null default 0,
  atiende varchar(100) null default '',
  entrega datetime not null default '0001-01-01 00:00:00',
  fechaPago datetime not null default '0001-01-01 00:00:00',
  motivoCancelacion varchar(255) null default '',
  llaveComprobante varchar(100) null default '',
  esFrente int not null default 0,
  fleteDomingo double not null default 0,
  pagado int not null default 0,
  envioExpress double not null default 0,
  envioCredito int not null default 0,
  mejoravit int not null default 0,
  montosCeros int not null default 0,
  numeroImpresion int not null default 0,
  usuarioCreacion varchar(100) null default '',
  fechaCreacion datetime not null default '0001-01-01 00:00:00',
  usuarioCancelacion varchar(100) null default '',
  fechaCancelacion datetime not null default '0001-01-01 00:00:00',
  comentarios varchar(255) null default '',
  usuarioPago varchar(100) null default '',
  sucursalPago bigint null,
  esTransferencia int not null default 0,
  equipoDeSeguridad int not null default 0
);

create table remisionlectura like remision;

create table envio (
  idEnvio bigint not null,
  idRemision bigint not null,
  consecutivo int not null default 0,
  fechaEntrega datetime not null default '0001-01-01 00:00:00',
  idSucursalOrigen bigint not null default 0,
  tipo int not null default 1,
  modoEnvio int not null default 1,
  total double not null default 0,
  abono double not null default 0,
  restante double not null default 0,
  montosCeros int not null default 0,
  idSucursalDestino bigint not null default 0,
  envia varchar(100) null default '',
  comentarios varchar(255) null default '',
  estatus int not null default 0,
  numeroImpresion int not null default 0,
  fechaCargado datetime not null default '0001-01-01 00:00:00',
  fechaEnRuta datetime not null default '0001-01-01 00:00:00',
  fechaEntregado datetime not null default '0001-01-01 00:00:00',
  observacionesSalida varchar(255) null default '',
  chofer bigint not null default -1,
  checador bigint not null default -1,
  observacionesEntrega varchar(255) null default '',
  motivoCancelacion varchar(255) null default '',
  fechaCancelacion datetime not null default '0001-01-01 00:00:00',
  usuarioCancelacion varchar(100) null default '',
  usuarioCreacion varchar(100) null default '',
  fechaCreacion datetime not null default '0001-01-01 00:00:00',
  usuarioModificacion varchar(100) null default '',
  fechaModificacion datetime not null default '0001-01-01 00:00:00',
  fechaProceso datetime not null default '0001-01-01 00:00:00',
  fechaBloqueo datetime not null default '0001-01-01 00:00:00',
  idCamion bigint not null default -1,
  fechaPago datetime not null default '0001-01-01 00:00:00',
  usuarioPago varchar(100) null default '',
  usuarioClienteLleva varchar(100) null,
  fechaClienteLleva datetime null,
  reservado int not null default 0,
  numeroViaje int not null default 1,
  viajeCompleto int not null default 0,
  viajePagado int not null default 0,
  esFaltante int not null default 0,
  abonoOriginal double not null default 0,
  faltanteOriginal double not null default 0,
  montoOriginal double not null default 0
);

create table ticket (
  idTicket bigint not null primary key,
  consecutivo int not null default 0,
  estatus int not null default 0,
  pagado int not null default 0
);

create table producto (
  idProducto bigint not null primary key,
  descripcion varchar(255) null default '',
  codigoInterno varchar(50) null default '',
  productoReferencia bigint not null default 0,
  cantidadVenta double not null default 1,
  existencia double not null default 0,
  precioVenta double not null default 0,
  codigoFiscal varchar(20) null default '',
  tasaCuota double not null default 0,
  idUnidadMedida int not null default 0,
  idUnidad int not null default 0,
  objImpuesto varchar(5) null default '',
  impuesto varchar(5) null default '',
  tipoFactor varchar(10) null default ''
);

create table orden (
  idOrden bigint not null primary key,
  consecutivo int not null,
  tipoOrden int not null,
  idProveedor bigint not null default 0,
  idSucursal bigint not null,
  fechaEntrega datetime not null default '0001-01-01 00:00:00',
  estatus int not null default 0,
  metodoSurtido int not null default 0,
  comentarios varchar(255) null default '',
  maquina varchar(100) null default '',
  referenciaOrden varchar(100) null default '',
  solicitante varchar(100) null default '',
  usuarioSurtido varchar(100) null default '',
  fechaSurtido datetime not null default '0001-01-01 00:00:00',
  motivoCancelacion varchar(255) null default '',
  usuarioCancelacion varchar(100) null default '',
  fechaCancelacion datetime not null default '0001-01-01 00:00:00',
  usuarioCreacion varchar(100) null default '',
  fechaCreacion datetime not null default '0001-01-01 00:00:00',
  fechaModificacion datetime not null default '0001-01-01 00:00:00',
  usuarioModificacion varchar(100) null default ''
);

create table productoorden (
  idProductoOrden int not null auto_increment primary key,
  idOrden bigint not null,
  idProducto bigint not null,
  cantidadSolicitada double not null default 0,
  cantidadSurtida double not null default 0,
  precioCompraActual double not null default 0,
  precioCompraOrden double not null default 0,
  idSucursal bigint not null default 0,
  estatusProducto int not null default 0,
  productoReferencia bigint not null default 0
);

create table productosucursal (
  idProducto bigint not null,
  idSucursal bigint not null,
  existencia double not null default 0,
  primary key (idProducto, idSucursal)
);

create table ajustesalmacen (
  idAjusteAlmacen bigint not null auto_increment primary key,
  idProducto bigint not null,
  cantidad double not null default 0,
  descripcion varchar(255) null default '',
  idSucursal bigint not null,
  tipo int not null,
  fecha datetime not null default '0001-01-01 00:00:00',
  origen int not null,
  idUsuario int not null default 0,
  idCatalogoMovimiento int not null,
  idOrigen bigint not null default 0,
  numeroOrigen int not null default 0,
  cantidadAnterior double not null default 0,
  cantidadPosterior double not null default 0,
  cantidadVenta double not null default 0,
  productoReferenciado bigint not null default 0,
  identificador int not null,
  consecutivo int not null
);

create table movimientosucursal (
  idMovimientoSucursal bigint not null primary key,
  idEntidad bigint not null,
  descripcion varchar(255) null default '',
  tipoMovimiento int not null default 0,
  modoMovimiento int not null default 0,
  codigoModelo int not null default 0,
  identificador int not null default 0,
  idSucursalOrigen bigint not null default 0,
  estatus int not null default 0,
  usuarioCreacion varchar(100) null default '',
  fechaCreacion datetime not null default '0001-01-01 00:00:00',
  fechaModificacion datetime not null default '0001-01-01 00:00:00',
  usuarioModificacion varchar(100) null default ''
);

create table remisionsucursal (
  idRemisionSucursal int not null auto_increment primary key,
  idRemision bigint not null,
  consecutivo int not null default 0,
  cliente varchar(255) null default '',
  direccion varchar(255) null default '',
  fecha datetime not null default '0001-01-01 00:00:00',
  sucursalOrigen bigint not null default 0,
  sucursalDestino bigint not null default 0,
  estatus int not null default 0,
  fechaEstatus datetime not null default '0001-01-01 00:00:00',
  pagado int not null default 0,
  sucursalPago bigint not null default 0,
  usuarioPago varchar(100) null default '',
  estatusVentas int not null default 0,
  fechaPago datetime not null default '0001-01-01 00:00:00',
  idCliente bigint not null default 0
);

create table validacionremisionsucursal (
  idRemision bigint not null,
  idSucursal bigint not null,
  estatus int not null default 0,
  consecutivo int not null default 0,
  fechaEstatus datetime not null default '0001-01-01 00:00:00',
  sucursalDestino bigint not null default 0,
  pagado int not null default 0,
  sucursalPago bigint not null default 0,
  usuarioPago varchar(100) null default '',
  estatusVentas int not null default 0,
  fechaPago datetime not null default '0001-01-01 00:00:00'
);

create table productoremision (
  idProductoRemision bigint not null auto_increment primary key,
  idRemision bigint not null,
  idProducto bigint not null,
  cantidad double not null default 0,
  precio double not null default 0,
  importe double not null default 0,
  iva double not null default 0,
  subtotal double not null default 0,
  descuento double not null default 0,
  total double not null default 0,
  atipica int not null default 0,
  consecutivoPromocion int not null default 0,
  idIncidenciaCliente bigint not null default 0,
  precioCompra double not null default 0
);

create table productoremisionlectura like productoremision;

create table flujoremision (
  idRemision bigint not null,
  estatus int not null default 0,
  fechaGuardado datetime not null default '0001-01-01 00:00:00',
  fechaImpreso datetime not null default '0001-01-01 00:00:00',
  maquinaImpresion varchar(100) null default '',
  impresora varchar(100) null default '',
  usuarioImpresion varchar(100) null default '',
  fechaProceso datetime not null default '0001-01-01 00:00:00',
  usuarioProceso varchar(100) null default '',
  fechaCargando datetime not null default '0001-01-01 00:00:00',
  usuarioCargando varchar(100) null default '',
  fechaRuta datetime not null default '0001-01-01 00:00:00',
  usuarioRuta varchar(100) null default '',
  observacionSalida varchar(255) null default '',
  chofer bigint not null default -1,
  checador bigint not null default -1,
  idCamion bigint not null default -1,
  fechaEntregado datetime not null default '0001-01-01 00:00:00',
  usuarioEntregado varchar(100) null default '',
  observacionEntrega varchar(255) null default '',
  fechaCancelado datetime not null default '0001-01-01 00:00:00',
  usuarioCancelado varchar(100) null default '',
  motivoCancelacion varchar(255) null default '',
  usuarioClienteLleva varchar(100) null default '',
  fechaClienteLleva datetime null default '0001-01-01 00:00:00',
  usuarioFrente varchar(100) null default '',
  fechaFrente datetime not null default '0001-01-01 00:00:00',
  idSucursalFrente bigint not null default 0,
  numeroViaje int not null default 1,
  fechaNoEntregado datetime not null default '0001-01-01 00:00:00',
  usuarioNoEntregado varchar(100) null default '',
  observacionNoEntregado varchar(255) null default '',
  costoViaje double not null default 0,
  viajeCompleto int not null default 0,
  esFaltante int not null default 0
);

create table flujoremisionlectura like flujoremision;

create table traspaso (
  idTraspaso bigint not null primary key,
  consecutivo int not null default 0,
  numeroOrden int not null default 0,
  idSucursalOrigen bigint not null default 0,
  idSucursalDestino bigint not null default 0,
  estatus int not null default 0,
  descuento double not null default 0,
  monto double not null default 0,
  iva double not null default 0,
  total double not null default 0,
  impreso int not null default 0,
  numeroImpresion int not null default 0,
  motivoCancelacion varchar(255) null default '',
  usuarioCreacion varchar(100) null default '',
  fechaCreacion datetime not null default '0001-01-01 00:00:00',
  usuarioCancelacion varchar(100) null default '',
  fechaCancelacion datetime not null default '0001-01-01 00:00:00',
  usuarioModificacion varchar(100) null default '',
  fechaModificacion datetime not null default '0001-01-01 00:00:00',
  chofer bigint not null default -1,
  idCamion bigint not null default -1,
  fechaEntrega datetime not null default '0001-01-01 00:00:00',
  atendio varchar(100) null default ''
);

create table productotraspaso (
  idProductoTraspaso bigint not null auto_increment primary key,
  idTraspaso bigint not null,
  idProducto bigint not null,
  cantidad double not null default 0,
  precio double not null default 0,
  importe double not null default 0,
  iva double not null default 0,
  subtotal double not null default 0,
  descuento double not null default 0,
  total double not null default 0
);

create table flujotraspaso (
  idTraspaso bigint not null,
  estatus int not null default 0,
  fechaGuardado datetime not null default '0001-01-01 00:00:00',
  fechaImpreso datetime not null default '0001-01-01 00:00:00',
  maquinaImpresion varchar(100) null default '',
  impresora varchar(100) null default '',
  usuarioImpresion varchar(100) null default '',
  fechaProceso datetime not null default '0001-01-01 00:00:00',
  usuarioProceso varchar(100) null default '',
  fechaCargando datetime not null default '0001-01-01 00:00:00',
  usuarioCargando varchar(100) null default '',
  fechaRuta datetime not null default '0001-01-01 00:00:00',
  usuarioRuta varchar(100) null default '',
  observacionSalida varchar(255) null default '',
  chofer bigint not null default -1,
  checador bigint not null default -1,
  idCamion bigint not null default -1,
  fechaEntregado datetime not null default '0001-01-01 00:00:00',
  usuarioEntregado varchar(100) null default '',
  observacionEntrega varchar(255) null default '',
  fechaCancelado datetime not null default '0001-01-01 00:00:00',
  usuarioCancelado varchar(100) null default '',
  motivoCancelacion varchar(255) null default '',
  numeroViaje int not null default 1,
  fechaClienteLleva datetime null,
  usuarioClienteLleva varchar(100) null default '',
  fechaNoEntregado datetime not null default '0001-01-01 00:00:00',
  usuarioNoEntregado varchar(100) null default '',
  observacionNoEntregado varchar(255) null default '',
  costoViaje double not null default 0,
  viajeCompleto int not null default 0,
  esFaltante int not null default 0
);

create table productoenvio (
  idProductoEnvio bigint not null auto_increment primary key,
  idEnvio bigint not null,
  idProducto bigint not null,
  cantidad double not null default 0,
  cantidadEnviar double not null default 0,
  precio double not null default 0,
  importe double not null default 0,
  iva double not null default 0,
  subtotal double not null default 0,
  descuento double not null default 0,
  total double not null default 0,
  atipica int not null default 0,
  consecutivoPromocion int not null default 0,
  idIncidenciaCliente bigint not null default 0,
  precioCompra double not null default 0
);

create table unidadmedida (
  idUnidadMedida int not null primary key,
  claveUnidadMedida varchar(10) null default ''
);

create table cfdiunidad (
  idUnidad int not null primary key,
  unidad varchar(50) null default ''
);

create table comentarioremision (
  idComentarioRemision bigint not null auto_increment primary key,
  idRemision bigint not null,
  comentarios varchar(255) null default '',
  usuarioCreacion varchar(100) null default '',
  fechaCreacion datetime not null default '0001-01-01 00:00:00',
  elemento int not null default 0
);

create table faltante (
  idProducto bigint not null,
  idSucursal bigint not null,
  reporta varchar(100) null default '',
  estatus int not null default 0,
  usuarioCreacion varchar(100) null default '',
  fechaCreacion datetime not null default '0001-01-01 00:00:00',
  usuarioAtencion varchar(100) null default '',
  fechaAtencion datetime not null default '0001-01-01 00:00:00'
);

create table empleado (
  idEmpleado bigint not null primary key,
  idPersona bigint not null
);

create table area (
  idArea int not null primary key,
  descripcion varchar(100) null default '',
  idEmpleado bigint not null default 0,
  aplicaRequisicion int not null default 0,
  estatus int not null default 1
);

create table empleadoarea (
  idEmpleadoArea int not null auto_increment primary key,
  idArea int not null,
  idEmpleado bigint not null
);

create table productoadquisicion (
  idProductoAdquisicion bigint not null auto_increment primary key,
  idAdquisicion bigint not null,
  idProducto bigint not null,
  cantidad double not null default 0,
  precio double not null default 0,
  importe double not null default 0
);

create table catalogoadquisicion (
  codigo varchar(10) not null primary key,
  descripcion varchar(100) null default ''
);

create table adquisicionempleado (
  idAdquisicionEmpleado bigint not null primary key,
  idEmpleado bigint not null,
  codigoConcepto varchar(10) not null,
  comentarios varchar(255) null default '',
  monto double not null default 0,
  fecha datetime not null default '0001-01-01 00:00:00',
  estatus int not null default 0,
  fechaCreacion datetime not null default '0001-01-01 00:00:00',
  usuarioCreacion varchar(100) null default '',
  periodos int not null default 0,
  consecutivo int not null default 0,
  idSucursal bigint not null default 0,
  comentariosEstatus varchar(255) null default ''
);

create table requisicion (
  idRequisicion bigint not null primary key,
  consecutivo int not null default 0,
  idSucursal bigint not null default 0,
  idAreaOrigen int not null,
  idAreaDestino int not null,
  estatus int not null default 0,
  comentarios varchar(255) null default '',
  fechaCreacion datetime not null default '0001-01-01 00:00:00',
  chofer bigint not null default -1,
  idCamion bigint not null default -1,
  comentariosEstatus varchar(255) null default ''
);

create table telefono (
  idTelefono bigint not null primary key,
  telefono varchar(20) null default ''
);

create table proveedor (
  idProveedor bigint not null primary key,
  idPersona bigint not null,
  telefono varchar(20) null default '',
  contacto varchar(100) null default '',
  condicion varchar(100) null default '',
  correo varchar(100) null default '',
  estatus int not null default 1
);

create table proveedorproducto (
  idProveedorProducto bigint not null primary key,
  idProveedor bigint not null,
  idProducto bigint not null,
  fechaCreacion datetime not null default '0001-01-01 00:00:00'
);
