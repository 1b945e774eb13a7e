// Stand-in for the company's SQL Server: speaks TDS 7.4 to System.Data.SqlClient on 127.0.0.1 and
// keeps each catalog (the login's Initial Catalog: INTGRADO, TOMZAPP) in a SQLite file of its data
// folder, running the T-SQL that the app sends on it (see TSql.cs). INTGRADO.sql and TOMZAPP.sql
// beside it create the tables when a catalog's file is new.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    /// <summary>
    /// Serves TDS on loopback and answers from SQLite files. Each accepted connection gets its own
    /// background thread. That thread reads whole messages, dispatches on packet type (prelogin,
    /// login, SQL batch or RPC) to fill a Tds reply, and writes the reply back split into packets.
    /// Login opens the requested catalog's file with the other listed catalogs attached. A missing
    /// file is first built from its .sql script through TSql.Translate.
    /// </summary>
    public sealed class Server : IDisposable
    {
        static readonly string[] Catalogs = { "INTGRADO", "TOMZAPP" };
        readonly TcpListener listener;
        readonly object creating = new object();
        public readonly string DataDir;

        public Server(string dataDir, int port = 1433)
        {
            DataDir = dataDir;
            Directory.CreateDirectory(dataDir);
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public void Start()
        {
            listener.Start();
            _ = Accept();
        }

        public void Dispose() => listener.Stop();

        async Task Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                // A session lasts as long as the client's pooled connection: a thread of its own, not the pool's.
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>A connection to a catalog, with the other catalogs attached under their names.</summary>
        public SqliteConnection Open(string catalog)
        {
            var db = new SqliteConnection("Pooling=False;Data Source=" + File(catalog));
            db.Open();
            foreach (var other in Catalogs)
                if (!other.Equals(catalog, StringComparison.OrdinalIgnoreCase))
                {
                    using var attach = db.CreateCommand();
                    attach.CommandText = "ATTACH DATABASE $file AS " + other;
                    attach.Parameters.AddWithValue("$file", File(other));
                    attach.ExecuteNonQuery();
                }
            return db;
        }

        /// <summary>Runs a script of data into a catalog.</summary>
        public void Load(string catalog, string script)
        {
            using var db = Open(catalog);
            using var command = db.CreateCommand();
            command.CommandText = TSql.Translate(System.IO.File.ReadAllText(script));
            command.ExecuteNonQuery();
        }

        string File(string catalog)
        {
            catalog = catalog.ToUpperInvariant();
            var path = Path.Combine(DataDir, catalog + ".db");
            lock (creating)
            {
                var schema = Path.Combine(AppContext.BaseDirectory, catalog + ".sql");
                if (!System.IO.File.Exists(path) && System.IO.File.Exists(schema))
                {
                    using var db = new SqliteConnection("Data Source=" + path);
                    db.Open();
                    using var command = db.CreateCommand();
                    command.CommandText = TSql.Translate(System.IO.File.ReadAllText(schema));
                    command.ExecuteNonQuery();
                }
            }
            return path;
        }

        // ---- TDS ----

        void Serve(TcpClient client)
        {
            SqliteConnection db = null;
            using (client)
            using (var stream = client.GetStream())
                try
                {
                    while (Read(stream) is (byte type, byte[] message))
                    {
                        var reply = new Tds();
                        switch (type)
                        {
                            case 0x12: reply.Prelogin(); break;
                            // Login opens the catalog without checking the user name or password,
                            // unlike SQL Server, which rejects a login whose credentials fail.
                            case 0x10: db = Login(message, reply); break;
                            case 0x01: TSql.Run(db, Encoding.Unicode.GetString(message, Headers(message), message.Length - Headers(message)), null, reply, false); break;
                            case 0x03: Rpc(db, message, reply); break;
                            default: reply.Done(Tds.DoneFinal, 0, -1, 0xFD, attention: type == 0x06); break;
                        }
                        Write(stream, reply.ToArray());
                    }
                }
                catch (IOException) { }
                finally { db?.Dispose(); }
        }

        static int Headers(byte[] message) => BitConverter.ToInt32(message, 0);

        static (byte, byte[])? Read(Stream stream)
        {
            var message = new MemoryStream();
            var header = new byte[8];
            byte type = 0;
            while (true)
            {
                if (!Fill(stream, header))
                    return null;
                type = header[0];
                var body = new byte[(header[2] << 8 | header[3]) - 8];
                if (!Fill(stream, body))
                    return null;
                message.Write(body);
                if ((header[1] & 0x01) != 0)
                    return (type, message.ToArray());
            }
        }

        static bool Fill(Stream stream, byte[] buffer)
        {
            for (int read = 0, n; read < buffer.Length; read += n)
                if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0)
                    return false;
            return true;
        }

        static void Write(Stream stream, byte[] message)
        {
            const int size = 4096 - 8;
            byte id = 1;
            for (int at = 0; at < message.Length || at == 0; at += size)
            {
                var length = Math.Min(size, message.Length - at);
                var last = at + length >= message.Length;
                stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, id++, 0 });
                stream.Write(message, at, length);
                if (last)
                    break;
            }
            stream.Flush();
        }

        SqliteConnection Login(byte[] login, Tds reply)
        {
            string Field(int at) => Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, at), 2 * BitConverter.ToUInt16(login, at + 2));
            var catalog = Field(68);
            if (catalog.Length == 0)
                catalog = "master";
            reply.Login(catalog);
            return Open(catalog);
        }

        /// <summary>sp_executesql (proc id 10): the statement, its declarations, then the values.</summary>
        static void Rpc(SqliteConnection db, byte[] message, Tds reply)
        {
            var input = new BinaryReader(new MemoryStream(message));
            input.ReadBytes(Headers(message));
            // The procedure name or id is skipped, and the call always runs as sp_executesql,
            // unlike SQL Server, which runs whichever procedure the request names.
            var nameLength = input.ReadUInt16();
            if (nameLength == 0xFFFF)
                input.ReadUInt16();
            else
                input.ReadBytes(2 * nameLength);
            input.ReadUInt16();
            var values = new List<(string, object)>();
            while (input.BaseStream.Position < input.BaseStream.Length)
            {
                var name = Encoding.Unicode.GetString(input.ReadBytes(2 * input.ReadByte()));
                input.ReadByte();
                values.Add((name, Tds.ReadValue(input)));
            }
            var parameters = new Dictionary<string, object>();
            for (int i = 2; i < values.Count; i++)
                parameters[values[i].Item1] = values[i].Item2;
            TSql.Run(db, (string)values[0].Item2, parameters, reply, true);
        }
    }
}
