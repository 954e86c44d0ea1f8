// Stand-in for the Fensanix WMS Slim server's session driving: session manager, drivers and their events, and the errors.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Messages;

namespace Fensanix.Foundation.SlimScreen
{
    /// <summary>
    /// Connects devices and drives their sessions.
    /// </summary>
    public interface ISessionManager : IDisposable
    {
        /// <summary>Starts serving devices.</summary>
        void Start();
    }

    /// <summary>
    /// Hands out a driver for a device.
    /// </summary>
    public interface ISessionDriverProvider
    {
        /// <summary>Gets a new driver for the device.</summary>
        ISessionDriver GetDriver(string deviceType, string deviceInstanceId);
    }

    /// <summary>
    /// Drives one device's session: the screens it is to show, and its replies.
    /// </summary>
    public interface ISessionDriver
    {
        /// <summary>Raised when the device is to show a screen.</summary>
        event EventHandler<NewScreenForDeviceEventArgs> NewScreenForDevice;

        /// <summary>Raised when the session ended.</summary>
        event EventHandler<EventArgs> Finished;

        /// <summary>Raised when the session failed.</summary>
        event EventHandler<UnhandledExceptionEventArgs> UnhandledException;

        /// <summary>Hands on the device's reply.</summary>
        void ProcessScreenReply(Message message);

        /// <summary>Starts the session.</summary>
        void Start();

        /// <summary>Stops the session.</summary>
        void Stop();
    }

    /// <summary>
    /// The screen that a device is to show.
    /// </summary>
    public class NewScreenForDeviceEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NewScreenForDeviceEventArgs"/> class.
        /// </summary>
        public NewScreenForDeviceEventArgs(Type screenInterfaceType, CultureInfo screenCultureInfo, ReadOnlyCollection<Parameter> initializationParameters)
        {
            ScreenInterfaceType = screenInterfaceType;
            ScreenCultureInfo = screenCultureInfo;
            InitializationParameters = initializationParameters;
        }

        /// <summary>Gets the screen's interface.</summary>
        public Type ScreenInterfaceType { get; private set; }

        /// <summary>Gets the screen's culture.</summary>
        public CultureInfo ScreenCultureInfo { get; private set; }

        /// <summary>Gets the screen's initialization parameters.</summary>
        public ReadOnlyCollection<Parameter> InitializationParameters { get; private set; }
    }

    /// <summary>
    /// The error that ended a session.
    /// </summary>
    public class UnhandledExceptionEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnhandledExceptionEventArgs"/> class.
        /// </summary>
        public UnhandledExceptionEventArgs(FensanixException exception)
        {
            Exception = exception;
        }

        /// <summary>Gets the error.</summary>
        public FensanixException Exception { get; private set; }
    }

    /// <summary>
    /// The errors of the Slim session service: each logs its text and returns it.
    /// </summary>
    public static class FensanixErrors
    {
        /// <summary>No screen type is set.</summary>
        public static string UnrecognizedScreenType(ILog log)
        {
            return Report(log, "The screen type is not recognized.");
        }

        /// <summary>No workflow is named for the device.</summary>
        public static string FailedToDetermineWorkflowType(ILog log, string deviceType, string deviceInstanceId)
        {
            return Report(log, string.Format("Failed to determine the workflow type for device type {0}, device {1}.", deviceType, deviceInstanceId));
        }

        /// <summary>A workflow ended by an exception.</summary>
        public static string UnhandledExceptionInWorkflow(ILog log)
        {
            return Report(log, "The workflow ended with an unhandled exception.");
        }

        /// <summary>No workflow instance has the id.</summary>
        public static string UnknownWorkflowInstanceId(ILog log, Guid workflowInstanceId)
        {
            return Report(log, string.Format("Unknown workflow instance id {0}.", workflowInstanceId));
        }

        private static string Report(ILog log, string text)
        {
            log.Error(text);
            return text;
        }
    }
}
