/*
 * Runs the example workflow end to end. Run gives a console device the scripted replies, one per
 * line, and creates the workflow from its assembly with a session and a data service on the given
 * connection. It then binds the culture and company, runs the workflow and returns all the device
 * printed. The tests check the screens in that output and the rows the run left in the database.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.SlimScreen;
using Fensanix.Foundation.Workflows;
using Fensanix.Foundation.Workflows.Parameters;
using Fensanix.Foundation.Wwf.Sbo.LocalServices;
using Fensanix.Host;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.WorkflowScripts;
using Xunit;

namespace Enterprise.Tests.Example
{
    /// <summary>The example workflow on the host's engine, its device answering from scripted replies.</summary>
    public class ExampleScriptTests
    {
        private static string Run(SboConnection conn, params string[] replies)
        {
            var output = new StringWriter();
            // The identity translator leaves keys unchanged, and the assertions below look for raw
            // message keys.
            var device = new ConsoleDevice(key => key, new StringReader(string.Join("\n", replies)), output);
            var factory = new WorkflowInstanceFactory(typeof(WorkflowScript_MelretixExampleScript).Assembly);
            // The scope parameters are set on the factory before Create; the device DEVICE01 and
            // user 'manager' are the same values the query tests use.
            factory.SetScopeParameter("Session", new Session("PocketSize", "DEVICE01", device));
            factory.SetScopeParameter("<WwfService>ISboService", new SboProviderService(conn, "manager"));
            WorkflowInstanceBase script = factory.Create("MelretixExampleScript", null);
            script.BindParameters(new ReadOnlyBinder<CultureInfo>("DefaultCultureInfo", CultureInfo.InvariantCulture), new ReadOnlyBinder<PmxOseCompany>("PmxOseCompany", new PmxOseCompany()));
            script.Run();
            return output.ToString();
        }

        [Fact]
        public void TheWholeFlowRegistersCallsTheControllerAndShowsTheScreens()
        {
            var conn = TestDatabase.Create("sample.sql");
            // Eight replies for the eight screens asserted below, answered in that order.
            string shown = Run(conn, "Yes", "Yes", "BackRequested", "WaveSelected waveKey=1", "BackRequested", "OK", "ButtonClicked buttonKey=MSG_BUTTON_CONTAINER", "OK");

            // Screen header lines start with '== Screen'; Substring(10) skips those nine
            // characters and the one after them, and Trim removes what is left around the name.
            string[] screens = shown.Split('\n').Where(l => l.StartsWith("== Screen")).Select(l => l.Substring(10).Trim()).ToArray();
            Assert.Equal(new[] { "IDecisionScreen", "IDecisionScreen", "IPackingMainScreenMelretix", "ISelectWaveScreenMelretix", "ISelectButtonScreen", "IShowMessageScreen", "ISelectButtonScreen", "IShowMessageMelretixScreen" }, screens);
            Assert.Contains("ITEM01 | Blue box | MOVLOC01", shown);
            Assert.Contains("1 | 1 | 2026-12-10 | Morning wave", shown);
            Assert.Contains("MessageKey: MSG_ENTER_NEXT_LOGISTIC_UNIT", shown);
            Assert.Contains("MessageKey: Test for MELRETIX", shown);
            // The run is expected to store '2' for parameter DEMEXC.DEC_I, three values for DEC_L,
            // two PMX_LOCA rows and one logistic unit; COUNT(*) comes back as a long, hence 3L.
            Assert.Equal("2", conn.ExecuteScalar("SELECT Value FROM PMX_PAVA WHERE ParameterCode = 'DEMEXC.DEC_I'"));
            Assert.Equal(3L, conn.ExecuteScalar("SELECT COUNT(*) FROM PMX_PAVV WHERE ParameterCode = 'DEC_L'"));
            Assert.Equal(2L, conn.ExecuteScalar("SELECT COUNT(*) FROM PMX_LOCA"));
            Assert.Equal(1L, conn.ExecuteScalar("SELECT COUNT(*) FROM PMX_LUID"));
        }

        [Fact]
        public void AnsweringNoWritesNothing()
        {
            var conn = TestDatabase.Create("sample.sql");
            // Both decisions are refused before backing out and stopping, and no PMX_EXTE or
            // PMX_PAVA row is expected afterwards.
            Run(conn, "No", "No", "BackRequested", "BackRequested", "StopRequested");
            Assert.Equal(0L, conn.ExecuteScalar("SELECT COUNT(*) FROM PMX_EXTE") );
            Assert.Equal(0L, conn.ExecuteScalar("SELECT COUNT(*) FROM PMX_PAVA"));
        }
    }
}
