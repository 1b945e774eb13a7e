using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TellaVik.Tests
{
    /// <summary>One app home for the whole run (App.Database is static), and phones started in it.</summary>
    public static class Harness
    {
        public static readonly string Home = Path.Combine(Path.GetTempPath(), "tellavik-tests-" + Environment.ProcessId);

        static Harness()
        {
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("HOME", Home);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Home, ".local", "share"));
            Environment.SetEnvironmentVariable("TELLAVIK_SERVIDOR", "127.0.0.1,1");
        }

        public static Phone.Phone Start(TextWriter log = null)
        {
            var phone = new Phone.Phone(log ?? new StringWriter());
            phone.Start();
            return phone;
        }
    }
}
