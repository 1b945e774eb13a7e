using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TellaVik.Tests
{
    /// <summary>
    /// One app home and one SQL Server stand-in for the whole run (App.Database and DB_SQL's
    /// connection strings are static), phones started in that home, and the server's rows.
    /// </summary>
    public static class Harness
    {
        public static readonly string Home = Path.Combine(Path.GetTempPath(), "tellavik-tests-" + Environment.ProcessId);
        public static readonly SqlServer.Server Server;

        static Harness()
        {
            Directory.CreateDirectory(Path.Combine(Home, ".local", "share"));
            Environment.SetEnvironmentVariable("HOME", Home);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Home, ".local", "share"));
            Server = new SqlServer.Server(Path.Combine(Home, "server"), 0);
            Server.Start();
            Environment.SetEnvironmentVariable("TELLAVIK_SERVIDOR", Address);
        }

        /// <summary>The app's SQLite store in the test home.</summary>
        public static TellaVik.Data.DB_LITE Database => App.Database;

        /// <summary>Rows of the app's SQLite file, as the app left them.</summary>
        public static List<T> Local<T>(string sql, params object[] values) where T : new()
        {
            using var db = new SQLite.SQLiteConnection(Path.Combine(Home, ".local", "share", "NornetraZenletixApp.db3"));
            return db.Query<T>(sql, values);
        }

        /// <summary>Replaces the rows of T's table in the app's SQLite, as a catalog download would.</summary>
        public static void Replace<T>(params T[] rows)
        {
            using var db = new SQLite.SQLiteConnection(Path.Combine(Home, ".local", "share", "NornetraZenletixApp.db3"));
            var type = typeof(T) == typeof(object) ? rows[0].GetType() : typeof(T);
            db.DeleteAll(db.GetMapping(type));
            db.InsertAll(rows, type);
        }

        /// <summary>The user that LOGIN stores, as if this user had logged in.</summary>
        public static void LogIn(string codigo = "U01", string nombre = "Ana Mora", string cedula = "101110111", string password = "secreto")
        {
            Database.DeleteTodas_USUARIO_SQLITE_Async(null).Wait();
            Database.Insert_USUARIO_SQLITE_Async(new Clases.Cls_USUARIO_SQLITE { ID = 0, IDUSUARIOINTEGRADO = codigo, nombre = nombre, CEDULA = cedula, PASSWORD = password, Compania = "00" }).Wait();
        }

        /// <summary>Runs the action as on a phone whose culture writes decimals with a comma (es-CR).</summary>
        public static void WithDecimalComma(Action action)
        {
            var (culture, threads) = (CultureInfo.CurrentCulture, CultureInfo.DefaultThreadCurrentCulture);
            CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("es-CR");
            try { action(); }
            finally { (CultureInfo.CurrentCulture, CultureInfo.DefaultThreadCurrentCulture) = (culture, threads); }
        }

        public static string Address => "127.0.0.1," + Server.Port;

        public static Phone.Phone Start(TextWriter log = null)
        {
            var phone = new Phone.Phone(log ?? new StringWriter());
            phone.Start();
            return phone;
        }

        /// <summary>Runs SQL on the server as the company would, values as @p0, @p1 ...</summary>
        public static List<object[]> Sql(string catalog, string sql, params object[] values)
        {
            using var connection = new SqlConnection($"Data Source={Address};Initial Catalog={catalog};User ID=test;Password=test");
            connection.Open();
            using var command = new SqlCommand(sql, connection);
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            using var reader = command.ExecuteReader();
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                reader.GetValues(row);
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>The phone program in its own process and home, fed the commands; its output.</summary>
        public static string RunPhone(string home, string servidor, params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Phone.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            start.Environment["HOME"] = home;
            start.Environment["XDG_DATA_HOME"] = Path.Combine(home, ".local", "share");
            start.Environment["TELLAVIK_SERVIDOR"] = servidor;
            using var phone = Process.Start(start);
            foreach (var command in commands)
                phone.StandardInput.WriteLine(command);
            phone.StandardInput.Close();
            var output = phone.StandardOutput.ReadToEndAsync();
            Assert.True(phone.WaitForExit(120_000), "the phone did not end");
            return output.Result;
        }
    }
}
