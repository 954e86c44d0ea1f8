// Stand-in for the WMS's G2 engine on Workflow Foundation: a G2 workflow instance that runs a WWF workflow, and the manager that finds it by WWF instance id.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Workflow.Runtime;

namespace Fensanix.Foundation.Workflows.Wwf
{
    /// <summary>
    /// The base of the local services that WWF workflows run by the G2 engine call.
    /// </summary>
    public abstract class WorkflowService
    {
    }

    /// <summary>
    /// A G2 workflow instance whose flow is a WWF workflow: the WWF workflow sees this instance's scope and creates sub-flows through it.
    /// </summary>
    public class WorkflowInstanceWwf : WorkflowInstanceBase
    {
        #region Fields

        private readonly WorkflowRuntimeManager m_runtimeManager;
        private readonly Type m_workflowType;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowInstanceWwf"/> class.
        /// </summary>
        /// <param name="parent">The parent instance, null for none.</param>
        /// <param name="factory">The factory of sub-flows.</param>
        /// <param name="runtimeManager">The manager whose runtime runs the WWF workflow.</param>
        /// <param name="workflowType">The WWF workflow type.</param>
        public WorkflowInstanceWwf(WorkflowInstanceBase parent, WorkflowInstanceFactory factory, WorkflowRuntimeManager runtimeManager, Type workflowType)
            : base(parent, factory)
        {
            m_runtimeManager = runtimeManager;
            m_workflowType = workflowType;
        }

        /// <summary>Runs the WWF workflow until it ends.</summary>
        protected override void Execute()
        {
            m_runtimeManager.Run(this, m_workflowType);
        }
    }

    /// <summary>
    /// Runs the WWF workflows of <see cref="WorkflowInstanceWwf"/>s and finds each by its WWF instance id.
    /// </summary>
    public class WorkflowRuntimeManager
    {
        #region Fields

        private readonly WorkflowRuntime m_workflowRuntime;
        private readonly Dictionary<Guid, WorkflowInstanceWwf> m_instances = new Dictionary<Guid, WorkflowInstanceWwf>();
        private readonly Dictionary<Guid, Exception> m_ended = new Dictionary<Guid, Exception>();

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowRuntimeManager"/> class.
        /// </summary>
        public WorkflowRuntimeManager(WorkflowRuntime workflowRuntime)
        {
            m_workflowRuntime = workflowRuntime;
            m_workflowRuntime.WorkflowCompleted += (sender, e) => OnEnded(e.WorkflowInstance.InstanceId, null);
            m_workflowRuntime.WorkflowTerminated += (sender, e) => OnEnded(e.WorkflowInstance.InstanceId, e.Exception);
        }

        /// <summary>Gets the G2 instance of the running WWF instance, null if none.</summary>
        public WorkflowInstanceWwf GetWorkflowInstance(Guid workflowInstanceId)
        {
            lock (m_instances)
            {
                WorkflowInstanceWwf instance;
                return m_instances.TryGetValue(workflowInstanceId, out instance) ? instance : null;
            }
        }

        /// <summary>Runs the WWF workflow for the G2 instance until it ends; rethrows the exception that ended it.</summary>
        internal void Run(WorkflowInstanceWwf instance, Type workflowType)
        {
            WorkflowInstance workflow = m_workflowRuntime.CreateWorkflow(workflowType);
            Guid id = workflow.InstanceId;
            Exception exception;
            lock (m_instances)
            {
                m_instances.Add(id, instance);
                workflow.Start();
                while (!m_ended.TryGetValue(id, out exception))
                {
                    Monitor.Wait(m_instances);
                }
                m_ended.Remove(id);
                m_instances.Remove(id);
            }
            if (exception != null)
            {
                throw new FensanixException(exception.Message, exception);
            }
        }

        private void OnEnded(Guid workflowInstanceId, Exception exception)
        {
            lock (m_instances)
            {
                if (m_instances.ContainsKey(workflowInstanceId))
                {
                    m_ended[workflowInstanceId] = exception;
                    Monitor.PulseAll(m_instances);
                }
            }
        }
    }
}
