// Stand-in for the Slim server and its device session: runs a workflow for one device until it ends.
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers.Localization;
using Fensanix.Foundation.SlimScreen;
using Fensanix.Foundation.Workflows;
using Fensanix.Foundation.Workflows.Parameters;
using Fensanix.Foundation.Wwf.Sbo.LocalServices;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.WorkflowScripts;

namespace Fensanix.Host
{
    public static class Program
    {
        /// <summary>
        /// <c>Host script NAME</c>: runs the workflow script <c>WorkflowScript_NAME</c> for the configured device.
        /// </summary>
        public static int Main(string[] args)
        {
            log4net.Config.BasicConfigurator.Configure(new log4net.Appender.ConsoleAppender { Threshold = log4net.Core.Level.Warn, Layout = new log4net.Layout.SimpleLayout() });
            switch (args.Length > 0 ? args[0] : null)
            {
                case "wwf": return WwfStart.Run();
                case "script":
                    if (args.Length == 2)
                    {
                        RunScript(args[1]);
                        return 0;
                    }
                    break;
            }
            Console.Error.WriteLine("Usage: Host script NAME | Host wwf");
            return 2;
        }

        public static string Setting(string name)
        {
            return ConfigurationManager.AppSettings[name];
        }

        public static CultureInfo Culture
        {
            get { return CultureInfo.GetCultureInfo(Setting("Culture")); }
        }

        /// <summary>The configured database; created from the schema and the sample data when it does not exist.</summary>
        public static SboConnection OpenDatabase()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "db");
            return new SboConnection(new PmxDbConnection(Setting("DatabaseFile"), Path.Combine(dir, "schema.sql"), Path.Combine(dir, "sample.sql")));
        }

        /// <summary>The device: it shows each screen and answers with the user's reply, its texts in the imported localizations.</summary>
        public static ISessionDevice CreateDevice(PmxDbConnection connection)
        {
            var localizations = new PmxLocalizationKeyProvider(connection);
            return new WindowDevice((key, culture) => localizations.GetLocalization(key, culture), new ConsoleDevice(key => localizations.GetLocalization(key, Culture), Console.In, Console.Out), typeof(CaldaTo.Screens.PocketSize.ShowMessageMelretixScreen).Assembly, typeof(CaldaTo.Screens.TouchScreen.Picking.SelectWaveScreen).Assembly);
        }

        private static void RunScript(string name)
        {
            SboConnection connection = OpenDatabase();
            var factory = new WorkflowInstanceFactory(typeof(WorkflowScript_MelretixExampleScript).Assembly);
            factory.SetScopeParameter("Session", new Session(Setting("DeviceType"), Setting("DeviceId"), CreateDevice(connection)));
            factory.SetScopeParameter("<WwfService>ISboService", new SboProviderService(connection, Setting("User")));
            WorkflowInstanceBase script = factory.Create(name, null);
            script.BindParameters(new ReadOnlyBinder<CultureInfo>("DefaultCultureInfo", Culture), new ReadOnlyBinder<PmxOseCompany>("PmxOseCompany", new PmxOseCompany()));
            script.Run();
        }
    }
}
