using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Messages;

namespace Fensanix.Foundation.SlimScreen.Wwf
{
    /// <summary>
    /// Implements the <see cref="ISessionDriver"/> contract in a manner compatible with WWF.
    /// </summary>
    internal class SessionDriver : ISessionDriver
    {
        /// <summary>
        /// Initializes a new instance of the SessionDriver class.
        /// </summary>
        /// <param name="sessionDriverManager">The session driver manager to be used.</param>
        /// <param name="workflowInstanceId">The instance id of the workflow corresponding to this session diriver.</param>
        /// <param name="deviceType">The device type that this driver corresponds to.</param>
        /// <param name="deviceInstanceId">The 'hardware id' of the device that this driver corresponds to.</param>
        public SessionDriver(SessionDriverManager sessionDriverManager, Guid workflowInstanceId, string deviceType, string deviceInstanceId)
        {
            s_log.DebugFormat(".ctor -- workflowInstanceId = {0}", workflowInstanceId);

            // Algorithm     
            Validate.IsNotNull(sessionDriverManager, "sessionDriverManager");
            // Both device values must be non-empty. The workflow id is not checked, so Guid.Empty
            // is accepted.
            Validate.IsNotNullOrEmpty(deviceType, "deviceType");
            Validate.IsNotNullOrEmpty(deviceInstanceId, "deviceInstanceId");
            m_sessionDriverManager = sessionDriverManager;
            m_workflowInstanceId = workflowInstanceId;
            m_deviceType = deviceType;
            m_deviceInstanceId = deviceInstanceId;
        }

        #region WWF related members

        /// <summary>
        /// Gets the device type for this driver.
        /// </summary>
        public string DeviceType { get { return m_deviceType; } }

        /// <summary>
        /// Gets the device instance id for this driver.
        /// </summary>
        public string DeviceInstanceId { get { return m_deviceInstanceId; } }

        /// <summary>
        /// Informs the subscribers about the next screen to be shown on the device.
        /// </summary>
        public void ShowScreen(Type screenInterfaceType, CultureInfo screenCultureInfo, ReadOnlyCollection<Parameter> initializationParameters)
        {
            s_log.DebugFormat("ShowScreen -- Start; screenInterfaceType = {0}; screenCultureInfo = {1}; initializationParameters = {2}", screenInterfaceType, screenCultureInfo, initializationParameters);
            // Subscribers run synchronously on the calling thread. An exception from a handler
            // propagates out of ShowScreen.
            OnNewScreenForDevice(screenInterfaceType, screenCultureInfo, initializationParameters);
            s_log.DebugFormat("ShowScreen -- Done");
        }

        /// <summary>
        /// Informs the subscribers that the session has finished.
        /// </summary>
        public void FinishSession()
        {
            s_log.Debug("Finish -- Start");
            OnFinished();
            s_log.Debug("Finish -- Done");
        }

        /// <summary>
        /// Informs the subscribers about an unhandled exception in the session.
        /// </summary>
        public void ProcessUnhandledException(FensanixException exception)
        {
            s_log.Debug("ProcessUnhandledException -- Start");
            OnUnhandledException(exception);
            s_log.Debug("ProcessUnhandledException -- Done");
        }

        #endregion

        #region ISessionDriver interface members

        /// <summary>
        /// See <see cref="ISessionDriver"/> for interface description.
        /// </summary>
        public event EventHandler<NewScreenForDeviceEventArgs> NewScreenForDevice;

        /// <summary>
        /// See <see cref="ISessionDriver"/> for interface description.
        /// </summary>
        public event EventHandler<EventArgs> Finished;

        /// <summary>
        /// See <see cref="ISessionDriver"/> for interface description.
        /// </summary>
        public event EventHandler<UnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// See <see cref="ISessionDriver"/> for interface description.
        /// </summary>
        public void ProcessScreenReply(Message message)
        {
            s_log.DebugFormat("ProcessScreenReply -- Start -- Workflow instance id = {0}", m_workflowInstanceId);
            // The driver knows only its workflow id, and the manager routes the reply to that
            // instance.
            m_sessionDriverManager.ProcessScreenReply(m_workflowInstanceId, message);
            s_log.Debug("ProcessScreenReply -- Done");
        }

        /// <summary>
        /// See <see cref="ISessionDriver"/> for interface description.
        /// </summary>
        public void Start()
        {
            s_log.DebugFormat("Start -- Start -- Workflow instance id = {0}", m_workflowInstanceId);
            // The instance created in GetDriver is only started here. Until then the workflow does
            // not run.
            m_sessionDriverManager.StartWorkflowInstance(m_workflowInstanceId);
            s_log.Debug("Start -- Done");
        }

        /// <summary>
        /// See <see cref="ISessionDriver"/> for interface description.
        /// </summary>
        public void Stop()
        {
            s_log.DebugFormat("Stop -- Start -- Workflow instance id = {0}", m_workflowInstanceId);
            m_sessionDriverManager.AbortWorkflowInstance(m_workflowInstanceId);
            s_log.Debug("Stop -- Done");
        }

        #endregion

        /// <summary>
        /// Raises the <see cref="NewScreenForDevice"/> event.
        /// </summary>
        /// <param name="screenInterfaceType">The interface type of the new screen.</param>
        /// <param name="screenCultureInfo">The culture info to be used together with the new screen.</param>
        /// <param name="initializationParameters">Initialization parameters to be used together with the new screen.</param>
        private void OnNewScreenForDevice(Type screenInterfaceType, CultureInfo screenCultureInfo, ReadOnlyCollection<Parameter> initializationParameters)
        {
            s_log.Debug("OnNewScreenForDevice -- Start");
            // The delegate is copied first so that an unsubscribe between the null check and the
            // call cannot leave a null to invoke.
            EventHandler<NewScreenForDeviceEventArgs> handler = NewScreenForDevice;
            if (handler == null)
            {
                s_log.Debug("OnNewScreenForDevice -- No subscribers => Nothing to do");
                return;
            }
            // The same read-only collection the caller passed is handed to every subscriber.
            NewScreenForDeviceEventArgs eventArgs = new NewScreenForDeviceEventArgs(
                screenInterfaceType,
                screenCultureInfo,
                initializationParameters
            );
            handler(this, eventArgs);
            s_log.Debug("OnNewScreenForDevice -- Start");
        }

        /// <summary>
        /// Raises the <see cref="Finished"/> event.
        /// </summary>
        private void OnFinished()
        {
            s_log.Debug("OnFinished -- Start");
            // The delegate is copied before the null check, for the same reason as in
            // OnNewScreenForDevice.
            EventHandler<EventArgs> handler = Finished;
            if (handler == null)
            {
                s_log.Debug("OnFinished -- No subscribers => Nothing to do");
                return;
            }
            handler(this, EventArgs.Empty);
            s_log.Debug("OnFinished -- Done");
        }

        /// <summary>
        /// Raises the <see cref="UnhandledException"/> event.
        /// </summary>
        /// <param name="exception">The exception that was encountered in the session driver.</param>
        private void OnUnhandledException(FensanixException exception)
        {
            s_log.Debug("OnUnhandledException -- Start");
            // The delegate is copied before the null check, for the same reason as in
            // OnNewScreenForDevice.
            EventHandler<UnhandledExceptionEventArgs> handler = UnhandledException;
            if (handler == null)
            {
                s_log.Debug("OnUnhandledException -- No subscribers => Nothing to do");
                return;
            }
            // With no subscribers the exception goes nowhere; it is not rethrown.
            handler(this, new UnhandledExceptionEventArgs(exception));
            s_log.Debug("OnUnhandledException -- Done");
        }

        /// <summary>
        /// Standard log provider.
        /// </summary>
        static readonly ILog s_log = LogProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The <see cref="SessionDriverManager"/> that is responsible for dispatching actions like starting a WWF workflow instance.
        /// </summary>
        SessionDriverManager m_sessionDriverManager;

        /// <summary>
        /// The id of the workflow that this session driver is working with.
        /// </summary>
        Guid m_workflowInstanceId;

        /// <summary>
        /// The device type for this driver.
        /// </summary>
        string m_deviceType;

        /// <summary>
        /// The device instance id for this driver.
        /// </summary>
        string m_deviceInstanceId;
    }
}
