-- INTGRADO: the company catalog's tables and columns that the app's SQL names, each of the type the app reads.
CREATE TABLE SEG_USUARIOS (CODIGO nvarchar(20), NOMBRE nvarchar(100), PASSWORD nvarchar(100), CORREO nvarchar(100), CEDULA nvarchar(20), ID_COMPANIA int, ELIMINADO bit);
CREATE TABLE CTG_VENDEDORES (CODIGO nvarchar(20), NOMBRE nvarchar(100), ID_DIVISION nvarchar(20), ID_COMPANIA int, TIPO_FA_TOMZAAPP int);
CREATE TABLE CTG_DIVISIONES (ID_COMPANIA int, CODIGO nvarchar(20), NOMBRE nvarchar(100), ELIMINADO bit);
CREATE TABLE PrivetixApp_USUARIOS_RUTAS (ID_VENDEDOR nvarchar(20), ID_USUARIO nvarchar(20));
CREATE TABLE CTG_CLIENTES (ID_COMPANIA int, CODIGO nvarchar(20), NOMBRE nvarchar(200), NOMBRE_COMERCIAL nvarchar(200), CONTACTO nvarchar(100), IDENTIFICACION nvarchar(30),
  LIMITE_CREDITO float, DESCUENTO_FIJO float, EXONERADO bit, ID_PRECIO nvarchar(20), ID_GRUPO nvarchar(20), ID_VENDEDOR nvarchar(20), OBSERVACIONES nvarchar(max), ACTIVO bit,
  COMENTARIOCXC nvarchar(max), Permite_Anterior bit, PROVINCIA nvarchar(50), CANTON nvarchar(50), DISTRITO nvarchar(50), ID_RUTA nvarchar(20), Barrio nvarchar(100),
  TipoIdentificacion nvarchar(20), EMAIL nvarchar(100), Telefono nvarchar(50), OtrasSenas nvarchar(max), CoordenadasGPS nvarchar(100), NoOrdenCompraActual nvarchar(50),
  ID_FORMAPAGO nvarchar(20), FConv float, FCorr float, UCaraA float, UCaraB float, TipoPiesCubicos int, Comodato nvarchar(50), REQUIERE_ORDEN_COMPRA bit,
  TRAMITA_EN_CAJA bit, DiasVisita nvarchar(20), ELIMINADO bit);
CREATE TABLE CTG_FORMAS_PAGO (ID_COMPANIA int, CODIGO nvarchar(20), NOMBRE nvarchar(100), DIAS float);
