/*
 * Reads and writes orders and their product lines in MySQL through the `parameters` list and
 * Execute helpers inherited from RepositorioMaestro. Each public method rebuilds that shared list
 * before it runs its statement, so calls on one instance must not overlap. guardar may first ask
 * the database for a consecutive and an identifier, then inserts the header, then inserts every
 * product line in one multi-row statement. buscar reads a header and then its lines, and numbers
 * the lines into pages of twelve. The other methods update status, supply data or negotiated
 * prices of an existing order.
 */
using System.Text;
using System.Collections.Generic;
using System.Data;
using Common.Querys;
using Common.Entities;
using Common.Objetos;
using DataAccess.Contracts;
using Common;
using System;
using System.Globalization;
using Common.Cache;
using Common.ValueObjects;
using MySql.Data.MySqlClient;

namespace DataAccess.Repositories
{
    public class RepositorioOrden : RepositorioMaestro,IRepositorioOrden
    {
        /// <summary>
        /// The header insert text, with the table name from Tablas.ORDEN filled in once in the
        /// constructor. Its values are always bound through `parameters`.
        /// </summary>
        private StringBuilder insertOrden;
        /// <summary>
        /// Rebuilt at the start of every guardar call, because guardar appends the VALUES tuples to
        /// it and a reused builder would keep the previous order's rows.
        /// </summary>
        private StringBuilder insertProductoOrden;
        private StringBuilder selectSecuenciaIdentificador;
        /// <summary>
        /// Bound in surtirOrden. It changes only the supply, status, method, reference and
        /// modification columns of one order.
        /// </summary>
        private StringBuilder updateSurtirOrden;
        /// <summary>
        /// Bound in cancelarDescontinuar. The same statement serves both cancelling and
        /// discontinuing, because the caller chooses the resulting status.
        /// </summary>
        private StringBuilder updateCancelarDescontinuarOrden;

        public RepositorioOrden()
        {
            insertOrden = new StringBuilder(string.Format("insert into {0} (idOrden,consecutivo,tipoOrden,idProveedor,idSucursal,fechaEntrega,estatus,metodoSurtido,comentarios,maquina,referenciaOrden,solicitante,usuarioSurtido,fechaSurtido,usuarioCancelacion,fechaCancelacion,usuarioCreacion,fechaCreacion,fechaModificacion,usuarioModificacion) values (@idOrden,@consecutivo,@tipoOrden,@idProveedor,@idSucursal,@fechaEntrega,@estatus,@metodoSurtido,@comentarios,@maquina,@referenciaOrden,@solicitante,@usuarioSurtido,@fechaSurtido,@usuarioCancelacion,@fechaCancelacion,@usuarioCreacion,@fechaCreacion,@fechaModificacion,@usuarioModificacion)", Tablas.ORDEN));
            updateCancelarDescontinuarOrden = new StringBuilder(string.Format("update {0} set motivoCancelacion=@motivoCancelacion, usuarioCancelacion=@usuarioCancelacion, fechaCancelacion=@fechaCancelacion, estatus=@estatus where idOrden=@idOrden", Tablas.ORDEN));
            updateSurtirOrden = new StringBuilder(string.Format("update {0} set fechaModificacion=@fechaModificacion,usuarioModificacion=@usuarioModificacion,usuarioSurtido=@usuarioSurtido,fechaSurtido=@fechaSurtido,estatus=@estatus, metodoSurtido=@metodoSurtido, referenciaOrden=@referenciaOrden where idOrden=@idOrden", Tablas.ORDEN));
            // The generated idOrden is parsed with long.Parse in guardar, so CODIGO_MODELO plus
            // the 16 time digits must form a number that fits in a long. Otherwise the parse
            // throws.
            selectSecuenciaIdentificador = new StringBuilder("select obtenerSecuencia(@idFolio,@idSucursal) as consecutivo, CONCAT(@CODIGO_MODELO,left(date_format(NOW(3),'%Y%m%d%H%i%s%f'),16)) as idOrden");
        }
        public OrdenDTO guardar(Orden orden, TipoConexion tipoConexion)
        {
            // Returned with zeros when the sequence query returns nothing or the header insert
            // affects no rows. Callers can therefore detect failure by idOrden == 0.
            var ordenConsecutivo = new OrdenDTO { idOrden = 0, consecutivo = 0 };
            insertProductoOrden = new StringBuilder(string.Format("insert into {0} (idOrden,idProducto,cantidadSolicitada,cantidadSurtida,precioCompraActual,precioCompraOrden,idSucursal,estatusProducto,productoReferencia) values ", Tablas.PRODUCTO_ORDEN));

            parameters = new List<MySqlParameter>();            

            // A new id and consecutive are drawn only for a new order on the default connection.
            // With any other connection, or an already numbered order, the values already on
            // `orden` are inserted as they are, so the same order keeps its numbers.
            if (orden.idOrden == 0 && tipoConexion == TipoConexion.Default)
            {   //SACANDO CONSECUTIVO Y EL IDENTIFICADOR
                // NormalPedido orders draw from folio 18, and every other order type from folio
                // 19. The branch is the logged-in user's current branch, not orden.sucursal.
                parameters.Add(new MySqlParameter("@idFolio", orden.tipoOrden == TipoOrden.NormalPedido ? 18 : 19));
                parameters.Add(new MySqlParameter("@idSucursal", UsuarioLoginCache.sucursalActual.idSucursal));
                parameters.Add(new MySqlParameter("@CODIGO_MODELO", orden.CODIGO_MODELO));
                var dataTable = ExecuteReaderParameters(selectSecuenciaIdentificador.ToString(), tipoConexion);
                if (dataTable == null || dataTable.Rows.Count == 0)
                {
                    return ordenConsecutivo;
                }
                DataRow dr = dataTable.Rows[0];
                // Writes the generated numbers back onto the caller's Orden, so they are also the
                // values bound in the header insert below.
                orden.idOrden = long.Parse(dr["idOrden"].ToString());
                orden.consecutivo = int.Parse(dr["consecutivo"].ToString());
            }
            // Clears the sequence query's parameters so that they are not sent again with the
            // header insert.
            parameters.Clear();
            parameters.Add(new MySqlParameter("@idOrden", orden.idOrden));
            parameters.Add(new MySqlParameter("@consecutivo", orden.consecutivo));
            parameters.Add(new MySqlParameter("@tipoOrden", orden.tipoOrden));
            // The idProveedor column holds the supplier id for NormalPedido orders and the
            // destination branch id for any other type. buscar reads the column back the same way.
            parameters.Add(new MySqlParameter("@idProveedor", orden.tipoOrden == TipoOrden.NormalPedido ? orden.proveedor.idProveedor : orden.sucursalDestino.idSucursal));
            parameters.Add(new MySqlParameter("@idSucursal", orden.sucursal.idSucursal));
            parameters.Add(new MySqlParameter("@fechaEntrega", orden.fechaEntrega));
            parameters.Add(new MySqlParameter("@estatus", orden.estatus));
            parameters.Add(new MySqlParameter("@metodoSurtido", orden.metodoSurtido));
            parameters.Add(new MySqlParameter("@comentarios", orden.comentarios));
            parameters.Add(new MySqlParameter("@maquina", orden.maquina));
            parameters.Add(new MySqlParameter("@referenciaOrden", orden.referenciaOrden));
            parameters.Add(new MySqlParameter("@solicitante", orden.solicitante));
            parameters.Add(new MySqlParameter("@usuarioSurtido", orden.usuarioSurtido));
            parameters.Add(new MySqlParameter("@fechaSurtido", orden.fechaSurtido));
            parameters.Add(new MySqlParameter("@usuarioCancelacion", orden.usuarioCancelacion));
            parameters.Add(new MySqlParameter("@fechaCancelacion", orden.fechaCancelacion));
            parameters.Add(new MySqlParameter("@usuarioCreacion", orden.usuarioCreacion));
            parameters.Add(new MySqlParameter("@fechaCreacion", orden.fechaCreacion));
            parameters.Add(new MySqlParameter("@fechaModificacion", orden.fechaModificacion));
            parameters.Add(new MySqlParameter("@usuarioModificacion", orden.usuarioModificacion));
            var filas = ExecuteNonQuery(insertOrden.ToString(), tipoConexion);
            // Product lines are inserted only if the header row was written. The returned ids are
            // set only on this path.
            if (filas > 0)
            {   //GUARDANDO PRODUCTOS DE ORDEN
                List<string> values = new List<String>();
                foreach (var po in orden.productosOrden)
                {
                    // The values are formatted straight into the SQL text rather than bound as
                    // parameters. InvariantCulture keeps decimals such as 12.5 from being written
                    // as 12,5, which would split the tuple.
                    values.Add(string.Format(CultureInfo.InvariantCulture, "({0},{1},{2},{3},{4},{5},{6},{7},{8})", orden.idOrden, po.idProducto, po.cantidadSolicitada, po.cantidadSurtida, po.precioCompraActual, po.precioCompraOrden, po.idSucursal, (int)po.estatusProducto, po.productoReferencia));
                }
                // Joins the tuples into one statement. For example, two lines give "insert ...
                // values (a,...),(b,...);".
                insertProductoOrden.Append(String.Join(",", values));
                insertProductoOrden.Append(";");
                // The affected-row count of the product insert is stored, but it does not change
                // what is returned.
                filas = ExecuteNonQuery(insertProductoOrden.ToString(), tipoConexion);
                ordenConsecutivo.idOrden = orden.idOrden;
                ordenConsecutivo.consecutivo = orden.consecutivo;
            }
            return ordenConsecutivo;
        }

        public Orden buscar(OrdenDTO ordenDTO, TipoConexion tipoConexion)
        {
            Orden orden = null;
            parameters = new List<MySqlParameter>();
            // The search is scoped to the logged-in user's current branch together with the
            // consecutive and type. Only the first row returned is used.
            parameters.Add(new MySqlParameter("@idSucursal", UsuarioLoginCache.sucursalActual.idSucursal));
            parameters.Add(new MySqlParameter("@consecutivo", ordenDTO.consecutivo));
            parameters.Add(new MySqlParameter("@tipoOrden", ordenDTO.tipoOrden));
            // Returns null when no header matches. Products are loaded only after a header is
            // found.
            var dataTable = ExecuteReaderParameters(new ConsultaOrden().buscarOrden().ToString(), tipoConexion);
            if(dataTable!= null && dataTable.Rows.Count > 0)
            {
                orden = new Orden();
                var dr = dataTable.Rows[0];
                orden.idOrden = long.Parse(dr["idOrden"].ToString());
                orden.consecutivo = int.Parse(dr["consecutivo"].ToString());
                orden.tipoOrden = (TipoOrden) int.Parse(dr["tipoOrden"].ToString());
                // Mirrors guardar. The stored idProveedor becomes a Proveedor for NormalPedido
                // orders and a destination Sucursal for any other type.
                if (orden.tipoOrden == TipoOrden.NormalPedido)
                {
                    orden.proveedor = new Proveedor { idProveedor = long.Parse(dr["idProveedor"].ToString()) };
                }else
                {
                    orden.sucursalDestino = new Sucursal { idSucursal = long.Parse(dr["idProveedor"].ToString()) };
                }
                orden.sucursal = new Sucursal { idSucursal = long.Parse(dr["idSucursal"].ToString()) };
                orden.fechaEntrega = Convert.ToDateTime(dr["fechaEntrega"].ToString());
                orden.estatus = (EstatusOrden)int.Parse(dr["estatus"].ToString());
                orden.metodoSurtido = (MetodoSurtido) int.Parse(dr["metodoSurtido"].ToString());
                orden.comentarios = dr["comentarios"].ToString();
                orden.maquina = dr["maquina"].ToString();
                orden.referenciaOrden = dr["referenciaOrden"].ToString();
                orden.solicitante = dr["solicitante"].ToString();
                orden.usuarioSurtido = dr["usuarioSurtido"].ToString();
                orden.fechaSurtido = Convert.ToDateTime(dr["fechaSurtido"].ToString());
                orden.motivoCancelacion = dr["motivoCancelacion"].ToString();
                orden.usuarioCancelacion = dr["usuarioCancelacion"].ToString();
                orden.fechaCancelacion = Convert.ToDateTime(dr["fechaCancelacion"].ToString());
                orden.usuarioCreacion = dr["usuarioCreacion"].ToString();
                orden.fechaCreacion = Convert.ToDateTime(dr["fechaCreacion"].ToString());
                orden.fechaModificacion = Convert.ToDateTime(dr["fechaModificacion"].ToString());
                orden.usuarioModificacion = dr["usuarioModificacion"].ToString();

                //Buscando los productos de esta orden
                parameters.Clear();
                parameters.Add(new MySqlParameter("@idOrden", orden.idOrden));
                var dataTableProductos = ExecuteReaderParameters(new ConsultaOrden().buscarProductosOrden().ToString(), tipoConexion);
                if(dataTableProductos.Rows.Count > 0)
                {
                    int maxEntry = 13;
                    int pagina = 1;
                    int posicionPagina = 1;
                    // contador is a 1-based running index over all lines and does not restart per
                    // page.
                    int contador = 0;
                    List<ProductoOrden> productosOrden = new List<ProductoOrden>();
                    foreach(DataRow drp in dataTableProductos.Rows)
                    {
                        contador++;
                        if(maxEntry - posicionPagina == 0)
                        {
                            posicionPagina = 1;
                            pagina++;
                        }
                        productosOrden.Add(new ProductoOrden {
                            idProductoOrden = int.Parse(drp["idProductoOrden"].ToString()),
                            idOrden = long.Parse(drp["idOrden"].ToString()),
                            idProducto = long.Parse(drp["idProducto"].ToString()),
                            cantidadSolicitada = double.Parse(drp["cantidadSolicitada"].ToString()),
                            cantidadSurtida = double.Parse(drp["cantidadSurtida"].ToString()),
                            precioCompraActual = double.Parse(drp["precioCompraActual"].ToString()),
                            precioCompraOrden = double.Parse(drp["precioCompraOrden"].ToString()),
                            idSucursal = long.Parse(drp["idSucursal"].ToString()),
                            descripcion = drp["descripcion"].ToString(),
                            codigoInterno = drp["codigoInterno"].ToString(),
                            productoReferencia = long.Parse(drp["productoReferencia"].ToString()),
                            agrupadorPagina = pagina,
                            estatusProducto = (EstatusProductoOrden) int.Parse(drp["estatusProducto"].ToString()),
                            cantidadVenta = double.Parse(drp["cantidadVenta"].ToString()),
                            contador = contador
                        });
                        posicionPagina++;
                    }
                    // productosOrden is assigned only when the order has at least one line. An
                    // order without lines keeps whatever default Orden gives it.
                    orden.productosOrden = productosOrden;
                }
            }
            return orden;
        }

        /// <summary>
        /// Always runs on the default connection. It returns orden.idOrden whether or not a row was
        /// updated, unlike surtirOrden.
        /// </summary>
        public long cancelarDescontinuar(Orden orden)
        {   //CANCELANDO O DESCONTINUANDO LA ORDEN
            parameters = new List<MySqlParameter>();
            parameters.Add(new MySqlParameter("@motivoCancelacion", orden.motivoCancelacion));
            parameters.Add(new MySqlParameter("@usuarioCancelacion", orden.usuarioCancelacion));
            parameters.Add(new MySqlParameter("@fechaCancelacion", orden.fechaCancelacion));
            parameters.Add(new MySqlParameter("@estatus", orden.estatus));
            parameters.Add(new MySqlParameter("@idOrden", orden.idOrden));
            ExecuteNonQuery(updateCancelarDescontinuarOrden.ToString(), TipoConexion.Default);
            return orden.idOrden;
        }

        /// <summary>
        /// The generic repository members are not supported for orders and always throw. Use
        /// guardar, buscar and the specific update methods instead.
        /// </summary>
        public long entityAdd(Orden entity, TipoConexion tipoConexion)
        {
            throw new NotSupportedException();
        }

        public IEnumerable<Orden> entityList()
        {
            throw new NotSupportedException();
        }

        public int entityRemove(long id, TipoConexion tipoConexion)
        {
            throw new NotSupportedException();
        }

        public long entityUpdate(Orden entity, TipoConexion tipoConexion)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns 0 when no order row matched idOrden, otherwise the order's id.
        /// </summary>
        public long surtirOrden(Orden orden, TipoConexion tipoConexion)
        {   //SURTIENDO ORDEN            
            parameters = new List<MySqlParameter>();
            parameters.Add(new MySqlParameter("@idOrden", orden.idOrden));
            parameters.Add(new MySqlParameter("@metodoSurtido", orden.metodoSurtido));
            parameters.Add(new MySqlParameter("@fechaModificacion", orden.fechaModificacion));
            parameters.Add(new MySqlParameter("@usuarioModificacion", orden.usuarioModificacion));
            parameters.Add(new MySqlParameter("@usuarioSurtido", orden.usuarioSurtido));
            parameters.Add(new MySqlParameter("@fechaSurtido", orden.fechaSurtido));
            parameters.Add(new MySqlParameter("@estatus", orden.estatus));
            parameters.Add(new MySqlParameter("@referenciaOrden", orden.referenciaOrden));
            var rows = ExecuteNonQuery(updateSurtirOrden.ToString(), tipoConexion);
            if(rows == 0)
            {
                return 0;
            }
            return orden.idOrden;
        }

        public long surtirProductosOrden(Orden orden, TipoConexion tipoConexion)
        {   //SURTIENDO PRODUCTOS DE LA ORDEN
            // Builds one UPDATE per supplied line and sends them as a single batch separated by
            // semicolons.
            List<string> sql = new List<string>();
            foreach(var p in orden.productosSurtidosOrden)
            {
                // A line is Completo when the supplied quantity reaches or exceeds the requested
                // one. For example, requested 10 and supplied 10 gives Completo, and supplied 7
                // gives Incompleto.
                EstatusProductoOrden estatus = EstatusProductoOrden.Incompleto;
                if (p.cantidadSolicitada <= p.cantidadSurtida)
                {
                    estatus = EstatusProductoOrden.Completo;
                }
                // The values are written into the text with InvariantCulture, so a price such as
                // 15.75 keeps its decimal point.
                sql.Add(string.Format(CultureInfo.InvariantCulture, "update {0} set cantidadSurtida={1}, estatusProducto={2}, precioCompraOrden={3} where idProductoOrden={4}", Tablas.PRODUCTO_ORDEN, p.cantidadSurtida, (int)estatus, p.precioCompraOrden, p.idProductoOrden));
            }
            var sqlUpdate = string.Join(";", sql);
            var rows = ExecuteNonQuery(sqlUpdate, tipoConexion);
            // A zero row count for the whole batch is reported as 0. Any other count returns the
            // order id.
            if (rows == 0)
            {
                return 0;
            }
            return orden.idOrden;
        }

        /// <summary>
        /// The statement comes from ConsultaOrden and is filtered by order id and type. The
        /// affected-row count is returned as it is.
        /// </summary>
        public int quitarSurtido(Orden orden, TipoConexion tipoConexion)
        {
            parameters = new List<MySqlParameter>();
            parameters.Add(new MySqlParameter("@idOrden", orden.idOrden));
            parameters.Add(new MySqlParameter("@tipoOrden", orden.tipoOrden));
            return ExecuteNonQuery(new ConsultaOrden().quitarSurtido().ToString(), tipoConexion);
        }

        /// <summary>
        /// Updates the negotiated purchase price of one product within one order, through a
        /// statement from ConsultaOrden. It returns the affected-row count, so 0 means no matching
        /// line.
        /// </summary>
        public int actualizarPrecioNegociado(long idOrden, long idProducto, double precioCompraOrden, TipoConexion tipoConexion)
        {
            parameters = new List<MySqlParameter>();
            parameters.Add(new MySqlParameter("@idOrden", idOrden));
            parameters.Add(new MySqlParameter("@idProducto", idProducto));
            parameters.Add(new MySqlParameter("@precioCompraOrden", precioCompraOrden));
            return ExecuteNonQuery(new ConsultaOrden().actualizarPrecioNegociado().ToString(),tipoConexion);
        }
    }
}
