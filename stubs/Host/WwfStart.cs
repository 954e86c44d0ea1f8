// Stand-in for the Slim server's hosting of the WWF Slim session service: one device session with the example workflow.
using System;
using System.Reflection;
using System.Threading;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.SlimScreen;
using Fensanix.Foundation.SlimScreen.Wwf;

namespace Fensanix.Host
{
    /// <summary>
    /// <c>Host wwf</c>: runs <see cref="WwfSlimScreenService"/> for the configured device until its workflow ends.
    /// </summary>
    public static class WwfStart
    {
        /// <summary>Runs the service; 0 when the session finished, 1 when it failed.</summary>
        public static int Run()
        {
            using (WwfSlimScreenService service = new WwfSlimScreenService(new ExampleWorkflowTypeProvider(Program.Setting("DeviceType")), typeof(HostSessionManager)))
            {
                service.Start();
                return ((HostSessionManager)service.SessionManager).WaitForEnd();
            }
        }
    }

    /// <summary>
    /// Names the example workflow for the configured device type, none for another.
    /// </summary>
    public class ExampleWorkflowTypeProvider : IWorkflowTypeProvider
    {
        private readonly string m_deviceType;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExampleWorkflowTypeProvider"/> class.
        /// </summary>
        public ExampleWorkflowTypeProvider(string deviceType)
        {
            m_deviceType = deviceType;
        }

        /// <inheritdoc/>
        public Type GetWorkflowType(string deviceType, string deviceInstanceId)
        {
            return deviceType == m_deviceType ? typeof(ExampleWorkflow) : null;
        }
    }

    /// <summary>
    /// The host's session manager: drives the configured device, shows each of its screens on the host's device and
    /// sends the reply back; the session's end (or failure) sets the exit code.
    /// </summary>
    public class HostSessionManager : ISessionManager
    {
        #region Fields

        private static readonly ILog s_log = LogProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly ISessionDriverProvider m_driverProvider;
        private readonly object m_lock = new object();
        private ISessionDevice m_device;
        private ISessionDriver m_driver;
        private int? m_exitCode;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="HostSessionManager"/> class.
        /// </summary>
        public HostSessionManager(ISessionDriverProvider driverProvider)
        {
            m_driverProvider = driverProvider;
        }

        /// <summary>Gets a driver for the configured device and starts its session.</summary>
        public void Start()
        {
            m_device = Program.CreateDevice(Program.OpenDatabase());
            m_driver = m_driverProvider.GetDriver(Program.Setting("DeviceType"), Program.Setting("DeviceId"));
            m_driver.NewScreenForDevice += (sender, e) => m_driver.ProcessScreenReply(m_device.Show(e.ScreenInterfaceType, e.ScreenCultureInfo, e.InitializationParameters));
            m_driver.Finished += (sender, e) => End(0);
            m_driver.UnhandledException += (sender, e) =>
            {
                Console.Error.WriteLine("{0} {1}", e.Exception.Message, e.Exception.InnerException == null ? null : e.Exception.InnerException.Message);
                End(1);
            };
            m_driver.Start();
        }

        /// <summary>Waits until the session finished (0) or failed (1).</summary>
        public int WaitForEnd()
        {
            lock (m_lock)
            {
                while (m_exitCode == null)
                {
                    Monitor.Wait(m_lock);
                }
                return m_exitCode.Value;
            }
        }

        /// <summary>Stops the session if it still runs.</summary>
        public void Dispose()
        {
            if (m_driver != null && m_exitCode == null)
            {
                m_driver.Stop();
            }
        }

        private void End(int exitCode)
        {
            s_log.InfoFormat("End -- exit code {0}", exitCode);
            lock (m_lock)
            {
                m_exitCode = exitCode;
                Monitor.PulseAll(m_lock);
            }
        }
    }
}
