/*
 * Checks the provider's controller lookup against a test database. A helper registers an extension
 * type, an extension with two parameters and the DEMCTRL property that uses it; tests then build
 * providers on that connection and call TestMethod. Results are read back from the stored DEC_I
 * value and from captured log messages.
 */
using System.Linq;
using System.Reflection;
using CaldaToExample.Generators.ExampleController;
using CaldaToExample.Providers;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers;
using log4net.Appender;
using Xunit;

namespace Enterprise.Tests.Controller
{
    /// <summary>The controller that DEMCTRL configures.</summary>
    public class MelretixGeneralProviderTests
    {
        /// <summary>
        /// Catches log events in memory so tests can match their rendered messages.
        /// </summary>
        private readonly MemoryAppender m_log = new MemoryAppender();

        public MelretixGeneralProviderTests()
        {
            // The provider caches the resolved type for the process; each test starts unresolved.
            typeof(MelretixGeneralProvider).GetField("s_melretixExampleControllerType", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Attaches the appender to the repository of the provider's assembly, so its messages
            // reach m_log.
            log4net.Config.BasicConfigurator.Configure(log4net.LogManager.GetRepository(typeof(MelretixGeneralProvider).Assembly), m_log);
        }

        /// <summary>Registers the controller as the example workflow does.</summary>
        private static SboConnection Register()
        {
            var conn = TestDatabase.Create();
            var updater = new PmxDbVersionUpdaterProvider(conn);
            updater.AddUpdateExtensionType("DEMCONTR", "Custom property for MELRETIX", typeof(IMelretixExampleController));
            updater.AddUpdateExtension("DEMEXC", "Melretix example controller", typeof(MelretixExampleController), "DEMCONTR");
            updater.AddUpdateExtensionParameter("DEMEXC.DEC_B", "Example of boolean? (Y/N)", "DEMEXC", "CONVBOOL", "True", "DEC_B");
            updater.AddUpdateExtensionParameter("DEMEXC.DEC_I", "Example of int", "DEMEXC", "CONVINT", "1", "DEC_I");
            // Links DEMCTRL to the DEMCONTR extension type and the DEMEXC extension; the theory
            // cases break this link.
            updater.AddUpdateProperty("DEMCTRL", "Melretix example controller", "DEMCONTR", "DEMEXC");
            return conn;
        }

        private static object StoredDecI(PmxDbConnection conn)
        {
            // Yields null when no row holds DEC_I for DEMCTRL, which is how the theory tells that
            // nothing ran.
            return conn.ExecuteScalar("SELECT Value FROM PMX_PAVA WHERE PropertyCode = 'DEMCTRL' AND ParameterCode = 'DEMEXC.DEC_I'");
        }

        [Fact]
        public void EachCallRaisesTheStoredIntByOne()
        {
            var conn = Register();
            new MelretixGeneralProvider(conn).TestMethod(1);
            new MelretixGeneralProvider(conn).TestMethod(1);
            // From the registered 1, two raises by one give 3, read back as the string "3".
            Assert.Equal("3", StoredDecI(conn));
        }

        /// <summary>
        /// The cases point DEMCTRL at an unknown extension, remove it entirely, or give the
        /// extension a type name that cannot be loaded.
        /// </summary>
        [Theory]
        [InlineData("UPDATE PMX_PROP SET ExtensionCode = 'NOSUCH'", "No controller is set.")]
        [InlineData("DELETE FROM PMX_PROP", "No controller is set.")]
        [InlineData("UPDATE PMX_EXTE SET Type = 'No.Such.Type, NoSuchAssembly'", "The controller of type 'No.Such.Type, NoSuchAssembly' can NOT be found.")]
        public void AMissingPropertyExtensionOrTypeIsLoggedAndNothingRuns(string change, string error)
        {
            var conn = Register();
            conn.ExecuteNonQuery(change);
            new MelretixGeneralProvider(conn).TestMethod(1);
            Assert.Null(StoredDecI(conn));
            Assert.Contains(error, m_log.GetEvents().Select(e => e.RenderedMessage));
        }
    }
}
