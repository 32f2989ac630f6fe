/*
 * Keeps branch stock levels and the stock-movement log in step for each kind of document that
 * moves goods: remissions, tickets, transfers, counter shipments, purchase or transfer orders,
 * returns, vouchers, internal use, damaged material, acquisitions and consumption. Each
 * guardarMovimientos method walks the document's lines, reads the current existence for the
 * product and branch, computes the new value in code, writes it back with the shared update
 * statement, then logs the change through entityAdd. entityAdd numbers each log row through
 * obtenerConsecutivo. The inherited parameters list is rebuilt before every statement, so the
 * read, update and insert for a line must run in that order.
 */
using Common.Cache;
using Common.Catalogs;
using Common.Entities;
using Common.Objetos;
using Common.ValueObjects;
using DataAccess.Contracts;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Objetos = Common.Objetos;

namespace DataAccess.Repositories
{
    public class RepositorioAjustesAlmacen : RepositorioMaestro, IRepositorioAjustesAlmacen
    {
        #region ATRIBUTOS
        StringBuilder insert;
        /// <summary>
        /// Reads the existence of one product in one branch, aliased existenciaActual so every
        /// caller reads the same column name. A product with no row for that branch returns zero
        /// rows, and every caller then skips the line without touching stock or the log.
        /// </summary>
        StringBuilder selectExistencia;
        StringBuilder update;
        /// <summary>
        /// cantidadPendienteSurtir is what the order line still lacks (requested minus stored
        /// supplied). cantidadParaSurtir is the incoming cumulative supplied amount minus the
        /// stored one, which is the increment this call would add.
        /// </summary>
        StringBuilder selectCantidadSurtir;
        #endregion ATRIBUTOS

        #region METODOS

        #region CONSTRUCTOR
        /// <summary>
        /// Table names come from Objetos.Tablas and are substituted once here, so later calls
        /// differ only in the parameters they bind.
        /// </summary>
        public RepositorioAjustesAlmacen()
        {
            insert = new StringBuilder(String.Format("insert into {0} (idProducto,cantidad,descripcion,idSucursal,tipo,fecha,origen,idUsuario,idCatalogoMovimiento,idOrigen,numeroOrigen,cantidadAnterior,cantidadPosterior,cantidadVenta,productoReferenciado,identificador,consecutivo) values (@idProducto,@cantidad,@descripcion,@idSucursal,@tipo,@fecha,@origen,@idUsuario,@idCatalogoMovimiento,@idOrigen,@numeroOrigen,@cantidadAnterior,@cantidadPosterior,@cantidadVenta,@productoReferenciado,@identificador,@consecutivo)", Objetos.Tablas.AJUSTES_ALMACEN));
            selectExistencia = new StringBuilder(String.Format("select existencia as existenciaActual from {0} where idProducto=@idProducto and idSucursal=@idSucursal", Objetos.Tablas.PRODUCTO_SUCURSAL));
            update = new StringBuilder(String.Format("update {0} set existencia=@existencia where idProducto=@idProducto; update {1} set existencia=@existencia where idProducto=@idProducto and idSucursal=@idSucursal", Objetos.Tablas.PRODUCTO, Objetos.Tablas.PRODUCTO_SUCURSAL));
            selectCantidadSurtir = new StringBuilder(String.Format("select (cantidadSolicitada - cantidadSurtida) as cantidadPendienteSurtir, (@cantidadSurtida-cantidadSurtida) as cantidadParaSurtir from {0} where idProductoOrden=@idProductoOrden;", Objetos.Tablas.PRODUCTO_ORDEN));
        }
        #endregion CONSTRUCTOR

        /// <summary>
        /// Inserts one movement row built from the entity as the caller filled it, and returns 1
        /// when the insert affects a row and 0 otherwise. catalogoMovimientos must be set, because
        /// its id is read directly. The tipo and origen enums are stored as their integer values.
        /// </summary>
        public long entityAdd(AjustesAlmacen ajustesAlmacen, TipoConexion tipoConexion)
        {
            long resultado = 0;
            // Replacing the list drops whatever the caller left in parameters, which is usually
            // the stock update's three values. That is why the loops in the guardarMovimientos
            // methods can call entityAdd straight after their update.
            parameters = new List<MySqlParameter>();
            parameters.Add(new MySqlParameter("@idProducto", ajustesAlmacen.idProducto));
            parameters.Add(new MySqlParameter("@cantidad", ajustesAlmacen.cantidad));
            parameters.Add(new MySqlParameter("@descripcion", ajustesAlmacen.descripcion));
            parameters.Add(new MySqlParameter("@idSucursal", ajustesAlmacen.idSucursal));
            parameters.Add(new MySqlParameter("@tipo", (int)ajustesAlmacen.tipo));
            parameters.Add(new MySqlParameter("@fecha", ajustesAlmacen.fecha));
            parameters.Add(new MySqlParameter("@origen", (int)ajustesAlmacen.origen));
            parameters.Add(new MySqlParameter("@idUsuario", ajustesAlmacen.idUsuario));
            parameters.Add(new MySqlParameter("@idCatalogoMovimiento", ajustesAlmacen.catalogoMovimientos.idCatalogoMovimiento));
            parameters.Add(new MySqlParameter("@idOrigen", ajustesAlmacen.idOrigen));
            parameters.Add(new MySqlParameter("@numeroOrigen", ajustesAlmacen.numeroOrigen));
            parameters.Add(new MySqlParameter("@cantidadAnterior", ajustesAlmacen.cantidadAnterior));
            parameters.Add(new MySqlParameter("@cantidadPosterior", ajustesAlmacen.cantidadPosterior));
            parameters.Add(new MySqlParameter("@cantidadVenta", ajustesAlmacen.cantidadVenta));
            parameters.Add(new MySqlParameter("@productoReferenciado", ajustesAlmacen.productoReferenciado));
            parameters.Add(new MySqlParameter("@identificador", ajustesAlmacen.identificador));
            // obtenerConsecutivo runs while the list is half filled. It uses ExecuteReader with
            // its values written into the SQL text, not the parameters list, so the fifteen
            // parameters already added survive the call. The number is also written back onto the
            // caller's entity, so the caller can read the assigned consecutivo afterwards.
            ajustesAlmacen.consecutivo = obtenerConsecutivo(ajustesAlmacen, tipoConexion);
            parameters.Add(new MySqlParameter("@consecutivo", ajustesAlmacen.consecutivo));

            // Any positive row count counts as success. The insert adds a single row, so in
            // practice the result is 1 or 0.
            var rowsAffected = ExecuteNonQuery(insert.ToString(), tipoConexion);
            if (rowsAffected > 0)
            {
                resultado = 1;
            }
            else
            {
                resultado = 0;
            }
            return resultado;
        }

        /// <summary>
        /// Next sequence number within the group that shares identificador, movement catalog and
        /// branch: the current maximum plus one. ifnull turns an empty group into 0, so the first
        /// movement of a group gets 1. If a group already has 1, 2 and 3, the next gets 4. The read
        /// and the following insert are separate statements.
        /// </summary>
        private int obtenerConsecutivo(AjustesAlmacen ajustesAlmacen, TipoConexion tipoConexion)
        {
            var dt = ExecuteReader("select ifnull(max(consecutivo),0) as consecutivo from " + Objetos.Tablas.AJUSTES_ALMACEN + " where " + string.Format(" identificador={0} and idCatalogoMovimiento={1} and idSucursal={2};", ajustesAlmacen.identificador, ajustesAlmacen.catalogoMovimientos.idCatalogoMovimiento, ajustesAlmacen.idSucursal), tipoConexion);
            // An aggregate without GROUP BY always yields exactly one row, so Rows[0] is present
            // even when nothing matches.
            return int.Parse(dt.Rows[0]["consecutivo"].ToString()) + 1;
        }

        public IEnumerable<AjustesAlmacen> entityList()
        {
            var list = new List<AjustesAlmacen>();
            return list;
        }

        public long entityUpdate(AjustesAlmacen ajustesAlmacen, TipoConexion tipoConexion)
        {
            long resultado = 0;
            parameters = new List<MySqlParameter>();
            parameters.Add(new MySqlParameter("@idLinea", ajustesAlmacen.idAjusteAlmacen));
            parameters.Add(new MySqlParameter("@descripcion", ajustesAlmacen.descripcion));
            parameters.Add(new MySqlParameter("@estatus", ajustesAlmacen.descripcion));
            return resultado;
        }

        /// <summary>
        /// Applies the lines of a shipment to stock and logs each one. The branch is the
        /// destination branch for a RECIBIDO shipment and each line's own branch otherwise. The
        /// amount moved is cantidadVenta times cantidadEnviar. Its direction depends on
        /// envio.estatus, envio.tipo and tipoEnvio, and the log's type and catalog follow the same
        /// split. Returns 0 whatever happens to the lines.
        /// </summary>
        public int guardarMovimientosFrente(Envio envio, TipoEnvio tipoEnvio, TipoConexion tipoConexion)
        {
            parameters = new List<MySqlParameter>();
            AjustesAlmacen ajustesAlmacen = null;
            double existenciaActual = 0;
            double existenciaNueva = 0;
            double prevExistencia = 0;
            // The suffix is only appended in the non-cancellation path further down. Because it is
            // set only for ENTREGA_EN_MOSTRADOR, it stays empty for every other status.
            string cadenaEstatus = envio.estatus == FlujoPedido.ENTREGA_EN_MOSTRADOR ? " - CLIENTE LLEVA" : "";
            foreach (ProductoRemision producto in envio.productosEnvio)
            {
                // The previous iteration's entityAdd left its insert parameters in the field, so
                // the list is emptied before binding this line's read.
                parameters.Clear();
                // Stock rows are keyed by productoReferencia. The log keeps producto.idProducto in
                // idProducto and productoReferencia in productoReferenciado, and the same split
                // holds in every method below.
                parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                if (envio.tipo == TipoEnvio.RECIBIDO)
                {
                    parameters.Add(new MySqlParameter("@idSucursal", envio.sucursalDestino.idSucursal));
                }
                else
                {
                    parameters.Add(new MySqlParameter("@idSucursal", producto.idSucursal));
                }
                

                // A line whose product has no row in the chosen branch produces no update and no
                // log entry, and the loop moves on.
                var dt = ExecuteReaderParameters(selectExistencia.ToString(), tipoConexion);
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    existenciaActual = double.Parse(dr["existenciaActual"].ToString());
                    prevExistencia = existenciaActual;
                    // Cancellation path, taken for PREPARADO or for the tipoEnvio value the
                    // description labels REENVIO. It reverses the normal direction: received
                    // shipments add and others subtract. With existence 40, cantidadVenta 6 and
                    // cantidadEnviar 2, a received line goes to 52 and any other line goes to 28.
                    if (envio.estatus == FlujoPedido.PREPARADO || (int)tipoEnvio == -2)
                    {
                        if (envio.tipo == TipoEnvio.RECIBIDO) //Le esta sumando
                        {
                            existenciaNueva = existenciaActual + producto.cantidadVenta * producto.cantidadEnviar;
                        }
                        else
                        {
                            existenciaNueva = existenciaActual - producto.cantidadVenta * producto.cantidadEnviar;
                        }
                    }
                    else
                    {
                        // Counter delivery subtracts whether or not the shipment is RECIBIDO.
                        if (envio.estatus == FlujoPedido.ENTREGA_EN_MOSTRADOR)
                        {
                            existenciaNueva = existenciaActual - (producto.cantidadVenta * producto.cantidadEnviar);
                        }
                        else
                        {
                            // Normal path: a received shipment subtracts, and any other shipment
                            // adds back the same product.
                            if (envio.tipo == TipoEnvio.RECIBIDO)
                            {
                                existenciaNueva = existenciaActual - producto.cantidadVenta * producto.cantidadEnviar;
                            }
                            else
                            {
                                existenciaNueva = existenciaActual + producto.cantidadVenta * producto.cantidadEnviar;
                            }
                        }
                    }
                    // Repeats the branch choice used for the read, so the update and the log row
                    // point at the same branch row that was read.
                    long idSucursalExistencia = envio.tipo == TipoEnvio.RECIBIDO ? envio.sucursalDestino.idSucursal : producto.idSucursal;
                    parameters.Clear();
                    parameters.Add(new MySqlParameter("@existencia", existenciaNueva));
                    parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                    parameters.Add(new MySqlParameter("@idSucursal", idSucursalExistencia));
                    ExecuteNonQuery(update.ToString(), tipoConexion);
                    ajustesAlmacen = new AjustesAlmacen();
                    ajustesAlmacen.idProducto = producto.idProducto;
                    ajustesAlmacen.idSucursal = idSucursalExistencia;
                    // The log type follows the stock direction. In cancellation, non-received
                    // lines are SALIDA with catalog 16 and received lines are ENTRADA with catalog
                    // 15. In the normal path the default is ENTRADA with 15, and received or
                    // counter-delivery lines become SALIDA with 16.
                    if (envio.estatus == FlujoPedido.PREPARADO || (int)tipoEnvio == -2)
                    {
                        string cadenaReenvio = "";
                        // The REENVIO suffix only reaches non-received lines, because the RECIBIDO
                        // case below replaces the whole description.
                        if ((int)tipoEnvio == -2)
                        {
                            cadenaReenvio = " REENVIO";
                        }
                        // cadenaTipoRemision turns the remission type id into its label, so the
                        // description reads like "CANCELACION FRENTE PEDIDO: 15".
                        ajustesAlmacen.descripcion = "CANCELACION FRENTE " + cadenaTipoRemision(envio.remision.tipo) + ": " + envio.remision.consecutivo.ToString() + cadenaReenvio;
                        ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 16 };
                        ajustesAlmacen.tipo = TipoAjuste.SALIDA;
                        if (envio.tipo == TipoEnvio.RECIBIDO)
                        {
                            ajustesAlmacen.descripcion = "CANCELACION FRENTE RECIBIDO " + cadenaTipoRemision(envio.remision.tipo) + ": " + envio.remision.consecutivo.ToString();
                            ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 15 };
                            ajustesAlmacen.tipo = TipoAjuste.ENTRADA;
                        }
                        ajustesAlmacen.origen = OrigenAjuste.FRENTE;
                    }
                    else
                    {
                        ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 15 };
                        ajustesAlmacen.descripcion = "FRENTE " + cadenaTipoRemision(envio.remision.tipo) + ": " + envio.remision.consecutivo.ToString();
                        ajustesAlmacen.tipo = TipoAjuste.ENTRADA;
                        if (envio.tipo == TipoEnvio.RECIBIDO)
                        {
                            ajustesAlmacen.descripcion = "FRENTE RECIBIDO " + cadenaTipoRemision(envio.remision.tipo) + ": " + envio.remision.consecutivo.ToString();
                            ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 16 };
                            ajustesAlmacen.tipo = TipoAjuste.SALIDA;
                        }
                        else if (envio.estatus == FlujoPedido.ENTREGA_EN_MOSTRADOR)
                        {
                            ajustesAlmacen.descripcion = "FRENTE RECIBIDO " + cadenaTipoRemision(envio.remision.tipo) + ": " + envio.remision.consecutivo.ToString();
                            ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 16 };
                            ajustesAlmacen.tipo = TipoAjuste.SALIDA;
                        }
                        // Appended after the choice of text, so " - CLIENTE LLEVA" lands on
                        // whichever description was picked. It is never added in the cancellation
                        // path.
                        ajustesAlmacen.descripcion = ajustesAlmacen.descripcion + cadenaEstatus;
                        ajustesAlmacen.origen = OrigenAjuste.FRENTE;
                    }
                    // fecha is the local clock at the moment each line is processed, so lines of
                    // one shipment can carry slightly different times.
                    ajustesAlmacen.fecha = DateTime.Now;
                    ajustesAlmacen.idUsuario = UsuarioLoginCache.idUsuario;
                    ajustesAlmacen.idOrigen = envio.idEnvio;
                    ajustesAlmacen.numeroOrigen = envio.remision.consecutivo;
                    ajustesAlmacen.productoReferenciado = producto.productoReferencia;
                    ajustesAlmacen.cantidad = producto.cantidad;
                    ajustesAlmacen.cantidadAnterior = prevExistencia;
                    ajustesAlmacen.cantidadPosterior = existenciaNueva;
                    ajustesAlmacen.cantidadVenta = producto.cantidadVenta;
                    // The day stamp in yyMMdd form parsed as an int. Because obtenerConsecutivo
                    // groups by identificador, numbering restarts each day for every catalog and
                    // branch pair.
                    ajustesAlmacen.identificador = int.Parse(DateTime.Now.ToString("yyMMdd"));
                    // The insert result is not checked; stock has already been updated for this
                    // line whatever the insert returns.
                    entityAdd(ajustesAlmacen, tipoConexion);
                }
            }

            return 0;
        }

        /// <summary>
        /// Applies remission lines to each line's own branch. The amount is cantidadVenta times
        /// cantidad. A cancelled remission adds it back and any other status removes it. When
        /// vieneDeModificacion is set, only the change from cantidadOriginal is applied. Returns 0.
        /// </summary>
        public int guardarMovimientosRemision(RemisionDTO remisionDTO, IEnumerable<ProductoRemision> productosRemision, TipoConexion tipoConexion, bool vieneDeModificacion = false)
        {
            parameters = new List<MySqlParameter>();
            AjustesAlmacen ajustesAlmacen = null;
            double existenciaActual = 0;
            double existenciaNueva = 0;
            double prevExistencia = 0;
            foreach (ProductoRemision producto in productosRemision)
            {
                parameters.Clear();
                parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                parameters.Add(new MySqlParameter("@idSucursal", producto.idSucursal));
                var dt = ExecuteReaderParameters(selectExistencia.ToString(), tipoConexion);
                if (dt.Rows.Count > 0)
                {
                    // The "-AJUSTE" suffix marks a modification. Rehabilitation replaces it, so a
                    // call that is both gets "-REHABILITACIÓN".
                    string cadenaModificacion = vieneDeModificacion ? "-AJUSTE" : "";
                    if (remisionDTO.vieneDeRehabilitar)
                    {
                        cadenaModificacion = "-REHABILITACIÓN";
                        // This changes the caller's DTO, so a rehabilitated remission is treated
                        // as an open sale (stock removed, SALIDA logged), and the caller sees
                        // ABIERTO after the call. The assignment repeats on every line that has a
                        // stock row.
                        remisionDTO.estatus = EstatusVentas.ABIERTO;
                    }
                    double cantidadAjuste = 0;
                    DataRow dr = dt.Rows[0];
                    existenciaActual = double.Parse(dr["existenciaActual"].ToString());
                    prevExistencia = existenciaActual;
                    // Cancellation returns the full quantity. Existence 30, cantidadVenta 1 and
                    // cantidad 4 give 34.
                    if (remisionDTO.estatus == EstatusVentas.CANCELADO) //Le esta sumando
                    {
                        existenciaNueva = existenciaActual + producto.cantidadVenta * producto.cantidad;
                    }
                    else
                    {
                        existenciaNueva = existenciaActual - producto.cantidadVenta * producto.cantidad;
                        // A modification replaces the full subtraction with the difference. With
                        // cantidadOriginal 5, cantidad 3, cantidadVenta 1 and existence 20, the
                        // difference 2 is added back, giving 22. With cantidadOriginal 3 and
                        // cantidad 5, 2 is removed, giving 18. Equal quantities leave existence
                        // unchanged.
                        if (vieneDeModificacion)
                        {
                            cantidadAjuste = Math.Abs(producto.cantidadOriginal - producto.cantidad);
                            if ((producto.cantidadOriginal - producto.cantidad) > 0)
                            {
                                existenciaNueva = existenciaActual + producto.cantidadVenta * cantidadAjuste;
                            }
                            else
                            {
                                existenciaNueva = existenciaActual - producto.cantidadVenta * cantidadAjuste;
                            }
                        }
                    }
                    parameters.Clear();
                    parameters.Add(new MySqlParameter("@existencia", existenciaNueva));
                    parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                    parameters.Add(new MySqlParameter("@idSucursal", producto.idSucursal));
                    ExecuteNonQuery(update.ToString(), tipoConexion);
                    ajustesAlmacen = new AjustesAlmacen();
                    ajustesAlmacen.idProducto = producto.idProducto;
                    ajustesAlmacen.idSucursal = producto.idSucursal;
                    // Cancellation logs ENTRADA with catalog 3. Other statuses log SALIDA with
                    // catalog 5, switched to ENTRADA with 3 when a modification lowered the
                    // quantity. The origen comes from the remission type's description text.
                    if (remisionDTO.estatus == EstatusVentas.CANCELADO)
                    {
                        ajustesAlmacen.descripcion = "CANCELACION " + remisionDTO.tipoRemision.descripcion + ": " + remisionDTO.consecutivo.ToString();
                        ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 3 };
                        ajustesAlmacen.tipo = TipoAjuste.ENTRADA;
                        ajustesAlmacen.origen = obtenerOrigenRemision(remisionDTO.tipoRemision);
                    }
                    else
                    {
                        ajustesAlmacen.descripcion = remisionDTO.tipoRemision.descripcion + ": " + remisionDTO.consecutivo.ToString() + cadenaModificacion;
                        ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 5 };
                        ajustesAlmacen.tipo = TipoAjuste.SALIDA;
                        if (vieneDeModificacion)
                        {
                            if ((producto.cantidadOriginal - producto.cantidad) > 0)
                            {
                                ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 3 };
                                ajustesAlmacen.tipo = TipoAjuste.ENTRADA;
                            }
                            // Overwrites the caller's line quantity with the difference so that
                            // the log records the amount actually moved. The caller's collection
                            // keeps this value after the call. Equal quantities log a SALIDA of 0.
                            producto.cantidad = cantidadAjuste;
                        }
                        ajustesAlmacen.origen = obtenerOrigenRemision(remisionDTO.tipoRemision);
                    }
                    ajustesAlmacen.fecha = DateTime.Now;
                    ajustesAlmacen.idUsuario = UsuarioLoginCache.idUsuario;
                    ajustesAlmacen.idOrigen = remisionDTO.idRemision;
                    ajustesAlmacen.numeroOrigen = remisionDTO.consecutivo;
                    ajustesAlmacen.productoReferenciado = producto.productoReferencia;
                    ajustesAlmacen.cantidad = producto.cantidad;
                    ajustesAlmacen.cantidadAnterior = prevExistencia;
                    ajustesAlmacen.cantidadPosterior = existenciaNueva;
                    ajustesAlmacen.cantidadVenta = producto.cantidadVenta;
                    ajustesAlmacen.identificador = int.Parse(DateTime.Now.ToString("yyMMdd"));

                    entityAdd(ajustesAlmacen, tipoConexion);
                }
            }
            return 0;
        }

        /// <summary>
        /// Same read, compute, write and log sequence for ticket lines. A cancelled ticket adds
        /// stock and logs ENTRADA with catalog 3. Any other status subtracts and logs SALIDA with
        /// catalog 5. The reads and updates here use the overloads without a TipoConexion, and the
        /// insert is given default(TipoConexion). Returns 0.
        /// </summary>
        public int guardarMovimientosTicket(TicketDTO ticketDTO, IEnumerable<ProductoTicket> productosTicket)
        {
            parameters = new List<MySqlParameter>();
            AjustesAlmacen ajustesAlmacen = null;
            double existenciaActual = 0;
            double existenciaNueva = 0;
            double prevExistencia = 0;
            foreach (ProductoTicket producto in productosTicket)
            {
                parameters.Clear();
                parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                parameters.Add(new MySqlParameter("@idSucursal", producto.idSucursal));
                var dt = ExecuteReaderParameters(selectExistencia.ToString());
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    existenciaActual = double.Parse(dr["existenciaActual"].ToString());
                    prevExistencia = existenciaActual;
                    // Existence 12, cantidadVenta 2 and cantidad 3 give 18 for a cancellation and
                    // 6 otherwise.
                    if (ticketDTO.estatus == EstatusVentas.CANCELADO) //Le esta sumando
                    {
                        existenciaNueva = existenciaActual + producto.cantidadVenta * producto.cantidad;
                    }
                    else
                    {
                        existenciaNueva = existenciaActual - producto.cantidadVenta * producto.cantidad;
                    }
                    parameters.Clear();
                    parameters.Add(new MySqlParameter("@existencia", existenciaNueva));
                    parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                    parameters.Add(new MySqlParameter("@idSucursal", producto.idSucursal));
                    ExecuteNonQuery(update.ToString());
                    ajustesAlmacen = new AjustesAlmacen();
                    ajustesAlmacen.idProducto = producto.idProducto;
                    if (ticketDTO.estatus == EstatusVentas.CANCELADO)
                    {
                        ajustesAlmacen.descripcion = "CANCELACION TICKET: " + ticketDTO.consecutivo.ToString();
                        ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 3 };
                        ajustesAlmacen.tipo = TipoAjuste.ENTRADA;
                        ajustesAlmacen.origen = OrigenAjuste.TICKET;
                    }
                    else
                    {
                        ajustesAlmacen.descripcion = "TICKET: " + ticketDTO.consecutivo.ToString();
                        ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 5 };
                        ajustesAlmacen.tipo = TipoAjuste.SALIDA;
                        ajustesAlmacen.origen = OrigenAjuste.TICKET;
                    }
                    // The branch is set after the cancel or sale choice. It is still in place
                    // before entityAdd, which is the only place it is read.
                    ajustesAlmacen.idSucursal = producto.idSucursal;
                    ajustesAlmacen.fecha = DateTime.Now;
                    ajustesAlmacen.idUsuario = UsuarioLoginCache.idUsuario;
                    ajustesAlmacen.idOrigen = ticketDTO.idTicket;
                    ajustesAlmacen.numeroOrigen = ticketDTO.consecutivo;
                    ajustesAlmacen.productoReferenciado = producto.productoReferencia;
                    ajustesAlmacen.cantidad = producto.cantidad;
                    ajustesAlmacen.cantidadAnterior = prevExistencia;
                    ajustesAlmacen.cantidadPosterior = existenciaNueva;
                    ajustesAlmacen.cantidadVenta = producto.cantidadVenta;
                    // The ticket's own identificador is used instead of the day stamp, so
                    // obtenerConsecutivo numbers these rows within that identifier's group.
                    ajustesAlmacen.identificador = ticketDTO.identificador;
                    entityAdd(ajustesAlmacen, default(TipoConexion));
                }
            }

            return 0;
        }

        /// <summary>
        /// Transfer lines are taken from each line's own branch. A cancelled transfer adds the
        /// quantity back and logs ENTRADA with catalog 19. Any other status removes it and logs
        /// SALIDA with catalog 7. The amount is cantidadVenta times cantidad. Returns 0.
        /// </summary>
        public int guardarMovimientosTraspaso(TraspasoDTO traspasoDTO, IEnumerable<ProductoTraspaso> productosTraspaso, TipoConexion tipoConexion)
        {
            parameters = new List<MySqlParameter>();
            AjustesAlmacen ajustesAlmacen = null;
            double existenciaActual = 0;
            double existenciaNueva = 0;
            double prevExistencia = 0;
            foreach (ProductoTraspaso producto in productosTraspaso)
            {
                parameters.Clear();
                parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                parameters.Add(new MySqlParameter("@idSucursal", producto.idSucursal));
                var dt = ExecuteReaderParameters(selectExistencia.ToString(), tipoConexion);
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    existenciaActual = double.Parse(dr["existenciaActual"].ToString());
                    prevExistencia = existenciaActual;
                    if (traspasoDTO.estatus == EstatusVentas.CANCELADO) //Le esta sumando
                    {
                        existenciaNueva = existenciaActual + producto.cantidadVenta * producto.cantidad;
                    }
                    else
                    {
                        existenciaNueva = existenciaActual - producto.cantidadVenta * producto.cantidad;
                    }
                    parameters.Clear();
                    parameters.Add(new MySqlParameter("@existencia", existenciaNueva));
                    parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                    parameters.Add(new MySqlParameter("@idSucursal", producto.idSucursal));
                    ExecuteNonQuery(update.ToString(), tipoConexion);
                    ajustesAlmacen = new AjustesAlmacen();
                    ajustesAlmacen.idProducto = producto.idProducto;
                    ajustesAlmacen.idSucursal = producto.idSucursal;
                    if (traspasoDTO.estatus == EstatusVentas.CANCELADO)
                    {
                        ajustesAlmacen.descripcion = "CANCELACION TRASPASO: " + traspasoDTO.consecutivo.ToString();
                        ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 19 };
                        ajustesAlmacen.tipo = TipoAjuste.ENTRADA;
                        ajustesAlmacen.origen = OrigenAjuste.TRASPASO;
                    }
                    else
                    {
                        ajustesAlmacen.descripcion = "TRASPASO : " + traspasoDTO.consecutivo.ToString();
                        ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 7 };
                        ajustesAlmacen.tipo = TipoAjuste.SALIDA;
                        ajustesAlmacen.origen = OrigenAjuste.TRASPASO;
                    }
                    ajustesAlmacen.fecha = DateTime.Now;
                    ajustesAlmacen.idUsuario = UsuarioLoginCache.idUsuario;
                    ajustesAlmacen.idOrigen = traspasoDTO.idTraspaso;
                    ajustesAlmacen.numeroOrigen = traspasoDTO.consecutivo;
                    ajustesAlmacen.productoReferenciado = producto.productoReferencia;
                    ajustesAlmacen.cantidad = producto.cantidad;
                    ajustesAlmacen.cantidadAnterior = prevExistencia;
                    ajustesAlmacen.cantidadPosterior = existenciaNueva;
                    ajustesAlmacen.cantidadVenta = producto.cantidadVenta;
                    ajustesAlmacen.identificador = int.Parse(DateTime.Now.ToString("yyMMdd"));
                    entityAdd(ajustesAlmacen, tipoConexion);
                }
            }

            return 0;
        }

        /// <summary>
        /// Receives supplied quantities of a purchase or transfer order into the order's branch.
        /// Only the increment over what the order line already records as supplied is added, so
        /// repeated calls with the same cumulative amount add nothing new. Every applied line is
        /// logged as ENTRADA with catalog 1. Returns 0.
        /// </summary>
        public int guardarMovimientosOrdenSurtida(Orden orden, TipoConexion tipoConexion)
        {
            parameters = new List<MySqlParameter>();
            AjustesAlmacen ajustesAlmacen = null;
            double existenciaActual = 0;
            double existenciaNueva = 0;
            double prevExistencia = 0;
            double cantidadPendienteSurtir = 0;
            double cantidadParaSurtir = 0;
            foreach (ProductoOrden producto in orden.productosSurtidosOrden)
            {
                // Lines marked SIN_SURTIR or with nothing supplied are passed over before any
                // query runs.
                if (producto.estatusProducto == EstatusProductoOrden.SIN_SURTIR || producto.cantidadSurtida == 0)
                {
                    continue;
                }
                parameters.Clear();
                parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                parameters.Add(new MySqlParameter("@idSucursal", orden.sucursal.idSucursal));
                var dt = ExecuteReaderParameters(selectExistencia.ToString(), tipoConexion);
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    existenciaActual = double.Parse(dr["existenciaActual"].ToString());
                    prevExistencia = existenciaActual;
                    // The second read needs different parameters, so the list is emptied before
                    // binding the order-line query.
                    parameters.Clear();
                    parameters.Add(new MySqlParameter("@cantidadSurtida", producto.cantidadSurtida));
                    parameters.Add(new MySqlParameter("@idProductoOrden", producto.idProductoOrden));
                    dt = ExecuteReaderParameters(selectCantidadSurtir.ToString(), tipoConexion);
                    // An order line id with no row leaves stock and the log untouched for that
                    // product.
                    if (dt.Rows.Count == 0)
                    {
                        continue;
                    }
                    dr = dt.Rows[0];
                    cantidadPendienteSurtir = double.Parse(dr["cantidadPendienteSurtir"].ToString());
                    cantidadParaSurtir = double.Parse(dr["cantidadParaSurtir"].ToString());
                    // The only guard on the increment. Requested 10, stored supplied 4 and
                    // incoming cumulative 7 give pending 6 and increment 3, which is applied. An
                    // incoming 12 gives increment 8, which exceeds 6, so the line is skipped
                    // entirely.
                    if (cantidadParaSurtir > cantidadPendienteSurtir)//Se esta tratando de afectar más de lo que es necesario afectar
                    {
                        continue;
                    }
                    // Existence 50 with cantidadVenta 1 and increment 3 becomes 53.
                    existenciaNueva = existenciaActual + producto.cantidadVenta * cantidadParaSurtir;

                    parameters.Clear();
                    parameters.Add(new MySqlParameter("@existencia", existenciaNueva));
                    parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                    parameters.Add(new MySqlParameter("@idSucursal", orden.sucursal.idSucursal));
                    ExecuteNonQuery(update.ToString(), tipoConexion);
                    
                    ajustesAlmacen = new AjustesAlmacen();
                    ajustesAlmacen.idProducto = producto.idProducto;
                    ajustesAlmacen.idSucursal = orden.sucursal.idSucursal;
                    // Produces "ORDEN COMPRA 7" or "ORDEN TRASPASO 7". Any order type other than
                    // COMPRA is written as TRASPASO, and the origen below follows the same two-way
                    // split.
                    ajustesAlmacen.descripcion = "ORDEN " + (orden.tipoOrden == TipoOrden.COMPRA ? "COMPRA " : "TRASPASO ") + orden.consecutivo.ToString();
                    ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 1 };
                    ajustesAlmacen.tipo = TipoAjuste.ENTRADA;
                    ajustesAlmacen.origen = orden.tipoOrden == TipoOrden.COMPRA ? OrigenAjuste.ORDEN_COMPRA : OrigenAjuste.ORDEN_TRASPASO;
                    ajustesAlmacen.fecha = DateTime.Now;
                    ajustesAlmacen.idUsuario = UsuarioLoginCache.idUsuario;
                    ajustesAlmacen.idOrigen = orden.idOrden;
                    ajustesAlmacen.numeroOrigen = orden.consecutivo;
                    ajustesAlmacen.productoReferenciado = producto.productoReferencia;
                    // The log records the increment, not the cumulative supplied amount.
                    ajustesAlmacen.cantidad = cantidadParaSurtir;
                    ajustesAlmacen.cantidadAnterior = prevExistencia;
                    ajustesAlmacen.cantidadPosterior = existenciaNueva;
                    ajustesAlmacen.cantidadVenta = producto.cantidadVenta;
                    ajustesAlmacen.identificador = int.Parse(DateTime.Now.ToString("yyMMdd"));
                    entityAdd(ajustesAlmacen, tipoConexion);
                }
            }
            return 0;
        }

        /// <summary>
        /// Return lines go into the return's branch. An active return adds cantidadVenta times
        /// cantidadDevolver back to stock. A cancelled return takes the same amount out again.
        /// Returns 0.
        /// </summary>
        public int guardarMovimientosDevolucion(Devolucion devolucion, TipoConexion tipoConexion)
        {
            parameters = new List<MySqlParameter>();
            AjustesAlmacen ajustesAlmacen = null;
            double existenciaActual = 0;
            double existenciaNueva = 0;
            double prevExistencia = 0;
            foreach (ProductoDevolucion producto in devolucion.productosDevolucion)
            {
                parameters.Clear();
                parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                parameters.Add(new MySqlParameter("@idSucursal", devolucion.sucursal.idSucursal));
                var dt = ExecuteReaderParameters(selectExistencia.ToString(), tipoConexion);
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    existenciaActual = double.Parse(dr["existenciaActual"].ToString());
                    prevExistencia = existenciaActual;
                    // Existence 8, cantidadVenta 1 and cantidadDevolver 2 give 6 when the return
                    // is cancelled and 10 otherwise.
                    if (devolucion.estatus == EstatusVentas.CANCELADO)
                    {
                        existenciaNueva = existenciaActual - producto.cantidadVenta * producto.cantidadDevolver;
                    }
                    else
                    {
                        existenciaNueva = existenciaActual + producto.cantidadVenta * producto.cantidadDevolver;
                    }
                    parameters.Clear();
                    parameters.Add(new MySqlParameter("@existencia", existenciaNueva));
                    parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                    parameters.Add(new MySqlParameter("@idSucursal", devolucion.sucursal.idSucursal));
                    ExecuteNonQuery(update.ToString(), tipoConexion);
                    
                    ajustesAlmacen = new AjustesAlmacen();
                    ajustesAlmacen.idProducto = producto.idProducto;
                    ajustesAlmacen.idSucursal = devolucion.sucursal.idSucursal;
                    ajustesAlmacen.descripcion = "DEVOLUCION: " + devolucion.consecutivo.ToString();
                    // A free return keeps the ENTRADA type and catalog 3, and changes only the
                    // wording.
                    if (devolucion.elemento == ElementoDevolucion.LIBRE)
                    {
                        ajustesAlmacen.descripcion = "DEVOLUCION LIBRE: " + devolucion.consecutivo.ToString();
                    }
                    
                    ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 3 };
                    ajustesAlmacen.tipo = TipoAjuste.ENTRADA;
                    ajustesAlmacen.origen = OrigenAjuste.DEVOLUCION;
                    // Cancellation overrides every field chosen above, including the LIBRE
                    // wording, and logs SALIDA with catalog 28.
                    if (devolucion.estatus == EstatusVentas.CANCELADO)
                    {
                        ajustesAlmacen.descripcion = "CANCELACION DEVOLUCION: " + devolucion.consecutivo.ToString();
                        ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 28 };
                        ajustesAlmacen.tipo = TipoAjuste.SALIDA;
                        ajustesAlmacen.origen = OrigenAjuste.DEVOLUCION;
                    }
                    ajustesAlmacen.fecha = DateTime.Now;
                    ajustesAlmacen.idUsuario = UsuarioLoginCache.idUsuario;
                    ajustesAlmacen.idOrigen = devolucion.idDevolucion;
                    ajustesAlmacen.numeroOrigen = devolucion.consecutivo;
                    ajustesAlmacen.productoReferenciado = producto.productoReferencia;
                    ajustesAlmacen.cantidad = producto.cantidadDevolver;
                    ajustesAlmacen.cantidadAnterior = prevExistencia;
                    ajustesAlmacen.cantidadPosterior = existenciaNueva;
                    ajustesAlmacen.cantidadVenta = producto.cantidadVenta;
                    ajustesAlmacen.identificador = int.Parse(DateTime.Now.ToString("yyMMdd"));
                    entityAdd(ajustesAlmacen, tipoConexion);
                }
            }
            return 0;
        }

        /// <summary>
        /// Matches the type's description text exactly, accents and case included. A description
        /// that differs in any character falls to RCN.
        /// </summary>
        private OrigenAjuste obtenerOrigenRemision(CatalogoTipoRemision catalogoTipoRemision)
        {
            switch (catalogoTipoRemision.descripcion)
            {
                case "PEDIDO":
                    return OrigenAjuste.REMISION_PEDIDO;
                case "CRÉDITO":
                    return OrigenAjuste.REMISION_CREDITO;
                case "NOTA SIN ENVÍO":
                    return OrigenAjuste.REMISION_NOTA_SIN_ENVIO;
                case "TRASPASO":
                    return OrigenAjuste.TRASPASO;
                case "CLIENTE SE LO LLEVA":
                    return OrigenAjuste.REMISION_CLIENTE_SE_LLEVA;
                default:
                    return OrigenAjuste.RCN;
            }
        }

        /// <summary>
        /// Maps by numeric type id instead of text. Ids 1 to 4 have labels and every other id,
        /// including the one used for transfers, returns "RCN".
        /// </summary>
        private string cadenaTipoRemision(CatalogoTipoRemision catalogoTipoRemision)
        {
            switch (catalogoTipoRemision.idTipo)
            {
                case 1:
                    return "PEDIDO";
                case 2:
                    return "CRÉDITO";
                case 3:
                    return "NOTA SIN ENVÍO";
                case 4:
                    return "CLIENTE SE LO LLEVA";
                default:
                    return "RCN";
            }
        }

        /// <summary>
        /// Applies a manual adjustment that the caller has already filled: product, branch,
        /// cantidad, cantidadVenta, tipo, catalog, description, origin and the other logged fields.
        /// ENTRADA adds cantidadVenta times cantidad and any other tipo subtracts it. Nothing is
        /// written when the product has no row in that branch. Always returns 0.
        /// </summary>
        public int guardarMovimientosAjustesAlmacen(AjustesAlmacen ajustesAlmacen, TipoConexion tipoConexion)
        {
            parameters = new List<MySqlParameter>();
            double existenciaActual = 0;
            double existenciaNueva = 0;
            double prevExistencia = 0;
            parameters.Add(new MySqlParameter("@idProducto", ajustesAlmacen.productoReferenciado));
            parameters.Add(new MySqlParameter("@idSucursal", ajustesAlmacen.idSucursal));
            var dt = ExecuteReaderParameters(selectExistencia.ToString(), tipoConexion);
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                existenciaActual = double.Parse(dr["existenciaActual"].ToString());
                prevExistencia = existenciaActual;
                if (ajustesAlmacen.tipo == TipoAjuste.ENTRADA) //Le esta sumando
                {
                    existenciaNueva = existenciaActual + ajustesAlmacen.cantidadVenta * ajustesAlmacen.cantidad;
                }
                else
                {
                    existenciaNueva = existenciaActual - ajustesAlmacen.cantidadVenta * ajustesAlmacen.cantidad;
                }
                // The before and after values are written onto the caller's entity, so they reach
                // the log through entityAdd and stay visible to the caller. Existence 10,
                // cantidadVenta 1, cantidad 3 and SALIDA give 10 and 7.
                ajustesAlmacen.cantidadAnterior = prevExistencia;
                ajustesAlmacen.cantidadPosterior = existenciaNueva;

                parameters.Clear();
                parameters.Add(new MySqlParameter("@existencia", existenciaNueva));
                parameters.Add(new MySqlParameter("@idProducto", ajustesAlmacen.productoReferenciado));
                parameters.Add(new MySqlParameter("@idSucursal", ajustesAlmacen.idSucursal));
                ExecuteNonQuery(update.ToString(), tipoConexion);
                entityAdd(ajustesAlmacen, tipoConexion);
            }
            return 0;
        }

        /// <summary>
        /// Internal-use lines go into the document's branch. A cancelled document adds the quantity
        /// back and logs ENTRADA with catalog 27. Otherwise stock is reduced and SALIDA with
        /// catalog 6 is logged. Like the ticket method, it uses the overloads without a
        /// TipoConexion and passes default(TipoConexion) to the insert. Returns 0.
        /// </summary>
        public int guardarMovimientosUsoInterno(UsoInterno usoInterno)
        {
            parameters = new List<MySqlParameter>();
            AjustesAlmacen ajustesAlmacen = null;
            double existenciaActual = 0;
            double existenciaNueva = 0;
            double prevExistencia = 0;
            foreach (ProductoUsoInterno producto in usoInterno.productosUsoInterno)
            {
                parameters.Clear();
                parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                parameters.Add(new MySqlParameter("@idSucursal", usoInterno.sucursal.idSucursal));
                var dt = ExecuteReaderParameters(selectExistencia.ToString());
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    existenciaActual = double.Parse(dr["existenciaActual"].ToString());
                    prevExistencia = existenciaActual;
                    if (usoInterno.estatus == EstatusUsoInterno.CANCELADO) //Le esta sumando
                    {
                        existenciaNueva = existenciaActual + producto.cantidadVenta * producto.cantidad;
                    }
                    else
                    {
                        existenciaNueva = existenciaActual - producto.cantidadVenta * producto.cantidad;
                    }
                    parameters.Clear();
                    parameters.Add(new MySqlParameter("@existencia", existenciaNueva));
                    parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                    parameters.Add(new MySqlParameter("@idSucursal", usoInterno.sucursal.idSucursal));
                    ExecuteNonQuery(update.ToString());
                    
                    ajustesAlmacen = new AjustesAlmacen();
                    ajustesAlmacen.idProducto = producto.idProducto;
                    ajustesAlmacen.origen = OrigenAjuste.USO_INTERNO;
                    // SALIDA is the starting value, and only the cancellation branch changes it.
                    ajustesAlmacen.tipo = TipoAjuste.SALIDA;
                    if (usoInterno.estatus == EstatusUsoInterno.CANCELADO)
                    {
                        ajustesAlmacen.descripcion = "CANCELACIÓN USO INTERNO: " + usoInterno.consecutivo.ToString();
                        ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 27 };
                        ajustesAlmacen.tipo = TipoAjuste.ENTRADA;
                    }
                    else
                    {
                        ajustesAlmacen.descripcion = "USO INTERNO: " + usoInterno.consecutivo.ToString();
                        ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 6 };
                    }
                    ajustesAlmacen.idSucursal = usoInterno.sucursal.idSucursal;
                    ajustesAlmacen.fecha = DateTime.Now;
                    ajustesAlmacen.idUsuario = UsuarioLoginCache.idUsuario;
                    ajustesAlmacen.idOrigen = usoInterno.idUsoInterno;
                    ajustesAlmacen.numeroOrigen = usoInterno.consecutivo;
                    ajustesAlmacen.productoReferenciado = producto.productoReferencia;
                    ajustesAlmacen.cantidad = producto.cantidad;
                    ajustesAlmacen.cantidadAnterior = prevExistencia;
                    ajustesAlmacen.cantidadPosterior = existenciaNueva;
                    ajustesAlmacen.cantidadVenta = producto.cantidadVenta;
                    ajustesAlmacen.identificador = int.Parse(DateTime.Now.ToString("yyMMdd"));
                    entityAdd(ajustesAlmacen, default(TipoConexion));
                }
            }

            return 0;
        }

        /// <summary>
        /// Damaged-material lines always add cantidadVenta times cantidadDaniada to the document's
        /// branch and log ENTRADA with catalog 20, whatever the document's status. Returns 0.
        /// </summary>
        public int guardarMovimientosMaterialDaniado(MaterialDaniado materialDaniado, TipoConexion tipoConexion)
        {
            parameters = new List<MySqlParameter>();
            AjustesAlmacen ajustesAlmacen = null;
            double existenciaActual = 0;
            double existenciaNueva = 0;
            double prevExistencia = 0;
            foreach (ProductoMaterialDaniado producto in materialDaniado.productosMaterialDaniado)
            {
                parameters.Clear();
                parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                parameters.Add(new MySqlParameter("@idSucursal", materialDaniado.sucursal.idSucursal));
                var dt = ExecuteReaderParameters(selectExistencia.ToString(), tipoConexion);
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    existenciaActual = double.Parse(dr["existenciaActual"].ToString());
                    prevExistencia = existenciaActual;
                    existenciaNueva = existenciaActual + producto.cantidadVenta * producto.cantidadDaniada;

                    parameters.Clear();
                    parameters.Add(new MySqlParameter("@existencia", existenciaNueva));
                    parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                    parameters.Add(new MySqlParameter("@idSucursal", materialDaniado.sucursal.idSucursal));
                    ExecuteNonQuery(update.ToString(), tipoConexion);
                    
                    ajustesAlmacen = new AjustesAlmacen();
                    ajustesAlmacen.idProducto = producto.idProducto;
                    ajustesAlmacen.idSucursal = materialDaniado.sucursal.idSucursal;
                    // consecutivoOrigen is padded to five digits, so 42 becomes "00042". The
                    // origin is written with ToString.
                    ajustesAlmacen.descripcion = "MATERIAL DANIADO: " + materialDaniado.consecutivo.ToString() + ", " + materialDaniado.origen.ToString() + ": " + materialDaniado.consecutivoOrigen.ToString("00000");
                    ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 20 };
                    ajustesAlmacen.tipo = TipoAjuste.ENTRADA;
                    ajustesAlmacen.origen = OrigenAjuste.MATERIAL_DANIADO;
                    ajustesAlmacen.fecha = DateTime.Now;
                    ajustesAlmacen.idUsuario = UsuarioLoginCache.idUsuario;
                    ajustesAlmacen.idOrigen = materialDaniado.idMaterialDaniado;
                    ajustesAlmacen.numeroOrigen = materialDaniado.consecutivo;
                    ajustesAlmacen.productoReferenciado = producto.productoReferencia;
                    ajustesAlmacen.cantidad = producto.cantidadDaniada;
                    ajustesAlmacen.cantidadAnterior = prevExistencia;
                    ajustesAlmacen.cantidadPosterior = existenciaNueva;
                    ajustesAlmacen.cantidadVenta = producto.cantidadVenta;
                    ajustesAlmacen.identificador = int.Parse(DateTime.Now.ToString("yyMMdd"));
                    entityAdd(ajustesAlmacen, tipoConexion);
                }
            }
            return 0;
        }

        /// <summary>
        /// Employee acquisitions. A null or empty line list does nothing. A cancelled acquisition
        /// adds stock back and logs ENTRADA with catalog 25. Any other status removes stock and
        /// logs SALIDA with catalog 26. Returns 0.
        /// </summary>
        public int guardarMovimientosAdquisicion(AdquisicionEmpleado adquisicionEmpleado, TipoConexion tipoConexion)
        {
            parameters = new List<MySqlParameter>();
            AjustesAlmacen ajustesAlmacen = null;
            double existenciaActual = 0;
            double existenciaNueva = 0;
            double prevExistencia = 0;
            if (adquisicionEmpleado.productosAdquisicion != null && adquisicionEmpleado.productosAdquisicion.Count() > 0)
            {
                foreach (ProductoAdquisicion producto in adquisicionEmpleado.productosAdquisicion)
                {
                    parameters.Clear();
                    parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                    parameters.Add(new MySqlParameter("@idSucursal", adquisicionEmpleado.sucursal.idSucursal));
                    var dt = ExecuteReaderParameters(selectExistencia.ToString(), tipoConexion);
                    if (dt.Rows.Count > 0)
                    {
                        DataRow dr = dt.Rows[0];
                        existenciaActual = double.Parse(dr["existenciaActual"].ToString());
                        prevExistencia = existenciaActual;
                        // Existence 15, cantidadVenta 1 and cantidad 2 give 17 when cancelled and
                        // 13 otherwise.
                        if (adquisicionEmpleado.estatus == EstatusAdquisicion.CANCELADO) //Le esta sumando
                        {
                            existenciaNueva = existenciaActual + producto.cantidadVenta * producto.cantidad;
                        }
                        else
                        {
                            existenciaNueva = existenciaActual - producto.cantidadVenta * producto.cantidad;
                        }
                        parameters.Clear();
                        parameters.Add(new MySqlParameter("@existencia", existenciaNueva));
                        parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                        parameters.Add(new MySqlParameter("@idSucursal", adquisicionEmpleado.sucursal.idSucursal));
                        ExecuteNonQuery(update.ToString(), tipoConexion);
                        
                        ajustesAlmacen = new AjustesAlmacen();
                        ajustesAlmacen.idProducto = producto.idProducto;
                        ajustesAlmacen.descripcion = "ADQUISICION: " + adquisicionEmpleado.consecutivo.ToString();
                        ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 26 };
                        ajustesAlmacen.tipo = TipoAjuste.SALIDA;
                        if (adquisicionEmpleado.estatus == EstatusAdquisicion.CANCELADO)
                        {
                            ajustesAlmacen.descripcion = "CANCELACION ADQUISICION: " + adquisicionEmpleado.consecutivo.ToString();
                            ajustesAlmacen.tipo = TipoAjuste.ENTRADA;
                            ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 25 };
                        }
                        ajustesAlmacen.origen = OrigenAjuste.ADQUISICION;
                        ajustesAlmacen.idSucursal = adquisicionEmpleado.sucursal.idSucursal;
                        ajustesAlmacen.fecha = DateTime.Now;
                        ajustesAlmacen.idUsuario = UsuarioLoginCache.idUsuario;
                        ajustesAlmacen.idOrigen = adquisicionEmpleado.idAdquisicionEmpleado;
                        ajustesAlmacen.numeroOrigen = adquisicionEmpleado.consecutivo;
                        ajustesAlmacen.productoReferenciado = producto.productoReferencia;
                        ajustesAlmacen.cantidad = producto.cantidad;
                        ajustesAlmacen.cantidadAnterior = prevExistencia;
                        ajustesAlmacen.cantidadPosterior = existenciaNueva;
                        ajustesAlmacen.cantidadVenta = producto.cantidadVenta;
                        ajustesAlmacen.identificador = int.Parse(DateTime.Now.ToString("yyMMdd"));
                        entityAdd(ajustesAlmacen, tipoConexion);
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Consumption documents are logged with the same wording, catalogs (26 out, 25 back) and
        /// ADQUISICION origin as employee acquisitions. Blank-code lines are dropped first, and the
        /// caller's product list is replaced by the filtered one. Returns 0.
        /// </summary>
        public int guardarMovimientosConsumo(Consumo consumo, TipoConexion tipoConexion)
        {
            parameters = new List<MySqlParameter>();
            AjustesAlmacen ajustesAlmacen = null;
            double existenciaActual = 0;
            double existenciaNueva = 0;
            double prevExistencia = 0;

            // Filters on the trimmed product code. The filter reads consumo.productos and each
            // codigoProducto, so neither may be null. Lines whose code is empty or only spaces are
            // dropped.
            List<ProductoConsumo> productos = consumo.productos.Where(x => x.codigoProducto.Trim().Length > 0).ToList();
            if (productos != null)
            {
                // Copies productoReferencia into idProducto on every kept line, so idProducto and
                // productoReferenciado are equal in these log rows.
                productos.ForEach(x => x.idProducto = x.productoReferencia);
                consumo.productos = productos;
            }

            // Runs after the filter, so a list that had only blank-code lines ends up doing
            // nothing.
            if(consumo.productos != null && consumo.productos.Count() > 0)
            {
                string cadenaUniforme = "";
                // Concept code "014" prefixes both the normal and the cancellation descriptions
                // with "UNIFORME ".
                if (consumo.codigoConcepto.Equals("014"))
                {
                    cadenaUniforme = "UNIFORME ";
                }
                foreach (ProductoConsumo producto in consumo.productos)
                {
                    parameters.Clear();
                    parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                    parameters.Add(new MySqlParameter("@idSucursal", consumo.sucursal.idSucursal));
                    var dt = ExecuteReaderParameters(selectExistencia.ToString(), tipoConexion);
                    if (dt.Rows.Count > 0)
                    {
                        DataRow dr = dt.Rows[0];
                        existenciaActual = double.Parse(dr["existenciaActual"].ToString());
                        prevExistencia = existenciaActual;
                        // Cancellation adds the quantity back. Otherwise it is removed, the same
                        // as for acquisitions.
                        if (consumo.estatus == EstatusPrestamo.CANCELADO) //Le esta sumando
                        {
                            existenciaNueva = existenciaActual + producto.cantidadVenta * producto.cantidad;
                        }
                        else
                        {
                            existenciaNueva = existenciaActual - producto.cantidadVenta * producto.cantidad;
                        }
                        parameters.Clear();
                        parameters.Add(new MySqlParameter("@existencia", existenciaNueva));
                        parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                        parameters.Add(new MySqlParameter("@idSucursal", consumo.sucursal.idSucursal));
                        ExecuteNonQuery(update.ToString(), tipoConexion);
                        
                        ajustesAlmacen = new AjustesAlmacen();
                        ajustesAlmacen.idProducto = producto.idProducto;
                        ajustesAlmacen.descripcion = cadenaUniforme + "ADQUISICION: " + consumo.consecutivo.ToString();
                        ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 26 };
                        ajustesAlmacen.tipo = TipoAjuste.SALIDA;
                        if (consumo.estatus == EstatusPrestamo.CANCELADO)
                        {
                            ajustesAlmacen.descripcion = cadenaUniforme + "CANCELACION ADQUISICION: " + consumo.consecutivo.ToString();
                            ajustesAlmacen.tipo = TipoAjuste.ENTRADA;
                            ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 25 };
                        }
                        ajustesAlmacen.origen = OrigenAjuste.ADQUISICION;
                        ajustesAlmacen.idSucursal = consumo.sucursal.idSucursal;
                        ajustesAlmacen.fecha = DateTime.Now;
                        ajustesAlmacen.idUsuario = UsuarioLoginCache.idUsuario;
                        ajustesAlmacen.idOrigen = consumo.idConsumo;
                        ajustesAlmacen.numeroOrigen = consumo.consecutivo;
                        ajustesAlmacen.productoReferenciado = producto.productoReferencia;
                        ajustesAlmacen.cantidad = producto.cantidad;
                        ajustesAlmacen.cantidadAnterior = prevExistencia;
                        ajustesAlmacen.cantidadPosterior = existenciaNueva;
                        ajustesAlmacen.cantidadVenta = producto.cantidadVenta;
                        ajustesAlmacen.identificador = int.Parse(DateTime.Now.ToString("yyMMdd"));
                        entityAdd(ajustesAlmacen, tipoConexion);
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Vouchers. A null line list does nothing. An active voucher adds stock and logs ENTRADA
        /// with catalog 3. A cancelled one removes it and logs SALIDA with catalog 5. Both are
        /// logged with the DEVOLUCION origin. Returns 0.
        /// </summary>
        public int guardarMovimientosVale(Vale vale, TipoConexion tipoConexion)
        {
            parameters = new List<MySqlParameter>();
            AjustesAlmacen ajustesAlmacen = null;
            double existenciaActual = 0;
            double existenciaNueva = 0;
            double prevExistencia = 0;
            if (vale.productosVale != null)
            {
                foreach (ProductoVale producto in vale.productosVale)
                {
                    parameters.Clear();
                    parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                    parameters.Add(new MySqlParameter("@idSucursal", vale.sucursal.idSucursal));
                    var dt = ExecuteReaderParameters(selectExistencia.ToString(), tipoConexion);
                    if (dt.Rows.Count > 0)
                    {
                        DataRow dr = dt.Rows[0];
                        existenciaActual = double.Parse(dr["existenciaActual"].ToString());
                        prevExistencia = existenciaActual;
                        // The direction is the reverse of the sale-style methods: the voucher
                        // adds, and its cancellation subtracts.
                        if (vale.estatus == EstatusMovimientoFinanciero.CANCELADO)
                        {
                            existenciaNueva = existenciaActual - producto.cantidadVenta * producto.cantidad;
                        }
                        else
                        {
                            existenciaNueva = existenciaActual + producto.cantidadVenta * producto.cantidad;
                        }
                        parameters.Clear();
                        parameters.Add(new MySqlParameter("@existencia", existenciaNueva));
                        parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                        parameters.Add(new MySqlParameter("@idSucursal", vale.sucursal.idSucursal));
                        ExecuteNonQuery(update.ToString(), tipoConexion);
                        
                        ajustesAlmacen = new AjustesAlmacen();
                        ajustesAlmacen.idProducto = producto.idProducto;
                        ajustesAlmacen.descripcion = "VALE: " + vale.consecutivo.ToString();
                        ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 3 };
                        ajustesAlmacen.tipo = TipoAjuste.ENTRADA;
                        if (vale.estatus == EstatusMovimientoFinanciero.CANCELADO)
                        {
                            ajustesAlmacen.descripcion = "CANCELACION VALE: " + vale.consecutivo.ToString();
                            ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 5 };
                            ajustesAlmacen.tipo = TipoAjuste.SALIDA;
                        }
                        ajustesAlmacen.origen = OrigenAjuste.DEVOLUCION;
                        ajustesAlmacen.idSucursal = vale.sucursal.idSucursal;
                        ajustesAlmacen.fecha = DateTime.Now;
                        ajustesAlmacen.idUsuario = UsuarioLoginCache.idUsuario;
                        ajustesAlmacen.idOrigen = vale.idVale;
                        ajustesAlmacen.numeroOrigen = vale.consecutivo;
                        ajustesAlmacen.productoReferenciado = producto.productoReferencia;
                        ajustesAlmacen.cantidad = producto.cantidad;
                        ajustesAlmacen.cantidadAnterior = prevExistencia;
                        ajustesAlmacen.cantidadPosterior = existenciaNueva;
                        ajustesAlmacen.cantidadVenta = producto.cantidadVenta;
                        ajustesAlmacen.identificador = int.Parse(DateTime.Now.ToString("yyMMdd"));
                        entityAdd(ajustesAlmacen, tipoConexion);
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// Posts the opposite of each given movement. Each DTO's tipo is flipped in place, the
        /// stock moves the new way, and a log row is written that copies the DTO's description,
        /// catalog and origin. Returns the number of rows inserted.
        /// </summary>
        public int guardarMovimientosContrarios(List<MovimientoContrarioDTO> movimientosContrarios, TipoConexion tipoConexion)
        {
            parameters = new List<MySqlParameter>();
            AjustesAlmacen ajustesAlmacen = null;
            double existenciaActual = 0;
            double existenciaNueva = 0;
            double prevExistencia = 0;
            int result = 0;
            if (movimientosContrarios != null)
            {
                foreach (MovimientoContrarioDTO producto in movimientosContrarios)
                {
                    parameters.Clear();
                    parameters.Add(new MySqlParameter("@idProducto", producto.productoReferenciado));
                    parameters.Add(new MySqlParameter("@idSucursal", producto.idSucursal));
                    var dt = ExecuteReaderParameters(selectExistencia.ToString(), tipoConexion);
                    if (dt.Rows.Count > 0)
                    {
                        DataRow dr = dt.Rows[0];
                        existenciaActual = double.Parse(dr["existenciaActual"].ToString());
                        prevExistencia = existenciaActual;
                        // The flip changes the caller's objects, so passing the same list again
                        // flips every tipo back.
                        if (producto.tipo == TipoAjuste.SALIDA)
                        {
                            producto.tipo = TipoAjuste.ENTRADA;
                        }
                        else
                        {
                            producto.tipo = TipoAjuste.SALIDA;
                        }
                        // A movement that was SALIDA of 4 units at cantidadVenta 1, with existence
                        // 10, is now ENTRADA and gives 14.
                        if (producto.tipo == TipoAjuste.SALIDA)
                        {
                            existenciaNueva = existenciaActual - producto.cantidadVenta * producto.cantidad;
                        }
                        else
                        {
                            existenciaNueva = existenciaActual + producto.cantidadVenta * producto.cantidad;
                        }
                        parameters.Clear();
                        parameters.Add(new MySqlParameter("@existencia", existenciaNueva));
                        parameters.Add(new MySqlParameter("@idProducto", producto.productoReferenciado));
                        parameters.Add(new MySqlParameter("@idSucursal", producto.idSucursal));
                        ExecuteNonQuery(update.ToString(), tipoConexion);
                        
                        ajustesAlmacen = new AjustesAlmacen();
                        ajustesAlmacen.idProducto = producto.idProducto;
                        ajustesAlmacen.descripcion = producto.descripcion;
                        // Only the tipo is reversed. The catalog id, description and origin are
                        // taken from the DTO unchanged, so the caller chooses the texts for the
                        // reversal.
                        ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = producto.idCatalogoMovimiento };
                        ajustesAlmacen.origen = producto.origen;
                        ajustesAlmacen.idSucursal = producto.idSucursal;
                        ajustesAlmacen.fecha = DateTime.Now;
                        ajustesAlmacen.idUsuario = UsuarioLoginCache.idUsuario;
                        ajustesAlmacen.idOrigen = producto.idOrigen;
                        ajustesAlmacen.numeroOrigen = producto.consecutivo;
                        ajustesAlmacen.productoReferenciado = producto.productoReferenciado;
                        ajustesAlmacen.cantidad = producto.cantidad;
                        ajustesAlmacen.cantidadAnterior = prevExistencia;
                        ajustesAlmacen.cantidadPosterior = existenciaNueva;
                        ajustesAlmacen.cantidadVenta = producto.cantidadVenta;
                        ajustesAlmacen.identificador = int.Parse(DateTime.Now.ToString("yyMMdd"));
                        ajustesAlmacen.tipo = producto.tipo;
                        // Each entityAdd gives 1 or 0, so three successful inserts return 3. Lines
                        // skipped for a missing stock row add nothing.
                        result += (int)entityAdd(ajustesAlmacen, tipoConexion);
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Takes back supplied stock for every line of productosOrden, with no filter on line
        /// status. Each line removes cantidadVenta times cantidadSolicitada from the order's branch
        /// and logs SALIDA with catalog 12. Existence 20, cantidadVenta 1 and cantidadSolicitada 5
        /// give 15. Returns 0.
        /// </summary>
        public int guardarMovimientosOrdenQuitarSurtido(Orden orden, TipoConexion tipoConexion)
        {
            parameters = new List<MySqlParameter>();
            AjustesAlmacen ajustesAlmacen = null;
            double existenciaActual = 0;
            double existenciaNueva = 0;
            double prevExistencia = 0;
            foreach (ProductoOrden producto in orden.productosOrden)
            {
                parameters.Clear();
                parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                parameters.Add(new MySqlParameter("@idSucursal", orden.sucursal.idSucursal));
                var dt = ExecuteReaderParameters(selectExistencia.ToString(), tipoConexion);
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    existenciaActual = double.Parse(dr["existenciaActual"].ToString());
                    prevExistencia = existenciaActual;
                    existenciaNueva = existenciaActual - producto.cantidadVenta * producto.cantidadSolicitada;

                    parameters.Clear();
                    parameters.Add(new MySqlParameter("@existencia", existenciaNueva));
                    parameters.Add(new MySqlParameter("@idProducto", producto.productoReferencia));
                    parameters.Add(new MySqlParameter("@idSucursal", orden.sucursal.idSucursal));
                    ExecuteNonQuery(update.ToString(), tipoConexion);
                    
                    ajustesAlmacen = new AjustesAlmacen();
                    ajustesAlmacen.idProducto = producto.idProducto;
                    ajustesAlmacen.idSucursal = orden.sucursal.idSucursal;
                    // The text reads "SURTIDO REGRESADO - ORDEN COMPRA 7" or the TRASPASO
                    // equivalent. The origen uses the same COMPRA-or-other split.
                    ajustesAlmacen.descripcion = "SURTIDO REGRESADO - ORDEN " + (orden.tipoOrden == TipoOrden.COMPRA ? "COMPRA " : "TRASPASO ") + orden.consecutivo.ToString();
                    ajustesAlmacen.catalogoMovimientos = new CatalogoMovimientos { idCatalogoMovimiento = 12 };
                    ajustesAlmacen.tipo = TipoAjuste.SALIDA;
                    ajustesAlmacen.origen = orden.tipoOrden == TipoOrden.COMPRA ? OrigenAjuste.ORDEN_COMPRA : OrigenAjuste.ORDEN_TRASPASO;
                    ajustesAlmacen.fecha = DateTime.Now;
                    ajustesAlmacen.idUsuario = UsuarioLoginCache.idUsuario;
                    ajustesAlmacen.idOrigen = orden.idOrden;
                    ajustesAlmacen.numeroOrigen = orden.consecutivo;
                    ajustesAlmacen.productoReferenciado = producto.productoReferencia;
                    ajustesAlmacen.cantidad = producto.cantidadSolicitada;
                    ajustesAlmacen.cantidadAnterior = prevExistencia;
                    ajustesAlmacen.cantidadPosterior = existenciaNueva;
                    ajustesAlmacen.cantidadVenta = producto.cantidadVenta;
                    ajustesAlmacen.identificador = int.Parse(DateTime.Now.ToString("yyMMdd"));
                    entityAdd(ajustesAlmacen, tipoConexion);
                }
            }
            return 0;
        }
        #endregion METODOS

        /// <summary>
        /// Every call throws NotSupportedException, so movement rows are never removed through this
        /// repository.
        /// </summary>
        public int entityRemove(long id, TipoConexion tipoConexion)
        {
            throw new NotSupportedException();
        }
    }
}
