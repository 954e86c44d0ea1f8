/*
 * Connects devices to WWF workflows and keeps a map from each workflow instance id to its
 * SessionDriver. GetDriver picks a workflow type for a device, creates the instance without
 * starting it and registers a driver for it. That driver later calls back here to start or abort
 * the instance and to post screen replies. Workflows reach this manager through
 * SlimScreenWwfService, whose Sink the constructor sets to this object, and the calling workflow's
 * instance id selects the driver for screen requests and device queries. When the runtime reports
 * a workflow as completed or terminated, its driver is removed from the map and raises its
 * Finished or UnhandledException event.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Workflow.Runtime;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.SlimScreen.Wwf.LocalServices;
using Fensanix.Foundation.Wwf.LocalServices;
using Fensanix.Foundation.Messages;
using Fensanix.Foundation;
using System.Collections.ObjectModel;

namespace Fensanix.Foundation.SlimScreen.Wwf
{
    /// <summary>
    /// This class is responsible for maintaining all active drivers and launching new ones when a device connects.
    /// </summary>
    public class SessionDriverManager : ISessionDriverProvider, ISlimScreenWwfServiceSink
    {
        /// <summary>
        /// Throws on any null dependency before changing any state. After that, the instance is
        /// registered as the service sink and subscribes to three events, so the service, the
        /// message service and the runtime all hold references to it.
        /// </summary>
        public SessionDriverManager(
            WorkflowRuntime workflowRuntime,
            SlimScreenWwfService slimScreenWwfService,
            MessageService messageService,
            IWorkflowTypeProvider workflowTypeProvider
        )
        {
            s_log.Debug(".ctor -- Start");

            // Parameter checks
            Validate.IsNotNull(slimScreenWwfService, "slimScreenWwfService");
            Validate.IsNotNull(messageService, "messageService");
            Validate.IsNotNull(workflowRuntime, "workflowRuntime");
            Validate.IsNotNull(workflowTypeProvider, "workflowTypeProvider");

            // Init members
            m_slimScreenWwfService = slimScreenWwfService; // Talks to MW from workflows
            // Routes ShowScreen and the device queries made by workflows back to this manager. The
            // Sink setter rejects null.
            m_slimScreenWwfService.Sink = this;
            m_messageService = messageService; // Takes messages from the world and delivers them to workflows
            m_workflowRuntime = workflowRuntime;
            m_workflowTypeProvider = workflowTypeProvider;

            // Subscribe for runtime events
            m_messageService.NewMessageForWorld += new EventHandler<MessageServiceEventArgs>(m_messageService_NewMessageForWorld);
            // Completion and termination are the only lifecycle events handled here, and each
            // handler removes the workflow's driver from m_drivers.
            m_workflowRuntime.WorkflowCompleted += new EventHandler<WorkflowCompletedEventArgs>(m_workflowRuntime_WorkflowCompleted);
            m_workflowRuntime.WorkflowTerminated += new EventHandler<WorkflowTerminatedEventArgs>(m_workflowRuntime_WorkflowTerminated);

            s_log.Debug(".ctor -- Done");
        }

        /// <summary>
        /// See <see cref="ISessionDriverProvider"/> for interface documentation.
        /// </summary>
        public ISessionDriver GetDriver(string deviceType, string deviceInstanceId)
        {
            Validate.IsNotNullOrEmpty(deviceType, "deviceType");
            Validate.IsNotNullOrEmpty(deviceInstanceId, "deviceInstanceId");
            s_log.DebugFormat("GetDriver -- deviceType = {0}; deviceInstanceId = {1}", deviceType, deviceInstanceId);

            // Determine the correct workflow to run
            var type = m_workflowTypeProvider.GetWorkflowType(deviceType, deviceInstanceId);
            // A null type means the provider has no workflow for this device, so nothing is
            // created or registered.
            if (type == null)
            {
                throw new FensanixException(FensanixErrors.FailedToDetermineWorkflowType(s_log, deviceType, deviceInstanceId));
            }
            s_log.DebugFormat("GetDriver -- Workflow type to launch = {0}", type);

            // Create the worklfow instance
            WorkflowInstance instance = m_workflowRuntime.CreateWorkflow(type);
            // The instance is only created, not started. SessionDriver.Start later reaches
            // StartWorkflowInstance, so callers can subscribe to the driver's events before the
            // workflow runs.
            Guid workflowId = instance.InstanceId;
            s_log.DebugFormat("GetDriver -- Workflow instance created, workflow id = {0}", workflowId);

            // Instantiate a driver object
            SessionDriver driver = new SessionDriver(this, workflowId, deviceType, deviceInstanceId);
            // The key is the new instance id, which is the same value the workflow reads as
            // WorkflowEnvironment.WorkflowInstanceId when it calls the service. Dictionary.Add
            // throws if the key is already present.
            m_drivers.Add(workflowId, driver);

            s_log.Debug("GetDriver -- Done, about to return driver instance");
            return driver;
        }

        /// <summary>
        /// See <see cref="ISlimScreenWwfServiceSink"/> for interface documentation.
        /// </summary>
        public void ShowScreen(Guid workflowId,  Type screenInterface, CultureInfo screenCultureInfo, ReadOnlyCollection<Parameter> initializationParameters)
        {
            s_log.Debug("ShowScreen -- Start");

            // The lookup uses the calling workflow's id. An unknown id, for example one whose
            // driver was already removed on completion, only logs a warning, and the screen
            // request is dropped.
            SessionDriver driver = FindSessionDriver(workflowId);

            if (driver == null)
            {
                s_log.WarnFormat("ShowScreen -- No driver found for workflow instance {0}", workflowId);
            }
            else
            {
                driver.ShowScreen(screenInterface, screenCultureInfo, initializationParameters);
                s_log.Debug("ShowScreen -- Done");
            }
        }

        /// <summary>
        /// See <see cref="ISlimScreenWwfServiceSink"/> for interface documentation.
        /// </summary>
        public string GetSessionDeviceType(Guid workflowId)
        {
            s_log.Debug("GetSessionDeviceType -- Start");

            SessionDriver driver = FindSessionDriver(workflowId);

            if (driver == null)
            {
                s_log.WarnFormat("GetSessionDeviceType -- No driver found for workflow instance {0}", workflowId);
                // Returns null instead of throwing when no driver is registered, and the
                // workflow-side GetSessionDeviceType passes that null on to the workflow.
                return null;
            }
            else
            {
                string result = driver.DeviceType;
                s_log.Debug("GetSessionDeviceType -- Done");
                return result;
            }
        }

        /// <summary>
        /// See <see cref="ISlimScreenWwfServiceSink"/> for interface documentation.
        /// </summary>
        public string GetSessionDeviceInstanceId(Guid workflowId)
        {
            s_log.Debug("GetSessionDeviceInstanceId -- Start");

            SessionDriver driver = FindSessionDriver(workflowId);

            if (driver == null)
            {
                s_log.WarnFormat("GetSessionDeviceInstanceId -- No driver found for workflow instance {0}", workflowId);
                // Same null result as GetSessionDeviceType when the id has no driver.
                return null;
            }
            else
            {
                string result = driver.DeviceInstanceId;
                s_log.Debug("GetSessionDeviceInstanceId -- Done");
                return result;
            }
        }

        /// <summary>
        /// Reached through SessionDriver.Start. If the runtime gives back no instance for the id,
        /// the null check turns that into a FensanixException.
        /// </summary>
        internal void StartWorkflowInstance(Guid instanceId)
        {
            s_log.DebugFormat("StartWorkflowInstance -- instanceId = {0}", instanceId);

            // Fetch the worfklow instance from WWF
            WorkflowInstance instance = m_workflowRuntime.GetWorkflow(instanceId);
            if (instance == null)
            {
                throw new FensanixException(FensanixErrors.UnknownWorkflowInstanceId(s_log, instanceId));
            }

            // Make WWF start the instance
            s_log.Debug("StartWorkflowInstance -- About to start instance");
            instance.Start();

            s_log.Debug("StartWorkflowInstance -- Done");
        }

        internal void AbortWorkflowInstance(Guid instanceId)
        {
            // Unlike StartWorkflowInstance, this makes no null check. The driver stays in
            // m_drivers, because the map changes only in GetDriver and in the completed and
            // terminated handlers.
            m_workflowRuntime.GetWorkflow(instanceId).Abort();
        }

        internal void ProcessScreenReply(Guid workflowId, Message message)
        {
            s_log.DebugFormat("ProcessScreenReply -- workflowId = {0}", workflowId);
            // The reply goes to the workflow through the message service, addressed by instance
            // id, without consulting the driver map.
            m_messageService.SendMessageToWorkflow(workflowId, message);
            s_log.Debug("ProcessScreenReply -- Done");
        }

        /// <summary>
        /// Subscribed in the constructor but only logs, so messages meant for the world are not
        /// acted on here.
        /// </summary>
        private void m_messageService_NewMessageForWorld(object sender, MessageServiceEventArgs e)
        {
            s_log.DebugFormat("m_messageService_NewMessageForWorld");
            // NOP
        }

        private void m_workflowRuntime_WorkflowTerminated(object sender, WorkflowTerminatedEventArgs e)
        {
            Validate.IsNotNull(e, "e");

            s_log.Debug("m_workflowRuntime_WorkflowTerminated -- Start");

            // This id matches the key that GetDriver used when it registered the driver.
            Guid workflowId = e.WorkflowInstance.InstanceId;
            SessionDriver driver = FindSessionDriver(workflowId);
            if (driver == null)
            {
                s_log.WarnFormat("m_workflowRuntime_WorkflowTerminated -- No driver found for workflow instance {0}", workflowId);
            }
            else
            {
                // Removing the driver before notifying means that handlers of its event, and any
                // later workflow calls with this id, no longer find it in the map.
                m_drivers.Remove(workflowId);
                // Launch a user-friendly error
                FensanixException exception = new FensanixException(FensanixErrors.UnhandledExceptionInWorkflow(s_log), e.Exception);
                // The runtime's exception travels as the inner exception of a FensanixException to
                // subscribers of the driver's UnhandledException event.
                driver.ProcessUnhandledException(exception);

                s_log.Debug("m_workflowRuntime_WorkflowTerminated -- Done");
            }
        }

        private void m_workflowRuntime_WorkflowCompleted(object sender, WorkflowCompletedEventArgs e)
        {
            Validate.IsNotNull(e, "e");

            s_log.Debug("m_workflowRuntime_WorkflowCompleted -- Start");

            Guid workflowId = e.WorkflowInstance.InstanceId;
            SessionDriver driver = FindSessionDriver(workflowId);
            if (driver == null)
            {
                s_log.WarnFormat("m_workflowRuntime_WorkflowCompleted -- No driver found for workflow instance {0}", workflowId);
            }
            else
            {
                // The driver is removed before FinishSession raises Finished, the same order as in
                // the terminated handler.
                m_drivers.Remove(workflowId);
                driver.FinishSession();
                s_log.Debug("m_workflowRuntime_WorkflowCompleted -- Done");
            }
        }

        private SessionDriver FindSessionDriver(Guid workflowId)
        {
            SessionDriver result = null;
            // A missing id yields null rather than a KeyNotFoundException, and every caller treats
            // null as no driver and logs a warning.
            if (m_drivers.TryGetValue(workflowId, out result))
            {
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Standard log provider.
        /// </summary>
        static readonly ILog s_log = LogProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Instance of the local service that provides message passing features to workflows/session drivers.
        /// </summary>
        SlimScreenWwfService m_slimScreenWwfService;

        /// <summary>
        /// Instance of the service that provides message management features to world code.
        /// </summary>
        MessageService m_messageService;

        /// <summary>
        /// Instance of the WWF runtime that drives all events on the world side.
        /// </summary>
        WorkflowRuntime m_workflowRuntime;

        /// <summary>
        /// Instance of a service capable of determining the correct WWF workflow that should be launched.
        /// </summary>
        IWorkflowTypeProvider m_workflowTypeProvider;

        /// <summary>
        /// Currently active drivers.
        /// </summary>
        Dictionary<Guid, SessionDriver> m_drivers = new Dictionary<Guid, SessionDriver>();
    }
}
