/*
 * Serves the screen service by finding the workflow instance that is running on the calling
 * thread, taking the Session from its scope parameters and forwarding each call to it. Every call
 * looks up the instance again through m_runtimeManager. WorkflowEnvironment.WorkflowInstanceId is
 * only available while a workflow is executing, so these methods work only from inside a workflow.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using System.Workflow.Runtime;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Messages;
using Fensanix.Foundation.Workflows.Wwf;

namespace Fensanix.Foundation.SlimScreen.Wwf.LocalServices
{
	public partial class SlimScreenWwfServiceG2 : WorkflowService, ISlimScreenWwfService
	{
        private static readonly ILog s_log = LogProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region ISlimScreenWwfService implementation
		
		/// <summary>
		/// Passes flow creation to the current workflow instance; an unknown instance id becomes a
		/// FensanixException.
		/// </summary>
		public Workflows.WorkflowInstanceBase Create(string flowName)
		{
            Validate.IsNotNull(m_runtimeManager, "m_runtimeManager");
            Guid        workflowInstanceId  = WorkflowEnvironment.WorkflowInstanceId;
            WorkflowInstanceWwf workflowInstance = m_runtimeManager.GetWorkflowInstance(workflowInstanceId);
            if (workflowInstance == null) throw new FensanixException(FensanixErrors.UnknownWorkflowInstanceId(s_log, workflowInstanceId));
			return workflowInstance.Create(flowName);
		}
		
		private Session GetSession()
		{
            Validate.IsNotNull(m_runtimeManager, "m_runtimeManager");
            Guid        workflowInstanceId  = WorkflowEnvironment.WorkflowInstanceId;
            WorkflowInstanceWwf workflowInstance = m_runtimeManager.GetWorkflowInstance(workflowInstanceId);
            if (workflowInstance == null) throw new FensanixException(FensanixErrors.UnknownWorkflowInstanceId(s_log, workflowInstanceId));
			// The session must be stored under the scope parameter name "Session". A missing
			// entry, or an entry of another type, leaves null and fails the check below.
			Session             session             = workflowInstance.GetScopeParameter("Session") as Session;
			Validate.IsNotNull(session, "session");
			return session;
		}

        public void ShowScreen(Type screenInterface, CultureInfo screenCultureInfo, ReadOnlyCollection<Parameter> initializationParameters)
        {
		    GetSession().ShowScreen(screenInterface, screenCultureInfo, initializationParameters);
        }

		public string GetSessionDeviceInstanceId()
		{
			return GetSession().DeviceInstanceId;
		}

		#endregion
	}
}
