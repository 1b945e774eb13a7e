-- TOMZAPP: the app's catalog, its tables and columns that the app's SQL names, each of the type the app reads.
-- ID int IDENTITY where an INSERT ends in SELECT SCOPE_IDENTITY(); Info_Inicial_Cilindros_Granel takes its ID from the app.
CREATE TABLE ZenletixApp_FLOTA (ID_COMPANIA real, CODIGO int, NUMERO_UNIDAD nvarchar(20), RESPONSABLE nvarchar(20), PLACA nvarchar(20), ID_TIPO int, ANO nvarchar(10),
  MODELO nvarchar(50), FECHA_COMPRA nvarchar(30), ID_RUTA nvarchar(20), CAPACIDAD nvarchar(20), ID_UNIDAD int, MARCA nvarchar(50));
CREATE TABLE ZenletixApp_Bodegas (ID int IDENTITY(1,1) PRIMARY KEY, Tipo nvarchar(30), Capacidad float, Densidad float, Responsable nvarchar(100), Observaciones nvarchar(max),
  ubicacion nvarchar(100), Nombre nvarchar(100), CodigoFlota int);
CREATE TABLE ZenletixApp_Caracteristicas (CODIGO int, NOMBRE nvarchar(100), TIPO nvarchar(50));
CREATE TABLE ZenletixApp_TRABAJOS_STANDAR (CODIGO int, NOMBRE nvarchar(100), DESCRIPCION nvarchar(200), TIPO int);
CREATE TABLE ZenletixApp_ListaMateriales (Codigo int, Tipo nvarchar(50), Descripcion nvarchar(200));
CREATE TABLE ZenletixApp_CilindrosEquivalencias (ID int, CODIGO nvarchar(20), EquivalenciaLitros float);
CREATE TABLE ZenletixApp_Choferes (Nombre nvarchar(100), Cedula nvarchar(20));
CREATE TABLE ZenletixApp_Tanques (idNube int IDENTITY(1,1) PRIMARY KEY, IdCliente nvarchar(20), NombreCliente nvarchar(200), NumeroContrato nvarchar(50), MarcaTanque nvarchar(50),
  Posicion nvarchar(50), SerieTanque nvarchar(50), CapacidadLitros decimal(18,2), Fabricante nvarchar(50), ContratoActivo nvarchar(10), EstadoTanque nvarchar(50),
  Provincia nvarchar(50), GPS nvarchar(100), Ruta nvarchar(20), IdIntgrado nvarchar(20), IdDispositivo nvarchar(50));
CREATE TABLE ZenletixApp_INFO_INICIAL_REMESAS (IdRutaIntegrado nvarchar(20), TipoCilindro nvarchar(50), Capacidad nvarchar(20), StatusCilindro nvarchar(20), CantidadCilindros int);
CREATE TABLE ZenletixApp_Parametros (VALOR nvarchar(100));
CREATE TABLE ZenletixApp_Info_Inicial_Cilindros_Granel (ID int, Nplaca nvarchar(20), KMInicial decimal(18,2), AYUDANTE nvarchar(100), AYUDANTE2 nvarchar(100), Lect_Inicial decimal(18,2),
  P_Inicial decimal(18,2), TIPO nvarchar(50), Ruta nvarchar(20), UsuarioIntGrado nvarchar(20), Date datetime, Version nvarchar(20), CodigoFlota int);
CREATE TABLE ZenletixApp_Bitacora_Sincronizacion (UsuarioIntGrado nvarchar(20), IdRutaIntegrado nvarchar(20), IdDispositivo nvarchar(50), Fecha datetime, Tipo nvarchar(50));
CREATE TABLE ZenletixApp_Visitas_ERP (ID int IDENTITY(1,1) PRIMARY KEY, UsuarioIntGrado nvarchar(20), NombreCliente nvarchar(200), IdCliente nvarchar(20), Contacto nvarchar(100),
  Telefono nvarchar(50), Email nvarchar(100), Direccion nvarchar(max), ConsumoCilindrosSemanal decimal(18,2), Cilindros_Libras decimal(18,2), Fecha datetime,
  ID_Caracteristicas_Lugar nvarchar(200), ID_Trabajo_Realizar nvarchar(200), duracion_Aproximada nvarchar(50), ID_Tanque int, Serie_Tanque nvarchar(50),
  Capacidad_Tanque decimal(18,2), IdDispositivo nvarchar(50), GPS nvarchar(100), Observaciones nvarchar(max), EstadoActualInstalacion nvarchar(max),
  Requerimientos nvarchar(max), HorarioTrabajo nvarchar(max), ConsumoBTU nvarchar(50), TipoEquipos nvarchar(200));
CREATE TABLE ZenletixApp_Visitas_Materiales_ERP (Id_sqlite int, ID_Visita int, CodigoMaterial int, Material nvarchar(200), CedulaMaterial nvarchar(50), Tipo nvarchar(50),
  TipoMaterial nvarchar(50), Cantidad int, Medida nvarchar(50), IdNubeVisita int);
CREATE TABLE ZenletixApp_Descargas_Graneleras_VRS_Facturacion (ID int IDENTITY(1,1) PRIMARY KEY, UsuarioIntGrado nvarchar(20), Fecha datetime, GPS nvarchar(100), Nplaca nvarchar(20), CodigoPlaca int);
CREATE TABLE ZenletixApp_Descargas_Graneleras_VRS_Facturacion_Detalles (IdNubeEncabezado int, CantidadLitros decimal(18,2), FechaHoraDescarga datetime, UsuarioIntGrado nvarchar(20),
  Fecha datetime, Observaciones nvarchar(max));
CREATE TABLE ZenletixApp_Remesa_Cilindros (ID int IDENTITY(1,1) PRIMARY KEY, UsuarioIntGrado nvarchar(20), HoraFecha datetime, GPS nvarchar(100), Nplaca nvarchar(20), CodigoPlaca int,
  Tipo nvarchar(20), Ruta nvarchar(20), IdRemesa nvarchar(50), Cambios bit, Produccion bit);
CREATE TABLE ZenletixApp_Remesa_Cilindros_Detalles (ID int IDENTITY(1,1) PRIMARY KEY, IdNubeEncabezado int, TipoCilindro nvarchar(50), Capacidad nvarchar(20), StatusCilindro nvarchar(20),
  CantidadCilindros int);
CREATE TABLE ZenletixApp_Registro_cambios (ID int IDENTITY(1,1) PRIMARY KEY, IdRutaIntegrado nvarchar(20), Fecha datetime, Eliminado bit);
CREATE TABLE ZenletixApp_Registro_cambios_Detalles (IdNubeEncabezado int, TipoCilindro nvarchar(50), StatusCilindro nvarchar(20), Capacidad nvarchar(20), CantidadCilindros int);
CREATE TABLE ZenletixApp_ORDEN_PRODUCCION (ID int IDENTITY(1,1) PRIMARY KEY, UsuarioIntGrado nvarchar(20), Encargado nvarchar(100), Fecha datetime, IdDispositivo nvarchar(50),
  Observaciones nvarchar(max), NombreOrigen nvarchar(100), CodigoOrigen int, PorcentajeFinalOrigen decimal(18,2), Cantidad_Litros float, DestinoFinal nvarchar(50),
  Ruta nvarchar(20), CodigoCarreta int, NombreCarreta nvarchar(100), Importado nvarchar(100));
CREATE TABLE ZenletixApp_ORDEN_PRODUCCION_DETALLES (IdNubeEncabezado int, TipoCilindro nvarchar(50), Capacidad nvarchar(20), StatusCilindro nvarchar(20), CantidadCilindros int, Equivalencia float);
CREATE TABLE ZenletixApp_TRASLADOS_DE_CILINDROS (ID int IDENTITY(1,1) PRIMARY KEY, UsuarioIntGrado nvarchar(20), Encargado nvarchar(100), Fecha datetime, IdDispositivo nvarchar(50),
  CodigoOrigen int, Origen nvarchar(100), Ruta nvarchar(20), DestinoFinal nvarchar(50), CodigoDestino int, Destino nvarchar(100), Cantidad_Litros float,
  Observaciones nvarchar(max), Importado nvarchar(100));
CREATE TABLE ZenletixApp_TRASLADOS_DE_CILINDROS_DETALLES (IdNubeEncabezado int, TipoCilindro nvarchar(50), Capacidad nvarchar(20), StatusCilindro nvarchar(20), CantidadCilindros int, Equivalencia float);
CREATE TABLE ZenletixApp_CORTES_CILINDROS (ID int IDENTITY(1,1) PRIMARY KEY, UsuarioIntGrado nvarchar(20), Encargado nvarchar(100), Fecha datetime, IdDispositivo nvarchar(50),
  CodigoBodega int, Bodega nvarchar(100), Observaciones nvarchar(max));
CREATE TABLE ZenletixApp_CORTES_CILINDROS_DETALLES (IdNubeEncabezado int, TipoCilindro nvarchar(50), Capacidad nvarchar(20), StatusCilindro nvarchar(20), CantidadCilindros int, Equivalencia decimal(18,2));
CREATE TABLE ZenletixApp_VALIDAR_CAMBIOS (ID int IDENTITY(1,1) PRIMARY KEY, UsuarioIntGrado nvarchar(20), Fecha datetime, IdDispositivo nvarchar(50), Observaciones nvarchar(max), IdNubeEncabezadoRemesa int);
CREATE TABLE ZenletixApp_VALIDAR_CAMBIOS_DETALLES (IdNubeEncabezadoRemesa int, TipoCilindro nvarchar(50), Capacidad nvarchar(20), CantidadCilindros int, Aprobado bit);
CREATE TABLE ZenletixApp_Compras_RECOPE (ID int IDENTITY(1,1) PRIMARY KEY, UsuarioIntGrado nvarchar(20), Chofer nvarchar(100), Fecha datetime, IdDispositivo nvarchar(50), Observaciones nvarchar(max),
  Nplaca nvarchar(20), CodigoPlaca int, Cisterna nvarchar(100), CodigoCisterna int, NumeroFactura nvarchar(50), Cantidad_Kilos decimal(18,2), Precio_X_Kilo decimal(18,2),
  Cantidad_Litros decimal(18,2), Precio_Total decimal(18,2), Densidad decimal(18,4), BodegaDestino int);
CREATE TABLE ZenletixApp_TRASLADOS_A_TANQUES (ID int IDENTITY(1,1) PRIMARY KEY, UsuarioIntGrado nvarchar(20), Encargado nvarchar(100), Fecha datetime, IdDispositivo nvarchar(50),
  Observaciones nvarchar(max), CodigoOrigen int, CodigoDestino int, NumeroFacturaCompra nvarchar(50), Cantidad_Litros decimal(18,2), PorcentajeFinalOrigen decimal(18,2),
  PorcentajeFinalDestino decimal(18,2), PorcentajeInicialDestino decimal(18,2), Tipo nvarchar(50), Nplaca nvarchar(20), CodigoPlaca int);
CREATE TABLE ZenletixApp_Ajuste_Inventario (ID int IDENTITY(1,1) PRIMARY KEY, UsuarioIntGrado nvarchar(20), Encargado nvarchar(100), Fecha datetime, IdDispositivo nvarchar(50), Observaciones nvarchar(max),
  CodigoDestino int, Cantidad_Litros decimal(18,2), PorcentajeFinalDestino decimal(18,2), Suma_Resta nvarchar(10), PorcentajeInicialDestino decimal(18,2));
CREATE TABLE ZenletixApp_Corte_De_Tanques (ID int IDENTITY(1,1) PRIMARY KEY, UsuarioIntGrado nvarchar(20), Encargado nvarchar(100), Fecha datetime, IdDispositivo nvarchar(50), Observaciones nvarchar(max),
  CodigoTanque int, Porcentaje decimal(18,2));
CREATE TABLE ZenletixApp_Cargas_Graneleras_VRS_Facturacion (ID int IDENTITY(1,1) PRIMARY KEY, UsuarioIntGrado nvarchar(20), Nplaca nvarchar(20), CodigoPlaca int, GPS nvarchar(100), FechaHora datetime,
  PorcentajeEntrada decimal(18,2), PorcentajeSalida decimal(18,2), ConsecutivoMariaEntrada decimal(18,2), ConsecutivoMariaSalida decimal(18,2), PersonaCargo nvarchar(100),
  Tipo nvarchar(50), Observaciones nvarchar(max));
CREATE TABLE ZenletixApp_Visitas_Asesoras (ID int IDENTITY(1,1) PRIMARY KEY, UsuarioIntGrado nvarchar(20), NombreCliente nvarchar(200), Contacto nvarchar(100), Direccion nvarchar(max), Telefono nvarchar(50),
  Email nvarchar(100), ConsumoBTU nvarchar(50), Fecha datetime, TipoEquipos nvarchar(200), TipoNegocio nvarchar(100), CantidadTanques int, Prioridad nvarchar(20),
  Patente nvarchar(10), Funcionamiento nvarchar(10), Competencia nvarchar(100), IdDispositivo nvarchar(50), GPS nvarchar(100), Observaciones nvarchar(max));
CREATE TABLE ZenletixApp_VISITAS_TECNICAS (ID int IDENTITY(1,1) PRIMARY KEY, ID_CLIENTE nvarchar(20), NOMBRE_CLIENTE nvarchar(200), CONTACTO nvarchar(100), DIRECCION nvarchar(max), TELEFONO nvarchar(50),
  EMAIL nvarchar(100), ID_TANQUE int, CAPACIDAD nvarchar(20), SERIE nvarchar(50), BOLETAVISITANO nvarchar(50), BOLETAGRUANO nvarchar(50), ID_TIPO_VISITA nvarchar(20),
  ID_TIPOS_DETALLES nvarchar(500), OBSERVACIONES nvarchar(max), FECHA_HORA_LLEGADA datetime, FECHA_HORA_SALIDA datetime, ID_USUARIO nvarchar(20), PorcentajeGas decimal(18,2));
CREATE TABLE ZenletixApp_Verificacion_Instalacion_Vehicular (ID int IDENTITY(1,1) PRIMARY KEY, UsuarioIntGrado nvarchar(20), Flota int, Fecha datetime, ID_Tipo_verificacion nvarchar(500),
  Placa nvarchar(20), Observaciones nvarchar(max));
CREATE TABLE ZenletixApp_TRABAJOS_REALIZAR (ID int IDENTITY(1,1) PRIMARY KEY, ID_COMPANIA decimal(18,0), FECHA datetime, KILOMETRAJE decimal(18,2), ID_TRABAJO int, ID_FLOTA int, COMENTARIO nvarchar(max),
  ID_SOLICITO nvarchar(20), IDENTIFICACION_SOLICITO nvarchar(20), RUTA nvarchar(20), CEDI nvarchar(20));
CREATE TABLE ZenletixApp_Archivos_Adjuntos (ID int IDENTITY(1,1) PRIMARY KEY, NombreArchivo nvarchar(100), Tipo nvarchar(100), Imagen image, CodigoNube int);
CREATE TABLE ZenletixApp_Suministro_Combustible_Unidades (ID int IDENTITY(1,1) PRIMARY KEY, UsuarioIntGrado nvarchar(20), Proveedor nvarchar(100), FechaHora datetime, CantidadLitros decimal(18,2),
  TipoCombustible nvarchar(50), Observaciones nvarchar(max), Nplaca nvarchar(20), CodigoPlaca int, GPS nvarchar(100), Kilometraje decimal(18,2), Maria decimal(18,2),
  Dispensador nvarchar(100), Chofer nvarchar(100), Ruta nvarchar(20));
