// The SQL Server stand-in as a program: serves on 127.0.0.1 (--port N, default 1433) from a data folder
// (--data DIR, default stubs/SqlServer/data), or runs a script of data into a catalog and exits
// (--load CATALOG FILE).
using System;
using System.IO;
using System.Threading;

namespace SqlServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            var port = 1433;
            var data = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "data"));
            string catalog = null, script = null;
            for (int i = 0; i < args.Length; i++)
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--data": data = args[++i]; break;
                    case "--load": catalog = args[++i]; script = args[++i]; break;
                    default: Console.Error.WriteLine("usage: SqlServer [--port N] [--data DIR] [--load CATALOG FILE]"); return 2;
                }
            using var server = new Server(data, port);
            if (script != null)
            {
                server.Load(catalog, script);
                Console.WriteLine($"loaded {script} into {catalog}");
                return 0;
            }
            server.Start();
            Console.WriteLine($"SQL Server stand-in on 127.0.0.1,{server.Port}, data in {data}");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
