/*
 * Moves data between the local store exposed as App.Database and two SQL Server catalogs reached
 * through the connection strings below. Download methods query the server, clear the matching
 * local table and re-insert each row read; upload methods read pending local records, insert them
 * on the server and mark each one processed locally only after its insert succeeds. Uploads that
 * have a header and details insert the header with SELECT SCOPE_IDENTITY() to get its server ID
 * and insert the details under that ID. If any detail fails, they delete both on the server, so
 * the still-pending local record can be sent again whole. Each call opens and closes its own
 * connection; text values travel as positional @p0, @p1… parameters through AgregaParametros,
 * while many numbers, IDs and dates are concatenated into the SQL text. The EJECUTAR helpers catch
 * exceptions and report through a returned string or -1, which callers show in an Entry or test
 * before marking records.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using TellaVik.Clases;
using Xamarin.Essentials;
using Xamarin.Forms;


namespace TellaVik.Clases
{
   /// <summary>
   /// Holds no state besides the two connection strings. Those are static field initializers, so
   /// App.ServidorBD must already hold the server name the first time any member of this class is
   /// touched; a later change to App.ServidorBD is not seen by these strings.
   /// </summary>
   public static class DB_SQL
    {

        /// <summary>
        /// Connection string for the TOMZAPP catalog, which holds every ZenletixApp_* table used
        /// below. It is evaluated once, when the type is initialized.
        /// </summary>
        private static string cadenaConexionZenletixApp = "Data Source=" + App.ServidorBD + ";Initial Catalog=TOMZAPP; Persist Security Info=True;" +
                          "User ID=<db-user>; Password=<db-password>;";

        /// <summary>
        /// Connection string for the INTGRADO catalog, which holds the CTG_* and SEG_* tables
        /// (routes, divisions, users, clients).
        /// </summary>
        private static string cadenaConexion = "Data Source=" + App.ServidorBD + ";Initial Catalog=INTGRADO; Persist Security Info=True;" +
                          "User ID=<db-user>; Password=<db-password>; ";



        /// <summary>
        /// Returns the routes linked to a user and saves each one locally with SaveRUTASAsync,
        /// without clearing the local routes first. The SQL calls run synchronously on the caller's
        /// thread; only the local saves are awaited.
        /// </summary>
        public static async Task<List<Cls_RUTAS>> ObtenerRutaAsync(string Var_ID_USUARIO)
        {


            List<Cls_RUTAS> listaRuta = new List<Cls_RUTAS>();

            // A route is a CTG_VENDEDORES row joined to its division on company and division code.
            // The IN subquery keeps vendors whose code appears in PrivetixApp_USUARIOS_RUTAS for
            // the user in @p0. The company 1 filter sits inside the subquery but refers to the
            // outer CTG_VENDEDORES row, so it still restricts the outer rows.
            string sqlselect = "SELECT  CTG_VENDEDORES.CODIGO AS RUTA, CTG_VENDEDORES.NOMBRE AS NOMBRE_RUTA, CTG_VENDEDORES.ID_DIVISION AS CEDI, CTG_DIVISIONES.NOMBRE AS NOMBRE_CEDI, CTG_VENDEDORES.TIPO_FA_TOMZAAPP " +
                          "FROM            CTG_VENDEDORES INNER JOIN " +
                         "CTG_DIVISIONES ON CTG_VENDEDORES.ID_COMPANIA = CTG_DIVISIONES.ID_COMPANIA AND CTG_VENDEDORES.ID_DIVISION = CTG_DIVISIONES.CODIGO WHERE(CTG_VENDEDORES.CODIGO IN (SELECT        ID_VENDEDOR " +
                                    " FROM            PrivetixApp_USUARIOS_RUTAS" +
                                 " WHERE(CTG_VENDEDORES.ID_COMPANIA = 1) AND (ID_USUARIO = @p0))) ";

            using (SqlConnection con = new SqlConnection(cadenaConexion))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    // Binds Var_ID_USUARIO as @p0; a null user id is sent as an empty string and
                    // so matches no normal user.
                    AgregaParametros(comando, Var_ID_USUARIO);
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Columns are read by position and match the SELECT list order (0 RUTA
                            // … 4 TIPO_FA_TOMZAAPP). GetString throws on a NULL in columns 0–3;
                            // only column 4 is null-checked, and a NULL there becomes tipo_fact 0.
                            var ruta = new Cls_RUTAS
                            {
                                CODIGORUTA = reader.GetString(0),
                                NOMBRERUTA = reader.GetString(1),
                                CODIGOCEDI = reader.GetString(2),
                                NOMBRECEDI = reader.GetString(3),
                                tipo_fact = reader.IsDBNull(4) ? 0 : reader.GetInt32(4),
                            };
                            // The local save is awaited while the reader and connection are still
                            // open, so the server connection stays held for the whole loop.
                            await App.Database.SaveRUTASAsync(ruta);
                            listaRuta.Add(ruta);
                        }
                    }
                }
                con.Close();
                return listaRuta;
            }

        }
        /// <summary>
        /// Rebuilds the local route table for a user from the server and writes a status string
        /// into the Entry. It returns true whenever no exception escapes; the list built here is
        /// not returned.
        /// </summary>
        public static async Task<Boolean> EscribeRutaLite(Entry mensaje, string Var_ID_USUARIO)
        {
            List<Cls_RUTAS> listaRuta = new List<Cls_RUTAS>();

            // Same query as in ObtenerRutaAsync except for COALESCE, which turns a NULL
            // TIPO_FA_TOMZAAPP into 0. This lets the direct (int) cast below run without meeting
            // DBNull.
            string sqlselect = "SELECT  CTG_VENDEDORES.CODIGO AS RUTA, CTG_VENDEDORES.NOMBRE AS NOMBRE_RUTA, CTG_VENDEDORES.ID_DIVISION AS CEDI, CTG_DIVISIONES.NOMBRE AS NOMBRE_CEDI, COALESCE(CTG_VENDEDORES.TIPO_FA_TOMZAAPP,0) as TIPO_FA_TOMZAAPP " +
                          "FROM            CTG_VENDEDORES INNER JOIN " +
                         "CTG_DIVISIONES ON CTG_VENDEDORES.ID_COMPANIA = CTG_DIVISIONES.ID_COMPANIA AND CTG_VENDEDORES.ID_DIVISION = CTG_DIVISIONES.CODIGO WHERE(CTG_VENDEDORES.CODIGO IN (SELECT        ID_VENDEDOR " +
                                    " FROM            PrivetixApp_USUARIOS_RUTAS" +
                                 " WHERE(CTG_VENDEDORES.ID_COMPANIA = 1) AND (ID_USUARIO = @p0))) ";


            // Runs the query once through the helper only to get a status: "Exito", or "error al
            // sincronizar" if it threw. The reader pass below runs the query again whatever the
            // status, and its exceptions are not caught here.
            mensaje.Text = EJECUTARLLENASQLITE(sqlselect, Var_ID_USUARIO);

            using (SqlConnection con = new SqlConnection(cadenaConexion))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    AgregaParametros(comando, Var_ID_USUARIO);
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        // The local routes are deleted only after ExecuteReader has succeeded, so
                        // a failing server query leaves the old local rows in place. A server
                        // result with zero rows leaves the local table empty.
                        await App.Database.DeleteTodasRUTASAsync();
                        while (reader.Read())
                        {
                            // Columns are read by name with direct casts, so a NULL in RUTA,
                            // NOMBRE_RUTA, CEDI or NOMBRE_CEDI throws InvalidCastException partway
                            // through the loop. The rows written before that point stay in the
                            // local table.
                            var ruta = new Cls_RUTAS()
                            {
                                CODIGORUTA = (string)reader["RUTA"],
                                NOMBRERUTA = (string)reader["NOMBRE_RUTA"],
                                CODIGOCEDI = (string)reader["CEDI"],
                                NOMBRECEDI = (string)reader["NOMBRE_CEDI"],
                                tipo_fact = (int)reader["TIPO_FA_TOMZAAPP"],
                            };
                            await App.Database.SincronizaRUTASAsync(ruta);
                            listaRuta.Add(ruta);
                        }
                    }
                }
                con.Close();
                return true;
            }
          
        }

        /// <summary>
        /// Sets the fleet row's RESPONSABLE to VarCedula, matching on the PLACA equal to varFlota.
        /// Nothing is returned; if no plate matches, zero rows change and the caller cannot tell.
        /// </summary>
        public static void AsignaFlota(string VarCedula, string varFlota)
        {
            string sqlUpdate;

            sqlUpdate = "update  ZenletixApp_FLOTA set RESPONSABLE  =@p0 where PLACA= @p1 ";



            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlUpdate, con))
                {
                    // Argument order is the parameter order: VarCedula becomes @p0 (RESPONSABLE)
                    // and varFlota becomes @p1 (PLACA).
                    AgregaParametros(comando, VarCedula, varFlota);
                    comando.ExecuteNonQuery();
                }
                con.Close();
            }
        }
        /// <summary>
        /// Reads fleet rows with the given plate and returns them without touching the local store.
        /// </summary>
        public static List<Cls_FLOTA> ObtenerFlotas(string VarFlota)
        {
            List<Cls_FLOTA> lista = new List<Cls_FLOTA>();
            string sqlselect = "SELECT * FROM ZenletixApp_FLOTA where PLACA =@p0";


            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    AgregaParametros(comando, VarFlota);
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each `as T?` yields null both for DBNull and for a value whose
                            // runtime type is not exactly T, and GetValueOrDefault then gives 0.
                            // For example, if ID_COMPANIA came back as double instead of float, it
                            // would read as 0 rather than throw. String columns become null for
                            // DBNull.
                            var Flotas = new Cls_FLOTA
                            {
                                ID_COMPANIA = (reader["ID_COMPANIA"] as float?).GetValueOrDefault(),
                                CODIGO = (reader["CODIGO"] as int?).GetValueOrDefault(),
                                NUMERO_UNIDAD = reader["NUMERO_UNIDAD"] as string,
                                RESPONSABLE = reader["RESPONSABLE"] as string,
                                PLACA = reader["PLACA"] as string,
                                ID_TIPO = (reader["ID_TIPO"] as int?).GetValueOrDefault(),
                                ANO = reader["ANO"] as string,
                                MODELO = reader["MODELO"] as string,
                                FECHA_COMPRA = reader["FECHA_COMPRA"] as string,
                                ID_RUTA = reader["ID_RUTA"] as string,
                                CAPACIDAD = reader["CAPACIDAD"] as string,
                                ID_UNIDAD = (reader["ID_UNIDAD"] as int?).GetValueOrDefault(),
                                MARCA = reader["MARCA"] as string
                            };
                            lista.Add(Flotas);
                        }
                    }
                }
                con.Close();
                return lista;
            }
          

        }

        /// <summary>
        /// Replaces the local CEDI list with the undeleted divisions of company 1.
        /// </summary>
        public static async Task<Boolean> EscribeCediLite(Entry mensaje)
        {
            List<Cls_CEDIS> listaCedi = new List<Cls_CEDIS>();

            string sqlselect = "SELECT * FROM  CTG_DIVISIONES where ID_COMPANIA=1  and ELIMINADO =0;";

            // Sets the Entry to the helper's status before the reader pass runs the same query
            // again.
            mensaje.Text = EJECUTARLLENASQLITE(sqlselect);


            using (SqlConnection con = new SqlConnection(cadenaConexion))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        await App.Database.DeleteTodasCEDISAsync();
                        while (reader.Read())
                        {
                            // Ordinals 1 and 2 of SELECT * depend on the table's column order:
                            // CODIGO and NOMBRE are taken from the second and third columns.
                            // Reordering the table's columns would change what lands here.
                            var cedi = new Cls_CEDIS
                            {
                                CODIGO = reader.GetString(1),
                                NOMBRE = reader.GetString(2)
                            };
                            await App.Database.SincronizaCEDISAsync(cedi);
                            listaCedi.Add(cedi);
                        }
                    }
                }
                con.Close();
                return true;
            }
            
         
        }
        /// <summary>
        /// Refreshes the local user table from SEG_USUARIOS. It returns false without touching
        /// anything when Xamarin.Essentials reports no internet access.
        /// </summary>
        public static async Task<Boolean> EscribeUSUARIOSLite(Entry mensaje)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) { return false; }

            List<Cls_USUARIOS> listaUSUARIOS = new List<Cls_USUARIOS>();

            // The IS NOT NULL filter matters because CEDULA is cast directly and also feeds
            // ResumenClave below; a NULL would throw InvalidCastException.
            string sqlselect = "select * from SEG_USUARIOS where CEDULA is not null and ID_COMPANIA=1  and ELIMINADO =0;";

           


            // EJECUTAR returns "error " plus the full exception text on failure, so this Entry can
            // show more detail than the LLENASQLITE variant used elsewhere.
            mensaje.Text = EJECUTAR(sqlselect);


            using (SqlConnection con = new SqlConnection(cadenaConexion))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        // The local users are cleared only once the server reader is open, so a
                        // failed query keeps the previous users.
                        await App.Database.DeleteTodasUSUARIOSAsync();
                        while (reader.Read())
                        {
                            // The local PASSWORD is not the server column but the result of
                            // Services.FnGlobales.ResumenClave applied to the cedula and the
                            // server password. Code that checks a typed password against this
                            // local copy must pass it through the same function with the same
                            // cedula. Every column here uses a direct cast and throws on NULL.
                            var usuario = new Cls_USUARIOS
                            {
                                CODIGO = (string)reader["CODIGO"],
                                NOMBRE = (string)reader["NOMBRE"],
                                PASSWORD = Services.FnGlobales.ResumenClave((string)reader["CEDULA"], (string)reader["PASSWORD"]),
                                CORREO = (string)reader["CORREO"],
                                CEDULA = (string)reader["CEDULA"],

                            };
                            await App.Database.SincronizaUSUARIOSAsync(usuario);
                            listaUSUARIOS.Add(usuario);
                        }
                    }
                }
                con.Close();
                return true;
            }
        
        }
        /// <summary>
        /// Returns the undeleted company-1 users straight from the server, with PASSWORD exactly as
        /// stored there rather than passed through ResumenClave. No local write happens.
        /// </summary>
        public static List<Cls_USUARIOS> ObtenerUSUARIOS()
        {
            List<Cls_USUARIOS> lista = new List<Cls_USUARIOS>();
            string sqlselect = "SELECT * FROM  SEG_USUARIOS where ID_COMPANIA=1  and ELIMINADO =0;";


            using (SqlConnection con = new SqlConnection(cadenaConexion))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Unlike EscribeUSUARIOSLite, this query has no CEDULA IS NOT NULL
                            // filter, so any user row with a NULL in these five columns throws at
                            // the direct cast.
                            var usuario = new Cls_USUARIOS
                            {
                                CODIGO = (string)reader["CODIGO"],
                                NOMBRE = (string)reader["NOMBRE"],
                                PASSWORD = (string)reader["PASSWORD"],
                                CORREO = (string)reader["CORREO"],
                                CEDULA = (string)reader["CEDULA"],

                            };
                            lista.Add(usuario);
                        }
                    }
                }
                con.Close();
                return lista;
            }
          
        }


        /// <summary>
        /// Runs one statement on the INTGRADO catalog and reports the outcome as text: "Exito" on
        /// success, "error " plus ex.ToString() on any exception. Callers that show the result
        /// compare it to the exact string "Exito".
        /// </summary>
        private static string EJECUTAR(string comandoSQL, params object[] valores)
        {
            // The `using var` declaration disposes the connection when the method returns, on the
            // catch path as well, so the explicit Close on the success path is not needed to
            // release it.
            using var con = new SqlConnection(cadenaConexion);
            try
            {
                con.Open();
                var comando = new SqlCommand(comandoSQL, con);
                comando.CommandType = CommandType.Text;
                AgregaParametros(comando, valores);
                // ExecuteNonQuery also accepts a SELECT. Its rows are discarded, so "Exito" only
                // means the statement ran without an exception.
                comando.ExecuteNonQuery();
                con.Close();
                Console.WriteLine("Exito");
                return "Exito";
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error");
                return "error " + ex.ToString();
            }
        }
        /// <summary>
        /// Same contract as EJECUTAR, but against the TOMZAPP catalog. The upload methods use it
        /// for detail inserts and for the server-side deletes after a failed detail.
        /// </summary>
        private static string EJECUTAR_TOMZAPP(string comandoSQL, params object[] valores)
        {
            using var con = new SqlConnection(cadenaConexionZenletixApp);
            try
            {
                con.Open();
                var comando = new SqlCommand(comandoSQL, con);
                comando.CommandType = CommandType.Text;
                AgregaParametros(comando, valores);
                comando.ExecuteNonQuery();
                con.Close();
                Console.WriteLine("Exito");
                return "Exito";
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error");
                return "error " + ex.ToString();
            }
        }

        /// <summary>
        /// Runs an INSERT …;SELECT SCOPE_IDENTITY(); batch on TOMZAPP and returns the new server
        /// ID. Worked cases: a result of 57 gives the text "57", which parses to 57. A null result
        /// leaves -1. A DBNull result gives the text "", and TryParse then writes 0. Any exception
        /// returns -1. Callers treat only -1 as failure, so 0 counts as a success.
        /// </summary>
        private static int EJECUTAR_TOMZAPPScalar(string comandoSQL, params object[] valores)
        {
            int id = -1; // Valor por defecto en caso de error

            using var con = new SqlConnection(cadenaConexionZenletixApp);

            try
            {
                con.Open();
                var comando = new SqlCommand(comandoSQL, con);
                comando.CommandType = CommandType.Text;
                // Values bind positionally as @p0, @p1…, so each caller's argument list must
                // follow the order of the @p placeholders in its SQL text.
                AgregaParametros(comando, valores);

                // Usar ExecuteScalar en lugar de ExecuteNonQuery para obtener el ID
                object result = comando.ExecuteScalar();

                if (result != null)
                {
                    // Convertir el resultado a int
                    int.TryParse(result.ToString(), out id);
                }

                con.Close();

                // Para fines de depuración
                Console.WriteLine("Exito");

                // Retornar el ID obtenido
                return id;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error");
                return id; // Retornar -1 u otro valor por defecto en caso de error
            }
        }
        /// <summary>
        /// Same as EJECUTAR on INTGRADO, except that on failure it returns the fixed text "error al
        /// sincronizar" without the exception details.
        /// </summary>
        private static string EJECUTARLLENASQLITE(string comandoSQL, params object[] valores)
        {
            using var con = new SqlConnection(cadenaConexion);
            try
            {
                con.Open();
                var comando = new SqlCommand(comandoSQL, con);
                comando.CommandType = CommandType.Text;
                AgregaParametros(comando, valores);
                comando.ExecuteNonQuery();
                con.Close();
                Console.WriteLine("Exito");
                return "Exito";
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error");
                return "error al sincronizar";
            }
        }

        // Agrega los valores como parámetros @p0, @p1, ... en el orden recibido; los nulos se envían como texto vacío
        private static void AgregaParametros(SqlCommand comando, params object[] valores)
        {
            // A null array only reaches here if a caller passes (object[])null explicitly. A call
            // with no values gets an empty array, and the loop then adds nothing.
            if (valores == null) { return; }
            for (int i = 0; i < valores.Length; i++)
            {
                // Names follow array positions: AgregaParametros(cmd, "A", null) adds @p0 = "A"
                // and @p1 = "" (empty string). A null therefore reaches SQL as '' and not as NULL,
                // so comparisons such as `= @p1` or `IS NULL` behave accordingly.
                comando.Parameters.AddWithValue("@p" + i.ToString(), valores[i] ?? string.Empty);
            }
        }


        /// <summary>
        /// Changes a server password only when both the cedula and the current password match;
        /// otherwise zero rows are updated and no error is raised. The comparison uses VarPASS as
        /// given, with no ResumenClave step.
        /// </summary>
        public static void ActualizaPass(string varCedula, string VarPASS, string VarNewPass)
        {
            string sqlUpdate;

            sqlUpdate = "update  SEG_USUARIOS set PASSWORD  =@p0 where CEDULA= @p1  and PASSWORD =@p2";



            using (SqlConnection con = new SqlConnection(cadenaConexion))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlUpdate, con))
                {
                    // Parameter order follows the SQL text: the new password is @p0, the cedula
                    // @p1 and the current password @p2.
                    AgregaParametros(comando, VarNewPass, varCedula, VarPASS);
                    comando.ExecuteNonQuery();
                }
                con.Close();
            }
        }
        public static void ActualizaGPScliente(string VarCodigo, string VarGps)
        {
            string sqlUpdate;

            sqlUpdate = "update  CTG_CLIENTES set CoordenadasGPS  =@p0 where CODIGO= @p1";



            using (SqlConnection con = new SqlConnection(cadenaConexion))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlUpdate, con))
                {
                    AgregaParametros(comando, VarGps, VarCodigo);
                    comando.ExecuteNonQuery();
                }
                con.Close();
            }
        }

        /// <summary>
        /// Replaces the local list of work types with the TOMZAPP standard jobs whose
        /// characteristic is 'Correctivo' of type 'TIPOS_TRABAJOS_STANDAR'.
        /// </summary>
        public static async Task<Boolean> EscribeTipoTrabajoLite(Entry mensaje)
        {
            List <Cls_Tipo_Trabajo> listaTrabajos = new List<Cls_Tipo_Trabajo>();

            // The batch ends with a second SELECT, written with no separator. The reader below
            // reads only the first result set, because NextResult is never called, so the second
            // statement's rows do not reach the local table.
            string sqlselect = "SELECT ZenletixApp_TRABAJOS_STANDAR.CODIGO, ZenletixApp_TRABAJOS_STANDAR.NOMBRE, ZenletixApp_TRABAJOS_STANDAR.DESCRIPCION, ZenletixApp_Caracteristicas.TIPO, ZenletixApp_Caracteristicas.NOMBRE AS NombreTipo " +
                "FROM ZenletixApp_TRABAJOS_STANDAR INNER JOIN " +
                " ZenletixApp_Caracteristicas ON ZenletixApp_TRABAJOS_STANDAR.TIPO = ZenletixApp_Caracteristicas.CODIGO " +
                "where ZenletixApp_Caracteristicas.NOMBRE='Correctivo' " +
                "and ZenletixApp_Caracteristicas.TIPO='TIPOS_TRABAJOS_STANDAR' select * from ZenletixApp_TRABAJOS_STANDAR where tipo =9";

            mensaje.Text = EJECUTAR_TOMZAPP(sqlselect);

            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        // The local work types are cleared only after the server reader opened, so
                        // a query failure keeps the old list.
                        await App.Database.DeleteTodasTrabajosAsync();
                        while (reader.Read())
                        {   //CODIGO, NOMBRE, DESCRIPCION, ZenletixApp_Caracteristicas.TIPO, ZenletixApp_Caracteristicas.NOMBRE AS NombreTipo 
                            // CODIGO must come back as exactly int; any other type or NULL becomes
                            // 0 through `as int?`. The text columns become null for DBNull.
                            var trabajo = new Cls_Tipo_Trabajo
                            {
                                CODIGO = (reader["CODIGO"] as int?).GetValueOrDefault(),
                                NOMBRE = reader["NOMBRE"] as string,
                                DESCRIPCION = reader["DESCRIPCION"] as string,
                                TIPO = reader["TIPO"] as string,
                                NombreTipo = reader["NombreTipo"] as string


                            };
                            await App.Database.SincronizaTrabajosAsync(trabajo);
                            listaTrabajos.Add(trabajo);
                        }
                    }
                }
                con.Close();
                return true;
            }
        }
        /// <summary>
        /// ZenletixApp_Caracteristicas serves several lookup lists; each download method below
        /// selects one TIPO value and copies CODIGO and NOMBRE into its own local table.
        /// </summary>
        public static async Task<Boolean> EscribeCombustiblesLite(Entry mensaje)
        {
            List<Cls_Tipo_Combustible> lista = new List<Cls_Tipo_Combustible>();

            string sqlselect = "SELECT * FROM  ZenletixApp_Caracteristicas where TIPO = 'TIPO_COMBUSTIBLE'";

            mensaje.Text = EJECUTAR_TOMZAPP(sqlselect);

            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        await App.Database.Delete_Tipo_Combustible();
                        while (reader.Read())
                        {
                            // Convert.ToInt32 accepts any numeric type or numeric string in
                            // CODIGO, but throws on DBNull.
                            var Tipo = new Cls_Tipo_Combustible
                            {
                                Codigo = Convert.ToInt32(reader["CODIGO"]),
                                NOMBRE = reader["NOMBRE"] as string,
                               

                            };
                            await App.Database.SincronizaListaCombustibleAsync(Tipo);
                            lista.Add(Tipo);
                        }
                    }
                }
                con.Close();
                return true;
            }
        }
        /// <summary>
        /// Same pattern as the fuel list, with TIPO 'TIPO_PROVEEDORES' copied into the local
        /// supplier table.
        /// </summary>
        public static async Task<Boolean> EscribeProveedoresLite(Entry mensaje)
        {
            List<Cls_Proveedores> lista = new List<Cls_Proveedores>();

            string sqlselect = "SELECT * FROM  ZenletixApp_Caracteristicas where TIPO = 'TIPO_PROVEEDORES'";

            mensaje.Text = EJECUTAR_TOMZAPP(sqlselect);

            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        await App.Database.Delete_Proveedores();
                        while (reader.Read())
                        {
                            var Tipo = new Cls_Proveedores
                            {
                                Codigo = Convert.ToInt32(reader["CODIGO"]),
                                NOMBRE = reader["NOMBRE"] as string,


                            };
                            await App.Database.SincronizaListaProveedoresAsync(Tipo);
                            lista.Add(Tipo);
                        }
                    }
                }
                con.Close();
                return true;
            }
        }
        /// <summary>
        /// Copies the cylinder equivalence table: ID goes to Codigo, the CODIGO text goes to NOMBRE
        /// and EquivalenciaLitros goes to Equivalencia. The same CODIGO column is joined on
        /// Capacidad by the order-of-production and pending-change detail queries further down.
        /// </summary>
        public static async Task<Boolean> EscribeCapacidadesLite(Entry mensaje)
        {

            List<Cls_CAPACIDAD_CILINDROS> lista = new List<Cls_CAPACIDAD_CILINDROS>();

            string sqlselect = "select * from ZenletixApp_CilindrosEquivalencias";

            mensaje.Text = EJECUTAR_TOMZAPP(sqlselect);

            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        await App.Database.DeleteTodasCapacidadAsync();
                        while (reader.Read())
                        {
                            // EquivalenciaLitros must be a SQL float (double) to survive `as
                            // double?`; any other type or NULL becomes 0.
                            var capacidad = new Cls_CAPACIDAD_CILINDROS
                            {
                                Codigo = Convert.ToInt32(reader["ID"]),
                                NOMBRE = reader["CODIGO"] as string,
                                Equivalencia = (reader["EquivalenciaLitros"] as double?).GetValueOrDefault(),

                            };
                            await App.Database.SincronizaListaCapacidadesAsync(capacidad);
                            lista.Add(capacidad);
                        }
                    }
                }
                con.Close();
                return true;
            }
        }

        /// <summary>
        /// Copies the 'TIPO_CILINDRO_REMESA' characteristics into the local remesa-type list.
        /// </summary>
        public static async Task<Boolean> Escribe_Tipos_remesas_Lite(Entry mensaje)
        {
            List<Cls_TIPO_CILINDRO_REMESA> lista = new List<Cls_TIPO_CILINDRO_REMESA>();

            string sqlselect = "SELECT * FROM  ZenletixApp_Caracteristicas where TIPO = 'TIPO_CILINDRO_REMESA'";

            mensaje.Text = EJECUTAR_TOMZAPP(sqlselect);

            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        await App.Database.DeleteTodasTiposRemesasAsync();
                        while (reader.Read())
                        {   // Codigo,Nombre
                            var capacidad = new Cls_TIPO_CILINDRO_REMESA
                            {
                                Codigo = Convert.ToInt32(reader["CODIGO"]),
                                NOMBRE = reader["NOMBRE"] as string,


                            };
                            await App.Database.SincronizaListaTiposRemesasAsync(capacidad);
                            lista.Add(capacidad);
                        }
                    }
                }
                con.Close();
                return true;
            }
         
        }
        /// <summary>
        /// Copies the 'TIPO_VISITA_TECNICA' characteristics into the local report-type list.
        /// </summary>
        public static async Task<Boolean> Escribe_Tipos_reporte_Lite(Entry mensaje)
        {
            List<Cls_Tipo_Reporte> lista = new List<Cls_Tipo_Reporte>();

            string sqlselect = "SELECT * FROM  ZenletixApp_Caracteristicas where TIPO = 'TIPO_VISITA_TECNICA'";

            mensaje.Text = EJECUTAR_TOMZAPP(sqlselect);

            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        await App.Database.DeleteTodasTiposReportesAsync();
                        while (reader.Read())
                        {   // Codigo,Nombre
                            var Tipos = new Cls_Tipo_Reporte
                            {
                                Codigo = Convert.ToInt32(reader["CODIGO"]),
                                NOMBRE = reader["NOMBRE"] as string,


                            };
                            await App.Database.SincronizaListaTiposReportesAsync(Tipos);
                            lista.Add(Tipos);
                        }
                    }
                }
                con.Close();
                return true;
            }
           
        }
        /// <summary>
        /// Copies the 'TIPO_BODEGA_DESTINO_REMESA' characteristics into the local
        /// destination-warehouse list.
        /// </summary>
        public static async Task<Boolean> Escribe_Bodegas_Destino_Lite(Entry mensaje)
        {
            List<Cls_BODEGA_DESTINO_REMESA> lista = new List<Cls_BODEGA_DESTINO_REMESA>();

            string sqlselect = "SELECT * FROM  ZenletixApp_Caracteristicas where TIPO = 'TIPO_BODEGA_DESTINO_REMESA'";

            mensaje.Text = EJECUTAR_TOMZAPP(sqlselect);

            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        await App.Database.DeleteTodasBodegasDestinoRemesaAsync();
                        while (reader.Read())
                        {   // Codigo,Nombre
                            var capacidad = new Cls_BODEGA_DESTINO_REMESA
                            {
                                Codigo = Convert.ToInt32(reader["CODIGO"]),
                                NOMBRE = reader["NOMBRE"] as string,


                            };
                            await App.Database.SincronizaListaBodegasDestinoRemesasAsync(capacidad);
                            lista.Add(capacidad);
                        }
                    }
                }
                con.Close();
                return true;
            }
        }
        /// <summary>
        /// Copies the 'TipoCargaGraneleraVrsFact' characteristics into the local load-type list.
        /// </summary>
        public static async Task<Boolean> EscribeTipoCargaGraneleraVrsFact(Entry mensaje)
        {
            List<CLS_Tipo_CargaGranelera> lista = new List<CLS_Tipo_CargaGranelera>();

            string sqlselect = "SELECT * FROM  ZenletixApp_Caracteristicas where TIPO = 'TipoCargaGraneleraVrsFact'";

            mensaje.Text = EJECUTAR_TOMZAPP(sqlselect);

            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        await App.Database.DeleteTipoCargaGranelera();
                        while (reader.Read())
                        {
                            var Tipo = new CLS_Tipo_CargaGranelera
                            {
                                Codigo = Convert.ToInt32(reader["CODIGO"]),
                                NOMBRE = reader["NOMBRE"] as string,


                            };
                            await App.Database.SincronizaListaTipoCargaGraneleraAsync(Tipo);
                            lista.Add(Tipo);
                        }
                    }
                }
                con.Close();
                return true;
            }
        }
        /// <summary>
        /// Replaces the local materials list; the server's Descripcion column is stored as
        /// Material.
        /// </summary>
        public static async Task<Boolean> EscribeMaterialesLite(Entry mensaje)
        {
            List<Cls_Materiales> listaMateriales = new List<Cls_Materiales>();

            string sqlselect =  "SELECT * from ZenletixApp_ListaMateriales";

            mensaje.Text = EJECUTAR_TOMZAPP(sqlselect);

            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        await App.Database.DeleteTodasMaterialesAsync();
                        while (reader.Read())
                        {
                            var material = new Cls_Materiales
                            {
                                CodigoMaterial = (reader["Codigo"] as int?).GetValueOrDefault(),
                                Tipo = reader["Tipo"] as string,
                                Material = reader["Descripcion"] as string
                            };
                            await App.Database.SincronizaMateriales(material);
                            listaMateriales.Add(material);
                        }
                    }
                }
                con.Close();
                return true;
            }
           
        }
        /// <summary>
        /// Replaces the complete local fleet list with every row of ZenletixApp_FLOTA.
        /// </summary>
        public static async Task<Boolean> EscribeTodasFlotasLite(Entry mensaje)
        {
            List<Cls_FLOTA_TODAS> ListaFlota = new List<Cls_FLOTA_TODAS>();

            string sqlselect = "select * from ZenletixApp_FLOTA";

            mensaje.Text = EJECUTAR_TOMZAPP(sqlselect);

            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        // This clears the complete-list table, which is separate from the
                        // per-responsible table that EscribeFlotasLite clears with
                        // DeleteTodasFLOTASAsync.
                        await App.Database.DeleteTodasFLOTAS_Lista_CompletaAsync();
                        while (reader.Read())
                        {
                            // The field mapping is the same as in ObtenerFlotas, so the same `as`
                            // rules apply: a wrong runtime type or NULL gives 0 or null.
                            var flota = new Cls_FLOTA_TODAS
                            {
                                ID_COMPANIA = (reader["ID_COMPANIA"] as float?).GetValueOrDefault(),
                                CODIGO = (reader["CODIGO"] as int?).GetValueOrDefault(),
                                NUMERO_UNIDAD = reader["NUMERO_UNIDAD"] as string,
                                RESPONSABLE = reader["RESPONSABLE"] as string,
                                PLACA = reader["PLACA"] as string,
                                ID_TIPO = (reader["ID_TIPO"] as int?).GetValueOrDefault(),
                                ANO = reader["ANO"] as string,
                                MODELO = reader["MODELO"] as string,
                                FECHA_COMPRA = reader["FECHA_COMPRA"] as string,
                                ID_RUTA = reader["ID_RUTA"] as string,
                                CAPACIDAD = reader["CAPACIDAD"] as string,
                                ID_UNIDAD = (reader["ID_UNIDAD"] as int?).GetValueOrDefault(),
                                MARCA = reader["MARCA"] as string
                            };
                            await App.Database.SincronizaFLOTASAsync(flota);
                            ListaFlota.Add(flota);
                        }
                    }
                }
                con.Close();
                return true;
            }
          
        }
        /// <summary>
        /// Replaces the local fleet table with the fleets whose RESPONSABLE equals the given value.
        /// A null RESPONSABLE is sent as '' and matches only rows holding an empty string, not rows
        /// where RESPONSABLE is NULL.
        /// </summary>
        public static async Task<Boolean> EscribeFlotasLite(Entry mensaje, string RESPONSABLE)
        {
            List<Cls_FLOTA> ListaFlota = new List<Cls_FLOTA>();

            string sqlselect = "select * from ZenletixApp_FLOTA where RESPONSABLE = @p0";

            // The helper runs with the same @p0 binding, so its status reflects the same filtered
            // query.
            mensaje.Text = EJECUTAR_TOMZAPP(sqlselect, RESPONSABLE);

            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    AgregaParametros(comando, RESPONSABLE);
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        // The local table is emptied after the reader opened. If the responsible
                        // has no fleets, the local table ends up empty.
                        await App.Database.DeleteTodasFLOTASAsync();
                        while (reader.Read())
                        {
                            var flota = new Cls_FLOTA
                            {
                                ID_COMPANIA = (reader["ID_COMPANIA"] as float?).GetValueOrDefault(),
                                CODIGO = (reader["CODIGO"] as int?).GetValueOrDefault(),
                                NUMERO_UNIDAD = reader["NUMERO_UNIDAD"] as string,
                                RESPONSABLE = reader["RESPONSABLE"] as string,
                                PLACA = reader["PLACA"] as string,
                                ID_TIPO = (reader["ID_TIPO"] as int?).GetValueOrDefault(),
                                ANO = reader["ANO"] as string,
                                MODELO = reader["MODELO"] as string,
                                FECHA_COMPRA = reader["FECHA_COMPRA"] as string,
                                ID_RUTA = reader["ID_RUTA"] as string,
                                CAPACIDAD = reader["CAPACIDAD"] as string,
                                ID_UNIDAD = (reader["ID_UNIDAD"] as int?).GetValueOrDefault(),
                                MARCA = reader["MARCA"] as string
                            };
                            await App.Database.SincronizaFLOTASAsync(flota);
                            ListaFlota.Add(flota);
                        }
                    }
                }
                con.Close();
                return true;
            }
           
        }
        /// <summary>
        /// Replaces the local warehouse list; the server ID is stored as CodigoCisterna.
        /// </summary>
        public static async Task<Boolean> EscribeListasBodegasLite(Entry mensaje)
        {
            List<Cls_lista_Bodegas> Lista = new List<Cls_lista_Bodegas>();

            string sqlselect = "select * from ZenletixApp_Bodegas";

            mensaje.Text = EJECUTAR_TOMZAPP(sqlselect);

            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        await App.Database.DeleteTodasBODEGASAsync();
                        while (reader.Read())
                        {
                            var Bodega = new Cls_lista_Bodegas
                            {
                                CodigoCisterna = (reader["ID"] as int?).GetValueOrDefault(),
                                Tipo = reader["Tipo"] as string,
                                Capacidad = (reader["Capacidad"] as double?).GetValueOrDefault(),
                                Densidad = (reader["Densidad"] as double?).GetValueOrDefault(),
                                Responsable = reader["Responsable"] as string,
                                Observaciones = reader["Observaciones"] as string,
                                ubicacion = reader["ubicacion"] as string,
                                Nombre = reader["Nombre"] as string

                            };
                            await App.Database.SincronizaBodegasAsync(Bodega);
                            Lista.Add(Bodega);
                        }
                    }
                }
                con.Close();
                return true;
            }
          
        }
        /// <summary>
        /// Replaces the local warehouse-with-fleet list. The INNER JOIN drops any warehouse whose
        /// CodigoFlota matches no fleet CODIGO.
        /// </summary>
        public static async Task<Boolean> EscribeListasBodegasFlotasLite(Entry mensaje)
        {
            List<Cls_lista_Bodegas_Flotas> Lista = new List<Cls_lista_Bodegas_Flotas>();

            // Nombre appears twice in the SELECT list. The reader's by-name lookup returns the
            // first match, and both entries come from the same column.
            string sqlselect = "SELECT ZenletixApp_Bodegas.CodigoFlota, ZenletixApp_Bodegas.Tipo," +
                "ZenletixApp_Bodegas.Nombre, ZenletixApp_Bodegas.ID, ZenletixApp_Bodegas.Nombre,ZenletixApp_Bodegas.Capacidad,ZenletixApp_Bodegas.Densidad," +
                " ZenletixApp_Bodegas.Responsable,ZenletixApp_Bodegas.Observaciones,ZenletixApp_Bodegas.ubicacion, ZenletixApp_FLOTA.PLACA " +
                "FROM ZenletixApp_Bodegas " +
                "INNER JOIN  ZenletixApp_FLOTA ON ZenletixApp_Bodegas.CodigoFlota = ZenletixApp_FLOTA.CODIGO";

            mensaje.Text = EJECUTAR_TOMZAPP(sqlselect);

            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        await App.Database.DeleteTodasBODEGASFlotasAsync();
                        while (reader.Read())
                        {
                            var Bodega = new Cls_lista_Bodegas_Flotas
                            {
                                CodigoCisterna = (reader["ID"] as int?).GetValueOrDefault(),
                                Tipo = reader["Tipo"] as string,
                                Capacidad = (reader["Capacidad"] as double?).GetValueOrDefault(),
                                Densidad = (reader["Densidad"] as double?).GetValueOrDefault(),
                                Responsable = reader["Responsable"] as string,
                                Observaciones = reader["Observaciones"] as string,
                                ubicacion = reader["ubicacion"] as string,
                                Nombre = reader["Nombre"] as string,
                                CodigoFlota = (reader["CodigoFlota"] as int?).GetValueOrDefault(),
                                PLACA = reader["PLACA"] as string

                            };
                            await App.Database.SincronizaBodegasFlotasAsync(Bodega);
                            Lista.Add(Bodega);
                        }
                    }
                }
                con.Close();
                return true;
            }
           
        }
        /// <summary>
        /// Uploads each pending initial-info record as one row. Success marks the record processed
        /// locally; a failure leaves it pending, so the next call retries it. Records are
        /// independent, so one failure does not stop the rest.
        /// </summary>
        public static async Task<Boolean> Escribe_Info_Inicial_SQL(Entry mensaje)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) { return false; }

            List<Cls_Info_Inicial> listaInfoInicial = await App.Database.GetInfoInicialSinProcesarAsync();
            if (listaInfoInicial != null)
            {
                foreach (var Registro in listaInfoInicial)
                {
                    string sqlinsert = "insert into ZenletixApp_Info_Inicial_Cilindros_Granel(ID,Nplaca, KMInicial, AYUDANTE, AYUDANTE2,Lect_Inicial,P_Inicial,TIPO,Ruta,UsuarioIntGrado, Date, Version,CodigoFlota)" +
                    "values(";
                    // Numbers are concatenated with InvariantCulture so the decimal separator is
                    // always '.'. For example, KMInicial 1234.5 becomes 1234.5. Under a culture
                    // that writes "1234,5", the comma would split it into two SQL values and break
                    // the column count. The local ID is written into the server ID column.
                    sqlinsert = sqlinsert + Registro.ID.ToString() + ",@p0," + Registro.KMInicial.ToString(CultureInfo.InvariantCulture) + ",@p1,@p2," + Registro.Lect_Inicial.ToString(CultureInfo.InvariantCulture) + "," + Registro.P_Inicial.ToString(CultureInfo.InvariantCulture) +
                        ",@p3,@p4,@p5,@p6,@p7," + Registro.CodigoPlaca.ToString() + ");SELECT SCOPE_IDENTITY();";


                    // The eight values bind as @p0–@p7 in the order of the column list: Nplaca,
                    // AYUDANTE, AYUDANTE2, TIPO, Ruta, UsuarioIntGrado, Date and Version. The date
                    // is sent as "yyyy-MM-dd HH:mm:ss" text.
                    if (EJECUTAR_TOMZAPPScalar(sqlinsert, Registro.Nplaca, Registro.AYUDANTE, Registro.AYUDANTE2, Registro.TIPO, Registro.Ruta,
                        Registro.UsuarioIntGrado, Registro.Date.ToString("yyyy-MM-dd HH:mm:ss"), Registro.Version) != -1) // si se inserta bien primero en base nube se pone en BD local Prosesado   PROCESADO = 0
                    {
                        await App.Database.PoneProcesadoInfoInicialAsync(Registro.ID);
                    }

                }
            }



            return true;
        }

        /// <summary>
        /// Inserts one sync-log row synchronously; the returned ID or -1 is ignored, so a failed
        /// log write leaves no trace except the console line.
        /// </summary>
        public static void Escribe_Bitacora(Cls_Bitacora_Sincronizacion b)
        {
            string sqlinsert = "insert into ZenletixApp_Bitacora_Sincronizacion(UsuarioIntGrado,IdRutaIntegrado,IdDispositivo, Fecha, Tipo)" +
              "values(";
            sqlinsert = sqlinsert + "@p0,@p1,@p2,@p3,@p4);SELECT SCOPE_IDENTITY();"; 

            EJECUTAR_TOMZAPPScalar(sqlinsert, b.UsuarioIntGrado, b.IdRutaIntegrado, b.IdDispositivo, b.Fecha.ToString("yyyy-MM-dd HH:mm:ss"), b.Tipo);
        }
        /// <summary>
        /// Uploads pending ERP visits with their materials. Each visit header yields a server ID,
        /// each material row is inserted under it, and the visit is marked processed only if every
        /// material insert reported "Exito".
        /// </summary>
        public static async Task<Boolean> Escribe_VistaERP_SQL(Entry mensaje)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) { return false; }

            List<Cls_Visitas_ERP> listaVisitas = await App.Database.GetVisitasERPAsync();
            if (listaVisitas != null)
            {
                foreach (var Registro in listaVisitas)
                {

                    // Starts false and becomes true only after the header insert succeeds. A visit
                    // whose header insert fails stays pending without any server-side delete.
                    bool SeProcesoTodo = false;

                    string sqlinsert = "insert into ZenletixApp_Visitas_ERP(UsuarioIntGrado,NombreCliente, IdCliente, Contacto,Telefono,Email,Direccion,ConsumoCilindrosSemanal,Cilindros_Libras,Fecha,ID_Caracteristicas_Lugar,ID_Trabajo_Realizar,duracion_Aproximada,ID_Tanque,Serie_Tanque,Capacidad_Tanque,IdDispositivo,GPS,Observaciones,EstadoActualInstalacion,Requerimientos,HorarioTrabajo,ConsumoBTU,TipoEquipos)" +
                    "values(";
                    // Placeholders @p0–@p19 must line up with the 20 arguments below in the same
                    // order. Adding a text column means inserting its placeholder and its argument
                    // at matching positions, and renumbering the placeholders that follow.
                    sqlinsert = sqlinsert + "@p0,@p1,@p2,@p3,@p4,@p5,@p6," + Registro.ConsumoCilindrosSemanal.ToString(CultureInfo.InvariantCulture) + "," +
                        Registro.Cilindros_Libras.ToString(CultureInfo.InvariantCulture) + ",@p7,@p8,@p9,@p10," + Registro.ID_Tanque.ToString()+
                        ",@p11," + Registro.Capacidad_Tanque.ToString(CultureInfo.InvariantCulture) + ",@p12,@p13,@p14,@p15,@p16,@p17,@p18,@p19);SELECT SCOPE_IDENTITY();";

                    int IDNube = EJECUTAR_TOMZAPPScalar(sqlinsert, Registro.UsuarioIntGrado, Registro.NombreCliente, Registro.IdCliente, Registro.Contacto,
                        Registro.Telefono, Registro.Email, Registro.Direccion, Registro.Fecha.ToString("yyyy-MM-dd HH:mm:ss"), Registro.ID_Caracteristicas_Lugar,
                        Registro.ID_Trabajo_Realizar, Registro.duracion_Aproximada, Registro.Serie_Tanque, Registro.IdDispositivo, Registro.GPS,
                        Registro.Observaciones, Registro.EstadoActualInstalacion, Registro.Requerimientos, Registro.HorarioTrabajo, Registro.ConsumoBTU, Registro.TipoEquipos);
                   
                    if (IDNube != -1) // si se inserta bien primero en base nube se pone en BD local Prosesado   PROCESADO = 0
                    {
                       // The server ID is stored on the local visit before the materials are sent,
                       // so it is recorded even if the materials later fail and the server rows
                       // are deleted.
                       await App.Database.ActualizaIdnubeAdjuntoAsync(Registro.ID,IDNube);

                        // An empty or null materials list leaves this true, so a visit with no
                        // materials is marked processed right after its header.
                        SeProcesoTodo = true;

                        var Lista = await App.Database.GetDetallesListaMaterialesAsync(Registro.ID);
                        if (Lista != null)
                        {
                            foreach (var DetalleMaterial in Lista)
                            {

                                string sqlinsertDetalle = "insert into ZenletixApp_Visitas_Materiales_ERP(Id_sqlite, ID_Visita, CodigoMaterial, Material, CedulaMaterial, Tipo,TipoMaterial ,Cantidad ,Medida,IdNubeVisita)" +
                              "values(";
                                // The local material ID, the local visit ID, the material code,
                                // Cantidad and the server visit ID are concatenated inline; the
                                // five text fields go as @p0–@p4.
                                sqlinsertDetalle = sqlinsertDetalle + DetalleMaterial.ID.ToString() + "," + DetalleMaterial.ID_Visita.ToString() + ","
                                    + DetalleMaterial.CodigoMaterial.ToString() + ",@p0,@p1,@p2,@p3," + DetalleMaterial.Cantidad.ToString() + ",@p4, "
                                    + IDNube.ToString()+")";

                                // Each detail overwrites the Entry, so after the loop it shows the
                                // status of the last material inserted.
                                mensaje.Text = EJECUTAR_TOMZAPP(sqlinsertDetalle, DetalleMaterial.Material, DetalleMaterial.CedulaMaterial, DetalleMaterial.Tipo,
                                    DetalleMaterial.TipoMaterial, DetalleMaterial.Medida);

                                // One failure clears the flag, but the loop keeps inserting the
                                // remaining materials; all of them are removed by the delete in
                                // the else branch below.
                                if (mensaje.Text != "Exito")
                                {
                                    SeProcesoTodo = false;
                                }

                            }
                        }


                        if (SeProcesoTodo)
                        {
                            await App.Database.PoneProcesadoVisitaErpAsync(Registro.ID);
                        }
                        else
                        {
                            // Falló un detalle: se borra lo enviado, para que el próximo envío no lo repita.
                            EJECUTAR_TOMZAPP("delete from ZenletixApp_Visitas_Materiales_ERP where IdNubeVisita = @p0; delete from ZenletixApp_Visitas_ERP where ID = @p0", IDNube);
                        }

                    }

                }
            }

           
            
            return true;
        }
        /// <summary>
        /// Uploads pending bulk-unload headers and their detail lines under the same
        /// header-then-details, delete-on-failure scheme as the ERP visits.
        /// </summary>
        public static async Task<Boolean> Escribe_DESCARGA(Entry mensaje)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) { return false; }

            List<Cls_Descargas_Graneleras_VRS_Facturacion> listaDescargas = await App.Database.GetDescargasAsync();
            if (listaDescargas != null)
            {
                foreach (var Registro in listaDescargas)
                {

                    bool SeProcesoTodo = false;

                    string sqlinsert = "insert into ZenletixApp_Descargas_Graneleras_VRS_Facturacion(UsuarioIntGrado,Fecha, GPS, Nplaca, CodigoPlaca)" +
                    "values(";
                    // CodigoPlaca is concatenated as an integer, so @p0–@p3 map to
                    // UsuarioIntGrado, Fecha, GPS and Nplaca.
                    sqlinsert = sqlinsert + "@p0,@p1,@p2,@p3," + Registro.CodigoPlaca.ToString() +  ");SELECT SCOPE_IDENTITY();";
                    
                    int IDNube = EJECUTAR_TOMZAPPScalar(sqlinsert, Registro.UsuarioIntGrado, Registro.Fecha.ToString("yyyy-MM-dd HH:mm:ss"), Registro.GPS, Registro.Nplaca);

                    if (IDNube != -1) // si se inserta bien primero en base nube se pone en BD local Prosesado   PROCESADO = 0
                    {
                        // The server header ID is written to the local header before the details
                        // are read and sent.
                        await App.Database.ActualizaIdnubeDescargasDetalleAsync(Registro.ID, IDNube);

                        SeProcesoTodo = true;

                        var Lista = await App.Database.GetDetallesListaDescargasAsync(Registro.ID);
                        if (Lista != null)
                        {
                            foreach (var Detalles in Lista)
                            {

                                string sqlinsertDetalle = "insert into ZenletixApp_Descargas_Graneleras_VRS_Facturacion_Detalles(IdNubeEncabezado, CantidadLitros, FechaHoraDescarga,UsuarioIntGrado ,Fecha ,Observaciones)" +
                              "values(";
                                // Each detail carries the server header ID and the litres
                                // formatted with InvariantCulture. The two dates are sent as
                                // "yyyy-MM-dd HH:mm:ss" text.
                                sqlinsertDetalle = sqlinsertDetalle + IDNube.ToString() + ","
                                    + Detalles.CantidadLitros.ToString(CultureInfo.InvariantCulture) + ",@p0,@p1,@p2,@p3)";

                                mensaje.Text = EJECUTAR_TOMZAPP(sqlinsertDetalle, Detalles.FechaHoraDescarga.ToString("yyyy-MM-dd HH:mm:ss"), Detalles.UsuarioIntGrado,
                                    Detalles.Fecha.ToString("yyyy-MM-dd HH:mm:ss"), Detalles.Observaciones);

                                if (mensaje.Text != "Exito")
                                {
                                    SeProcesoTodo = false;
                                }

                            }
                        }


                        if (SeProcesoTodo)
                        {
                            await App.Database.PoneProcesadoDescargasAsync(Registro.ID);
                        }
                        else
                        {
                            // Falló un detalle: se borra lo enviado, para que el próximo envío no lo repita.
                            EJECUTAR_TOMZAPP("delete from ZenletixApp_Descargas_Graneleras_VRS_Facturacion_Detalles where IdNubeEncabezado = @p0; delete from ZenletixApp_Descargas_Graneleras_VRS_Facturacion where ID = @p0", IDNube);
                        }

                    }

                }
            }



            return true;
        }

        /// <summary>
        /// Lists the arrival ('Llegada') remesa headers for a route whose Cambios flag is still 0.
        /// Actualiza_Cambios_Remesa_True sets that flag to 1, and the header then drops out of this
        /// list.
        /// </summary>
        public static List<Cls_Remesas_Cilindros> ObtenerEncabezadosRemesasCambios(string Ruta)
        {
            List<Cls_Remesas_Cilindros> lista = new List<Cls_Remesas_Cilindros>();

            string sqlselect = "SELECT * FROM ZenletixApp_Remesa_Cilindros where Ruta=@p0 AND Tipo='Llegada' AND Cambios=0";


            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    AgregaParametros(comando, Ruta);
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // HoraFecha is cast directly to DateTime and throws on NULL; the other
                            // fields fall back to 0 or null through `as`.
                            var remesa = new Cls_Remesas_Cilindros
                            {
                                ID = (reader["ID"] as int?).GetValueOrDefault(),
                                UsuarioIntGrado = reader["UsuarioIntGrado"] as string,
                                Fecha = (DateTime)reader["HoraFecha"],
                                GPS = reader["GPS"] as string,
                                Nplaca = reader["Nplaca"] as string,
                                CodigoPlaca = (reader["CodigoPlaca"] as int?).GetValueOrDefault(),
                                Tipo = reader["Tipo"] as string,
                                Ruta = reader["Ruta"] as string,
                                IdRemesa = reader["IdRemesa"] as string


                            };
                            lista.Add(remesa);
                        }
                    }
                }
                con.Close();
                return lista;
            }
            
        }

        /// <summary>
        /// Same as the Cambios list, but filtered on Produccion = 0. Escribe_Orden_Produccion,
        /// through Actualiza_Orden_Produccion_Remesa_True, sets that flag to 1.
        /// </summary>
        public static List<Cls_Remesas_Cilindros> ObtenerEncabezadosRemesasOrdenProduccion(string Ruta)
        {
            List<Cls_Remesas_Cilindros> lista = new List<Cls_Remesas_Cilindros>();

            string sqlselect = "SELECT * FROM ZenletixApp_Remesa_Cilindros where Ruta=@p0 AND Tipo='Llegada' AND Produccion=0";


            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    AgregaParametros(comando, Ruta);
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var remesa = new Cls_Remesas_Cilindros
                            {
                                ID = (reader["ID"] as int?).GetValueOrDefault(),
                                UsuarioIntGrado = reader["UsuarioIntGrado"] as string,
                                Fecha = (DateTime)reader["HoraFecha"],
                                GPS = reader["GPS"] as string,
                                Nplaca = reader["Nplaca"] as string,
                                CodigoPlaca = (reader["CodigoPlaca"] as int?).GetValueOrDefault(),
                                Tipo = reader["Tipo"] as string,
                                Ruta = reader["Ruta"] as string,
                                IdRemesa = reader["IdRemesa"] as string


                            };
                            lista.Add(remesa);
                        }
                    }
                }
                con.Close();
                return lista;
            }

        }

        /// <summary>
        /// Marks one production order as imported, which moves it from ObtenerOrdenProduccion
        /// (Importado IS NULL) to ObtenerOrdenProduccionImportado. A null Importado is sent as ''
        /// by AgregaParametros, which is not NULL, so it still counts as imported.
        /// </summary>
        public static void ActualizarOrdeProduccionImportado(string Importado, int ID)
        {
            string sqlUpdate;

            sqlUpdate = "update  ZenletixApp_ORDEN_PRODUCCION set Importado  =@p0 where ID = " + ID.ToString() + " ";

            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlUpdate, con))
                {
                    AgregaParametros(comando, Importado);
                    comando.ExecuteNonQuery();
                }
                con.Close();
            }
        }

        /// <summary>
        /// Marks one cylinder transfer as imported, with the same NULL and '' rule as the
        /// production-order version.
        /// </summary>
        public static void ActualizarTrasladoImportado(string Importado, int ID)
        {
            string sqlUpdate;

            sqlUpdate = "update  ZenletixApp_TRASLADOS_DE_CILINDROS set Importado  =@p0 where ID = " + ID.ToString() + " ";

            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlUpdate, con))
                {
                    AgregaParametros(comando, Importado);
                    comando.ExecuteNonQuery();
                }
                con.Close();
            }
        }
        /// <summary>
        /// Returns the production orders not yet imported whose Fecha falls on Fecha's calendar
        /// day, from 00:00:00 to 23:59:59 inclusive. The time part of the argument is ignored.
        /// </summary>
        public static List<Cls_ORDEN_PRODUCCION> ObtenerOrdenProduccion(DateTime Fecha)
        {
            List<Cls_ORDEN_PRODUCCION> lista = new List<Cls_ORDEN_PRODUCCION>();

            // The date bounds are concatenated as 'yyyy-MM-dd hh:mm:ss' literals. A row stamped in
            // the last second's fraction after 23:59:59 falls outside the window.
            string sqlselect = "SELECT * FROM ZenletixApp_ORDEN_PRODUCCION where Importado is null and Fecha >= '" +
                Fecha.ToString("yyyy-MM-dd") + " 00:00:00' AND Fecha <= '" + Fecha.ToString("yyyy-MM-dd") + " 23:59:59'";


            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The server ID is stored as IdNubeEncabezadoRemesa. Fecha is cast
                            // directly and throws on NULL; Cantidad_Litros must be a SQL float to
                            // survive `as double?`.
                            var orden = new Cls_ORDEN_PRODUCCION
                            {
                                IdNubeEncabezadoRemesa = (reader["ID"] as int?).GetValueOrDefault(),
                                Encargado = reader["Encargado"] as string,
                                Fecha = (DateTime)reader["Fecha"],
                                Ruta = reader["Ruta"] as string,
                                DestinoFinal = reader["DestinoFinal"] as string,
                                Litros = (reader["Cantidad_Litros"] as double?).GetValueOrDefault(),
                                Observaciones = reader["Observaciones"] as string,
                                NombreOrigen = reader["NombreOrigen"] as string,
                                NombreCarreta = reader["NombreCarreta"] as string 

                            };
                            lista.Add(orden);
                        }
                    }
                }
                con.Close();
                return lista;
            }

        }
        /// <summary>
        /// Same day window and mapping as ObtenerOrdenProduccion, restricted to orders already
        /// marked imported.
        /// </summary>
        public static List<Cls_ORDEN_PRODUCCION> ObtenerOrdenProduccionImportado(DateTime Fecha)
        {
            List<Cls_ORDEN_PRODUCCION> lista = new List<Cls_ORDEN_PRODUCCION>();

            string sqlselect = "SELECT * FROM ZenletixApp_ORDEN_PRODUCCION where Importado is not null and Fecha >= '" +
                Fecha.ToString("yyyy-MM-dd") + " 00:00:00' AND Fecha <= '" + Fecha.ToString("yyyy-MM-dd") + " 23:59:59'";


            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var orden = new Cls_ORDEN_PRODUCCION
                            {
                                IdNubeEncabezadoRemesa = (reader["ID"] as int?).GetValueOrDefault(),
                                Encargado = reader["Encargado"] as string,
                                Fecha = (DateTime)reader["Fecha"],
                                Ruta = reader["Ruta"] as string,
                                DestinoFinal = reader["DestinoFinal"] as string,
                                Litros = (reader["Cantidad_Litros"] as double?).GetValueOrDefault(),
                                Observaciones = reader["Observaciones"] as string,
                                NombreOrigen = reader["NombreOrigen"] as string,
                                NombreCarreta = reader["NombreCarreta"] as string

                            };
                            lista.Add(orden);
                        }
                    }
                }
                con.Close();
                return lista;
            }

        }
        /// <summary>
        /// Reuses Cls_ORDEN_PRODUCCION for cylinder transfers: the transfer's Origen and Destino
        /// columns are stored in NombreOrigen and NombreCarreta. Code reading these objects must
        /// know which query filled them.
        /// </summary>
        public static List<Cls_ORDEN_PRODUCCION> ObtenerTraslados(DateTime Fecha)
        {
            List<Cls_ORDEN_PRODUCCION> lista = new List<Cls_ORDEN_PRODUCCION>();

            string sqlselect = "SELECT * FROM ZenletixApp_TRASLADOS_DE_CILINDROS where Importado is null and Fecha >= '" +
                Fecha.ToString("yyyy-MM-dd") + " 00:00:00' AND Fecha <= '" + Fecha.ToString("yyyy-MM-dd") + " 23:59:59'";


            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var orden = new Cls_ORDEN_PRODUCCION
                            {
                                IdNubeEncabezadoRemesa = (reader["ID"] as int?).GetValueOrDefault(),
                                Encargado = reader["Encargado"] as string,
                                Fecha = (DateTime)reader["Fecha"],
                                Ruta = reader["Ruta"] as string,
                                DestinoFinal = reader["DestinoFinal"] as string,
                                Litros = (reader["Cantidad_Litros"] as double?).GetValueOrDefault(),
                                Observaciones = reader["Observaciones"] as string,
                                NombreOrigen = reader["Origen"] as string,
                                NombreCarreta = reader["Destino"] as string

                            };
                            lista.Add(orden);
                        }
                    }
                }
                con.Close();
                return lista;
            }

        }

        /// <summary>
        /// Imported counterpart of ObtenerTraslados, with the same day window and the same
        /// Origen/Destino mapping.
        /// </summary>
        public static List<Cls_ORDEN_PRODUCCION> ObtenerTrasladosImportado(DateTime Fecha)
        {
            List<Cls_ORDEN_PRODUCCION> lista = new List<Cls_ORDEN_PRODUCCION>();

            string sqlselect = "SELECT * FROM ZenletixApp_TRASLADOS_DE_CILINDROS where Importado is not null and Fecha >= '" +
                Fecha.ToString("yyyy-MM-dd") + " 00:00:00' AND Fecha <= '" + Fecha.ToString("yyyy-MM-dd") + " 23:59:59'";


            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var orden = new Cls_ORDEN_PRODUCCION
                            {
                                IdNubeEncabezadoRemesa = (reader["ID"] as int?).GetValueOrDefault(),
                                Encargado = reader["Encargado"] as string,
                                Fecha = (DateTime)reader["Fecha"],
                                Ruta = reader["Ruta"] as string,
                                DestinoFinal = reader["DestinoFinal"] as string,
                                Litros = (reader["Cantidad_Litros"] as double?).GetValueOrDefault(),
                                Observaciones = reader["Observaciones"] as string,
                                NombreOrigen = reader["Origen"] as string,
                                NombreCarreta = reader["Destino"] as string

                            };
                            lista.Add(orden);
                        }
                    }
                }
                con.Close();
                return lista;
            }

        }
        /// <summary>
        /// Returns the detail rows of type 'Cambios' for one server remesa header. The header ID is
        /// an int concatenated into the text.
        /// </summary>
        public static List<Cls_Remesas_Cilindros_Detalle> ObtenerDetallesRemesasCambios(int IdNube)
        {
            List<Cls_Remesas_Cilindros_Detalle> lista = new List<Cls_Remesas_Cilindros_Detalle>();

            string sqlselect = "SELECT * FROM ZenletixApp_Remesa_Cilindros_Detalles where IdNubeEncabezado=" +
               IdNube.ToString() + " and TipoCilindro = 'Cambios'";



            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var detalle = new Cls_Remesas_Cilindros_Detalle
                            {
                                ID = (reader["ID"] as int?).GetValueOrDefault(),
                                IdNubeEncabezado = (reader["IdNubeEncabezado"] as int?).GetValueOrDefault(),
                                TipoCilindro = reader["TipoCilindro"] as string,
                                Capacidad = reader["Capacidad"] as string,
                                CantidadCilindros = (reader["CantidadCilindros"] as int?).GetValueOrDefault(),
                                StatusCilindro = reader["StatusCilindro"] as string

                            };
                            lista.Add(detalle);
                        }
                    }
                }
                con.Close();
                return lista;
            }
           
        }
        /// <summary>
        /// Totals the cylinders recorded in change registrations for a route on one calendar day,
        /// skipping registrations whose Eliminado is set. For example, two detail rows of the same
        /// type, status and capacity, with 3 and 4 cylinders, come back as one row with
        /// CantidadCilindros 7.
        /// </summary>
        public static List<Cls_Remesas_Cilindros_Detalle> ObtenerDetallesCambiosRemesa(string Ruta, DateTime Fecha)
        {
            List<Cls_Remesas_Cilindros_Detalle> lista = new List<Cls_Remesas_Cilindros_Detalle>();

           // Only the first date bound names its table; the second Fecha is unqualified and
           // resolves in the joined tables. The route goes in as @p0.
           string sqlselect = "SELECT ZenletixApp_Registro_cambios.IdRutaIntegrado, ZenletixApp_Registro_cambios_Detalles.TipoCilindro, ZenletixApp_Registro_cambios_Detalles.StatusCilindro, ZenletixApp_Registro_cambios_Detalles.Capacidad, sum(ZenletixApp_Registro_cambios_Detalles.CantidadCilindros) as CantidadCilindros " +
                    "FROM ZenletixApp_Registro_cambios INNER JOIN ZenletixApp_Registro_cambios_Detalles ON ZenletixApp_Registro_cambios.ID = ZenletixApp_Registro_cambios_Detalles.IdNubeEncabezado" +
                    " WHERE( ZenletixApp_Registro_cambios.Fecha >= '" + Fecha.ToString("yyyy-MM-dd") + " 00:00:00' AND Fecha <= '" + Fecha.ToString("yyyy-MM-dd") + 
                    " 23:59:59'and ZenletixApp_Registro_cambios.IdRutaIntegrado = @p0 and ZenletixApp_Registro_cambios.Eliminado = 0  ) " +
                    "group by  ZenletixApp_Registro_cambios.IdRutaIntegrado, ZenletixApp_Registro_cambios_Detalles.TipoCilindro, ZenletixApp_Registro_cambios_Detalles.StatusCilindro,ZenletixApp_Registro_cambios_Detalles.Capacidad";


            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    AgregaParametros(comando, Ruta);
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var detalle = new Cls_Remesas_Cilindros_Detalle
                            {
                                TipoCilindro = reader["TipoCilindro"] as string,
                                Capacidad = reader["Capacidad"] as string,
                                CantidadCilindros = (reader["CantidadCilindros"] as int?).GetValueOrDefault(),
                                StatusCilindro = reader["StatusCilindro"] as string
                               

                            };
                            lista.Add(detalle);
                        }
                    }
                }
                con.Close();
                return lista;
            }

        }
        /// <summary>
        /// Builds the production-order lines for one remesa header from its detail rows with
        /// StatusCilindro 'Vacío', excluding the types 'Cambios' and 'Malos'. Litres per line are
        /// the cylinder count times the capacity's equivalence: for example, 10 cylinders at 9.5
        /// give Equivalencia 95.
        /// </summary>
        public static List<Cls_Orden_Produccion_Detalles> ObtenerDetallesOrdeProduccion(int IdNube)
        {
            List<Cls_Orden_Produccion_Detalles> lista = new List<Cls_Orden_Produccion_Detalles>();
                              
          // The INNER JOIN on Capacidad = CODIGO drops any detail whose capacity has no row in the
          // equivalence table, so that detail contributes no line.
          string sqlselect = "  SELECT ZenletixApp_Remesa_Cilindros_Detalles.Capacidad, ZenletixApp_Remesa_Cilindros_Detalles.CantidadCilindros, ZenletixApp_Remesa_Cilindros_Detalles.IdNubeEncabezado," +
                "ZenletixApp_Remesa_Cilindros_Detalles.TipoCilindro, ZenletixApp_Remesa_Cilindros_Detalles.StatusCilindro," +
                "(ZenletixApp_Remesa_Cilindros_Detalles.CantidadCilindros * ZenletixApp_CilindrosEquivalencias.EquivalenciaLitros) AS EquivalenciaLitros FROM ZenletixApp_Remesa_Cilindros_Detalles INNER JOIN ZenletixApp_CilindrosEquivalencias ON ZenletixApp_Remesa_Cilindros_Detalles.Capacidad = ZenletixApp_CilindrosEquivalencias.CODIGO WHERE ZenletixApp_Remesa_Cilindros_Detalles.IdNubeEncabezado = " + IdNube.ToString() + 
                " AND(ZenletixApp_Remesa_Cilindros_Detalles.StatusCilindro = 'Vacío') " +
                "AND ZenletixApp_Remesa_Cilindros_Detalles.TipoCilindro <> 'Cambios' and ZenletixApp_Remesa_Cilindros_Detalles.TipoCilindro <> 'Malos'";


            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each line is tagged Color "Green". The methods filling the same type
                            // from production orders or transfers use "Navy", and pending changes
                            // use "Red".
                            var detalle = new Cls_Orden_Produccion_Detalles
                            {
                                IdNubeEncabezado = (reader["IdNubeEncabezado"] as int?).GetValueOrDefault(),
                                TipoCilindro = reader["TipoCilindro"] as string,
                                Capacidad = reader["Capacidad"] as string,
                                CantidadCilindros = (reader["CantidadCilindros"] as int?).GetValueOrDefault(),
                                StatusCilindro = reader["StatusCilindro"] as string,
                                Equivalencia = (reader["EquivalenciaLitros"] as double?).GetValueOrDefault(),
                                Color = "Green"

                            };
                            lista.Add(detalle);
                        }
                    }
                }
                con.Close();
                return lista;
            }

        }
       /// <summary>
       /// Returns the 'Recarga', 'Malos' and 'Revisión' detail rows of the most recent 'Llegada'
       /// remesa header for the route.
       /// </summary>
       public static List<Cls_Remesas_Cilindros_Detalle> Obtener_Revisones_Malos_Recargas_Anteriores(string RUTA, string UsuarioIntGrado)
        {
            List<Cls_Remesas_Cilindros_Detalle> lista = new List<Cls_Remesas_Cilindros_Detalle>();

          // The CTE picks TOP 1 by ID DESC, so "most recent" means the highest server ID, not the
          // latest HoraFecha. If the route has no arrival header, the result is empty.
          string sqlselect = " WITH UltimoEncabezado AS " +
"( SELECT TOP 1 ID AS EncabezadoID, UsuarioIntGrado, Ruta " +
"FROM ZenletixApp_Remesa_Cilindros " +
"WHERE Ruta = @p0 and Tipo = 'Llegada' ORDER BY ID DESC) " +
"SELECT Cilindros.UsuarioIntGrado, Cilindros.Ruta, Detalles.CantidadCilindros, Detalles.StatusCilindro," +
" Detalles.Capacidad, Detalles.TipoCilindro " +
"FROM UltimoEncabezado Cilindros " +
"INNER JOIN ZenletixApp_Remesa_Cilindros_Detalles Detalles ON Cilindros.EncabezadoID = Detalles.IdNubeEncabezado" +
" WHERE Detalles.TipoCilindro IN ('Recarga', 'Malos','Revisión');";



            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    AgregaParametros(comando, RUTA);
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var detalle = new Cls_Remesas_Cilindros_Detalle
                            {
                                TipoCilindro = reader["TipoCilindro"] as string,
                                Capacidad = reader["Capacidad"] as string,
                                StatusCilindro = reader["StatusCilindro"] as string,
                                CantidadCilindros = (reader["CantidadCilindros"] as int?).GetValueOrDefault()


                            };
                            lista.Add(detalle);
                        }
                    }
                }
                con.Close();
                return lista;
            }

        }


        /// <summary>
        /// Returns the stored lines of one uploaded production order. Equivalencia is read as
        /// saved, not recalculated against the equivalence table, and each line is tagged "Navy".
        /// </summary>
        public static List<Cls_Orden_Produccion_Detalles> Obtener_OrdeProduccion_Para_TrasladoCilindros(int IdNube)
        {
            List<Cls_Orden_Produccion_Detalles> lista = new List<Cls_Orden_Produccion_Detalles>();

            string sqlselect = "SELECT * FROM ZenletixApp_ORDEN_PRODUCCION_DETALLES where IdNubeEncabezado =" +
               IdNube.ToString();


            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var detalle = new Cls_Orden_Produccion_Detalles
                            {
                                IdNubeEncabezado = (reader["IdNubeEncabezado"] as int?).GetValueOrDefault(),
                                TipoCilindro = reader["TipoCilindro"] as string,
                                Capacidad = reader["Capacidad"] as string,
                                CantidadCilindros = (reader["CantidadCilindros"] as int?).GetValueOrDefault(),
                                StatusCilindro = reader["StatusCilindro"] as string,
                                Equivalencia = (reader["Equivalencia"] as double?).GetValueOrDefault(),
                                Color = "Navy"

                            };
                            lista.Add(detalle);
                        }
                    }
                }
                con.Close();
                return lista;
            }

        }

        /// <summary>
        /// Returns the stored lines of one uploaded cylinder transfer, with the same mapping and
        /// "Navy" tag as the production-order version.
        /// </summary>
        public static List<Cls_Orden_Produccion_Detalles> Obtener_Traslados_Para_TrasladoCilindros(int IdNube)
        {
            List<Cls_Orden_Produccion_Detalles> lista = new List<Cls_Orden_Produccion_Detalles>();

            string sqlselect = "SELECT * FROM ZenletixApp_TRASLADOS_DE_CILINDROS_DETALLES where IdNubeEncabezado =" +
               IdNube.ToString();


            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var detalle = new Cls_Orden_Produccion_Detalles
                            {
                                IdNubeEncabezado = (reader["IdNubeEncabezado"] as int?).GetValueOrDefault(),
                                TipoCilindro = reader["TipoCilindro"] as string,
                                Capacidad = reader["Capacidad"] as string,
                                CantidadCilindros = (reader["CantidadCilindros"] as int?).GetValueOrDefault(),
                                StatusCilindro = reader["StatusCilindro"] as string,
                                Equivalencia = (reader["Equivalencia"] as double?).GetValueOrDefault(),
                                Color = "Navy"

                            };
                            lista.Add(detalle);
                        }
                    }
                }
                con.Close();
                return lista;
            }

        }


        /// <summary>
        /// Returns the validated change lines for one remesa. StatusCilindro is fixed to "Lleno"
        /// and Color to "Red".
        /// </summary>
        public static List<Cls_Orden_Produccion_Detalles> ObtenerCambiosPendientes_ID_Remesa(int IdNube)
        {
            List<Cls_Orden_Produccion_Detalles> lista = new List<Cls_Orden_Produccion_Detalles>();

            // The CASE gives 0 litres to an approved line and the per-cylinder EquivalenciaLitros
            // to any other. It is not multiplied by the count: 5 unapproved cylinders at 9.5 yield
            // 9.5, and an approved line yields 0.
            string sqlselect = "SELECT ZenletixApp_VALIDAR_CAMBIOS_DETALLES.IdNubeEncabezadoRemesa, ZenletixApp_VALIDAR_CAMBIOS_DETALLES.TipoCilindro, ZenletixApp_VALIDAR_CAMBIOS_DETALLES.Capacidad," +
                "ZenletixApp_VALIDAR_CAMBIOS_DETALLES.CantidadCilindros, ZenletixApp_VALIDAR_CAMBIOS_DETALLES.Aprobado, CASE WHEN ZenletixApp_VALIDAR_CAMBIOS_DETALLES.Aprobado = 1 THEN 0 ELSE ZenletixApp_CilindrosEquivalencias.EquivalenciaLitros END AS EquivalenciaLitros " +
                "FROM ZenletixApp_VALIDAR_CAMBIOS_DETALLES INNER JOIN ZenletixApp_CilindrosEquivalencias ON ZenletixApp_VALIDAR_CAMBIOS_DETALLES.Capacidad = ZenletixApp_CilindrosEquivalencias.CODIGO" +
                " WHERE ZenletixApp_VALIDAR_CAMBIOS_DETALLES.IdNubeEncabezadoRemesa = " +
                IdNube.ToString();


            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var detalle = new Cls_Orden_Produccion_Detalles
                            {
                                IdNubeEncabezado = (reader["IdNubeEncabezadoRemesa"] as int?).GetValueOrDefault(),
                                TipoCilindro = reader["TipoCilindro"] as string,
                                Capacidad = reader["Capacidad"] as string,
                                CantidadCilindros = (reader["CantidadCilindros"] as int?).GetValueOrDefault(),
                                StatusCilindro = "Lleno",
                                Equivalencia = (reader["EquivalenciaLitros"] as double?).GetValueOrDefault(),
                                Aprobado = (reader["Aprobado"] as bool?).GetValueOrDefault(),
                                Color = "Red"



                            };
                            lista.Add(detalle);
                        }
                    }
                }
                con.Close();
                return lista;
            }

        }


        /// <summary>
        /// Uploads pending production orders with their cylinder lines, using the
        /// header-then-details, delete-on-failure scheme. After the header insert, it also flags
        /// the source remesa as produced.
        /// </summary>
        public static async Task<Boolean> Escribe_Orden_Produccion(Entry mensaje)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) { return false; }

            List<Cls_ORDEN_PRODUCCION> listaOrdenes = await App.Database.GetOrdenProduccionAsync();
            if (listaOrdenes != null)
            {
                foreach (var Registro in listaOrdenes)
                {

                    bool SeProcesoTodo = false;
                
                  string sqlinsert = "insert into ZenletixApp_ORDEN_PRODUCCION(UsuarioIntGrado,Encargado, Fecha, IdDispositivo, Observaciones," +
                    "NombreOrigen,CodigoOrigen,PorcentajeFinalOrigen,Cantidad_Litros,DestinoFinal,Ruta,CodigoCarreta,NombreCarreta)" +
                    "values(";
                    // CodigoOrigen, PorcentajeFinalOrigen, Cantidad_Litros and CodigoCarreta are
                    // concatenated, the decimals with InvariantCulture. The text fields take
                    // @p0–@p8 in the order of the argument list below.
                    sqlinsert = sqlinsert + "@p0,@p1,@p2,@p3,@p4,@p5," + Registro.CodigoOrigen.ToString() + ", " + Registro.PorcentajeFinalOrigen.ToString(CultureInfo.InvariantCulture) + ", " +Registro.Cantidad_Litros.ToString(CultureInfo.InvariantCulture) +
                    ",@p6,@p7," + Registro.CodigoCarreta.ToString() + ",@p8);SELECT SCOPE_IDENTITY();";

                    // HoraFecha is passed without formatting, so AddWithValue infers the SQL type
                    // from its runtime type.
                    int IDNube = EJECUTAR_TOMZAPPScalar(sqlinsert, Registro.UsuarioIntGrado, Registro.Encargado, Registro.HoraFecha, Registro.IdDispositivo,
                        Registro.Observaciones, Registro.NombreOrigen, Registro.DestinoFinal, Registro.Ruta, Registro.NombreCarreta);

                    if (IDNube != -1) // si se inserta bien primero en base nube se pone en BD local Prosesado   PROCESADO = 0
                    {
                        // Sets Produccion = 1 on the remesa header whose server ID the order
                        // carries, so ObtenerEncabezadosRemesasOrdenProduccion stops listing that
                        // remesa.
                        Actualiza_Orden_Produccion_Remesa_True(Registro.IdNubeEncabezadoRemesa);
                        await App.Database.ActualizaIdnubeOrdenProduccionDetalleAsync(Registro.ID, IDNube);

                        SeProcesoTodo = true;

                        var Lista = await App.Database.GetDetallesListaOrdenProduccionAsync(Registro.ID);
                        if (Lista != null)
                        {
                            foreach (var cilindros in Lista)
                            {

                                string sqlinsertDetalle = "insert into ZenletixApp_ORDEN_PRODUCCION_DETALLES(IdNubeEncabezado, TipoCilindro, Capacidad,StatusCilindro ,CantidadCilindros,Equivalencia)" +
                              "values(";
                                // Each line stores its own Equivalencia, formatted with
                                // InvariantCulture; this is the value that
                                // Obtener_OrdeProduccion_Para_TrasladoCilindros later reads back.
                                sqlinsertDetalle = sqlinsertDetalle + IDNube.ToString() + ",@p0,@p1,@p2," + cilindros.CantidadCilindros.ToString() +"," + cilindros.Equivalencia.ToString(CultureInfo.InvariantCulture) +")";

                                mensaje.Text = EJECUTAR_TOMZAPP(sqlinsertDetalle, cilindros.TipoCilindro, cilindros.Capacidad, cilindros.StatusCilindro);

                                if (mensaje.Text != "Exito")
                                {
                                    SeProcesoTodo = false;
                                }

                            }
                        }


                        if (SeProcesoTodo)
                        {
                            await App.Database.PoneProcesadoOrdenProduccionAsync(Registro.ID);
                        }
                        else
                        {
                            // Falló un detalle: se borra lo enviado, para que el próximo envío no lo repita.
                            EJECUTAR_TOMZAPP("delete from ZenletixApp_ORDEN_PRODUCCION_DETALLES where IdNubeEncabezado = @p0; delete from ZenletixApp_ORDEN_PRODUCCION where ID = @p0", IDNube);
                        }

                    }

                }
            }
            return true;
        }

        /// <summary>
        /// Uploads pending remesas with their cylinder lines under the header-then-details,
        /// delete-on-failure scheme.
        /// </summary>
        public static async Task<Boolean> Escribe_Remesas(Entry mensaje)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) { return false; }

            List<Cls_Remesas_Cilindros> listaRemesas = await App.Database.GetRemesasAsync();
            if (listaRemesas != null)
            {
                foreach (var Registro in listaRemesas)
                {

                    bool SeProcesoTodo = false;

                    string sqlinsert = "insert into ZenletixApp_Remesa_Cilindros(UsuarioIntGrado, HoraFecha, GPS, Nplaca,CodigoPlaca,Tipo,Ruta,IdRemesa,Cambios,Produccion)" +
                    "values(";
                    // Cambios and Produccion are inserted as 0, so each new server remesa starts
                    // out in both pending header lists.
                    sqlinsert = sqlinsert + "@p0,@p1,@p2,@p3," + Registro.CodigoPlaca.ToString() + ",@p4,@p5, @p6,0,0);SELECT SCOPE_IDENTITY();";

                  

                    // The seven text values map to @p0–@p6: UsuarioIntGrado, HoraFecha, GPS,
                    // Nplaca, Tipo, Ruta and IdRemesa. HoraFecha keeps its own type through
                    // AddWithValue.
                    int IDNube = EJECUTAR_TOMZAPPScalar(sqlinsert, Registro.UsuarioIntGrado, Registro.HoraFecha, Registro.GPS, Registro.Nplaca,
                        Registro.Tipo, Registro.Ruta, Registro.IdRemesa);

                    if (IDNube != -1) // si se inserta bien primero en base nube se pone en BD local Prosesado   PROCESADO = 0
                    {
                        await App.Database.ActualizaIdnubeRemesaDetalleAsync(Registro.ID, IDNube);

                        SeProcesoTodo = true;

                        var Lista = await App.Database.GetDetallesListaRemesasAsync(Registro.ID);
                        if (Lista != null)
                        {
                            foreach (var cilindros in Lista)
                            {

                                string sqlinsertDetalle = "insert into ZenletixApp_Remesa_Cilindros_Detalles(IdNubeEncabezado, TipoCilindro, Capacidad,StatusCilindro ,CantidadCilindros)" +
                              "values(";
                                // Remesa lines carry no Equivalencia, unlike production-order and
                                // transfer lines.
                                sqlinsertDetalle = sqlinsertDetalle + IDNube.ToString() + ",@p0,@p1,@p2," + cilindros.CantidadCilindros.ToString() +")";

                                mensaje.Text = EJECUTAR_TOMZAPP(sqlinsertDetalle, cilindros.TipoCilindro, cilindros.Capacidad, cilindros.StatusCilindro);

                                if (mensaje.Text != "Exito")
                                {
                                    SeProcesoTodo = false;
                                }

                            }
                        }


                        if (SeProcesoTodo)
                        {
                            await App.Database.PoneProcesadoRemesasAsync(Registro.ID);
                        }
                        else
                        {
                            // Falló un detalle: se borra lo enviado, para que el próximo envío no lo repita.
                            EJECUTAR_TOMZAPP("delete from ZenletixApp_Remesa_Cilindros_Detalles where IdNubeEncabezado = @p0; delete from ZenletixApp_Remesa_Cilindros where ID = @p0", IDNube);
                        }

                    }

                }
            }
            return true;
        }

        /// <summary>
        /// Uploads pending cylinder transfers with their lines under the same scheme as production
        /// orders, but it sets no flag on any remesa.
        /// </summary>
        public static async Task<Boolean> Escribe_Traslados_Cilindros(Entry mensaje)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) { return false; }

            List<Cls_TRASLADO_DE_CILINDROS> listaTraslados = await App.Database.GetTrasladosCilindrosAsync();
            if (listaTraslados != null)
            {
                foreach (var Registro in listaTraslados)
                {

                    bool SeProcesoTodo = false;

                    string sqlinsert = "insert into ZenletixApp_TRASLADOS_DE_CILINDROS(UsuarioIntGrado, Encargado, Fecha, IdDispositivo,CodigoOrigen,Origen,Ruta,DestinoFinal,CodigoDestino,Destino,Cantidad_Litros,Observaciones)" +
                    "values(";
                    
                    // CodigoOrigen, CodigoDestino and Cantidad_Litros are concatenated;
                    // NombreOrigen and NombreDestino are bound as @p4 and @p7, into the Origen and
                    // Destino columns.
                    sqlinsert = sqlinsert + "@p0,@p1,@p2,@p3," +
                        Registro.CodigoOrigen.ToString() + ",@p4,@p5, @p6," +
                        Registro.CodigoDestino.ToString() + ",@p7," + Registro.Cantidad_Litros.ToString(CultureInfo.InvariantCulture) + ",@p8);SELECT SCOPE_IDENTITY();";

                    int IDNube = EJECUTAR_TOMZAPPScalar(sqlinsert, Registro.UsuarioIntGrado, Registro.Encargado, Registro.HoraFecha, Registro.IdDispositivo,
                        Registro.NombreOrigen, Registro.Ruta, Registro.DestinoFinal, Registro.NombreDestino, Registro.Observaciones);

                    if (IDNube != -1) // si se inserta bien primero en base nube se pone en BD local Prosesado   PROCESADO = 0
                    {
                        await App.Database.ActualizaIdTrasladoDetalleCilindrosAsync(Registro.ID, IDNube);

                        SeProcesoTodo = true;

                        var Lista = await App.Database.GetDetallesListaTrasladoClindrosAsync(Registro.ID);
                        if (Lista != null)
                        {
                            foreach (var cilindros in Lista)
                            {

                                string sqlinsertDetalle = "insert into ZenletixApp_TRASLADOS_DE_CILINDROS_DETALLES(IdNubeEncabezado, TipoCilindro, Capacidad,StatusCilindro ,CantidadCilindros,Equivalencia)" +
                              "values(";
                                sqlinsertDetalle = sqlinsertDetalle + IDNube.ToString() + ",@p0,@p1,@p2," + cilindros.CantidadCilindros.ToString() + ", " + cilindros.Equivalencia.ToString(CultureInfo.InvariantCulture) +")";

                                mensaje.Text = EJECUTAR_TOMZAPP(sqlinsertDetalle, cilindros.TipoCilindro, cilindros.Capacidad, cilindros.StatusCilindro);

                                if (mensaje.Text != "Exito")
                                {
                                    SeProcesoTodo = false;
                                }

                            }
                        }


                        if (SeProcesoTodo)
                        {
                            await App.Database.PoneProcesadoTrasladosCilindrosAsync(Registro.ID);
                        }
                        else
                        {
                            // Falló un detalle: se borra lo enviado, para que el próximo envío no lo repita.
                            EJECUTAR_TOMZAPP("delete from ZenletixApp_TRASLADOS_DE_CILINDROS_DETALLES where IdNubeEncabezado = @p0; delete from ZenletixApp_TRASLADOS_DE_CILINDROS where ID = @p0", IDNube);
                        }

                    }

                }
            }
            return true;
        }

        /// <summary>
        /// Uploads pending cylinder counts per warehouse with their lines under the same
        /// header-then-details, delete-on-failure scheme.
        /// </summary>
        public static async Task<Boolean> Escribe_Cortes_Cilindros(Entry mensaje)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) { return false; }

            List<Cls_ZenletixApp_CORTES_CILINDROS> listaCortes = await App.Database.GetCortesCilindrosAsync();
            if (listaCortes != null)
            {
                foreach (var Registro in listaCortes)
                {

                    bool SeProcesoTodo = false;

                    string sqlinsert = "insert into ZenletixApp_CORTES_CILINDROS(UsuarioIntGrado, Encargado, Fecha, IdDispositivo,CodigoBodega,Bodega,Observaciones)" +
                    "values(";

                    // CodigoBodega is concatenated; Bodega and Observaciones are the last two
                    // parameters, @p4 and @p5.
                    sqlinsert = sqlinsert + "@p0,@p1,@p2,@p3," +
                        Registro.CodigoBodega.ToString() + ",@p4,@p5);SELECT SCOPE_IDENTITY();";

                    int IDNube = EJECUTAR_TOMZAPPScalar(sqlinsert, Registro.UsuarioIntGrado, Registro.Encargado, Registro.HoraFecha, Registro.IdDispositivo,
                        Registro.Bodega, Registro.Observaciones);

                    if (IDNube != -1) // si se inserta bien primero en base nube se pone en BD local Prosesado   PROCESADO = 0
                    {
                        await App.Database.ActualizaIdCorteDetalleCilindrosAsync(Registro.ID, IDNube);

                        SeProcesoTodo = true;

                        var Lista = await App.Database.GetDetallesListaCortesClindrosAsync(Registro.ID);
                        if (Lista != null)
                        {
                            foreach (var cilindros in Lista)
                            {

                                string sqlinsertDetalle = "insert into ZenletixApp_CORTES_CILINDROS_DETALLES(IdNubeEncabezado, TipoCilindro, Capacidad,StatusCilindro ,CantidadCilindros,Equivalencia)" +
                              "values(";
                                sqlinsertDetalle = sqlinsertDetalle + IDNube.ToString() + ",@p0,@p1,@p2," + cilindros.CantidadCilindros.ToString() + ", " + cilindros.Equivalencia.ToString(CultureInfo.InvariantCulture) + ")";

                                mensaje.Text = EJECUTAR_TOMZAPP(sqlinsertDetalle, cilindros.TipoCilindro, cilindros.Capacidad, cilindros.StatusCilindro);

                                if (mensaje.Text != "Exito")
                                {
                                    SeProcesoTodo = false;
                                }

                            }
                        }


                        if (SeProcesoTodo)
                        {
                            await App.Database.PoneProcesadoCortesCilindrosAsync(Registro.ID);
                        }
                        else
                        {
                            // Falló un detalle: se borra lo enviado, para que el próximo envío no lo repita.
                            EJECUTAR_TOMZAPP("delete from ZenletixApp_CORTES_CILINDROS_DETALLES where IdNubeEncabezado = @p0; delete from ZenletixApp_CORTES_CILINDROS where ID = @p0", IDNube);
                        }

                    }

                }
            }
            return true;
        }
        /// <summary>
        /// Uploads pending change validations. Each header and its lines are keyed by the server
        /// remesa ID rather than by a new server header ID, so the lines are fetched and deleted
        /// through that remesa ID.
        /// </summary>
        public static async Task<Boolean> Escribe_Cambios_Pendientes(Entry mensaje)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) { return false; }

            List<Cls__VALIDAR_CAMBIOS> listaCambios = await App.Database.GetCambiosPendientesAsync();
            if (listaCambios != null)
            {
                foreach (var Registro in listaCambios)
                {

                    bool SeProcesoTodo = false;

                    string sqlinsert = "insert into ZenletixApp_VALIDAR_CAMBIOS(UsuarioIntGrado, Fecha, IdDispositivo, Observaciones,IdNubeEncabezadoRemesa)" +
                    "values(";
                    // The remesa ID is concatenated. The returned identity only serves as the
                    // success test; it is not stored.
                    sqlinsert = sqlinsert + "@p0,@p1,@p2,@p3," + Registro.IdNubeEncabezadoRemesa.ToString() + ");SELECT SCOPE_IDENTITY();";


                    if (EJECUTAR_TOMZAPPScalar(sqlinsert, Registro.UsuarioIntGrado, Registro.Fecha.ToString("yyyy-MM-dd HH:mm:ss"), Registro.IdDispositivo, Registro.Observaciones) != -1) // si se inserta bien primero en base nube se pone en BD local Prosesado   PROCESADO = 0
                    {
                        // Sets Cambios = 1 on the remesa right after the header insert, so
                        // ObtenerEncabezadosRemesasCambios stops listing it.
                        Actualiza_Cambios_Remesa_True(Registro.IdNubeEncabezadoRemesa);
                        SeProcesoTodo = true;

                        // The local lines are looked up by the server remesa ID, not by the local
                        // header ID used by the other upload methods.
                        var Lista = await App.Database.GetDetallesCambiosPendientesAsync(Registro.IdNubeEncabezadoRemesa);
                        if (Lista != null)
                        {
                            foreach (var cilindros in Lista)
                            {
                                int Val;
                                // ValidarCambio becomes the 1 or 0 written into Aprobado;
                                // ObtenerCambiosPendientes_ID_Remesa turns Aprobado = 1 into zero
                                // litres.
                                if (cilindros.ValidarCambio == true) { Val = 1; }
                                else { Val = 0; }
                                string sqlinsertDetalle = "insert into ZenletixApp_VALIDAR_CAMBIOS_DETALLES(IdNubeEncabezadoRemesa, TipoCilindro, Capacidad,CantidadCilindros,Aprobado)" +
                              "values(";
                                sqlinsertDetalle = sqlinsertDetalle + cilindros.IdNubeEncabezadoRemesa.ToString() + ",@p0,@p1," + cilindros.CantidadCilindros.ToString() + "," + Val.ToString() + ")";

                                mensaje.Text = EJECUTAR_TOMZAPP(sqlinsertDetalle, cilindros.TipoCilindro, cilindros.Capacidad);

                                if (mensaje.Text != "Exito")
                                {
                                    SeProcesoTodo = false;
                                }

                            }
                        }


                        if (SeProcesoTodo)
                        {
                            await App.Database.PoneProcesadoValidarCambioAsync(Registro.ID);
                        }
                        else
                        {
                            // Falló un detalle: se borra lo enviado, para que el próximo envío no lo repita.
                            EJECUTAR_TOMZAPP("delete from ZenletixApp_VALIDAR_CAMBIOS_DETALLES where IdNubeEncabezadoRemesa = @p0; delete from ZenletixApp_VALIDAR_CAMBIOS where IdNubeEncabezadoRemesa = @p0", Registro.IdNubeEncabezadoRemesa);
                        }

                    }

                }
            }
            return true;
        }

        /// <summary>
        /// Sets the Cambios flag of one server remesa header. The ID is concatenated, and an
        /// unknown ID updates nothing without error.
        /// </summary>
        public static void Actualiza_Cambios_Remesa_True(int IDNube)
        {
            string sqlUpdate;

          

            sqlUpdate = "update ZenletixApp_Remesa_Cilindros set Cambios = 1 where ID = " + IDNube.ToString();



            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlUpdate, con))
                {
                    comando.ExecuteNonQuery();
                }
                con.Close();
            }
        }

        /// <summary>
        /// Sets the Produccion flag of one server remesa header, with the same behaviour as the
        /// Cambios version.
        /// </summary>
        public static void Actualiza_Orden_Produccion_Remesa_True(int IDNube)
        {
            string sqlUpdate;

            sqlUpdate = "update ZenletixApp_Remesa_Cilindros set Produccion = 1 where ID = " + IDNube.ToString();


            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlUpdate, con))
                {
                    comando.ExecuteNonQuery();
                }
                con.Close();
            }
        }
        /// <summary>
        /// Uploads pending purchase records as single rows with no details, marking each one
        /// processed when the insert returns an ID other than -1. The Entry is not written here.
        /// </summary>
        public static async Task<Boolean> Escribe_Compras_Recope(Entry mensaje)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) { return false; }

            List<Cls_Compras_RECOPE> listaCompra = await App.Database.GetCompraRecopeAsync();
            if (listaCompra != null)
            {
                foreach (var Registro in listaCompra)
                {

                    string sqlinsert = "insert into ZenletixApp_Compras_RECOPE(UsuarioIntGrado, Chofer, Fecha, IdDispositivo, Observaciones," +
                        "Nplaca,CodigoPlaca,Cisterna,CodigoCisterna,NumeroFactura,Cantidad_Kilos,Precio_X_Kilo,Cantidad_Litros,Precio_Total,Densidad,BodegaDestino)" +
                      "values(";
                    // The plate and tank codes, kilos, prices, litres, density and BodegaDestino
                    // are concatenated, the decimals with InvariantCulture. The eight text values
                    // go as @p0–@p7.
                    sqlinsert = sqlinsert + "@p0,@p1,@p2,@p3,@p4,@p5," + Registro.CodigoPlaca.ToString() + ",@p6," + Registro.CodigoCisterna.ToString() + ",@p7," +
                        Registro.Cantidad_Kilos.ToString(CultureInfo.InvariantCulture) + "," + Registro.Precio_X_Kilo.ToString(CultureInfo.InvariantCulture) + "," + Registro.Cantidad_Litros.ToString(CultureInfo.InvariantCulture) +
                        "," + Registro.Precio_Total.ToString(CultureInfo.InvariantCulture) + "," + Registro.Densidad.ToString(CultureInfo.InvariantCulture) + "," + Registro.BodegaDestino.ToString() + ");SELECT SCOPE_IDENTITY();";


                    if (EJECUTAR_TOMZAPPScalar(sqlinsert, Registro.UsuarioIntGrado, Registro.Chofer, Registro.HoraFecha, Registro.IdDispositivo,
                        Registro.Observaciones, Registro.Nplaca, Registro.Cisterna, Registro.NumeroFactura) != -1) // si se inserta bien primero en base nube se pone en BD local Prosesado   PROCESADO = 0
                    {

                        await App.Database.PoneProcesadoComprasRecopeAsync(Registro.ID);

                    }

                }
            }
            return true;
        }

        /// <summary>
        /// Uploads pending transfers to tanks as single rows and marks each one processed after a
        /// successful insert.
        /// </summary>
        public static async Task<Boolean> Escribe_Traslado_A_Tanques(Entry mensaje)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) { return false; }

            List<Cls_TRASLADOS_A_TANQUES> listaTraslado = await App.Database.GetTraslado_A_Bodegas_Async();
            if (listaTraslado != null)
            {
                foreach (var Registro in listaTraslado)
                {

                    string sqlinsert = "insert into ZenletixApp_TRASLADOS_A_TANQUES(UsuarioIntGrado, Encargado, Fecha, IdDispositivo, Observaciones," +
                        "CodigoOrigen,CodigoDestino,NumeroFacturaCompra,Cantidad_Litros,PorcentajeFinalOrigen,PorcentajeFinalDestino,PorcentajeInicialDestino,Tipo,Nplaca,CodigoPlaca)" +
                      "values(";
                    // The local CodigoFlota is written into the CodigoPlaca column, and the local
                    // PLACA is bound as @p7 into Nplaca.
                    sqlinsert = sqlinsert + "@p0,@p1,@p2,@p3,@p4," + Registro.CodigoOrigen.ToString() + "," + Registro.CodigoDestino.ToString() + ",@p5," +
                        Registro.Cantidad_Litros.ToString(CultureInfo.InvariantCulture) + "," + Registro.PorcentajeFinalOrigen.ToString(CultureInfo.InvariantCulture) + "," + Registro.PorcentajeFinalDestino.ToString(CultureInfo.InvariantCulture) + "," + 
                        Registro.PorcentajeInicialDestino.ToString(CultureInfo.InvariantCulture) + ",@p6,@p7," + Registro.CodigoFlota.ToString() + ");SELECT SCOPE_IDENTITY();";


                    if (EJECUTAR_TOMZAPPScalar(sqlinsert, Registro.UsuarioIntGrado, Registro.Encargado, Registro.HoraFecha, Registro.IdDispositivo,
                        Registro.Observaciones, Registro.NumeroFacturaCompra, Registro.Tipo, Registro.PLACA) != -1) // si se inserta bien primero en base nube se pone en BD local Prosesado   PROCESADO = 0
                    {

                        await App.Database.PoneProcesado_Traslado_A_Tanques_Async(Registro.ID);

                    }

                }
            }
            return true;
        }
        public static async Task<Boolean> Escribe_Ajuste_Inventario(Entry mensaje)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) { return false; }

            List<Cls_Ajuste_Inventario> ListaInventario = await App.Database.Get_Ajuste_Inventario_Async();
            if (ListaInventario != null)
            {
                foreach (var Registro in ListaInventario)
                {

                    string sqlinsert = "insert into ZenletixApp_Ajuste_Inventario(UsuarioIntGrado, Encargado, Fecha, IdDispositivo, Observaciones," +
                        "CodigoDestino,Cantidad_Litros,PorcentajeFinalDestino,Suma_Resta,PorcentajeInicialDestino)" +
                      "values(";
                    sqlinsert = sqlinsert + "@p0,@p1,@p2,@p3,@p4," + Registro.CodigoDestino.ToString() + "," +
                        Registro.Cantidad_Litros.ToString(CultureInfo.InvariantCulture) + "," + Registro.PorcentajeFinalDestino.ToString(CultureInfo.InvariantCulture) + ",@p5," +
                        Registro.PorcentajeInicialDestino.ToString(CultureInfo.InvariantCulture) + ");SELECT SCOPE_IDENTITY();";


                    if (EJECUTAR_TOMZAPPScalar(sqlinsert, Registro.UsuarioIntGrado, Registro.Encargado, Registro.HoraFecha, Registro.IdDispositivo,
                        Registro.Observaciones, Registro.Suma_Resta) != -1) // si se inserta bien primero en base nube se pone en BD local Prosesado   PROCESADO = 0
                    {

                        await App.Database.PoneProcesado_Ajuste_Inventario_Async(Registro.ID);

                    }

                }
            }
            return true;
        }
        /// <summary>
        /// Uploads pending tank readings (tank code and percentage) as single rows.
        /// </summary>
        public static async Task<Boolean> Escribe_Corte_De_Tanques(Entry mensaje)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) { return false; }

            List<Cls_Corte_De_Tanques> listaCortes = await App.Database.Get_Corte_De_Tanques_Async();
            if (listaCortes != null)
            {
                foreach (var Registro in listaCortes)
                {

                    string sqlinsert = "insert into ZenletixApp_Corte_De_Tanques(UsuarioIntGrado, Encargado, Fecha, IdDispositivo, Observaciones," +
                        "CodigoTanque,Porcentaje)" +
                      "values(";
                    sqlinsert = sqlinsert + "@p0,@p1,@p2,@p3,@p4," + Registro.CodigoTanque.ToString() + "," +
                        Registro.Porcentaje.ToString(CultureInfo.InvariantCulture) + ");SELECT SCOPE_IDENTITY();"; 



                    if (EJECUTAR_TOMZAPPScalar(sqlinsert, Registro.UsuarioIntGrado, Registro.Encargado, Registro.HoraFecha, Registro.IdDispositivo,
                        Registro.Observaciones) != -1) // si se inserta bien primero en base nube se pone en BD local Prosesado   PROCESADO = 0
                    {

                        await App.Database.PoneProcesado_Corte_De_Tanques_Async(Registro.ID);

                    }

                }
            }
            return true;
        }
        /// <summary>
        /// Uploads pending bulk loads as single rows. The percentages and the two consecutive
        /// numbers are concatenated with InvariantCulture, and FechaHora is sent as "yyyy-MM-dd
        /// HH:mm:ss" text.
        /// </summary>
        public static async Task<Boolean> Escribe_Cargas_SQL(Entry mensaje)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) { return false; }

            List<Cls_Cargas_Graneleras_VRS_Facturacion> listaCargas = await App.Database.GetCargasAsync();
            if (listaCargas != null)
            {
                foreach (var Registro in listaCargas)
                {

                    string sqlinsert = "insert into ZenletixApp_Cargas_Graneleras_VRS_Facturacion(UsuarioIntGrado,Nplaca, CodigoPlaca,GPS,FechaHora,PorcentajeEntrada,PorcentajeSalida,ConsecutivoMariaEntrada,ConsecutivoMariaSalida,PersonaCargo,Tipo,Observaciones)" +
                    "values(";
                    sqlinsert = sqlinsert + "@p0,@p1," + Registro.CodigoPlaca.ToString() + ",@p2,@p3," + Registro.PorcentajeEntrada.ToString(CultureInfo.InvariantCulture) + "," + Registro.PorcentajeSalida.ToString(CultureInfo.InvariantCulture) +
                        "," + Registro.ConsecutivoMariaEntrada.ToString(CultureInfo.InvariantCulture) + "," + Registro.ConsecutivoMariaSalida.ToString(CultureInfo.InvariantCulture) + ",@p4,@p5, @p6);SELECT SCOPE_IDENTITY();";


                    if (EJECUTAR_TOMZAPPScalar(sqlinsert, Registro.UsuarioIntGrado, Registro.Nplaca, Registro.GPS, Registro.FechaHora.ToString("yyyy-MM-dd HH:mm:ss"),
                        Registro.PersonaCargo, Registro.Tipo, Registro.Observaciones) != -1)
                    {
                        await App.Database.PoneProcesadoCargasAsync(Registro.ID);
                    }

                }
            }
            return true;
        }

        /// <summary>
        /// Uploads pending advisor visits as single rows and marks each one processed after a
        /// successful insert.
        /// </summary>
        public static async Task<Boolean> Escribe_Visita_Asesora_SQL(Entry mensaje)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) { return false; }

            List<Cls_Visita_Asesoras> listaVisitas = await App.Database.GetVisitasAsesoraAsync();
            if (listaVisitas != null)
            {
                foreach (var Registro in listaVisitas)
                {

                    string sqlinsert = "insert into ZenletixApp_Visitas_Asesoras(UsuarioIntGrado,NombreCliente, Contacto,Direccion,Telefono,Email,ConsumoBTU,Fecha," +
                        "TipoEquipos,TipoNegocio,CantidadTanques,Prioridad,Patente,Funcionamiento,Competencia,IdDispositivo,GPS,Observaciones)" +
                    "values(";
                    // CantidadTanques is concatenated between @p9 (TipoNegocio) and @p10
                    // (Prioridad). Patente and Funcionamiento are sent as their ToString() text.
                    sqlinsert = sqlinsert + "@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9," + Registro.CantidadTanques.ToString() +
                        ",@p10,@p11,@p12,@p13,@p14,@p15,@p16);SELECT SCOPE_IDENTITY();";


                    if (EJECUTAR_TOMZAPPScalar(sqlinsert, Registro.UsuarioIntGrado, Registro.NombreCliente, Registro.Contacto, Registro.Direccion,
                        Registro.Telefono, Registro.Email, Registro.ConsumoBTU, Registro.Fecha.ToString("yyyy-MM-dd HH:mm:ss"), Registro.TipoEquipos,
                        Registro.TipoNegocio, Registro.Prioridad, Registro.Patente.ToString(), Registro.Funcionamiento.ToString(), Registro.Competencia,
                        Registro.IdDispositivo, Registro.GPS, Registro.Observaciones) != -1)
                    {
                        await App.Database.PoneProcesadoVisitaAsesoraAsync(Registro.ID);
                    }

                }
            }
            return true;
        }

        /// <summary>
        /// Uploads ERP visits as header rows only, with 15 parameters and without the extra columns
        /// or materials that Escribe_VistaERP_SQL sends. It reads the same local list through
        /// GetVisitasERPAsync and marks each visit processed on success, so once either method has
        /// marked a visit, the other no longer receives it from that call.
        /// </summary>
        public static async Task<Boolean> Escribe_Visitas_ERP_SQL(Entry mensaje)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) { return false; }

            List<Cls_Visitas_ERP> listaVisitas = await App.Database.GetVisitasERPAsync();
            if (listaVisitas != null)
            {
                foreach (var Registro in listaVisitas)
                {

                    string sqlinsert = "insert into ZenletixApp_Visitas_ERP(UsuarioIntGrado,NombreCliente, IdCliente, Contacto,Telefono,Email,Direccion,ConsumoCilindrosSemanal,Cilindros_Libras,Fecha,ID_Caracteristicas_Lugar,ID_Trabajo_Realizar,duracion_Aproximada,ID_Tanque,Serie_Tanque,Capacidad_Tanque,IdDispositivo,GPS,Observaciones)" +
                    "values(";
                    sqlinsert = sqlinsert + "@p0,@p1,@p2,@p3,@p4,@p5,@p6," + Registro.ConsumoCilindrosSemanal.ToString(CultureInfo.InvariantCulture) + "," +
                        Registro.Cilindros_Libras.ToString(CultureInfo.InvariantCulture) + ",@p7,@p8,@p9,@p10," + Registro.ID_Tanque.ToString() +
                        ",@p11," + Registro.Capacidad_Tanque.ToString(CultureInfo.InvariantCulture) + ",@p12,@p13,@p14);SELECT SCOPE_IDENTITY();";


                    if (EJECUTAR_TOMZAPPScalar(sqlinsert, Registro.UsuarioIntGrado, Registro.NombreCliente, Registro.IdCliente, Registro.Contacto,
                        Registro.Telefono, Registro.Email, Registro.Direccion, Registro.Fecha.ToString("yyyy-MM-dd HH:mm:ss"), Registro.ID_Caracteristicas_Lugar,
                        Registro.ID_Trabajo_Realizar, Registro.duracion_Aproximada, Registro.Serie_Tanque, Registro.IdDispositivo, Registro.GPS,
                        Registro.Observaciones) != -1) // si se inserta bien primero en base nube se pone en BD local Prosesado   PROCESADO = 0
                    {
                        await App.Database.PoneProcesadoVisitaErpAsync(Registro.ID);
                    }

                }
            }
            return true;
        }

        /// <summary>
        /// Runs a lookup of ZenletixApp_Parametros by VALOR through ExecuteNonQuery, so no row is
        /// read back. The only visible outcome is whether an exception, such as a failed
        /// connection, escapes to the caller.
        /// </summary>
        public static void version(string Version)
        {

            string sqlselect = "select * from ZenletixApp_Parametros  where VALOR = @p0";

            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    AgregaParametros(comando, Version);
                    comando.ExecuteNonQuery();
                }
                con.Close();
            }
        }

        /// <summary>
        /// Uploads pending technical-service reports. On success, the server report ID is stored
        /// against the local report and the report is then marked processed.
        /// </summary>
        public static async Task<Boolean> Escribe_Reporte_Servicio_Tecnico_SQL(Entry mensaje)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) { return false; }

            List<Cls_ReporteServicioTecnico> listaReportes = await App.Database.GetReporteServicioTecnicoAsync();
            if (listaReportes != null)
            {
                foreach (var Registro in listaReportes)
                {
                    int ID_Reporte;
                    string sqlinsert = "insert into ZenletixApp_VISITAS_TECNICAS(ID_CLIENTE, NOMBRE_CLIENTE, CONTACTO, DIRECCION,TELEFONO,EMAIL,ID_TANQUE,CAPACIDAD,SERIE, " +
                        "BOLETAVISITANO,BOLETAGRUANO, ID_TIPO_VISITA,ID_TIPOS_DETALLES,OBSERVACIONES,FECHA_HORA_LLEGADA,FECHA_HORA_SALIDA,ID_USUARIO,PorcentajeGas)" +
                    "values(";
                    // Id_Tanque and PorcentajeGas are concatenated; the sixteen other values bind
                    // as @p0–@p15. The arrival and departure times are passed unformatted, so
                    // their SQL type comes from their runtime type.
                    sqlinsert = sqlinsert + "@p0,@p1,@p2,@p3,@p4,@p5," + Registro.Id_Tanque.ToString() + ",@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14,@p15,"
                        + Registro.PorcentajeGas.ToString(CultureInfo.InvariantCulture)  + ");SELECT SCOPE_IDENTITY();";


                    ID_Reporte = EJECUTAR_TOMZAPPScalar(sqlinsert, Registro.CodigoCliente, Registro.NombreCliente, Registro.Contacto, Registro.Direccion,
                        Registro.Telefono, Registro.Email, Registro.Capacidad, Registro.Serie, Registro.BoletaVisitaNO, Registro.BoletaGruaNO,
                        Registro.ID_Tipo_Visita, Registro.ID_Tipos_Detalles, Registro.Observaciones, Registro.Fecha_Hora_Llegada, Registro.Fecha_Hora_Salida,
                        Registro.IDUSUARIOINTEGRADO);
                    if (ID_Reporte != -1)
                    {
                        // The cloud ID is written before the processed mark, so a failure in the
                        // second local call leaves a report that carries its server ID but is
                        // still pending.
                        await App.Database.ActualizaIdnubeAdjuntoServicioTecnicoAsync(Registro.ID,ID_Reporte); 
                        await App.Database.PoneProcesadoReporteServicioTecnicoAsync(Registro.ID);
                    }

                }
            }
            return true;
        }

        /// <summary>
        /// Uploads pending vehicle-installation checks as single rows; Flota is concatenated as the
        /// second column.
        /// </summary>
        public static async Task<Boolean> Escribe_Verificacion_Instalacion_Vehicular_SQL(Entry mensaje)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) { return false; }

            List<Cls_Verificacion_Instalacion_Vehicular> lista = await App.Database.GetVerificacion_Instalacion_VehicularAsync();
            if (lista != null)
            {
                foreach (var Registro in lista)
                {
                    string sqlinsert = "insert into ZenletixApp_Verificacion_Instalacion_Vehicular(UsuarioIntGrado, Flota, Fecha, ID_Tipo_verificacion,Placa,Observaciones)" +
                    "values(";

                    sqlinsert = sqlinsert + "@p0," + Registro.Flota.ToString() + ", @p1,@p2,@p3,@p4);SELECT SCOPE_IDENTITY();";

                    if (EJECUTAR_TOMZAPPScalar(sqlinsert, Registro.UsuarioIntGrado, Registro.Fecha.ToString("yyyy-MM-dd HH:mm:ss"),
                        Registro.ID_Tipo_verificacion, Registro.Placa, Registro.Observaciones) != -1)
                    {
                        await App.Database.PoneProcesado_Verificacion_Instalacion_VehicularAsync(Registro.ID);
                    }

                }
            }
            return true;
        }

        public static async Task<Boolean> Escribe_Solicitud_Mantenimiento_Correctivo_SQL(Entry mensaje)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) { return false; }

            List<Cls_Solicitud_Mantenimiento_Correctivo> lista = await App.Database.GetSolicitudMatenimientoCorrectivoAsync();
            if (lista != null)
            {
                foreach (var Registro in lista)
                {

                    string sqlinsert = "insert into ZenletixApp_TRABAJOS_REALIZAR(ID_COMPANIA, FECHA, KILOMETRAJE, ID_TRABAJO,ID_FLOTA,COMENTARIO,ID_SOLICITO, IDENTIFICACION_SOLICITO,RUTA, CEDI)values(";
                    sqlinsert = sqlinsert + Registro.ID_Compania.ToString(CultureInfo.InvariantCulture) + ",@p0," + Registro.Kilomentraje.ToString(CultureInfo.InvariantCulture) + "," + Registro.ID_Trabajo.ToString() + "," + Registro.ID_Flota.ToString() +
                               ",@p1,@p2,@p3,@p4,@p5);SELECT SCOPE_IDENTITY();";

                    if (EJECUTAR_TOMZAPPScalar(sqlinsert, Registro.FECHA.ToString("yyyy-MM-dd HH:mm:ss"), Registro.Comentario, Registro.IDUSUARIOINTEGRADO,
                        Registro.CedulaUsuario, Registro.Ruta, Registro.Cedi) != -1)
                    {
                        await App.Database.PoneProcesadoSolicitudMantenimientoCorrectivoAsync(Registro.ID);
                    }



                }
            }
            return true;
        }


        /// <summary>
        /// Uploads pending attachments one connection per file and marks each one processed after
        /// its insert.
        /// </summary>
        public static async Task<Boolean> Escribe_Adjuntos_SQL(Entry mensaje)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) { return false; }

            List<Cls_Archivos_Adjuntos> listaAdjuntos = await App.Database.GetAdjuntoSinProcesarAsync();
            if (listaAdjuntos != null)
            {
                foreach (var Registro in listaAdjuntos)
                {
                    string sqlinsertAdjunto = "INSERT INTO ZenletixApp_Archivos_Adjuntos (NombreArchivo,Tipo, Imagen, CodigoNube) VALUES(@NombreArchivo,@Tipo,@Imagen,@CodigoNube);SELECT SCOPE_IDENTITY();";

                    using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
                    {
                        con.Open();
                        using (SqlCommand comando = new SqlCommand(sqlinsertAdjunto, con))
                        {
                            // These parameters are typed explicitly instead of going through
                            // AgregaParametros, so the bytes go as Image and the text as NVarChar
                            // with size 100. A null here is not turned into an empty string the
                            // way AgregaParametros does it.
                            comando.Parameters.Add("@Imagen", SqlDbType.Image).Value = Registro.Imagen;
                            comando.Parameters.Add("@NombreArchivo", SqlDbType.NVarChar, 100).Value = Registro.FileName;
                            comando.Parameters.Add("@Tipo", SqlDbType.NVarChar, 100).Value = Registro.Tipo;
                            comando.Parameters.Add("@CodigoNube", SqlDbType.Int).Value = Registro.CodigoNube;
                            comando.CommandType = CommandType.Text;
                            // ExecuteNonQuery returns the affected row count (1 for this insert),
                            // not the identity, even though the batch selects SCOPE_IDENTITY(). A
                            // failing insert throws out of the method rather than returning -1, so
                            // the remaining attachments in that call are not sent.
                            int valueReturned = comando.ExecuteNonQuery();
                            if (valueReturned != -1) // si se inserta bien primero en base nube se pone en BD local Prosesado   PROCESADO = 0
                            {
                                await App.Database.PoneProcesadoAdjuntolAsync(Registro.ID);
                            }
                        }
                        con.Close();
                    }

                }
            }
            return true;
        }
        public static async Task<Boolean> EscribeClientesPorRutaLite(Entry mensaje, string Var_ID_Ruta)
        {
            List<Cls_CLIENTES> listaCLIENTES = new List<Cls_CLIENTES>();

            string sqlselect = "SELECT " +
                " CTG_CLIENTES.ID_COMPANIA,CTG_CLIENTES.UCaraA,CTG_CLIENTES.UCaraB,CTG_CLIENTES.REQUIERE_ORDEN_COMPRA," +
                "CTG_CLIENTES.TRAMITA_EN_CAJA,CTG_CLIENTES.DiasVisita, CTG_CLIENTES.CODIGO, CTG_CLIENTES.NOMBRE, CTG_CLIENTES.CONTACTO, CTG_CLIENTES.IDENTIFICACION, CTG_CLIENTES.LIMITE_CREDITO," +
                " CTG_CLIENTES.DESCUENTO_FIJO, CTG_CLIENTES.EXONERADO, CTG_CLIENTES.ID_PRECIO, CTG_CLIENTES.ID_GRUPO, CTG_CLIENTES.ID_VENDEDOR, CTG_CLIENTES.OBSERVACIONES, CTG_CLIENTES.ACTIVO," +
                "CTG_CLIENTES.COMENTARIOCXC,CTG_CLIENTES.Permite_Anterior, CTG_CLIENTES.PROVINCIA, CTG_CLIENTES.CANTON, CTG_CLIENTES.DISTRITO," +
                " CTG_CLIENTES.ID_RUTA, CTG_CLIENTES.NOMBRE_COMERCIAL, CTG_CLIENTES.Barrio, CTG_CLIENTES.TipoIdentificacion, CTG_CLIENTES.email, CTG_CLIENTES.Telefono," +
                " CTG_CLIENTES.OtrasSenas, CTG_CLIENTES.CoordenadasGPS, CTG_CLIENTES.NoOrdenCompraActual, CTG_CLIENTES.ID_FORMAPAGO, CTG_CLIENTES.FConv," +
                "CTG_CLIENTES.FCorr,CTG_CLIENTES.TipoPiesCubicos,CTG_CLIENTES.Comodato, CTG_FORMAS_PAGO.NOMBRE AS FORMA_PAGO, CTG_FORMAS_PAGO.DIAS " +
                "FROM CTG_CLIENTES INNER JOIN CTG_FORMAS_PAGO ON CTG_CLIENTES.ID_COMPANIA = CTG_FORMAS_PAGO.ID_COMPANIA AND" +
                " CTG_CLIENTES.ID_FORMAPAGO = CTG_FORMAS_PAGO.CODIGO WHERE CTG_CLIENTES.ID_COMPANIA=1 AND CTG_CLIENTES.ELIMINAdO=0 and ID_VENDEDOR =@p0 ";
            // EJECUTAR runs the same SELECT with the same binding only to obtain a status string
            // for the Entry.
            mensaje.Text = EJECUTAR(sqlselect, Var_ID_Ruta);

            using (SqlConnection con = new SqlConnection(cadenaConexion))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    AgregaParametros(comando, Var_ID_Ruta);
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        // Clearing happens after the reader opened; a route with no clients leaves
                        // the local client table empty.
                        await App.Database.DeleteTodasCLIENTESAsync();
                        while (reader.Read())
                        {
                            // DESCUENTO_FIJO is unboxed straight to double? and then cast to
                            // decimal, so it must be a non-NULL SQL float; a NULL or another
                            // numeric type throws. The other numeric and bit columns fall back to
                            // 0 or false through `as`. PUSHALSERVIDOR starts as true for each
                            // downloaded client.
                            var CLIENTE = new Cls_CLIENTES
                            {
                                CODIGO = reader["CODIGO"] as string,
                                NOMBRE = reader["NOMBRE"] as string,
                                NOMBRE_COMERCIAL = reader["NOMBRE_COMERCIAL"] as string,
                                ID_PRECIO = reader["ID_PRECIO"] as string,
                                ID_VENDEDOR = reader["ID_VENDEDOR"] as string,
                                COORDENADASGPS = reader["CoordenadasGPS"] as string,
                                DESCUENTO_FIJO = (decimal)(double?)reader["DESCUENTO_FIJO"],
                                ID_FORMAOPAGO = reader["ID_FORMAPAGO"] as string,
                                DIAS = (reader["DIAS"] as double?).GetValueOrDefault(),
                                IDENTIFICACION = reader["IDENTIFICACION"] as string,
                                EMAIL = reader["EMAIL"] as string,
                                NOORDENCOMPRAACTUAL = reader["NOORDENCOMPRAACTUAL"] as string,
                                ACTIVO = (reader["ACTIVO"] as bool?).GetValueOrDefault(),
                                PermiteAnterior = (reader["Permite_Anterior"] as bool?).GetValueOrDefault(),
                                REQUIERE_ORDEN_COMPRA = (reader["REQUIERE_ORDEN_COMPRA"] as bool?).GetValueOrDefault(),
                                OtrasSenas = reader["OtrasSenas"] as string,
                                ComentarioCXC = reader["COMENTARIOCXC"] as string,
                                Telefono = reader["Telefono"] as string,
                                DiasVisita = reader["DiasVisita"] as string,
                                TRAMITA_EN_CAJA = (reader["TRAMITA_EN_CAJA"] as bool?).GetValueOrDefault(),
                                FCorr = (reader["FCorr"] as double?).GetValueOrDefault(),
                                FConv = (reader["FConv"] as double?).GetValueOrDefault(),
                                UCaraA = (reader["UCaraA"] as double?).GetValueOrDefault(),
                                UCaraB = (reader["UCaraB"] as double?).GetValueOrDefault(),
                                TipoPiesCubicos = (reader["TipoPiesCubicos"] as int?).GetValueOrDefault(), 
                                Comodato = reader["Comodato"] as string,
                                PUSHALSERVIDOR = true
                            };

                            // An inactive client keeps its record but gets DIAS 0, overriding the
                            // payment-term days read from CTG_FORMAS_PAGO.
                            if (!CLIENTE.ACTIVO)
                            {
                                CLIENTE.DIAS = 0;
                            }


                            await App.Database.SincronizaCLIENTESAsync(CLIENTE);
                            listaCLIENTES.Add(CLIENTE);
                        }
                    }
                }
                con.Close();
                return true;
            }
        }

        /// <summary>
        /// Same download and mapping as the route version, but it matches clients whose commercial
        /// name, name or code starts with VarCliente. For example, "AB" matches "ABC" but not
        /// "XAB". A null or empty VarCliente becomes '' and the pattern '%', which matches each
        /// client with a non-NULL value in one of those columns.
        /// </summary>
        public static async Task<Boolean> EscribeClientesPorCodigoNombre(Entry mensaje, string VarCliente)
        {
            List<Cls_CLIENTES> listaCLIENTES = new List<Cls_CLIENTES>();

            string sqlselect = "SELECT " +
                " CTG_CLIENTES.ID_COMPANIA,CTG_CLIENTES.UCaraA,CTG_CLIENTES.UCaraB,CTG_CLIENTES.REQUIERE_ORDEN_COMPRA," +
                "CTG_CLIENTES.TRAMITA_EN_CAJA,CTG_CLIENTES.DiasVisita, CTG_CLIENTES.CODIGO, CTG_CLIENTES.NOMBRE, CTG_CLIENTES.CONTACTO, CTG_CLIENTES.IDENTIFICACION, CTG_CLIENTES.LIMITE_CREDITO," +
                " CTG_CLIENTES.DESCUENTO_FIJO, CTG_CLIENTES.EXONERADO, CTG_CLIENTES.ID_PRECIO, CTG_CLIENTES.ID_GRUPO, CTG_CLIENTES.ID_VENDEDOR, CTG_CLIENTES.OBSERVACIONES, CTG_CLIENTES.ACTIVO," +
                "CTG_CLIENTES.COMENTARIOCXC,CTG_CLIENTES.Permite_Anterior, CTG_CLIENTES.PROVINCIA, CTG_CLIENTES.CANTON, CTG_CLIENTES.DISTRITO," +
                " CTG_CLIENTES.ID_RUTA, CTG_CLIENTES.NOMBRE_COMERCIAL, CTG_CLIENTES.Barrio, CTG_CLIENTES.TipoIdentificacion, CTG_CLIENTES.email, CTG_CLIENTES.Telefono," +
                " CTG_CLIENTES.OtrasSenas, CTG_CLIENTES.CoordenadasGPS, CTG_CLIENTES.NoOrdenCompraActual, CTG_CLIENTES.ID_FORMAPAGO, CTG_CLIENTES.FConv," +
                "CTG_CLIENTES.FCorr,CTG_CLIENTES.TipoPiesCubicos,CTG_CLIENTES.Comodato, CTG_FORMAS_PAGO.NOMBRE AS FORMA_PAGO, CTG_FORMAS_PAGO.DIAS " +
                "FROM CTG_CLIENTES INNER JOIN CTG_FORMAS_PAGO ON CTG_CLIENTES.ID_COMPANIA = CTG_FORMAS_PAGO.ID_COMPANIA AND" +
                " CTG_CLIENTES.ID_FORMAPAGO = CTG_FORMAS_PAGO.CODIGO WHERE CTG_CLIENTES.ID_COMPANIA=1 AND CTG_CLIENTES.ELIMINAdO=0 and " +
                "(CTG_CLIENTES.NOMBRE_COMERCIAL LIKE @p0 + '%'  or CTG_CLIENTES.NOMBRE LIKE @p0 + '%' or " +
                "CTG_CLIENTES.CODIGO LIKE @p0 + '%') ";
            mensaje.Text = EJECUTAR(sqlselect, VarCliente);

            using (SqlConnection con = new SqlConnection(cadenaConexion))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    AgregaParametros(comando, VarCliente);
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        // The whole local client table is replaced by the search result, so any
                        // route-based list downloaded earlier is gone after a search.
                        await App.Database.DeleteTodasCLIENTESAsync();
                        while (reader.Read())
                        {
                            var CLIENTE = new Cls_CLIENTES
                            {
                                CODIGO = reader["CODIGO"] as string,
                                NOMBRE = reader["NOMBRE"] as string,
                                NOMBRE_COMERCIAL = reader["NOMBRE_COMERCIAL"] as string,
                                ID_PRECIO = reader["ID_PRECIO"] as string,
                                ID_VENDEDOR = reader["ID_VENDEDOR"] as string,
                                COORDENADASGPS = reader["CoordenadasGPS"] as string,
                                DESCUENTO_FIJO = (decimal)(double?)reader["DESCUENTO_FIJO"],
                                ID_FORMAOPAGO = reader["ID_FORMAPAGO"] as string,
                                DIAS = (reader["DIAS"] as double?).GetValueOrDefault(),
                                IDENTIFICACION = reader["IDENTIFICACION"] as string,
                                EMAIL = reader["EMAIL"] as string,
                                NOORDENCOMPRAACTUAL = reader["NOORDENCOMPRAACTUAL"] as string,
                                ACTIVO = (reader["ACTIVO"] as bool?).GetValueOrDefault(),
                                PermiteAnterior = (reader["Permite_Anterior"] as bool?).GetValueOrDefault(),
                                REQUIERE_ORDEN_COMPRA = (reader["REQUIERE_ORDEN_COMPRA"] as bool?).GetValueOrDefault(),
                                OtrasSenas = reader["OtrasSenas"] as string,
                                ComentarioCXC = reader["COMENTARIOCXC"] as string,
                                Telefono = reader["Telefono"] as string,
                                DiasVisita = reader["DiasVisita"] as string,
                                TRAMITA_EN_CAJA = (reader["TRAMITA_EN_CAJA"] as bool?).GetValueOrDefault(),
                                FCorr = (reader["FCorr"] as double?).GetValueOrDefault(),
                                FConv = (reader["FConv"] as double?).GetValueOrDefault(),
                                UCaraA = (reader["UCaraA"] as double?).GetValueOrDefault(),
                                UCaraB = (reader["UCaraB"] as double?).GetValueOrDefault(),
                                TipoPiesCubicos = (reader["TipoPiesCubicos"] as int?).GetValueOrDefault(), 
                                Comodato = reader["Comodato"] as string,
                                PUSHALSERVIDOR = true
                            };

                            if (!CLIENTE.ACTIVO)
                            {
                                CLIENTE.DIAS = 0;
                            }

                            await App.Database.SincronizaCLIENTESAsync(CLIENTE);
                            listaCLIENTES.Add(CLIENTE);
                        }
                    }
                }
                con.Close();
                return true;
            }
        }

        /// <summary>
        /// Replaces the local tank list with the TOMZAPP tanks whose client belongs to the route's
        /// company-1 clients.
        /// </summary>
        public static async Task<Boolean> EscribetanquesLite(Entry mensaje, string Var_ID_Ruta)
        {
            List<Cls_Registra_Tanque> lista = new List<Cls_Registra_Tanque>();
            // The subquery reads CTG_CLIENTES in the IntGrado database through a three-part name,
            // so it works from the TOMZAPP connection only while both databases are on the same
            // server.
            string sqlselect = "SELECT * FROM  ZenletixApp_Tanques WHERE IDCLIENTE IN" +
                "(SELECT CODIGO FROM IntGrado.dbo.CTG_CLIENTES WHERE ID_COMPANIA=1 AND ID_VENDEDOR =@p0)  ";


            mensaje.Text = EJECUTAR_TOMZAPP(sqlselect, Var_ID_Ruta);

            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    AgregaParametros(comando, Var_ID_Ruta);
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        await App.Database.DeleteTodasTanquesAsync();
                        while (reader.Read())
                        {
                            // idNube and CapacidadLitros use Convert.ToInt32, which accepts other
                            // numeric types but throws on NULL. Each tank is saved with PROCESADO
                            // true.
                            var Registro = new Cls_Registra_Tanque
                            {
                                IdNube = Convert.ToInt32(reader["idNube"]),
                                IdCliente = reader["IdCliente"] as string,
                                NombreCliente = reader["NombreCliente"] as string,
                                NumeroContrato = reader["NumeroContrato"] as string,
                                MarcaTanque = reader["MarcaTanque"] as string,
                                Posicion = reader["Posicion"] as string,
                                SerieTanque = reader["SerieTanque"] as string,
                                CapacidadLitros = Convert.ToInt32(reader["CapacidadLitros"]),
                                Fabricante = reader["Fabricante"] as string,
                                ContratoActivo = reader["ContratoActivo"] as string,
                                EstadoTanque = reader["EstadoTanque"] as string,
                                Provincia = reader["Provincia"] as string,
                                GPS = reader["GPS"] as string,
                                Ruta = reader["Ruta"] as string,
                                IdIntgrado = reader["IdIntgrado"] as string,
                                IdDispositivo = reader["IdDispositivo"] as string,
                                PROCESADO = true


                            };
                            await App.Database.SincronizaListaTanquesAsync(Registro);
                            lista.Add(Registro);
                        }
                    }
                }
                con.Close();
                return true;
            }

        }

        /// <summary>
        /// Replaces the local tank list with the tanks linked to one client code, using the same
        /// mapping as the route version.
        /// </summary>
        public static async Task<Boolean> EscribetanquesLite_X_Cliente(Entry mensaje, string VarCodigoCliente)
        {
            List<Cls_Registra_Tanque> lista = new List<Cls_Registra_Tanque>();
            string sqlselect = "SELECT * FROM  ZenletixApp_Tanques WHERE IDCLIENTE IN" +
                "(SELECT CODIGO FROM IntGrado.dbo.CTG_CLIENTES WHERE ID_COMPANIA=1 and IdCliente =@p0  ) ";


            mensaje.Text = EJECUTAR_TOMZAPP(sqlselect, VarCodigoCliente);

            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    AgregaParametros(comando, VarCodigoCliente);
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        await App.Database.DeleteTodasTanquesAsync();
                        while (reader.Read())
                        {
                            var Registro = new Cls_Registra_Tanque
                            {
                                IdNube = Convert.ToInt32(reader["idNube"]),
                                IdCliente = reader["IdCliente"] as string,
                                NombreCliente = reader["NombreCliente"] as string,
                                NumeroContrato = reader["NumeroContrato"] as string,
                                MarcaTanque = reader["MarcaTanque"] as string,
                                Posicion = reader["Posicion"] as string,
                                SerieTanque = reader["SerieTanque"] as string,
                                CapacidadLitros = Convert.ToInt32(reader["CapacidadLitros"]),
                                Fabricante = reader["Fabricante"] as string,
                                ContratoActivo = reader["ContratoActivo"] as string,
                                EstadoTanque = reader["EstadoTanque"] as string,
                                Provincia = reader["Provincia"] as string,
                                GPS = reader["GPS"] as string,
                                Ruta = reader["Ruta"] as string,
                                IdIntgrado = reader["IdIntgrado"] as string,
                                IdDispositivo = reader["IdDispositivo"] as string,
                                PROCESADO = true

                            };
                            await App.Database.SincronizaListaTanquesAsync(Registro);
                            lista.Add(Registro);
                        }
                    }
                }
                con.Close();
                return true;
            }
          

        }

        /// <summary>
        /// Replaces the local tank list with the tanks whose serial equals SerieTanque. An unknown
        /// serial leaves the local tank table empty.
        /// </summary>
        public static async Task<Boolean> EscribetanqueSerie(Entry mensaje, string SerieTanque)
        {
            List<Cls_Registra_Tanque> lista = new List<Cls_Registra_Tanque>();
            string sqlselect = "SELECT * FROM  ZenletixApp_Tanques WHERE  SerieTanque =@p0  ";


            mensaje.Text = EJECUTAR_TOMZAPP(sqlselect, SerieTanque);

            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    AgregaParametros(comando, SerieTanque);
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        await App.Database.DeleteTodasTanquesAsync();
                        while (reader.Read())
                        {
                            var Registro = new Cls_Registra_Tanque
                            {
                                IdNube = Convert.ToInt32(reader["idNube"]),
                                IdCliente = reader["IdCliente"] as string,
                                NombreCliente = reader["NombreCliente"] as string,
                                NumeroContrato = reader["NumeroContrato"] as string,
                                MarcaTanque = reader["MarcaTanque"] as string,
                                Posicion = reader["Posicion"] as string,
                                SerieTanque = reader["SerieTanque"] as string,
                                CapacidadLitros = Convert.ToInt32(reader["CapacidadLitros"]),
                                Fabricante = reader["Fabricante"] as string,
                                ContratoActivo = reader["ContratoActivo"] as string,
                                EstadoTanque = reader["EstadoTanque"] as string,
                                Provincia = reader["Provincia"] as string,
                                GPS = reader["GPS"] as string,
                                Ruta = reader["Ruta"] as string,
                                IdIntgrado = reader["IdIntgrado"] as string,
                                IdDispositivo = reader["IdDispositivo"] as string,
                                PROCESADO = true


                            };
                            await App.Database.SincronizaListaTanquesAsync(Registro);
                            lista.Add(Registro);
                        }
                    }
                }
                con.Close();
                return true;
            }
        }

        /// <summary>
        /// Uploads pending fuel-supply records as single rows and marks each one processed after a
        /// successful insert.
        /// </summary>
        public static async Task<Boolean> Escribe_Suministro_Combustible_SQL(Entry mensaje)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) { return false; }

            List<Cls_Suministro_Combustible_Unidades> listaSuministros = await App.Database.GetSuministroCombustibleAsync();
            if (listaSuministros != null)
            {
                foreach (var Registro in listaSuministros)
                {

                  

                    string sqlinsert = "insert into ZenletixApp_Suministro_Combustible_Unidades(UsuarioIntGrado, Proveedor, FechaHora, CantidadLitros,TipoCombustible,Observaciones,Nplaca,CodigoPlaca,GPS,Kilometraje,Maria,Dispensador, Chofer, Ruta)" +
                      "values(";
                    // CantidadLitros, CodigoPlaca, Kilometraje and Maria are concatenated with
                    // InvariantCulture where they are decimals; the ten text values take @p0–@p9
                    // in the order of the argument list below.
                    sqlinsert = sqlinsert + "@p0,@p1, @p2," + Registro.CantidadLitros.ToString(CultureInfo.InvariantCulture)   + ",@p3,@p4,@p5," + Registro.CodigoPlaca.ToString() + ",@p6," +
                        Registro.Kilometraje.ToString(CultureInfo.InvariantCulture) + "," + Registro.Maria.ToString(CultureInfo.InvariantCulture) + ", @p7, @p8,@p9 );SELECT SCOPE_IDENTITY();";



                    if (EJECUTAR_TOMZAPPScalar(sqlinsert, Registro.UsuarioIntGrado, Registro.Proveedor, Registro.FechaHora, Registro.TipoCombustible,
                        Registro.Observaciones, Registro.Nplaca, Registro.GPS, Registro.Dispensador, Registro.Chofer, Registro.Ruta) != -1) // si se inserta bien primero en base nube se pone en BD local Prosesado   PROCESADO = 0
                    {

                        await App.Database.PoneProcesadoSuministroCombustibleAsync(Registro.ID);

                    }

                }
            }
            return true;
        }

        /// <summary>
        /// Reports whether a user row exists with this cedula and password, compared as given on
        /// the server. ExecuteScalar returns null when no row matches, so the result is false; any
        /// matching row gives true.
        /// </summary>
        public static bool Getusuario(string varCedula, string VarPASS)
        {
            string sqlselect;
            bool existe;

            sqlselect = "select * FROM SEG_USUARIOS where CEDULA= @p0  and PASSWORD =@p1";

            using (SqlConnection con = new SqlConnection(cadenaConexion))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    AgregaParametros(comando, varCedula, VarPASS);
                    existe = comando.ExecuteScalar() != null;
                }
                con.Close();
            }
            return existe;
        }


        /// <summary>
        /// Replaces the local initial-remesa lines with the server lines for one route. Only type,
        /// capacity, status and count are copied.
        /// </summary>
        public static async Task<Boolean> EscribeInfoInicialRemesaLite(Entry mensaje, string VarRuta)
        {
            List<Cls__INFO_INICIAL_REMESAS> lista = new List<Cls__INFO_INICIAL_REMESAS>();

            string sqlselect = "SELECT * FROM  ZenletixApp_INFO_INICIAL_REMESAS where IdRutaIntegrado = @p0";


            mensaje.Text = EJECUTAR_TOMZAPP(sqlselect, VarRuta);

            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    AgregaParametros(comando, VarRuta);
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        await App.Database.DeleteTodasInfoInicialRemesaAsync();
                        while (reader.Read())
                        { 
                            var Detalles = new Cls__INFO_INICIAL_REMESAS
                            {
                                TipoCilindro = reader["TipoCilindro"] as string,
                                Capacidad = reader["Capacidad"] as string,
                                StatusCilindro = reader["StatusCilindro"] as string,
                                CantidadCilindros = (reader["CantidadCilindros"] as int?).GetValueOrDefault(),
                            };

                            await App.Database.SincronizaListaINFO_INICIAL_REMESASAsync(Detalles);
                            lista.Add(Detalles);
                        }
                    }
                }
                con.Close();
                return true;
            }
        }
        /// <summary>
        /// Replaces the local driver list with the name and cedula of each row in
        /// ZenletixApp_Choferes.
        /// </summary>
        public static async Task<Boolean> EscribeChoferesLite(Entry mensaje)
        {
            List<Cls_Choferes> lista = new List<Cls_Choferes>();

            string sqlselect = "SELECT * from ZenletixApp_Choferes";


            mensaje.Text = EJECUTAR_TOMZAPP(sqlselect);

            using (SqlConnection con = new SqlConnection(cadenaConexionZenletixApp))
            {
                con.Open();
                using (SqlCommand comando = new SqlCommand(sqlselect, con))
                {
                    using (SqlDataReader reader = comando.ExecuteReader())
                    {
                        await App.Database.DeleteTodasChoferesAsync();
                        while (reader.Read())
                        {
                            var Chofer = new Cls_Choferes
                            {
                                Nombre = reader["Nombre"] as string,
                                Cedula = reader["Cedula"] as string

                            };
                            await App.Database.SincronizaChoferesAsync(Chofer);
                            lista.Add(Chofer);
                        }
                    }
                }
                con.Close();
                return true;
            }
        }

    }


}
