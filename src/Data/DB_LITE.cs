/*
 * Keeps a local SQLite store for the app's catalogs and field records, all through the single
 * async connection opened in the constructor. The constructor creates every mapped table before
 * any other method runs. Catalog tables are emptied with one DELETE statement and refilled row by
 * row: each row is deleted by its primary key and then inserted again. Captured records go through
 * the same pattern: an ID-based save, a read of the rows whose processed flag is still false, and
 * an update that sets that flag to 1 by ID. Detail rows are tied to their header by a local code
 * and later receive the header's IdNube value through the ActualizaId* methods. Day-based reports
 * compare stored dates against tick counts for one calendar day.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TellaVik.Clases;
using SQLite;

namespace TellaVik.Data
{
    /// <summary>
    /// One instance owns one connection to the file at dbPath. Nothing here opens or closes it
    /// again, so every method shares that connection for the life of the object.
    /// </summary>
    public class DB_LITE
    {
        /// <summary>
        /// The only state in the class. Every query, insert, update and delete goes through it, so
        /// all methods see the same file and the same tables.
        /// </summary>
        readonly SQLiteAsyncConnection _database;
        /// <summary>
        /// Builds the schema synchronously. Each CreateTableAsync is waited on before the next one
        /// starts, so the object is never handed out with tables half created. In sqlite-net,
        /// CreateTable leaves an existing table in place and adds any columns the class has gained.
        /// A failure surfaces here as an AggregateException from Wait and stops the constructor, so
        /// no usable instance is returned.
        /// </summary>
        public DB_LITE(string dbPath)
        {
            _database = new SQLiteAsyncConnection(dbPath);
            // The calls run in a fixed order, one at a time. Adding a new record type means adding
            // a line here, or the Table<T>, Insert and raw SQL calls for that type have no table
            // to work on.
            _database.CreateTableAsync<Cls_RUTAS>().Wait();
            _database.CreateTableAsync<Cls_USUARIOS>().Wait();
            _database.CreateTableAsync<Cls_USUARIO_SQLITE>().Wait();
            _database.CreateTableAsync<Cls_Version>().Wait();
            _database.CreateTableAsync<Cls_Conexion>().Wait();
            _database.CreateTableAsync<Cls_Tipo_Trabajo>().Wait();
            _database.CreateTableAsync<Cls_CEDIS>().Wait();
            _database.CreateTableAsync<Cls_FLOTA>().Wait();
            _database.CreateTableAsync<Cls_Info_Inicial>().Wait();
            _database.CreateTableAsync<Cls_ReporteServicioTecnico>().Wait();
            _database.CreateTableAsync<Cls_CLIENTES>().Wait();
            _database.CreateTableAsync<Cls_Registra_Tanque>().Wait();
            _database.CreateTableAsync<Cls_Archivos_Adjuntos>().Wait();
            _database.CreateTableAsync<Cls_Solicitud_Mantenimiento_Correctivo>().Wait();
            _database.CreateTableAsync<Cls_Visitas>().Wait();
            _database.CreateTableAsync<Cls_Verificacion_Instalacion_Vehicular>().Wait();
            _database.CreateTableAsync<Cls_Visitas_ERP>().Wait();
            _database.CreateTableAsync<Cls_Visita_Asesoras>().Wait();
            _database.CreateTableAsync<Cls_Materiales>().Wait();
            _database.CreateTableAsync<Cls_Descargas_Graneleras_VRS_Facturacion>().Wait();
            _database.CreateTableAsync<Cls_Descargas_Graneleras_VRS_Facturacion_Detalles>().Wait();
            _database.CreateTableAsync<Cls_Cargas_Graneleras_VRS_Facturacion>().Wait();
            _database.CreateTableAsync<Cls_Remesas_Cilindros>().Wait();
            _database.CreateTableAsync<Cls_Remesas_Cilindros_Detalle>().Wait();
            _database.CreateTableAsync<Cls_CAPACIDAD_CILINDROS>().Wait();
            _database.CreateTableAsync<CLS_Tipo_CargaGranelera>().Wait();
            _database.CreateTableAsync<Cls_Suministro_Combustible_Unidades>().Wait();
            _database.CreateTableAsync<Cls_Tipo_Combustible>().Wait();
            _database.CreateTableAsync<Cls_Proveedores>().Wait();
            _database.CreateTableAsync<Cls_FLOTA_TODAS>().Wait();
            _database.CreateTableAsync<Cls_Compras_RECOPE>().Wait();
            _database.CreateTableAsync<Cls_lista_Bodegas>().Wait();
            _database.CreateTableAsync<Cls_TRASLADOS_A_TANQUES>().Wait();
            _database.CreateTableAsync<Cls_Corte_De_Tanques>().Wait();
            _database.CreateTableAsync<Cls_ORDEN_PRODUCCION>().Wait();
            _database.CreateTableAsync<Cls_Orden_Produccion_Detalles>().Wait();
            _database.CreateTableAsync<Cls__INFO_INICIAL_REMESAS>().Wait();
            _database.CreateTableAsync<Cls_Choferes>().Wait();
            _database.CreateTableAsync<Cls_TIPO_CILINDRO_REMESA>().Wait();
            _database.CreateTableAsync<Cls_BODEGA_DESTINO_REMESA>().Wait();
            _database.CreateTableAsync<Cls_Ajuste_Inventario>().Wait();
            _database.CreateTableAsync<Cls__VALIDAR_CAMBIOS>().Wait();
            _database.CreateTableAsync<Cls_VALIDAR_CAMBIOS_DETALLES>().Wait();
            _database.CreateTableAsync<Cls_TRASLADO_DE_CILINDROS>().Wait();
            _database.CreateTableAsync<Cls_TRASLADO_DE_CILINDROS_DETALLES>().Wait();
            _database.CreateTableAsync<Cls_ZenletixApp_CORTES_CILINDROS>().Wait();
            _database.CreateTableAsync<Cls_ZenletixApp_CORTES_CILINDROS_DETALLES>().Wait();
            _database.CreateTableAsync<Cls_Tipo_Reporte>().Wait();
            _database.CreateTableAsync<Cls_Actualiza_Hora>().Wait();
            _database.CreateTableAsync<Cls_lista_Bodegas_Flotas>().Wait();
        }
        /// <summary>
        /// Drops each table listed below, in order, awaiting every drop before the next. If one
        /// drop throws, the rest are skipped and the returned task faults instead of yielding the
        /// text. Only the constructor creates tables, so after this call the same instance has no
        /// schema for the dropped types until a new DB_LITE is built on the path.
        /// </summary>
        public async Task<string> BorrarEstructura()
        {
            await _database.DropTableAsync<Cls_RUTAS>();
            await _database.DropTableAsync<Cls_USUARIOS>();
            await _database.DropTableAsync<Cls_USUARIO_SQLITE>();
            await _database.DropTableAsync<Cls_Version>();
            await _database.DropTableAsync<Cls_Tipo_Trabajo>();
            await _database.DropTableAsync<Cls_CEDIS>();
            await _database.DropTableAsync<Cls_FLOTA>();
            await _database.DropTableAsync<Cls_Info_Inicial>();
            await _database.DropTableAsync<Cls_ReporteServicioTecnico>();
            await _database.DropTableAsync<Cls_CLIENTES>();
            await _database.DropTableAsync<Cls_Registra_Tanque>();
            await _database.DropTableAsync<Cls_Archivos_Adjuntos>();
            await _database.DropTableAsync<Cls_Solicitud_Mantenimiento_Correctivo>();
            await _database.DropTableAsync<Cls_Visitas>();
            await _database.DropTableAsync<Cls_Materiales>();
            await _database.DropTableAsync<Cls_Verificacion_Instalacion_Vehicular>();
            await _database.DropTableAsync<Cls_Visitas_ERP>();
            await _database.DropTableAsync<Cls_Visita_Asesoras>();
            await _database.DropTableAsync<Cls_Remesas_Cilindros>();
            await _database.DropTableAsync<Cls_Remesas_Cilindros_Detalle>();
            await _database.DropTableAsync<Cls_CAPACIDAD_CILINDROS>();
            await _database.DropTableAsync<CLS_Tipo_CargaGranelera>();
            await _database.DropTableAsync<Cls_Suministro_Combustible_Unidades>();
            await _database.DropTableAsync<Cls_Tipo_Combustible>();
            await _database.DropTableAsync<Cls_Proveedores>();
            await _database.DropTableAsync<Cls_FLOTA_TODAS>();
            await _database.DropTableAsync<Cls_Compras_RECOPE>();
            await _database.DropTableAsync<Cls_lista_Bodegas>();
            await _database.DropTableAsync<Cls_TRASLADOS_A_TANQUES>();
            await _database.DropTableAsync<Cls_Corte_De_Tanques>();
            await _database.DropTableAsync<Cls_ORDEN_PRODUCCION>();
            await _database.DropTableAsync<Cls_Orden_Produccion_Detalles>();
            await _database.DropTableAsync<Cls__INFO_INICIAL_REMESAS>();
            await _database.DropTableAsync<Cls_Choferes>();
            await _database.DropTableAsync<Cls_TIPO_CILINDRO_REMESA>();
            await _database.DropTableAsync<Cls_BODEGA_DESTINO_REMESA>();
            await _database.DropTableAsync<Cls_Ajuste_Inventario>();
            await _database.DropTableAsync<Cls__VALIDAR_CAMBIOS>();
            await _database.DropTableAsync<Cls_VALIDAR_CAMBIOS_DETALLES>();
            await _database.DropTableAsync<Cls_TRASLADO_DE_CILINDROS>();
            await _database.DropTableAsync<Cls_TRASLADO_DE_CILINDROS_DETALLES>();
            await _database.DropTableAsync<Cls_ZenletixApp_CORTES_CILINDROS>();
            await _database.DropTableAsync<Cls_ZenletixApp_CORTES_CILINDROS_DETALLES>();
            await _database.DropTableAsync<Cls_Tipo_Reporte>();
            await _database.DropTableAsync<Cls_Actualiza_Hora>();
            await _database.DropTableAsync<Cls_lista_Bodegas_Flotas>();
            // This fixed text is the only result the method returns. Callers receive it only after
            // every drop above has finished without an exception.
            return "EXito";
        }

        /// <summary>
        /// Shifts the device clock by App.CantidadHoras hours and does not touch the database. For
        /// example, with CantidadHoras at -6 and the clock at 10:00, the result is 04:00 on the
        /// same day. A positive value that crosses midnight moves the date forward.
        /// </summary>
        public DateTime GetAdjustedDateTime()
        {
            return DateTime.Now.AddHours(App.CantidadHoras);

        }

        /// <summary>
        /// Returns every stored hour-offset row, with no filter or ordering. The list is empty when
        /// nothing has been saved.
        /// </summary>
        public Task<List<Cls_Actualiza_Hora>> GetListaHorasAsync()
        {
            return _database.Table<Cls_Actualiza_Hora>().ToListAsync();
        }

        /// <summary>
        /// Empties the hour-offset table in one statement. The task yields the number of rows
        /// removed, which is 0 when the table was already empty.
        /// </summary>
        public Task<int> DeleteTodasHorasAsync()
        {
            return _database.ExecuteAsync("DELETE FROM Cls_Actualiza_Hora");
        }

        /// <summary>
        /// ID 0 marks a row that has not been stored yet, so it is inserted. Any other ID is
        /// treated as an existing row and updated by primary key. UpdateAsync yields 0 when no row
        /// has that key, and in that case nothing is inserted.
        /// </summary>
        public Task<int> SaveCantidadHorasAsync(Cls_Actualiza_Hora horas)
        {
            if (horas.ID != 0)
            {
                return _database.UpdateAsync(horas);
            }
            else
            {
                return _database.InsertAsync(horas);
            }
        }

        /// <summary>
        /// Writes IDNube into CodigoNube on every attachment whose CodigoRegistro matches. Both
        /// numbers are ints joined into the SQL text. For example, CodigoRegistro 12 and IDNube 340
        /// produce "update ... set CodigoNube =340 where CodigoRegistro =12". The result is the
        /// count of attachments changed. GetAdjuntoSinProcesarAsync only picks up attachments once
        /// CodigoNube has been filled in this way.
        /// </summary>
        public Task<int> ActualizaIdnubeAdjuntoAsync(int CodigoRegistro, int IDNube)
        {
            return _database.ExecuteAsync("update Cls_Archivos_Adjuntos set CodigoNube =" + IDNube.ToString() + " where CodigoRegistro =" + CodigoRegistro.ToString());
        }

        /// <summary>
        /// Gives all detail lines of one unload header the header's IdNube. Lines are matched by
        /// their local ID_Encabezado, so every line saved under header 7 receives the same
        /// IdNubeEncabezado. Lines under other headers are left alone. Yields the number of lines
        /// changed.
        /// </summary>
        public Task<int> ActualizaIdnubeDescargasDetalleAsync(int CodigoRegistro, int IDNube)
        {
            return _database.ExecuteAsync("update Cls_Descargas_Graneleras_VRS_Facturacion_Detalles set IdNubeEncabezado =" + IDNube.ToString() + " where ID_Encabezado =" + CodigoRegistro.ToString());
        }

        /// <summary>
        /// Same propagation for cylinder remittance details, keyed by CodigoRemesa. Each detail row
        /// whose CodigoRemesa equals CodigoRegistro gets IdNubeEncabezado set to IDNube. The result
        /// is 0 when the header has no detail rows.
        /// </summary>
        public Task<int> ActualizaIdnubeRemesaDetalleAsync(int CodigoRegistro, int IDNube)
        {
            return _database.ExecuteAsync("update Cls_Remesas_Cilindros_Detalle set IdNubeEncabezado =" + IDNube.ToString() + " where CodigoRemesa =" + CodigoRegistro.ToString());
        }

        /// <summary>
        /// Same propagation for cylinder transfer details, keyed by CodigoTraslado. Rows that
        /// belong to other transfers are not touched.
        /// </summary>
        public Task<int> ActualizaIdTrasladoDetalleCilindrosAsync(int CodigoRegistro, int IDNube)
        {
            return _database.ExecuteAsync("update Cls_TRASLADO_DE_CILINDROS_DETALLES set IdNubeEncabezado =" + IDNube.ToString() + " where CodigoTraslado =" + CodigoRegistro.ToString());
        }

        /// <summary>
        /// Same propagation for cylinder cut details, keyed by CodigoCorte. It yields how many
        /// detail rows now carry the given IdNube.
        /// </summary>
        public Task<int> ActualizaIdCorteDetalleCilindrosAsync(int CodigoRegistro, int IDNube)
        {
            return _database.ExecuteAsync("update Cls_ZenletixApp_CORTES_CILINDROS_DETALLES set IdNubeEncabezado =" + IDNube.ToString() + " where CodigoCorte =" + CodigoRegistro.ToString());
        }


        /// <summary>
        /// Same propagation for production order details, keyed by CodigoOrden. Every line of that
        /// order receives the header's IdNube in IdNubeEncabezado.
        /// </summary>
        public Task<int> ActualizaIdnubeOrdenProduccionDetalleAsync(int CodigoRegistro, int IDNube)
        {
            return _database.ExecuteAsync("update Cls_Orden_Produccion_Detalles set IdNubeEncabezado =" + IDNube.ToString() + " where CodigoOrden =" + CodigoRegistro.ToString());
        }


        /// <summary>
        /// Variant of ActualizaIdnubeAdjuntoAsync for attachments linked through
        /// CodigoRegistroServicioTecnico instead of CodigoRegistro. It fills CodigoNube on each
        /// matching attachment.
        /// </summary>
        public Task<int> ActualizaIdnubeAdjuntoServicioTecnicoAsync(int CodigoRegistro, int IDNube)
        {
            return _database.ExecuteAsync("update Cls_Archivos_Adjuntos set CodigoNube =" + IDNube.ToString() + " where CodigoRegistroServicioTecnico =" + CodigoRegistro.ToString());
        }

        /// <summary>
        /// Attachments are only ever inserted here, whatever their ID. A row whose primary key
        /// already exists makes the insert fail rather than update.
        /// </summary>
        public Task<int> SaveAdjuntoAsync(Cls_Archivos_Adjuntos detalle)
        {
            return _database.InsertAsync(detalle);
        }

        /// <summary>
        /// Upsert by ID: 0 inserts, anything else updates the row with that key. The same rule is
        /// used by every Save method that checks ID below.
        /// </summary>
        public Task<int> SavReporteServicioTecnicoAsync(Cls_ReporteServicioTecnico Servicio)
        {
            if (Servicio.ID != 0)
            {
                return _database.UpdateAsync(Servicio);
            }
            else
            {
                return _database.InsertAsync(Servicio);
            }
        }

        /// <summary>
        /// Upsert by ID, the same as the technical service report save. New requests arrive with ID
        /// 0 and are inserted, and edits carry their stored ID and are updated.
        /// </summary>
        public Task<int> SaveSolicitudMantenimientoCorrectivoAsync(Cls_Solicitud_Mantenimiento_Correctivo Servicio)
        {
            if (Servicio.ID != 0)
            {
                return _database.UpdateAsync(Servicio);
            }
            else
            {
                return _database.InsertAsync(Servicio);
            }
        }

        /// <summary>
        /// Insert only, with no ID check. Saving an object that already has a stored key fails
        /// instead of updating it.
        /// </summary>
        public Task<int> SaveVerificacionInstalacionVehicularAsync(Cls_Verificacion_Instalacion_Vehicular detalle)
        {
            return _database.InsertAsync(detalle);
        }

        /// <summary>
        /// Returns only reports whose PROCESADO flag is still false, that is, the ones
        /// PoneProcesadoReporteServicioTecnicoAsync has not yet marked. The list is empty once all
        /// of them have been marked.
        /// </summary>
        public Task<List<Cls_ReporteServicioTecnico>> GetReporteServicioTecnicoAsync()
        {
            return _database.Table<Cls_ReporteServicioTecnico>().Where(i => i.PROCESADO == false).ToListAsync();
        }

        /// <summary>
        /// Pending vehicle installation checks, meaning rows not yet flagged by
        /// PoneProcesado_Verificacion_Instalacion_VehicularAsync.
        /// </summary>
        public Task<List<Cls_Verificacion_Instalacion_Vehicular>> GetVerificacion_Instalacion_VehicularAsync()
        {
            return _database.Table<Cls_Verificacion_Instalacion_Vehicular>().Where(i => i.PROCESADO == false).ToListAsync();
        }

        /// <summary>
        /// Pending corrective maintenance requests, filtered on the same PROCESADO flag that
        /// PoneProcesadoSolicitudMantenimientoCorrectivoAsync sets.
        /// </summary>
        public Task<List<Cls_Solicitud_Mantenimiento_Correctivo>> GetSolicitudMatenimientoCorrectivoAsync()
        {
            return _database.Table<Cls_Solicitud_Mantenimiento_Correctivo>().Where(i => i.PROCESADO == false).ToListAsync();
        }

        /// <summary>
        /// Removes all technical service reports, processed or not, in one statement, and yields
        /// how many were deleted.
        /// </summary>
        public Task<int> DeleteTodasServiciosTecnicos()
        {
            return _database.ExecuteAsync("DELETE FROM Cls_ReporteServicioTecnico");
        }

        /// <summary>
        /// Empties the work-type catalog so SincronizaTrabajosAsync can refill it row by row.
        /// </summary>
        public Task<int> DeleteTodasTrabajosAsync()
        {
            return _database.ExecuteAsync("DELETE FROM Cls_Tipo_Trabajo");
        }

        /// <summary>
        /// Deletes every material row, including the rows tied to a visit through ID_Visita, not
        /// just catalog entries.
        /// </summary>
        public Task<int> DeleteTodasMaterialesAsync()
        {
            return _database.ExecuteAsync("DELETE FROM Cls_Materiales");
        }


        /// <summary>
        /// Refreshes one catalog row by primary key. The delete is finished first, so the insert does
        /// not clash with an existing row that has the same key.
        /// </summary>
        public Task<int> SincronizaTrabajosAsync(Cls_Tipo_Trabajo trabajo)
        {
            _database.DeleteAsync(trabajo).Wait();
            return _database.InsertAsync(trabajo);
        }

        /// <summary>
        /// Same delete-then-insert refresh by primary key as SincronizaTrabajosAsync. The Wait
        /// keeps the delete ahead of the insert, so a fuel type that is already stored is replaced,
        /// not duplicated, and no key clash arises.
        /// </summary>
        public Task<int> SincronizaCombustiblesAsync(Cls_Tipo_Combustible combustible)
        {
            _database.DeleteAsync(combustible).Wait();
            return _database.InsertAsync(combustible);
        }

        /// <summary>
        /// Replaces one material row by its key. The blocking Wait on the delete ensures the
        /// following insert never meets the old row.
        /// </summary>
        public Task<int> SincronizaMateriales(Cls_Materiales materiales)
        {
            _database.DeleteAsync(materiales).Wait();
            return _database.InsertAsync(materiales);
        }

        /// <summary>
        /// Whole work-type catalog, in table order, with no filter.
        /// </summary>
        public Task<List<Cls_Tipo_Trabajo>> GetTrabajosAsync()
        {
            return _database.Table<Cls_Tipo_Trabajo>().ToListAsync();
        }

        /// <summary>
        /// Whole warehouse-fleet list as last synchronized, with no filter.
        /// </summary>
        public Task<List<Cls_lista_Bodegas_Flotas>> GetBodegaFlotasAsync()
        {
            return _database.Table<Cls_lista_Bodegas_Flotas>().ToListAsync();
        }

        /// <summary>
        /// Upsert by ID for the initial-info record. The stored row keeps its Procesado flag as set
        /// on the object being saved.
        /// </summary>
        public Task<int> Save_INFO_INICIAL_Async(Cls_Info_Inicial INFO_INICIAL)
        {
            if (INFO_INICIAL.ID != 0)
            {
                return _database.UpdateAsync(INFO_INICIAL);
            }
            else
            {
                return _database.InsertAsync(INFO_INICIAL);
            }
        }

        /// <summary>
        /// Upsert by ID for ERP visits. An object read back from GetVisitasERPAsync keeps its ID,
        /// so saving it again updates instead of duplicating.
        /// </summary>
        public Task<int> Save_VISITAS_ERP_Async(Cls_Visitas_ERP VISITA)
        {
            if (VISITA.ID != 0)
            {
                return _database.UpdateAsync(VISITA);
            }
            else
            {
                return _database.InsertAsync(VISITA);
            }
        }



        /// <summary>
        /// Upsert by ID for unload detail lines. The ID_Encabezado set on the line decides which
        /// header GetDetallesListaDescargasAsync and ActualizaIdnubeDescargasDetalleAsync will
        /// attach it to.
        /// </summary>
        public Task<int> SaveDetallesDescargasAsync(Cls_Descargas_Graneleras_VRS_Facturacion_Detalles detalle)
        {
            if (detalle.ID != 0)
            {
                return _database.UpdateAsync(detalle);
            }
            else
            {
                return _database.InsertAsync(detalle);
            }
        }

        /// <summary>
        /// Upsert by ID for remittance detail lines. CodigoRemesa on the line links it to its
        /// header for the detail queries, the comparisons and ActualizaIdnubeRemesaDetalleAsync.
        /// </summary>
        public Task<int> SaveDetallesRemesasAsync(Cls_Remesas_Cilindros_Detalle detalle)
        {
            if (detalle.ID != 0)
            {
                return _database.UpdateAsync(detalle);
            }
            else
            {
                return _database.InsertAsync(detalle);
            }
        }

        /// <summary>
        /// Upsert by ID for change-validation detail lines. These are read back by
        /// IdNubeEncabezadoRemesa, not by a local header code, so that field must be set before
        /// saving.
        /// </summary>
        public Task<int> SaveDetallesValidarCambiosAsync(Cls_VALIDAR_CAMBIOS_DETALLES detalle)
        {
            if (detalle.ID != 0)
            {
                return _database.UpdateAsync(detalle);
            }
            else
            {
                return _database.InsertAsync(detalle);
            }
        }

        /// <summary>
        /// Upsert by ID for production order lines, which are linked to their order through
        /// CodigoOrden.
        /// </summary>
        public Task<int> SaveDetallesOrdenProduccionAsync(Cls_Orden_Produccion_Detalles detalle)
        {
            if (detalle.ID != 0)
            {
                return _database.UpdateAsync(detalle);
            }
            else
            {
                return _database.InsertAsync(detalle);
            }
        }

        /// <summary>
        /// Upsert by ID for cylinder transfer lines, which are linked through CodigoTraslado.
        /// </summary>
        public Task<int> SaveDetallesTrasladoCilindrosAsync(Cls_TRASLADO_DE_CILINDROS_DETALLES detalle)
        {
            if (detalle.ID != 0)
            {
                return _database.UpdateAsync(detalle);
            }
            else
            {
                return _database.InsertAsync(detalle);
            }
        }

        /// <summary>
        /// Upsert by ID for cylinder cut lines, which are linked through CodigoCorte.
        /// </summary>
        public Task<int> SaveDetallesCorteCilindrosAsync(Cls_ZenletixApp_CORTES_CILINDROS_DETALLES detalle)
        {
            if (detalle.ID != 0)
            {
                return _database.UpdateAsync(detalle);
            }
            else
            {
                return _database.InsertAsync(detalle);
            }
        }

        /// <summary>
        /// Upsert by ID for unload headers. After an insert, the header's ID is the value its
        /// detail lines use as ID_Encabezado.
        /// </summary>
        public Task<int> Save_Descargas_Async(Cls_Descargas_Graneleras_VRS_Facturacion descarga)
        {
            if (descarga.ID != 0)
            {
                return _database.UpdateAsync(descarga);
            }
            else
            {
                return _database.InsertAsync(descarga);
            }
        }

        /// <summary>
        /// Upsert by ID for remittance headers. The detail rows, the latest-remittance queries and
        /// the comparisons all key off this row's ID.
        /// </summary>
        public Task<int> Save_Remesas_Async(Cls_Remesas_Cilindros Remesa)
        {
            if (Remesa.ID != 0)
            {
                return _database.UpdateAsync(Remesa);
            }
            else
            {
                return _database.InsertAsync(Remesa);
            }
        }

        /// <summary>
        /// Upsert by ID for change-validation headers, which GetCambiosPendientesAsync lists until
        /// they are flagged.
        /// </summary>
        public Task<int> Save_Validar_Cambios_Async(Cls__VALIDAR_CAMBIOS Cambios)
        {
            if (Cambios.ID != 0)
            {
                return _database.UpdateAsync(Cambios);
            }
            else
            {
                return _database.InsertAsync(Cambios);
            }
        }

        /// <summary>
        /// Upsert by ID for fuel purchase records. DevuelveComprasRecopeRepetida can be used
        /// beforehand to see whether an invoice number is already stored.
        /// </summary>
        public Task<int> Save_Compra_RECOPE_Async(Cls_Compras_RECOPE Detalles)
        {
            if (Detalles.ID != 0)
            {
                return _database.UpdateAsync(Detalles);
            }
            else
            {
                return _database.InsertAsync(Detalles);
            }
        }

        /// <summary>
        /// Upsert by ID for transfers to tanks, which are read back pending and flagged through
        /// PoneProcesado_Traslado_A_Tanques_Async.
        /// </summary>
        public Task<int> Save_Traslado_A_Bodegas_Async(Cls_TRASLADOS_A_TANQUES Detalles)
        {
            if (Detalles.ID != 0)
            {
                return _database.UpdateAsync(Detalles);
            }
            else
            {
                return _database.InsertAsync(Detalles);
            }
        }

        /// <summary>
        /// Upsert by ID for inventory adjustments.
        /// </summary>
        public Task<int> Save_Ajuste_Inventario_Async(Cls_Ajuste_Inventario Detalles)
        {
            if (Detalles.ID != 0)
            {
                return _database.UpdateAsync(Detalles);
            }
            else
            {
                return _database.InsertAsync(Detalles);
            }
        }

        /// <summary>
        /// Upsert by ID for production order headers. The header ID is what the order lines carry
        /// as CodigoOrden.
        /// </summary>
        public Task<int> Save_Orden_Produccion_Async(Cls_ORDEN_PRODUCCION Detalles)
        {
            if (Detalles.ID != 0)
            {
                return _database.UpdateAsync(Detalles);
            }
            else
            {
                return _database.InsertAsync(Detalles);
            }
        }

        /// <summary>
        /// Upsert by ID for cylinder transfer headers.
        /// </summary>
        public Task<int> Save_Traslado_Cilindros_Async(Cls_TRASLADO_DE_CILINDROS Detalles)
        {
            if (Detalles.ID != 0)
            {
                return _database.UpdateAsync(Detalles);
            }
            else
            {
                return _database.InsertAsync(Detalles);
            }
        }

        /// <summary>
        /// Upsert by ID for cylinder cut headers.
        /// </summary>
        public Task<int> Save_Corte_Cilindros_Async(Cls_ZenletixApp_CORTES_CILINDROS Detalles)
        {
            if (Detalles.ID != 0)
            {
                return _database.UpdateAsync(Detalles);
            }
            else
            {
                return _database.InsertAsync(Detalles);
            }
        }

        /// <summary>
        /// Upsert by ID for tank cut records.
        /// </summary>
        public Task<int> Save_Corte_De_Tanques_Async(Cls_Corte_De_Tanques Detalles)
        {
            if (Detalles.ID != 0)
            {
                return _database.UpdateAsync(Detalles);
            }
            else
            {
                return _database.InsertAsync(Detalles);
            }
        }

        /// <summary>
        /// Upsert by ID for unit fuel supply records.
        /// </summary>
        public Task<int> Save_Suministro_Combustible(Cls_Suministro_Combustible_Unidades detalle)
        {
            if (detalle.ID != 0)
            {
                return _database.UpdateAsync(detalle);
            }
            else
            {
                return _database.InsertAsync(detalle);
            }
        }

        /// <summary>
        /// Upsert by ID for bulk load records.
        /// </summary>
        public Task<int> Save_Cargas_Async(Cls_Cargas_Graneleras_VRS_Facturacion cargas)
        {
            if (cargas.ID != 0)
            {
                return _database.UpdateAsync(cargas);
            }
            else
            {
                return _database.InsertAsync(cargas);
            }
        }

        /// <summary>
        /// Upsert by ID for advisor visits.
        /// </summary>
        public Task<int> Save_VISITAS_ASESORAS_Async(Cls_Visita_Asesoras VISITA)
        {
            if (VISITA.ID != 0)
            {
                return _database.UpdateAsync(VISITA);
            }
            else
            {
                return _database.InsertAsync(VISITA);
            }
        }


        /// <summary>
        /// Initial-info rows whose Procesado flag is still false. PoneProcesadoInfoInicialAsync
        /// removes a row from this list by setting the flag to 1.
        /// </summary>
        public Task<List<Cls_Info_Inicial>> GetInfoInicialSinProcesarAsync()
        {
            return _database.Table<Cls_Info_Inicial>().Where(i => i.Procesado == false).ToListAsync();
        }

        /// <summary>
        /// Pending ERP visits, the counterpart of PoneProcesadoVisitaErpAsync.
        /// </summary>
        public Task<List<Cls_Visitas_ERP>> GetVisitasERPAsync()
        {
            return _database.Table<Cls_Visitas_ERP>().Where(i => i.Procesado == false).ToListAsync();
        }

        /// <summary>
        /// Pending fuel supply records, the counterpart of PoneProcesadoSuministroCombustibleAsync.
        /// </summary>
        public Task<List<Cls_Suministro_Combustible_Unidades>> GetSuministroCombustibleAsync()
        {
            return _database.Table<Cls_Suministro_Combustible_Unidades>().Where(i => i.Procesado == false).ToListAsync();
        }

        /// <summary>
        /// Pending unload headers. Their lines come from GetDetallesListaDescargasAsync with each
        /// header's ID.
        /// </summary>
        public Task<List<Cls_Descargas_Graneleras_VRS_Facturacion>> GetDescargasAsync()
        {
            return _database.Table<Cls_Descargas_Graneleras_VRS_Facturacion>().Where(i => i.Procesado == false).ToListAsync();
        }


        /// <summary>
        /// Pending remittance headers, filtered on Procesado alone. GetRemesasEjemploAsync also
        /// brings back rows that are processed but not yet closed.
        /// </summary>
        public Task<List<Cls_Remesas_Cilindros>> GetRemesasAsync()
        {
            return _database.Table<Cls_Remesas_Cilindros>().Where(i => i.Procesado == false).ToListAsync();
        }

        /// <summary>
        /// Pending cylinder transfer headers. An overload with an int argument returns the detail
        /// lines of one transfer instead.
        /// </summary>
        public Task<List<Cls_TRASLADO_DE_CILINDROS>> GetTrasladosCilindrosAsync()
        {
            return _database.Table<Cls_TRASLADO_DE_CILINDROS>().Where(i => i.Procesado == false).ToListAsync();
        }

        /// <summary>
        /// Pending cylinder cut headers. The int overload returns one cut's detail lines.
        /// </summary>
        public Task<List<Cls_ZenletixApp_CORTES_CILINDROS>> GetCortesCilindrosAsync()
        {
            return _database.Table<Cls_ZenletixApp_CORTES_CILINDROS>().Where(i => i.Procesado == false).ToListAsync();
        }

        /// <summary>
        /// Pending change-validation headers.
        /// </summary>
        public Task<List<Cls__VALIDAR_CAMBIOS>> GetCambiosPendientesAsync()
        {
            return _database.Table<Cls__VALIDAR_CAMBIOS>().Where(i => i.Procesado == false).ToListAsync();
        }
        /// <summary>
        /// Pending production order headers.
        /// </summary>
        public Task<List<Cls_ORDEN_PRODUCCION>> GetOrdenProduccionAsync()
        {
            return _database.Table<Cls_ORDEN_PRODUCCION>().Where(i => i.Procesado == false).ToListAsync();
        }

        /// <summary>
        /// Pending fuel purchases.
        /// </summary>
        public Task<List<Cls_Compras_RECOPE>> GetCompraRecopeAsync()
        {
            return _database.Table<Cls_Compras_RECOPE>().Where(i => i.Procesado == false).ToListAsync();
        }

        /// <summary>
        /// Pending transfers to tanks.
        /// </summary>
        public Task<List<Cls_TRASLADOS_A_TANQUES>> GetTraslado_A_Bodegas_Async()
        {
            return _database.Table<Cls_TRASLADOS_A_TANQUES>().Where(i => i.Procesado == false).ToListAsync();
        }

        /// <summary>
        /// Pending inventory adjustments.
        /// </summary>
        public Task<List<Cls_Ajuste_Inventario>> Get_Ajuste_Inventario_Async()
        {
            return _database.Table<Cls_Ajuste_Inventario>().Where(i => i.Procesado == false).ToListAsync();
        }

        /// <summary>
        /// Pending tank cuts.
        /// </summary>
        public Task<List<Cls_Corte_De_Tanques>> Get_Corte_De_Tanques_Async()
        {
            return _database.Table<Cls_Corte_De_Tanques>().Where(i => i.Procesado == false).ToListAsync();
        }

        /// <summary>
        /// Wider than GetRemesasAsync: a remittance is returned if it is unprocessed or not closed.
        /// For example, a row with Procesado true and Cerrado false is included, and only rows with
        /// both flags true are left out.
        /// </summary>
        public Task<List<Cls_Remesas_Cilindros>> GetRemesasEjemploAsync()
        {
            return _database.Table<Cls_Remesas_Cilindros>().Where(i => i.Procesado == false || i.Cerrado == false).ToListAsync();
        }


        /// <summary>
        /// Pending advisor visits.
        /// </summary>
        public Task<List<Cls_Visita_Asesoras>> GetVisitasAsesoraAsync()
        {
            return _database.Table<Cls_Visita_Asesoras>().Where(i => i.Procesado == false).ToListAsync();
        }

        /// <summary>
        /// Pending bulk loads.
        /// </summary>
        public Task<List<Cls_Cargas_Graneleras_VRS_Facturacion>> GetCargasAsync()
        {
            return _database.Table<Cls_Cargas_Graneleras_VRS_Facturacion>().Where(i => i.Procesado == false).ToListAsync();
        }

        /// <summary>
        /// Material rows linked to one visit through ID_Visita. This returns the same rows as
        /// GetDetallesListaMaterialesAsync for the same number.
        /// </summary>
        public Task<List<Cls_Materiales>> GetMaterialesIDAsync(int ID)
        {
            return _database.Table<Cls_Materiales>().Where(i => i.ID_Visita == ID).ToListAsync();
        }

        /// <summary>
        /// Unload lines of one header, matched on ID_Encabezado. This gives the same result as
        /// GetDetallesListaDescargasAsync.
        /// </summary>
        public Task<List<Cls_Descargas_Graneleras_VRS_Facturacion_Detalles>> GetDescargasDetallesAsync(int ID)
        {
            return _database.Table<Cls_Descargas_Graneleras_VRS_Facturacion_Detalles>().Where(i => i.ID_Encabezado == ID).ToListAsync();
        }

        /// <summary>
        /// Remittance lines of one header, matched on CodigoRemesa. The list is empty when the
        /// header has no lines or does not exist.
        /// </summary>
        public Task<List<Cls_Remesas_Cilindros_Detalle>> GetRemesasDetallesAsync(int ID)
        {
            return _database.Table<Cls_Remesas_Cilindros_Detalle>().Where(i => i.CodigoRemesa == ID).ToListAsync();
        }

        /// <summary>
        /// Change-validation lines matched on IdNubeEncabezadoRemesa. The argument must therefore
        /// be that stored IdNube value, not a local header ID.
        /// </summary>
        public Task<List<Cls_VALIDAR_CAMBIOS_DETALLES>> GetCambiosDetallesAsync(int ID)
        {
            return _database.Table<Cls_VALIDAR_CAMBIOS_DETALLES>().Where(i => i.IdNubeEncabezadoRemesa == ID).ToListAsync();
        }

        /// <summary>
        /// Production order lines whose CodigoOrden equals the argument.
        /// </summary>
        public Task<List<Cls_Orden_Produccion_Detalles>> GetOrdenProduccionDetallesAsync(int ID)
        {
            return _database.Table<Cls_Orden_Produccion_Detalles>().Where(i => i.CodigoOrden == ID).ToListAsync();
        }

        /// <summary>
        /// Overload of GetTrasladosCilindrosAsync: given a number, it returns the detail lines
        /// whose CodigoTraslado matches instead of pending headers.
        /// </summary>
        public Task<List<Cls_TRASLADO_DE_CILINDROS_DETALLES>> GetTrasladosCilindrosAsync(int ID)
        {
            return _database.Table<Cls_TRASLADO_DE_CILINDROS_DETALLES>().Where(i => i.CodigoTraslado == ID).ToListAsync();
        }

        /// <summary>
        /// Overload of GetCortesCilindrosAsync: given a number, it returns cut detail lines by
        /// CodigoCorte.
        /// </summary>
        public Task<List<Cls_ZenletixApp_CORTES_CILINDROS_DETALLES>> GetCortesCilindrosAsync(int ID)
        {
            return _database.Table<Cls_ZenletixApp_CORTES_CILINDROS_DETALLES>().Where(i => i.CodigoCorte == ID).ToListAsync();
        }

        /// <summary>
        /// Only attachments that are unprocessed and already have a CodigoNube are returned. A new
        /// attachment stays out of this list until one of the ActualizaIdnubeAdjunto methods has
        /// filled CodigoNube, even though PROCESADO is 0.
        /// </summary>
        public Task<List<Cls_Archivos_Adjuntos>> GetAdjuntoSinProcesarAsync()
        {
            string sentencia;
            sentencia = "SELECT * FROM Cls_Archivos_Adjuntos where PROCESADO=0 AND CodigoNube IS NOT NULL ";
            return _database.QueryAsync<Cls_Archivos_Adjuntos>(sentencia);
        }

        /// <summary>
        /// Sets Procesado to 1 on the row with this ID. The int is joined into the SQL text. The
        /// result is 1 when the row exists and 0 otherwise, so a caller can tell whether the flag
        /// was set.
        /// </summary>
        public Task<int> PoneProcesadoInfoInicialAsync(int Id)
        {
            return _database.ExecuteAsync("update Cls_Info_Inicial set Procesado=1 where ID=" + Id.ToString());
        }

        /// <summary>
        /// Flags one fuel supply record as processed by ID, so it drops out of
        /// GetSuministroCombustibleAsync.
        /// </summary>
        public Task<int> PoneProcesadoSuministroCombustibleAsync(int Id)
        {
            return _database.ExecuteAsync("update Cls_Suministro_Combustible_Unidades set Procesado=1 where ID=" + Id.ToString());
        }

        /// <summary>
        /// Upsert by ID for material rows. It follows the same rule as
        /// SaveDetalleListaMaterialesAsync.
        /// </summary>
        public Task<int> SaveMaterialesAsync(Cls_Materiales detalle)
        {
            if (detalle.ID != 0)
            {
                return _database.UpdateAsync(detalle);
            }
            else
            {
                return _database.InsertAsync(detalle);
            }
        }


        /// <summary>
        /// Flags one ERP visit as processed, which hides it from GetVisitasERPAsync.
        /// </summary>
        public Task<int> PoneProcesadoVisitaErpAsync(int Id)
        {
            return _database.ExecuteAsync("update Cls_Visitas_ERP set Procesado=1 where ID=" + Id.ToString());
        }

        /// <summary>
        /// Flags one unload header. Its detail lines have no flag of their own and are not changed.
        /// </summary>
        public Task<int> PoneProcesadoDescargasAsync(int Id)
        {
            return _database.ExecuteAsync("update Cls_Descargas_Graneleras_VRS_Facturacion set Procesado=1 where ID=" + Id.ToString());
        }


        /// <summary>
        /// Flags one remittance as processed. It still appears in GetRemesasEjemploAsync while
        /// Cerrado is false.
        /// </summary>
        public Task<int> PoneProcesadoRemesasAsync(int Id)
        {
            return _database.ExecuteAsync("update Cls_Remesas_Cilindros set Procesado=1 where ID=" + Id.ToString());
        }

        /// <summary>
        /// Flags one cylinder transfer header as processed.
        /// </summary>
        public Task<int> PoneProcesadoTrasladosCilindrosAsync(int Id)
        {
            return _database.ExecuteAsync("update Cls_TRASLADO_DE_CILINDROS set Procesado=1 where ID=" + Id.ToString());
        }

        /// <summary>
        /// Flags one cylinder cut header as processed.
        /// </summary>
        public Task<int> PoneProcesadoCortesCilindrosAsync(int Id)
        {
            return _database.ExecuteAsync("update Cls_ZenletixApp_CORTES_CILINDROS set Procesado=1 where ID=" + Id.ToString());
        }

        /// <summary>
        /// Flags one change-validation header as processed.
        /// </summary>
        public Task<int> PoneProcesadoValidarCambioAsync(int Id)
        {
            return _database.ExecuteAsync("update Cls__VALIDAR_CAMBIOS set Procesado=1 where ID=" + Id.ToString());
        }

        /// <summary>
        /// Flags one production order header as processed.
        /// </summary>
        public Task<int> PoneProcesadoOrdenProduccionAsync(int Id)
        {
            return _database.ExecuteAsync("update Cls_ORDEN_PRODUCCION set Procesado=1 where ID=" + Id.ToString());
        }

        /// <summary>
        /// Flags one fuel purchase as processed.
        /// </summary>
        public Task<int> PoneProcesadoComprasRecopeAsync(int Id)
        {
            return _database.ExecuteAsync("update Cls_Compras_RECOPE set Procesado=1 where ID=" + Id.ToString());
        }

        /// <summary>
        /// Flags one transfer to tanks as processed.
        /// </summary>
        public Task<int> PoneProcesado_Traslado_A_Tanques_Async(int Id)
        {
            return _database.ExecuteAsync("update Cls_TRASLADOS_A_TANQUES set Procesado=1 where ID=" + Id.ToString());
        }

        /// <summary>
        /// Flags one inventory adjustment as processed.
        /// </summary>
        public Task<int> PoneProcesado_Ajuste_Inventario_Async(int Id)
        {
            return _database.ExecuteAsync("update Cls_Ajuste_Inventario set Procesado=1 where ID=" + Id.ToString());
        }

        /// <summary>
        /// Flags one tank cut as processed.
        /// </summary>
        public Task<int> PoneProcesado_Corte_De_Tanques_Async(int Id)
        {
            return _database.ExecuteAsync("update Cls_Corte_De_Tanques set Procesado=1 where ID=" + Id.ToString());
        }

        /// <summary>
        /// Flags one advisor visit as processed.
        /// </summary>
        public Task<int> PoneProcesadoVisitaAsesoraAsync(int Id)
        {
            return _database.ExecuteAsync("update Cls_Visita_Asesoras set Procesado=1 where ID=" + Id.ToString());
        }

        /// <summary>
        /// Flags one bulk load as processed.
        /// </summary>
        public Task<int> PoneProcesadoCargasAsync(int Id)
        {
            return _database.ExecuteAsync("update Cls_Cargas_Graneleras_VRS_Facturacion set Procesado=1 where ID=" + Id.ToString());
        }


        /// <summary>
        /// Sets the upper-case PROCESADO column on one attachment, which takes it out of
        /// GetAdjuntoSinProcesarAsync.
        /// </summary>
        public Task<int> PoneProcesadoAdjuntolAsync(int Id)
        {
            return _database.ExecuteAsync("update Cls_Archivos_Adjuntos set PROCESADO=1 where ID=" + Id.ToString());
        }

        /// <summary>
        /// Flags one technical service report, using the upper-case PROCESADO column that
        /// GetReporteServicioTecnicoAsync filters on.
        /// </summary>
        public Task<int> PoneProcesadoReporteServicioTecnicoAsync(int Id)
        {
            return _database.ExecuteAsync("update Cls_ReporteServicioTecnico set PROCESADO=1 where ID=" + Id.ToString());
        }

        /// <summary>
        /// Flags one vehicle installation check as processed.
        /// </summary>
        public Task<int> PoneProcesado_Verificacion_Instalacion_VehicularAsync(int Id)
        {
            return _database.ExecuteAsync("update Cls_Verificacion_Instalacion_Vehicular set PROCESADO=1 where ID=" + Id.ToString());
        }

        /// <summary>
        /// Flags one corrective maintenance request as processed.
        /// </summary>
        public Task<int> PoneProcesadoSolicitudMantenimientoCorrectivoAsync(int Id)
        {
            return _database.ExecuteAsync("update Cls_Solicitud_Mantenimiento_Correctivo set PROCESADO=1 where ID=" + Id.ToString());
        }

        /// <summary>
        /// Lists the reports dated on the calendar day of FechaHoy. Only the date part of the
        /// argument is used: a FechaHoy at 14:30 yields bounds of 00:00:01 and 23:59:59 on that
        /// day. Both comparisons are strict, so a row matches only when its FechaHoy column holds a
        /// tick count strictly between those two values.
        /// </summary>
        public Task<List<Cls_ReporteServicioTecnico>> DevuelveUltimoReporteServicioTecnico(DateTime FechaHoy)
        {
            string sentencia;

            DateTime FechaInicio = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 00, 00, 01);
            DateTime FechaFinal = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 23, 59, 59);

            // The bounds are inserted as tick counts, so the comparison works on the column as a
            // number of ticks. A value stored in any other form would not fall between them.
            sentencia = "SELECT * FROM Cls_ReporteServicioTecnico  WHERE FechaHoy > " + FechaInicio.Ticks.ToString() + " AND FechaHoy < " + FechaFinal.Ticks.ToString();

            return _database.QueryAsync<Cls_ReporteServicioTecnico>(sentencia);
        }

        /// <summary>
        /// Unload headers whose Fecha falls within the same strict one-day tick window built from
        /// FechaHoy.
        /// </summary>
        public Task<List<Cls_Descargas_Graneleras_VRS_Facturacion>> DevuelveUltimoReporteDescargas(DateTime FechaHoy)
        {
            string sentencia;

            DateTime FechaInicio = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 00, 00, 01);
            DateTime FechaFinal = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 23, 59, 59);

            sentencia = "SELECT * FROM Cls_Descargas_Graneleras_VRS_Facturacion  WHERE Fecha > " + FechaInicio.Ticks.ToString() + " AND Fecha < " + FechaFinal.Ticks.ToString();

            return _database.QueryAsync<Cls_Descargas_Graneleras_VRS_Facturacion>(sentencia);
        }

        /// <summary>
        /// The inner query takes the highest ID in the whole table, and the outer query keeps it
        /// only if that row's Tipo is 'Salida'. With ID 5 'Salida' and ID 6 of another type, the
        /// result is empty. GetUltimaRemesa would return ID 5 in that case.
        /// </summary>
        public Task<List<Cls_Remesas_Cilindros>> DevuelveRemesaDia(DateTime FechaHoy)
        {
            string sentencia;

            sentencia = " SELECT * FROM Cls_Remesas_Cilindros WHERE Tipo = 'Salida' and ID = (SELECT MAX(ID) FROM Cls_Remesas_Cilindros)";
            return _database.QueryAsync<Cls_Remesas_Cilindros>(sentencia);
        }

        /// <summary>
        /// Filters on 'Salida' before taking MAX(ID), so the newest departure is found even when
        /// newer rows of other types exist. The list is empty when no departure is stored.
        /// </summary>
        public Task<List<Cls_Remesas_Cilindros>> GetUltimaRemesa()
        {
            string sentencia;

            sentencia = " SELECT* FROM Cls_Remesas_Cilindros WHERE ID = (SELECT MAX(ID) FROM Cls_Remesas_Cilindros WHERE Tipo = 'Salida') ";

            return _database.QueryAsync<Cls_Remesas_Cilindros>(sentencia);
        }

        /// <summary>
        /// All remittances of any Tipo whose Fecha falls within the one-day window of FechaHoy.
        /// </summary>
        public Task<List<Cls_Remesas_Cilindros>> DevuelveUltimoReporteRemesas(DateTime FechaHoy)
        {
            string sentencia;

            DateTime FechaInicio = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 00, 00, 01);
            DateTime FechaFinal = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 23, 59, 59);

            sentencia = "SELECT * FROM Cls_Remesas_Cilindros  WHERE  Fecha > " + FechaInicio.Ticks.ToString() + " AND Fecha < " + FechaFinal.Ticks.ToString();

            return _database.QueryAsync<Cls_Remesas_Cilindros>(sentencia);
        }

        /// <summary>
        /// Same day window, further narrowed to one Tipo. VarTipo is bound as a parameter, and
        /// SQLite's '=' on text is case-sensitive.
        /// </summary>
        public Task<List<Cls_Remesas_Cilindros>> DevuelveReporteRemesas(DateTime FechaHoy, String VarTipo)
        {
            string sentencia;

            DateTime FechaInicio = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 00, 00, 01);
            DateTime FechaFinal = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 23, 59, 59);

            sentencia = "SELECT * FROM Cls_Remesas_Cilindros  WHERE Tipo = ? AND Fecha > " + FechaInicio.Ticks.ToString() + " AND Fecha < " + FechaFinal.Ticks.ToString();

            return _database.QueryAsync<Cls_Remesas_Cilindros>(sentencia, VarTipo);
        }


        /// <summary>
        /// Change-validation headers dated within the day of FechaHoy.
        /// </summary>
        public Task<List<Cls__VALIDAR_CAMBIOS>> DevuelveCambios(DateTime FechaHoy)
        {
            string sentencia;

            DateTime FechaInicio = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 00, 00, 01);
            DateTime FechaFinal = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 23, 59, 59);

            sentencia = "SELECT * FROM Cls__VALIDAR_CAMBIOS  WHERE Fecha > " + FechaInicio.Ticks.ToString() + " AND Fecha < " + FechaFinal.Ticks.ToString();

            return _database.QueryAsync<Cls__VALIDAR_CAMBIOS>(sentencia);
        }

        /// <summary>
        /// Looks for a departure whose HoraFecha text equals VarFecha exactly. No ordering is
        /// applied, so if several match, the first row SQLite returns wins. The result is null when
        /// none match.
        /// </summary>
        public Task<Cls_Remesas_Cilindros> Get_Remesa_Ultima_Salida_Async(string VarFecha)
        {
            return _database.Table<Cls_Remesas_Cilindros>().Where(i => i.HoraFecha == VarFecha && i.Tipo == "Salida").FirstOrDefaultAsync();
        }

        /// <summary>
        /// Finds a remittance by its IdRemesa text, whatever its Tipo, and returns null when none
        /// matches.
        /// </summary>
        public Task<Cls_Remesas_Cilindros> Get_Remesa_Ultima_Recarga_Async(string VarRemesa)
        {
            return _database.Table<Cls_Remesas_Cilindros>().Where(i => i.IdRemesa == VarRemesa ).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Bulk loads within the day window, compared on the FechaHora column instead of Fecha.
        /// </summary>
        public Task<List<Cls_Cargas_Graneleras_VRS_Facturacion>> DevuelveUltimoReporteCargas(DateTime FechaHoy)
        {
            string sentencia;

            DateTime FechaInicio = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 00, 00, 01);
            DateTime FechaFinal = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 23, 59, 59);

            sentencia = "SELECT * FROM Cls_Cargas_Graneleras_VRS_Facturacion  WHERE FechaHora > " + FechaInicio.Ticks.ToString() + " AND FechaHora < " + FechaFinal.Ticks.ToString();

            return _database.QueryAsync<Cls_Cargas_Graneleras_VRS_Facturacion>(sentencia);
        }

        /// <summary>
        /// Advisor visits within the day window of FechaHoy.
        /// </summary>
        public Task<List<Cls_Visita_Asesoras>> DevuelveUltimoVisitaAsesoras(DateTime FechaHoy)
        {
            string sentencia;

            DateTime FechaInicio = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 00, 00, 01);
            DateTime FechaFinal = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 23, 59, 59);

            sentencia = "SELECT * FROM Cls_Visita_Asesoras  WHERE Fecha > " + FechaInicio.Ticks.ToString() + " AND Fecha < " + FechaFinal.Ticks.ToString();

            return _database.QueryAsync<Cls_Visita_Asesoras>(sentencia);
        }

        /// <summary>
        /// Fuel purchases within the day window of FechaHoy.
        /// </summary>
        public Task<List<Cls_Compras_RECOPE>> DevuelveUltimoComprasRecope(DateTime FechaHoy)
        {
            string sentencia;

            DateTime FechaInicio = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 00, 00, 01);
            DateTime FechaFinal = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 23, 59, 59);

            sentencia = "SELECT * FROM Cls_Compras_RECOPE  WHERE Fecha > " + FechaInicio.Ticks.ToString() + " AND Fecha < " + FechaFinal.Ticks.ToString();

            return _database.QueryAsync<Cls_Compras_RECOPE>(sentencia);
        }

        /// <summary>
        /// Any stored purchase with this invoice number, processed or not. A non-empty list means
        /// the number is already present.
        /// </summary>
        public Task<List<Cls_Compras_RECOPE>> DevuelveComprasRecopeRepetida(string NumeroCompra)
        {
            string sentencia;

            sentencia = "SELECT * FROM Cls_Compras_RECOPE  WHERE NumeroFactura = ?";

            return _database.QueryAsync<Cls_Compras_RECOPE>(sentencia, NumeroCompra);
        }

        /// <summary>
        /// Transfers to tanks within the day window of FechaHoy.
        /// </summary>
        public Task<List<Cls_TRASLADOS_A_TANQUES>> DevuelveUltimoTraslado_A_Tanque(DateTime FechaHoy)
        {
            string sentencia;

            DateTime FechaInicio = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 00, 00, 01);
            DateTime FechaFinal = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 23, 59, 59);

            sentencia = "SELECT * FROM Cls_TRASLADOS_A_TANQUES  WHERE Fecha > " + FechaInicio.Ticks.ToString() + " AND Fecha < " + FechaFinal.Ticks.ToString();

            return _database.QueryAsync<Cls_TRASLADOS_A_TANQUES>(sentencia);
        }

        /// <summary>
        /// Cylinder transfer headers within the day window of FechaHoy.
        /// </summary>
        public Task<List<Cls_TRASLADO_DE_CILINDROS>> DevuelveUltimoTraslado_Cilindros(DateTime FechaHoy)
        {
            string sentencia;

            DateTime FechaInicio = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 00, 00, 01);
            DateTime FechaFinal = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 23, 59, 59);

            sentencia = "SELECT * FROM Cls_TRASLADO_DE_CILINDROS  WHERE Fecha > " + FechaInicio.Ticks.ToString() + " AND Fecha < " + FechaFinal.Ticks.ToString();

            return _database.QueryAsync<Cls_TRASLADO_DE_CILINDROS>(sentencia);
        }

        /// <summary>
        /// Cylinder cut headers within the day window of FechaHoy.
        /// </summary>
        public Task<List<Cls_ZenletixApp_CORTES_CILINDROS>> DevuelveUltimo_Corte_Cilindros(DateTime FechaHoy)
        {
            string sentencia;

            DateTime FechaInicio = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 00, 00, 01);
            DateTime FechaFinal = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 23, 59, 59);

            sentencia = "SELECT * FROM Cls_ZenletixApp_CORTES_CILINDROS  WHERE Fecha > " + FechaInicio.Ticks.ToString() + " AND Fecha < " + FechaFinal.Ticks.ToString();

            return _database.QueryAsync<Cls_ZenletixApp_CORTES_CILINDROS>(sentencia);
        }

        /// <summary>
        /// Inventory adjustments within the day window of FechaHoy.
        /// </summary>
        public Task<List<Cls_Ajuste_Inventario>> DevuelveUltimoAjusteInventario(DateTime FechaHoy)
        {
            string sentencia;

            DateTime FechaInicio = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 00, 00, 01);
            DateTime FechaFinal = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 23, 59, 59);

            sentencia = "SELECT * FROM Cls_Ajuste_Inventario  WHERE Fecha > " + FechaInicio.Ticks.ToString() + " AND Fecha < " + FechaFinal.Ticks.ToString();

            return _database.QueryAsync<Cls_Ajuste_Inventario>(sentencia);
        }

        /// <summary>
        /// Production order headers within the day window of FechaHoy.
        /// </summary>
        public Task<List<Cls_ORDEN_PRODUCCION>> DevuelveUltima_Orden_Produccion_Tanque(DateTime FechaHoy)
        {
            string sentencia;

            DateTime FechaInicio = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 00, 00, 01);
            DateTime FechaFinal = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 23, 59, 59);

            sentencia = "SELECT * FROM Cls_ORDEN_PRODUCCION  WHERE Fecha > " + FechaInicio.Ticks.ToString() + " AND Fecha < " + FechaFinal.Ticks.ToString();

            return _database.QueryAsync<Cls_ORDEN_PRODUCCION>(sentencia);
        }

        /// <summary>
        /// Tank cuts within the day window of FechaHoy.
        /// </summary>
        public Task<List<Cls_Corte_De_Tanques>> DevuelveUltimo_Corte_De_Tanques(DateTime FechaHoy)
        {
            string sentencia;

            DateTime FechaInicio = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 00, 00, 01);
            DateTime FechaFinal = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 23, 59, 59);

            sentencia = "SELECT * FROM Cls_Corte_De_Tanques  WHERE Fecha > " + FechaInicio.Ticks.ToString() + " AND Fecha < " + FechaFinal.Ticks.ToString();

            return _database.QueryAsync<Cls_Corte_De_Tanques>(sentencia);
        }

        /// <summary>
        /// Fuel supply records within the day window of FechaHoy.
        /// </summary>
        public Task<List<Cls_Suministro_Combustible_Unidades>> DevuelveUltimoSuministroCombustible(DateTime FechaHoy)
        {
            string sentencia;

            DateTime FechaInicio = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 00, 00, 01);
            DateTime FechaFinal = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 23, 59, 59);

            sentencia = "SELECT * FROM Cls_Suministro_Combustible_Unidades  WHERE Fecha > " + FechaInicio.Ticks.ToString() + " AND Fecha < " + FechaFinal.Ticks.ToString();

            return _database.QueryAsync<Cls_Suministro_Combustible_Unidades>(sentencia);
        }

        /// <summary>
        /// Material rows of one visit, by ID_Visita. This is equivalent to GetMaterialesIDAsync.
        /// </summary>
        public Task<List<Cls_Materiales>> GetDetallesListaMaterialesAsync(int IdEncabezado)
        {
            return _database.Table<Cls_Materiales>().Where(i => i.ID_Visita == IdEncabezado).ToListAsync();
        }


        /// <summary>
        /// Unload lines whose ID_Encabezado equals the header ID.
        /// </summary>
        public Task<List<Cls_Descargas_Graneleras_VRS_Facturacion_Detalles>> GetDetallesListaDescargasAsync(int IdEncabezado)
        {
            return _database.Table<Cls_Descargas_Graneleras_VRS_Facturacion_Detalles>().Where(i => i.ID_Encabezado == IdEncabezado).ToListAsync();
        }

        /// <summary>
        /// Remittance lines whose CodigoRemesa equals the header ID.
        /// </summary>
        public Task<List<Cls_Remesas_Cilindros_Detalle>> GetDetallesListaRemesasAsync(int IdEncabezado)
        {
            return _database.Table<Cls_Remesas_Cilindros_Detalle>().Where(i => i.CodigoRemesa == IdEncabezado).ToListAsync();
        }

        /// <summary>
        /// Cylinder transfer lines whose CodigoTraslado equals the header ID.
        /// </summary>
        public Task<List<Cls_TRASLADO_DE_CILINDROS_DETALLES>> GetDetallesListaTrasladoClindrosAsync(int IdEncabezado)
        {
            return _database.Table<Cls_TRASLADO_DE_CILINDROS_DETALLES>().Where(i => i.CodigoTraslado == IdEncabezado).ToListAsync();
        }

        /// <summary>
        /// Cylinder cut lines whose CodigoCorte equals the header ID.
        /// </summary>
        public Task<List<Cls_ZenletixApp_CORTES_CILINDROS_DETALLES>> GetDetallesListaCortesClindrosAsync(int IdEncabezado)
        {
            return _database.Table<Cls_ZenletixApp_CORTES_CILINDROS_DETALLES>().Where(i => i.CodigoCorte == IdEncabezado).ToListAsync();
        }

        /// <summary>
        /// Change-validation lines matched on IdNubeEncabezadoRemesa, the same filter as
        /// GetCambiosDetallesAsync.
        /// </summary>
        public Task<List<Cls_VALIDAR_CAMBIOS_DETALLES>> GetDetallesCambiosPendientesAsync(int IdEncabezado)
        {
            return _database.Table<Cls_VALIDAR_CAMBIOS_DETALLES>().Where(i => i.IdNubeEncabezadoRemesa == IdEncabezado).ToListAsync();
        }

        /// <summary>
        /// Production order lines whose CodigoOrden equals IdOrden.
        /// </summary>
        public Task<List<Cls_Orden_Produccion_Detalles>> GetDetallesListaOrdenProduccionAsync(int IdOrden)
        {
            return _database.Table<Cls_Orden_Produccion_Detalles>().Where(i => i.CodigoOrden == IdOrden).ToListAsync();
        }

        /// <summary>
        /// Upsert by ID for material lines. A new line with ID 0 is inserted, and its ID_Visita
        /// places it under a visit.
        /// </summary>
        public Task<int> SaveDetalleListaMaterialesAsync(Cls_Materiales detalle)
        {
            if (detalle.ID != 0)
            {
                return _database.UpdateAsync(detalle);
            }
            else
            {
                return _database.InsertAsync(detalle);
            }
        }


        /// <summary>
        /// ERP visits within the day window of FechaHoy.
        /// </summary>
        public Task<List<Cls_Visitas_ERP>> DevuelveUltimoVistasERP(DateTime FechaHoy)
        {
            string sentencia;

            DateTime FechaInicio = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 00, 00, 01);
            DateTime FechaFinal = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 23, 59, 59);

            sentencia = "SELECT * FROM Cls_Visitas_ERP  WHERE Fecha > " + FechaInicio.Ticks.ToString() + " AND Fecha < " + FechaFinal.Ticks.ToString();

            return _database.QueryAsync<Cls_Visitas_ERP>(sentencia);
        }
        /// <summary>
        /// Corrective maintenance requests within the day window, compared on the upper-case FECHA
        /// column. SQLite matches column names without regard to case.
        /// </summary>
        public Task<List<Cls_Solicitud_Mantenimiento_Correctivo>> DevuelveUltimoSolicitudMantenimientoCorrectivo(DateTime FechaHoy)
        {
            string sentencia;

            DateTime FechaInicio = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 00, 00, 01);
            DateTime FechaFinal = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 23, 59, 59);

            sentencia = "SELECT * FROM Cls_Solicitud_Mantenimiento_Correctivo  WHERE FECHA > " + FechaInicio.Ticks.ToString() + " AND FECHA < " + FechaFinal.Ticks.ToString();

            return _database.QueryAsync<Cls_Solicitud_Mantenimiento_Correctivo>(sentencia);
        }

        /// <summary>
        /// Initial-info rows of one TIPO dated within the day of FechaHoy. The type is bound as a
        /// parameter and the tick bounds are joined into the text. The column is named Date, which
        /// SQLite accepts as a column name.
        /// </summary>
        public Task<List<Cls_Info_Inicial>> DevuelveUltimoInfoInicial(DateTime FechaHoy, String varTipo)
        {
            string sentencia;

            DateTime FechaInicio = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 00, 00, 01);
            DateTime FechaFinal = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 23, 59, 59);

            sentencia = "SELECT * FROM Cls_Info_Inicial  WHERE TIPO = ? AND    Date > " + FechaInicio.Ticks.ToString() + " AND Date < " + FechaFinal.Ticks.ToString();

            return _database.QueryAsync<Cls_Info_Inicial>(sentencia, varTipo);
        }
        /// <summary>
        /// Every initial-info row, processed or not.
        /// </summary>
        public Task<List<Cls_Info_Inicial>> Get_INFO_INICIAL_Async()
        {
            return _database.Table<Cls_Info_Inicial>().ToListAsync();
        }



        /// <summary>
        /// Empties the fleet table before SincronizaFLOTASAsync refills it.
        /// </summary>
        public Task<int> DeleteTodasFLOTASAsync()
        {
            return _database.ExecuteAsync("DELETE FROM Cls_FLOTA");
        }


        /// <summary>
        /// Empties the warehouse list. This affects every Tipo at once: Bodega, Piso, Carreta,
        /// Granelera and Cisterna.
        /// </summary>
        public Task<int> DeleteTodasBODEGASAsync()
        {
            return _database.ExecuteAsync("DELETE FROM Cls_lista_Bodegas");
        }

        /// <summary>
        /// Empties the warehouse-fleet list.
        /// </summary>
        public Task<int> DeleteTodasBODEGASFlotasAsync()
        {
            return _database.ExecuteAsync("DELETE FROM Cls_lista_Bodegas_Flotas");
        }

        /// <summary>
        /// Empties the full fleet list that GetFLOTASListaCompletaAsync and
        /// GetFLOTASListaCAbezalesAsync read.
        /// </summary>
        public Task<int> DeleteTodasFLOTAS_Lista_CompletaAsync()
        {
            return _database.ExecuteAsync("DELETE FROM Cls_FLOTA_TODAS");
        }

        /// <summary>
        /// Replaces one fleet row by primary key, with the delete finished before the insert. An
        /// overload with the same name handles Cls_FLOTA_TODAS rows.
        /// </summary>
        public Task<int> SincronizaFLOTASAsync(Cls_FLOTA FLOTA)
        {
            _database.DeleteAsync(FLOTA).Wait();
            return _database.InsertAsync(FLOTA);
        }

        /// <summary>
        /// Replaces one warehouse row by key in the usual delete-then-insert order.
        /// </summary>
        public Task<int> SincronizaBodegasAsync(Cls_lista_Bodegas DETALLES)
        {
            _database.DeleteAsync(DETALLES).Wait();
            return _database.InsertAsync(DETALLES);
        }

        public Task<int> SincronizaBodegasFlotasAsync(Cls_lista_Bodegas_Flotas DETALLES)
        {
            _database.DeleteAsync(DETALLES);
            return _database.InsertAsync(DETALLES);
        }

        /// <summary>
        /// Overload for the full fleet list. The argument type picks Cls_FLOTA_TODAS instead of
        /// Cls_FLOTA.
        /// </summary>
        public Task<int> SincronizaFLOTASAsync(Cls_FLOTA_TODAS FLOTA)
        {
            _database.DeleteAsync(FLOTA).Wait();
            return _database.InsertAsync(FLOTA);
        }

        /// <summary>
        /// All fleet rows.
        /// </summary>
        public Task<List<Cls_FLOTA>> GetFLOTASAsync()
        {
            return _database.Table<Cls_FLOTA>().ToListAsync();
        }

        /// <summary>
        /// All rows of the full fleet list, of every type.
        /// </summary>
        public Task<List<Cls_FLOTA_TODAS>> GetFLOTASListaCompletaAsync()
        {
            return _database.Table<Cls_FLOTA_TODAS>().ToListAsync();
        }

        /// <summary>
        /// Subset of the full fleet list whose ID_TIPO is the fixed code 204.
        /// </summary>
        public Task<List<Cls_FLOTA_TODAS>> GetFLOTASListaCAbezalesAsync()
        {
            return _database.Table<Cls_FLOTA_TODAS>().Where(i => i.ID_TIPO == 204).ToListAsync();
        }

        /// <summary>
        /// Warehouses whose Tipo is exactly "Bodega". The comparison is case-sensitive.
        /// </summary>
        public Task<List<Cls_lista_Bodegas>> Get_Bodegas_Principales_Async()
        {
            return _database.Table<Cls_lista_Bodegas>().Where(i => i.Tipo == "Bodega").ToListAsync();
        }

        /// <summary>
        /// Warehouses whose Tipo is exactly "Piso".
        /// </summary>
        public Task<List<Cls_lista_Bodegas>> Get_Bodegas_Pisos_Async()
        {
            return _database.Table<Cls_lista_Bodegas>().Where(i => i.Tipo == "Piso").ToListAsync();
        }

        /// <summary>
        /// Raw SQL instead of LINQ, so that two types are returned together: rows whose TIPO is
        /// 'Carreta' or 'Piso'. The upper-case column name still matches the Tipo column.
        /// </summary>
        public Task<List<Cls_lista_Bodegas>> Get_Bodegas_Carretas_Async()
        {
            string sentencia;

            sentencia = "SELECT * FROM Cls_lista_Bodegas  WHERE TIPO ='Carreta' or  TIPO ='Piso' ";

            return _database.QueryAsync<Cls_lista_Bodegas>(sentencia);
        }

        /// <summary>
        /// Returns the same "Bodega" rows as Get_Bodegas_Principales_Async.
        /// </summary>
        public Task<List<Cls_lista_Bodegas>> GetBodegasAsync()
        {
            return _database.Table<Cls_lista_Bodegas>().Where(i => i.Tipo == "Bodega").ToListAsync();
        }

        /// <summary>
        /// Warehouses of three kinds at once: Bodega, Granelera and Cisterna. Pisos and Carretas
        /// are left out.
        /// </summary>
        public Task<List<Cls_lista_Bodegas>> GetBodegasCisternasGraneleraAsync()
        {
            return _database.Table<Cls_lista_Bodegas>().Where(i => i.Tipo == "Bodega" || i.Tipo == "Granelera" || i.Tipo == "Cisterna").ToListAsync();
        }

        /// <summary>
        /// Bulk-load types named exactly "Entrada" or "Entrada Trasiego". Other names in the
        /// catalog are excluded.
        /// </summary>
        public Task<List<CLS_Tipo_CargaGranelera>> GetListaTipo_Entrada_CargaGraneleraAsync()
        {
            return _database.Table<CLS_Tipo_CargaGranelera>().Where(i => i.NOMBRE == "Entrada" || i.NOMBRE == "Entrada Trasiego").ToListAsync();
        }

        /// <summary>
        /// Bulk-load types named exactly "Salida" or "Salida Trasiego".
        /// </summary>
        public Task<List<CLS_Tipo_CargaGranelera>> GetListaTipo_Salida_CargaGraneleraAsync()
        {
            return _database.Table<CLS_Tipo_CargaGranelera>().Where(i => i.NOMBRE == "Salida" || i.NOMBRE == "Salida Trasiego").ToListAsync();
        }

        /// <summary>
        /// Warehouses whose Tipo is "Cisterna".
        /// </summary>
        public Task<List<Cls_lista_Bodegas>> GetCisternaAsync()
        {
            return _database.Table<Cls_lista_Bodegas>().Where(i => i.Tipo == "Cisterna").ToListAsync();
        }

        /// <summary>
        /// The whole destination-warehouse catalog for remittances.
        /// </summary>
        public Task<List<Cls_BODEGA_DESTINO_REMESA>> GetBodegasDestinoAsync()
        {

            return _database.Table<Cls_BODEGA_DESTINO_REMESA>().ToListAsync();

        }

        /// <summary>
        /// The whole report-type catalog.
        /// </summary>
        public Task<List<Cls_Tipo_Reporte>> GetTipoReportesAsync()
        {

            return _database.Table<Cls_Tipo_Reporte>().ToListAsync();

        }

        /// <summary>
        /// Empties the bulk-load type catalog ahead of SincronizaListaTipoCargaGraneleraAsync.
        /// </summary>
        public Task<int> DeleteTipoCargaGranelera()
        {
            return _database.ExecuteAsync("DELETE FROM CLS_Tipo_CargaGranelera");
        }

        /// <summary>
        /// Empties the fuel-type catalog.
        /// </summary>
        public Task<int> Delete_Tipo_Combustible()
        {
            return _database.ExecuteAsync("DELETE FROM Cls_Tipo_Combustible");
        }

        /// <summary>
        /// Empties the supplier catalog.
        /// </summary>
        public Task<int> Delete_Proveedores()
        {
            return _database.ExecuteAsync("DELETE FROM Cls_Proveedores");
        }

        /// <summary>
        /// Empties the cylinder capacity catalog.
        /// </summary>
        public Task<int> DeleteTodasCapacidadAsync()
        {
            return _database.ExecuteAsync("DELETE FROM Cls_CAPACIDAD_CILINDROS");
        }

        /// <summary>
        /// Empties the remittance cylinder type catalog.
        /// </summary>
        public Task<int> DeleteTodasTiposRemesasAsync()
        {
            return _database.ExecuteAsync("DELETE FROM Cls_TIPO_CILINDRO_REMESA");
        }

        /// <summary>
        /// Empties the report-type catalog.
        /// </summary>
        public Task<int> DeleteTodasTiposReportesAsync()
        {
            return _database.ExecuteAsync("DELETE FROM Cls_Tipo_Reporte");
        }

        /// <summary>
        /// Empties the destination-warehouse catalog.
        /// </summary>
        public Task<int> DeleteTodasBodegasDestinoRemesaAsync()
        {
            return _database.ExecuteAsync("DELETE FROM Cls_BODEGA_DESTINO_REMESA");
        }

        /// <summary>
        /// Key-based replace of one destination warehouse. Wait holds the insert until the old row
        /// is gone.
        /// </summary>
        public Task<int> SincronizaListaBodegasDestinoRemesasAsync(Cls_BODEGA_DESTINO_REMESA Detalle)
        {
            _database.DeleteAsync(Detalle).Wait();
            return _database.InsertAsync(Detalle);
        }

        /// <summary>
        /// Empties the remittance initial-info catalog.
        /// </summary>
        public Task<int> DeleteTodasInfoInicialRemesaAsync()
        {
            return _database.ExecuteAsync("DELETE FROM Cls__INFO_INICIAL_REMESAS");
        }

        /// <summary>
        /// Key-based replace of one capacity row.
        /// </summary>
        public Task<int> SincronizaListaCapacidadesAsync(Cls_CAPACIDAD_CILINDROS Detalle)
        {
            _database.DeleteAsync(Detalle).Wait();
            return _database.InsertAsync(Detalle);
        }

        /// <summary>
        /// Key-based replace of one remittance cylinder type.
        /// </summary>
        public Task<int> SincronizaListaTiposRemesasAsync(Cls_TIPO_CILINDRO_REMESA Detalle)
        {
            _database.DeleteAsync(Detalle).Wait();
            return _database.InsertAsync(Detalle);
        }

        /// <summary>
        /// Key-based replace of one report type.
        /// </summary>
        public Task<int> SincronizaListaTiposReportesAsync(Cls_Tipo_Reporte Detalle)
        {
            _database.DeleteAsync(Detalle).Wait();
            return _database.InsertAsync(Detalle);
        }

        /// <summary>
        /// Key-based replace of one remittance initial-info row.
        /// </summary>
        public Task<int> SincronizaListaINFO_INICIAL_REMESASAsync(Cls__INFO_INICIAL_REMESAS Detalle)
        {
            _database.DeleteAsync(Detalle).Wait();
            return _database.InsertAsync(Detalle);
        }
        /// <summary>
        /// Key-based replace of one bulk-load type.
        /// </summary>
        public Task<int> SincronizaListaTipoCargaGraneleraAsync(CLS_Tipo_CargaGranelera Detalle)
        {
            _database.DeleteAsync(Detalle).Wait();
            return _database.InsertAsync(Detalle);
        }

        /// <summary>
        /// Key-based replace of one fuel type. It does the same work as SincronizaCombustiblesAsync
        /// under another name.
        /// </summary>
        public Task<int> SincronizaListaCombustibleAsync(Cls_Tipo_Combustible Detalle)
        {
            _database.DeleteAsync(Detalle).Wait();
            return _database.InsertAsync(Detalle);
        }

        /// <summary>
        /// Key-based replace of one supplier.
        /// </summary>
        public Task<int> SincronizaListaProveedoresAsync(Cls_Proveedores Detalle)
        {
            _database.DeleteAsync(Detalle).Wait();
            return _database.InsertAsync(Detalle);
        }


        /// <summary>
        /// All cylinder capacities.
        /// </summary>
        public Task<List<Cls_CAPACIDAD_CILINDROS>> GetListaCapacidadesAsync()
        {
            return _database.Table<Cls_CAPACIDAD_CILINDROS>().ToListAsync();
        }

        /// <summary>
        /// All remittance cylinder types.
        /// </summary>
        public Task<List<Cls_TIPO_CILINDRO_REMESA>> GetListaTiposRemesaAsync()
        {
            return _database.Table<Cls_TIPO_CILINDRO_REMESA>().ToListAsync();
        }

        /// <summary>
        /// All remittance initial-info rows.
        /// </summary>
        public Task<List<Cls__INFO_INICIAL_REMESAS>> GetListaInfo_Inicial_RemesasAsync()
        {
            return _database.Table<Cls__INFO_INICIAL_REMESAS>().ToListAsync();
        }

        /// <summary>
        /// All bulk-load types, without the Entrada/Salida filters used above.
        /// </summary>
        public Task<List<CLS_Tipo_CargaGranelera>> GetListaTipo_CargaGraneleraAsync()
        {
            return _database.Table<CLS_Tipo_CargaGranelera>().ToListAsync();
        }

        /// <summary>
        /// All fuel types.
        /// </summary>
        public Task<List<Cls_Tipo_Combustible>> GetListaTipoCombustiblesAsync()
        {
            return _database.Table<Cls_Tipo_Combustible>().ToListAsync();
        }

        /// <summary>
        /// All suppliers.
        /// </summary>
        public Task<List<Cls_Proveedores>> GetListaProveedoresAsync()
        {
            return _database.Table<Cls_Proveedores>().ToListAsync();
        }

        /// <summary>
        /// All routes. An overload with an int returns a single route.
        /// </summary>
        public Task<List<Cls_RUTAS>> GetRUTASAsync()
        {
            return _database.Table<Cls_RUTAS>().ToListAsync();
        }

        /// <summary>
        /// One route by ID, or null when no route has that ID.
        /// </summary>
        public Task<Cls_RUTAS> GetRUTASAsync(int id)
        {
            return _database.Table<Cls_RUTAS>().Where(i => i.ID == id).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Upsert by ID for routes: 0 inserts and any other ID updates.
        /// </summary>
        public Task<int> SaveRUTASAsync(Cls_RUTAS ruta)
        {
            if (ruta.ID != 0)
            {
                return _database.UpdateAsync(ruta);
            }
            else
            {
                return _database.InsertAsync(ruta);
            }
        }

        /// <summary>
        /// Replaces a route by its key, deleting it and then inserting it.
        /// </summary>
        public Task<int> SincronizaRUTASAsync(Cls_RUTAS ruta)
        {
            _database.DeleteAsync(ruta).Wait();
            return _database.InsertAsync(ruta);
        }



        /// <summary>
        /// Removes every route in one statement.
        /// </summary>
        public Task<int> DeleteTodasRUTASAsync()
        {
            return _database.ExecuteAsync("DELETE FROM Cls_RUTAS");
        }

        /// <summary>
        /// Deletes a single route by the primary key of the given object.
        /// </summary>
        public Task<int> DeleteRUTASAsync(Cls_RUTAS ruta)
        {
            return _database.DeleteAsync(ruta);
        }




        /// <summary>
        /// Removes every connection row.
        /// </summary>
        public Task<int> DeleteTodasServidoresAsync()
        {
            return _database.ExecuteAsync("DELETE FROM Cls_Conexion");
        }


        /// <summary>
        /// Upsert by ID for a connection row.
        /// </summary>
        public Task<int> SaveServidoresAsync(Cls_Conexion Servidor)
        {
            if (Servidor.ID != 0)
            {
                return _database.UpdateAsync(Servidor);
            }
            else
            {
                return _database.InsertAsync(Servidor);
            }
        }

        /// <summary>
        /// All stored connection rows, in table order.
        /// </summary>
        public Task<List<Cls_Conexion>> GetListaServidorAsync()
        {
            return _database.Table<Cls_Conexion>().ToListAsync();
        }


        /// <summary>
        /// All users.
        /// </summary>
        public Task<List<Cls_USUARIOS>> GetUSUARIOSAsync()
        {
            return _database.Table<Cls_USUARIOS>().ToListAsync();
        }

        /// <summary>
        /// One user by ID, or null when none has it.
        /// </summary>
        public Task<Cls_USUARIOS> GetUSUARIOSAsync(int id)
        {
            return _database.Table<Cls_USUARIOS>().Where(i => i.ID == id).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Upsert by ID for users. The object is stored as given, and any hashing of PASSWORD is
        /// left to the caller.
        /// </summary>
        public Task<int> SaveUSUARIOSAsync(Cls_USUARIOS usuario)
        {
            if (usuario.ID != 0)
            {
                return _database.UpdateAsync(usuario);
            }
            else
            {
                return _database.InsertAsync(usuario);
            }
        }

        /// <summary>
        /// Key-based replace of one user, with the delete awaited before the insert.
        /// </summary>
        public Task<int> SincronizaUSUARIOSAsync(Cls_USUARIOS usuario)
        {
            _database.DeleteAsync(usuario).Wait();
            return _database.InsertAsync(usuario);
        }

        /// <summary>
        /// Removes every user row. DevuelveUsuarioValido then finds no match for any credentials.
        /// </summary>
        public Task<int> DeleteTodasUSUARIOSAsync()
        {
            return _database.ExecuteAsync("DELETE FROM Cls_USUARIOS");
        }

        /// <summary>
        /// Deletes a single user by primary key.
        /// </summary>
        public Task<int> DeleteUSUARIOSAsync(Cls_USUARIOS usuario)
        {
            return _database.DeleteAsync(usuario);
        }

        public Task<List<Cls_USUARIOS>> DevuelveUsuarioValido(string VarCEDULA, string VarPassword)
        {
            string sentencia;
            // Login matches the cédula and the stored digest of the password. An empty list means
            // the credentials were rejected.
            sentencia = "SELECT * FROM Cls_USUARIOS where CEDULA = ? and PASSWORD = ?";
            return _database.QueryAsync<Cls_USUARIOS>(sentencia, VarCEDULA, Services.FnGlobales.ResumenClave(VarCEDULA, VarPassword));
        }



        /// <summary>
        /// Distinct capacities found in the lines of either remittance. Only Capacidad is read, so
        /// the other properties of each returned object keep their default values. A capacity
        /// present in both remittances appears once.
        /// </summary>
        public Task<List<Cls_Remesas_Cilindros_Detalle>> DevuelveComparativa(int ID1, int ID2)
        {
            string sentencia;
            sentencia = "SELECT DISTINCT Capacidad FROM Cls_Remesas_Cilindros_Detalle where ( CodigoRemesa = " + ID1.ToString() + " or CodigoRemesa=" + ID2.ToString() + ")";
            return _database.QueryAsync<Cls_Remesas_Cilindros_Detalle>(sentencia);
        }

        /// <summary>
        /// Distinct combinations of type, capacity and status across two remittances. CodigoRemesa
        /// is part of the key, so a combination found in both remittances comes back twice, once
        /// for each code.
        /// </summary>
        public Task<List<Cls_Remesas_Cilindros_Detalle>> DevuelveComparativaCilindros(int ID1, int ID2)
        {
            string sentencia;
            sentencia = "SELECT DISTINCT TipoCilindro, Capacidad,StatusCilindro,CodigoRemesa FROM Cls_Remesas_Cilindros_Detalle where ( CodigoRemesa = " + ID1.ToString() + " or CodigoRemesa=" + ID2.ToString() + ")";

            return _database.QueryAsync<Cls_Remesas_Cilindros_Detalle>(sentencia);
        }

        /// <summary>
        /// Three-remittance version without CodigoRemesa in the select, so each type, capacity and
        /// status combination appears once even if all three remittances contain it.
        /// </summary>
        public Task<List<Cls_Remesas_Cilindros_Detalle>> DevuelveComparativaCilindros(int ID1, int ID2, int ID3)
        {
            string sentencia;
            sentencia = "SELECT DISTINCT TipoCilindro, Capacidad,StatusCilindro FROM Cls_Remesas_Cilindros_Detalle where ( CodigoRemesa = " + ID1.ToString() + " or CodigoRemesa=" + ID2.ToString() + " or CodigoRemesa = " + ID3.ToString() + ")";

            return _database.QueryAsync<Cls_Remesas_Cilindros_Detalle>(sentencia);
        }

        /// <summary>
        /// Reads only CantidadCilindros for one type, capacity and status within a remittance. The
        /// three strings are bound as parameters and the remittance code is joined into the text.
        /// The list is empty when nothing matches and can hold several rows if more than one line
        /// shares those values.
        /// </summary>
        public Task<List<Cls_Remesas_Cilindros_Detalle>> DevuelveCantidadRemesa(string TipoCilindro, string Capacidad, string StatusCilindro, int CodigoRemesa)
        {
            string sentencia;
            sentencia = "SELECT CantidadCilindros FROM Cls_Remesas_Cilindros_Detalle where TipoCilindro = ? and Capacidad = ? and StatusCilindro = ? and CodigoRemesa =" + CodigoRemesa.ToString();
            return _database.QueryAsync<Cls_Remesas_Cilindros_Detalle>(sentencia, TipoCilindro, Capacidad, StatusCilindro);
        }

        /// <summary>
        /// Same lookup narrowed only by capacity. Lines of every type and status with that capacity
        /// in the remittance each return their own quantity.
        /// </summary>
        public Task<List<Cls_Remesas_Cilindros_Detalle>> DevuelveCantidadRemesa(string Capacidad, int CodigoRemesa)
        {
            string sentencia;
            sentencia = "SELECT CantidadCilindros FROM Cls_Remesas_Cilindros_Detalle where  Capacidad = ?  and CodigoRemesa =" + CodigoRemesa.ToString();
            return _database.QueryAsync<Cls_Remesas_Cilindros_Detalle>(sentencia, Capacidad);
        }

        /// <summary>
        /// All rows of the local user table.
        /// </summary>
        public Task<List<Cls_USUARIO_SQLITE>> Get_USUARIO_SQLITE_Async()
        {
            return _database.Table<Cls_USUARIO_SQLITE>().ToListAsync();
        }

        /// <summary>
        /// Every material row, catalog and visit-linked alike.
        /// </summary>
        public Task<List<Cls_Materiales>> Get_Materiales_Async()
        {
            return _database.Table<Cls_Materiales>().ToListAsync();
        }

        /// <summary>
        /// Fleet rows whose PLACA equals VarPlaca. An empty list means the plate is not in the
        /// fleet table.
        /// </summary>
        public Task<List<Cls_FLOTA>> DevuelveFlotaValido(string VarPlaca)
        {
            string sentencia;
            sentencia = "SELECT * FROM Cls_FLOTA where PLACA = ?";
            return _database.QueryAsync<Cls_FLOTA>(sentencia, VarPlaca);
        }

        /// <summary>
        /// Materials of one Tipo, bound as a parameter.
        /// </summary>
        public Task<List<Cls_Materiales>> Get_Materiales_X_Tipo_Async(string VarTipo)
        {
            string sentencia;
            sentencia = "SELECT * FROM Cls_Materiales where Tipo = ?";
            return _database.QueryAsync<Cls_Materiales>(sentencia, VarTipo);
        }

        /// <summary>
        /// Every attachment regardless of PROCESADO or CodigoNube.
        /// </summary>
        public Task<List<Cls_Archivos_Adjuntos>> Get_Archivos_Async()
        {
            string sentencia;
            sentencia = "SELECT * FROM Cls_Archivos_Adjuntos";
            return _database.QueryAsync<Cls_Archivos_Adjuntos>(sentencia);
        }

        /// <summary>
        /// One local user by ID, or null.
        /// </summary>
        public Task<Cls_USUARIO_SQLITE> Get_USUARIO_SQLITE_Async(int id)
        {
            return _database.Table<Cls_USUARIO_SQLITE>().Where(i => i.ID == id).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Upsert by ID for the local user row.
        /// </summary>
        public Task<int> Save_USUARIO_SQLITE_Async(Cls_USUARIO_SQLITE usuario)
        {
            if (usuario.ID != 0)
            {
                return _database.UpdateAsync(usuario);
            }
            else
            {
                return _database.InsertAsync(usuario);
            }
        }

        /// <summary>
        /// Insert only, for the local user row. An ID that is already stored makes it fail.
        /// </summary>
        public Task<int> Insert_USUARIO_SQLITE_Async(Cls_USUARIO_SQLITE usuario)
        {
            return _database.InsertAsync(usuario);
        }

        public Task<int> Update_USUARIO_SQLITE_Async(Cls_USUARIO_SQLITE usuario)
        {
            // The row is written under its ID: replaced when it is stored, inserted when it is not.
            return _database.InsertOrReplaceAsync(usuario);
        }

        /// <summary>
        /// Deletes the local user row by its primary key.
        /// </summary>
        public Task<int> Delete_USUARIO_SQLITE_Async(Cls_USUARIO_SQLITE usuario)
        {
            return _database.DeleteAsync(usuario);
        }

        /// <summary>
        /// Key-based replace of the local user row.
        /// </summary>
        public Task<int> Sincroniza_USUARIO_SQLITE_Async(Cls_USUARIO_SQLITE usuario)
        {
            _database.DeleteAsync(usuario).Wait();
            return _database.InsertAsync(usuario);
        }



        /// <summary>
        /// Empties the local user table. The argument does not affect which rows are removed.
        /// </summary>
        public Task<int> DeleteTodas_USUARIO_SQLITE_Async(Cls_USUARIO_SQLITE detalle)
        {
            return _database.ExecuteAsync("DELETE FROM Cls_USUARIO_SQLITE");
        }

        /// <summary>
        /// Empties the routes table, with the same result as DeleteTodasRUTASAsync.
        /// </summary>
        public Task<int> DeleteTodas_Rutas_Async(Cls_RUTAS detalle)
        {
            return _database.ExecuteAsync("DELETE FROM Cls_RUTAS");
        }

        /// <summary>
        /// Rows whose VALOR equals the given text. An empty list means that value is not stored.
        /// </summary>
        public Task<List<Cls_Version>> version(string Version)
        {
            string sentencia;
            sentencia = "SELECT * FROM Cls_Version where VALOR = ?";
            return _database.QueryAsync<Cls_Version>(sentencia, Version);
        }




        /// <summary>
        /// All CEDIS rows. An int overload returns one row.
        /// </summary>
        public Task<List<Cls_CEDIS>> GetCEDISAsync()
        {
            return _database.Table<Cls_CEDIS>().ToListAsync();
        }

        /// <summary>
        /// One CEDIS row by ID, or null.
        /// </summary>
        public Task<Cls_CEDIS> GetCEDISAsync(int id)
        {
            return _database.Table<Cls_CEDIS>().Where(i => i.ID == id).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Upsert by ID for a CEDIS row.
        /// </summary>
        public Task<int> SaveCEDISAsync(Cls_CEDIS cedi)
        {
            if (cedi.ID != 0)
            {
                return _database.UpdateAsync(cedi);
            }
            else
            {
                return _database.InsertAsync(cedi);
            }
        }

        /// <summary>
        /// Deletes one CEDIS row by primary key.
        /// </summary>
        public Task<int> DeleteCEDISAsync(Cls_CEDIS cedi)
        {
            return _database.DeleteAsync(cedi);
        }

        /// <summary>
        /// Key-based replace of one CEDIS row.
        /// </summary>
        public Task<int> SincronizaCEDISAsync(Cls_CEDIS cedi)
        {
            _database.DeleteAsync(cedi).Wait();
            return _database.InsertAsync(cedi);
        }


        /// <summary>
        /// Removes all CEDIS rows.
        /// </summary>
        public Task<int> DeleteTodasCEDISAsync()
        {
            return _database.ExecuteAsync("DELETE FROM Cls_CEDIS");
        }






        /// <summary>
        /// Customers whose CODIGO equals the text. An empty list means the code is unknown.
        /// </summary>
        public Task<List<Cls_CLIENTES>> DevuelveClienteValido(string VarCodigo)
        {
            string sentencia;
            sentencia = "SELECT * FROM Cls_CLIENTES where CODIGO = ?";
            return _database.QueryAsync<Cls_CLIENTES>(sentencia, VarCodigo);
        }


        /// <summary>
        /// Attachments whose CodigoRegistro equals the number.
        /// </summary>
        public Task<List<Cls_Archivos_Adjuntos>> DevuelveAdjuntos(int VarCodigo)
        {
            string sentencia;
            sentencia = "SELECT * FROM Cls_Archivos_Adjuntos where CodigoRegistro = " + VarCodigo.ToString();
            return _database.QueryAsync<Cls_Archivos_Adjuntos>(sentencia);
        }

        /// <summary>
        /// Attachments linked through CodigoRegistroServicioTecnico.
        /// </summary>
        public Task<List<Cls_Archivos_Adjuntos>> DevuelveAdjuntoServiciosTecnicos(int VarCodigo)
        {
            string sentencia;
            sentencia = "SELECT * FROM Cls_Archivos_Adjuntos where CodigoRegistroServicioTecnico = " + VarCodigo.ToString();
            return _database.QueryAsync<Cls_Archivos_Adjuntos>(sentencia);
        }

        /// <summary>
        /// All customers, with no visit-day filter.
        /// </summary>
        public Task<List<Cls_CLIENTES>> GetListaClientesSAsync()
        {
            return _database.Table<Cls_CLIENTES>().ToListAsync();
        }

        /// <summary>
        /// All drivers.
        /// </summary>
        public Task<List<Cls_Choferes>> GetListaChoferesAsync()
        {
            return _database.Table<Cls_Choferes>().ToListAsync();
        }

        /// <summary>
        /// The pattern is wrapped in % on both sides, so this is a substring match on DiasVisita,
        /// and SQLite's LIKE ignores ASCII case. A customer with several days listed matches if any
        /// of them contains VarDia, and a short VarDia can also match inside a longer day name.
        /// </summary>
        public Task<List<Cls_CLIENTES>> DevuelveClientesXDia(string VarDia)
        {
            string sentencia;
            sentencia = "SELECT * FROM Cls_CLIENTES where DiasVisita like ? ";
            return _database.QueryAsync<Cls_CLIENTES>(sentencia, "%" + VarDia + "%");
        }

        /// <summary>
        /// Customers for a visit day, each with three extra columns taken from correlated
        /// subqueries: the highest ID in Cls_ENCABEZADO_FACTURA, Cls_VisitasClientes and
        /// Cls_Descarga_Directa for that customer within FechaHoy's day window. A column is NULL
        /// when the customer has no such row that day.
        /// </summary>
        public Task<List<Cls_CLIENTES>> DevuelveClientesPendientes(string VarDia, DateTime FechaHoy)
        {
            string sentencia;

            DateTime FechaInicio = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 00, 00, 01);
            DateTime FechaFinal = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 23, 59, 59);

            string subsencia;
            string subsencia2;
            string subsencia3;

            // Cls_CLIENTES.CODIGO inside the subquery refers to the outer row. This makes the
            // maximum be taken per customer, not over the whole table.
            subsencia = "SELECT  max(ID) FROM Cls_ENCABEZADO_FACTURA WHERE  IDCLIENTEINTEGRADO = Cls_CLIENTES.CODIGO AND FECHA > " + FechaInicio.Ticks.ToString() + " AND FECHA < " + FechaFinal.Ticks.ToString();
            subsencia2 = "SELECT  max(ID) FROM Cls_VisitasClientes WHERE  IdCliente = Cls_CLIENTES.CODIGO and fecha > " + FechaInicio.Ticks.ToString() + " AND fecha < " + FechaFinal.Ticks.ToString();
            subsencia3 = "SELECT  max(ID) FROM Cls_Descarga_Directa WHERE  IDCLIENTEINTEGRADO = Cls_CLIENTES.CODIGO AND FECHA > " + FechaInicio.Ticks.ToString() + " AND fecha < " + FechaFinal.Ticks.ToString();


            // The aliases FACTURA, VISITA and DESCARGA are mapped onto Cls_CLIENTES properties by
            // column name. Properties with no matching column keep their default values.
            sentencia = "SELECT *, (" + subsencia + ") AS FACTURA,(" + subsencia2 + ") AS VISITA, (" + subsencia3 + ") AS DESCARGA FROM Cls_CLIENTES  where DiasVisita like ? ";
            return _database.QueryAsync<Cls_CLIENTES>(sentencia, "%" + VarDia + "%");
        }

        /// <summary>
        /// Overload without a date. It gives the same substring day match as DevuelveClientesXDia
        /// and none of the extra columns.
        /// </summary>
        public Task<List<Cls_CLIENTES>> DevuelveClientesPendientes(string VarDia)
        {
            string sentencia;

            sentencia = "SELECT * FROM Cls_CLIENTES where DiasVisita like ? ";
            return _database.QueryAsync<Cls_CLIENTES>(sentencia, "%" + VarDia + "%");
        }

        /// <summary>
        /// Same three per-day subquery columns as DevuelveClientesPendientes, computed for every
        /// customer without a visit-day filter.
        /// </summary>
        public Task<List<Cls_CLIENTES>> GetCLIENTESAsync(DateTime FechaHoy)
        {
            string sentencia;

            DateTime FechaInicio = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 00, 00, 01);
            DateTime FechaFinal = new DateTime(FechaHoy.Year, FechaHoy.Month, FechaHoy.Day, 23, 59, 59);

            string subsencia;
            string subsencia2;
            string subsencia3;

            subsencia = "SELECT  max(ID) FROM Cls_ENCABEZADO_FACTURA WHERE  IDCLIENTEINTEGRADO = Cls_CLIENTES.CODIGO AND FECHA > " + FechaInicio.Ticks.ToString() + " AND FECHA < " + FechaFinal.Ticks.ToString();
            subsencia2 = "SELECT  max(ID) FROM Cls_VisitasClientes WHERE  IdCliente = Cls_CLIENTES.CODIGO and fecha > " + FechaInicio.Ticks.ToString() + " AND fecha < " + FechaFinal.Ticks.ToString();
            subsencia3 = "SELECT  max(ID) FROM Cls_Descarga_Directa WHERE  IDCLIENTEINTEGRADO = Cls_CLIENTES.CODIGO AND FECHA > " + FechaInicio.Ticks.ToString() + " AND fecha < " + FechaFinal.Ticks.ToString();


            sentencia = "SELECT *, (" + subsencia + ") AS FACTURA,(" + subsencia2 + ") AS VISITA, (" + subsencia3 + ") AS DESCARGA FROM Cls_CLIENTES ";

            return _database.QueryAsync<Cls_CLIENTES>(sentencia);
        }


        /// <summary>
        /// Tanks registered to one customer, matched on IdCliente as text.
        /// </summary>
        public Task<List<Cls_Registra_Tanque>> GetSeriesTanquesAsync(String VarCodigoCliente)
        {
            string sentencia;
            sentencia = "SELECT * FROM Cls_Registra_Tanque where IdCliente = ?";
            return _database.QueryAsync<Cls_Registra_Tanque>(sentencia, VarCodigoCliente);
        }

        /// <summary>
        /// Every registered tank.
        /// </summary>
        public Task<List<Cls_Registra_Tanque>> GetTanquesAsync()
        {
            string sentencia;
            sentencia = "SELECT * FROM Cls_Registra_Tanque";
            return _database.QueryAsync<Cls_Registra_Tanque>(sentencia);
        }

        /// <summary>
        /// All customers. Overloads take a date for the subquery columns or an int for one
        /// customer.
        /// </summary>
        public Task<List<Cls_CLIENTES>> GetCLIENTESAsync()
        {
            return _database.Table<Cls_CLIENTES>().ToListAsync();
        }

        /// <summary>
        /// One customer by ID, or null.
        /// </summary>
        public Task<Cls_CLIENTES> GetCLIENTESAsync(int id)
        {
            return _database.Table<Cls_CLIENTES>().Where(i => i.ID == id).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Upsert by ID for customers.
        /// </summary>
        public Task<int> SaveCLIENTESAsync(Cls_CLIENTES cliente)
        {
            if (cliente.ID != 0)
            {
                return _database.UpdateAsync(cliente);
            }
            else
            {
                return _database.InsertAsync(cliente);
            }
        }

        /// <summary>
        /// Key-based replace of one customer, deleting and then inserting.
        /// </summary>
        public Task<int> SincronizaCLIENTESAsync(Cls_CLIENTES cliente)
        {
            _database.DeleteAsync(cliente).Wait();
            return _database.InsertAsync(cliente);
        }

        /// <summary>
        /// Key-based replace of one driver.
        /// </summary>
        public Task<int> SincronizaChoferesAsync(Cls_Choferes Chofer)
        {
            _database.DeleteAsync(Chofer).Wait();
            return _database.InsertAsync(Chofer);
        }

        /// <summary>
        /// Removes every customer.
        /// </summary>
        public Task<int> DeleteTodasCLIENTESAsync()
        {
            return _database.ExecuteAsync("DELETE FROM Cls_CLIENTES");
        }

        /// <summary>
        /// Removes every driver.
        /// </summary>
        public Task<int> DeleteTodasChoferesAsync()
        {
            return _database.ExecuteAsync("DELETE FROM Cls_Choferes");
        }






        /// <summary>
        /// Deletes one customer by primary key.
        /// </summary>
        public Task<int> DeleteCLIENTESAsync(Cls_CLIENTES cliente)
        {
            return _database.DeleteAsync(cliente);
        }

        /// <summary>
        /// Customers with this CODIGO. It uses the same lookup as DevuelveClienteValido.
        /// </summary>
        public Task<List<Cls_CLIENTES>> DevuelveCliente(string VarCODIGO)
        {
            string sentencia;
            sentencia = "SELECT * FROM Cls_CLIENTES where CODIGO = ?";
            return _database.QueryAsync<Cls_CLIENTES>(sentencia, VarCODIGO);
        }

        /// <summary>
        /// Removes every registered tank.
        /// </summary>
        public Task<int> DeleteTodasTanquesAsync()
        {
            return _database.ExecuteAsync("DELETE FROM Cls_Registra_Tanque");
        }

        /// <summary>
        /// Key-based replace of one tank row. The delete is waited on before the insert.
        /// </summary>
        public Task<int> SincronizaListaTanquesAsync(Cls_Registra_Tanque motivos)
        {
            _database.DeleteAsync(motivos).Wait();
            return _database.InsertAsync(motivos);
        }
    }
}
