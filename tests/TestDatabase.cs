using System;
using System.IO;
using Fensanix.Foundation.Data.Sbo;

// The controller provider caches its type for the process: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Enterprise.Tests
{
    /// <summary>A new company database from the stand-in's schema, in a file of its own.</summary>
    public static class TestDatabase
    {
        public static SboConnection Create(params string[] extraScripts)
        {
            // A GUID-named file in the temp folder gives each call a database of its own.
            string file = Path.Combine(Path.GetTempPath(), "enterprise-test-" + Guid.NewGuid().ToString("N") + ".db");
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "db");
            var scripts = new string[extraScripts.Length + 1];
            // schema.sql always runs first, then the extra scripts in the order given, all from
            // the db folder beside the test binaries.
            scripts[0] = Path.Combine(dir, "schema.sql");
            for (int i = 0; i < extraScripts.Length; i++)
            {
                scripts[i + 1] = Path.Combine(dir, extraScripts[i]);
            }
            return new SboConnection(new PmxDbConnection(file, scripts));
        }
    }
}
