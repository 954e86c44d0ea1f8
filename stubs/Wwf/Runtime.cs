// Stand-in for WWF 3's runtime (System.Workflow.Runtime): services, workflow instances on their own threads, their end events.
using System.Collections.Generic;
using System.Threading;
using System.Workflow.Activities;
using System.Workflow.ComponentModel;

namespace System.Workflow.Runtime
{
    /// <summary>
    /// Facts about the workflow instance that runs on the current thread.
    /// </summary>
    public static class WorkflowEnvironment
    {
        [ThreadStatic]
        private static Guid s_workflowInstanceId;

        /// <summary>Gets the id of the instance running on this thread (empty outside one).</summary>
        public static Guid WorkflowInstanceId
        {
            get { return s_workflowInstanceId; }
            internal set { s_workflowInstanceId = value; }
        }
    }

    /// <summary>
    /// Tells that a workflow instance ran to its end.
    /// </summary>
    public class WorkflowCompletedEventArgs : EventArgs
    {
        internal WorkflowCompletedEventArgs(WorkflowInstance instance)
        {
            WorkflowInstance = instance;
        }

        /// <summary>Gets the instance.</summary>
        public WorkflowInstance WorkflowInstance { get; private set; }
    }

    /// <summary>
    /// Tells that a workflow instance ended by an exception.
    /// </summary>
    public class WorkflowTerminatedEventArgs : EventArgs
    {
        internal WorkflowTerminatedEventArgs(WorkflowInstance instance, Exception exception)
        {
            WorkflowInstance = instance;
            Exception = exception;
        }

        /// <summary>Gets the instance.</summary>
        public WorkflowInstance WorkflowInstance { get; private set; }

        /// <summary>Gets the exception that ended it.</summary>
        public Exception Exception { get; private set; }
    }

    /// <summary>
    /// Runs workflows and holds the services that their activities ask for.
    /// </summary>
    public class WorkflowRuntime : IDisposable
    {
        #region Fields

        private readonly List<object> m_services = new List<object>();
        private readonly Dictionary<Guid, WorkflowInstance> m_instances = new Dictionary<Guid, WorkflowInstance>();

        #endregion

        /// <summary>Raised on the instance's thread when it ran to its end.</summary>
        public event EventHandler<WorkflowCompletedEventArgs> WorkflowCompleted;

        /// <summary>Raised on the instance's thread when an exception ended it.</summary>
        public event EventHandler<WorkflowTerminatedEventArgs> WorkflowTerminated;

        /// <summary>Adds a service.</summary>
        public void AddService(object service)
        {
            m_services.Add(service);
        }

        /// <summary>Gets the first service of the type, also among the local services of an <see cref="ExternalDataExchangeService"/>; null if none.</summary>
        public object GetService(Type serviceType)
        {
            foreach (object service in m_services)
            {
                object found = serviceType.IsInstanceOfType(service) ? service : null;
                ExternalDataExchangeService exchange = service as ExternalDataExchangeService;
                if (found == null && exchange != null)
                {
                    found = exchange.GetService(serviceType);
                }
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>Creates an instance of the workflow type, ready to start.</summary>
        public WorkflowInstance CreateWorkflow(Type workflowType)
        {
            Activity root = (Activity)Activator.CreateInstance(workflowType);
            root.InitializeProperties();
            WorkflowInstance instance = new WorkflowInstance(this, root);
            lock (m_instances)
            {
                m_instances.Add(instance.InstanceId, instance);
            }
            return instance;
        }

        /// <summary>Gets the instance with the id, null if it is not (or no longer) known.</summary>
        public WorkflowInstance GetWorkflow(Guid instanceId)
        {
            lock (m_instances)
            {
                WorkflowInstance instance;
                return m_instances.TryGetValue(instanceId, out instance) ? instance : null;
            }
        }

        /// <summary>Aborts the instances that still run.</summary>
        public void Dispose()
        {
            List<WorkflowInstance> instances;
            lock (m_instances)
            {
                instances = new List<WorkflowInstance>(m_instances.Values);
            }
            instances.ForEach(instance => instance.Abort());
        }

        /// <summary>Forgets the instance and, unless it was aborted, raises its end event.</summary>
        internal void OnInstanceEnded(WorkflowInstance instance, Exception exception, bool aborted)
        {
            lock (m_instances)
            {
                m_instances.Remove(instance.InstanceId);
            }
            if (aborted)
            {
                return;
            }
            if (exception == null)
            {
                EventHandler<WorkflowCompletedEventArgs> completed = WorkflowCompleted;
                if (completed != null)
                {
                    completed(this, new WorkflowCompletedEventArgs(instance));
                }
            }
            else
            {
                EventHandler<WorkflowTerminatedEventArgs> terminated = WorkflowTerminated;
                if (terminated != null)
                {
                    terminated(this, new WorkflowTerminatedEventArgs(instance, exception));
                }
            }
        }
    }

    /// <summary>
    /// One run of a workflow, on a thread of its own.
    /// </summary>
    public sealed class WorkflowInstance
    {
        #region Fields

        private readonly WorkflowRuntime m_runtime;
        private readonly Activity m_root;
        private Thread m_thread;
        private volatile bool m_aborted;

        #endregion

        internal WorkflowInstance(WorkflowRuntime runtime, Activity root)
        {
            m_runtime = runtime;
            m_root = root;
            InstanceId = Guid.NewGuid();
        }

        /// <summary>Gets the instance's id.</summary>
        public Guid InstanceId { get; private set; }

        /// <summary>Runs the workflow on a new thread.</summary>
        public void Start()
        {
            m_thread = new Thread(Run) { IsBackground = true, Name = "Workflow " + InstanceId };
            m_thread.Start();
        }

        /// <summary>Ends the instance without an end event; a wait it is in is interrupted.</summary>
        public void Abort()
        {
            m_aborted = true;
            if (m_thread != null && m_thread != Thread.CurrentThread)
            {
                m_thread.Interrupt();
            }
            m_runtime.OnInstanceEnded(this, null, true);
        }

        private void Run()
        {
            WorkflowEnvironment.WorkflowInstanceId = InstanceId;
            Exception exception = null;
            try
            {
                new ActivityExecutionContext(m_runtime).ExecuteActivity(m_root);
            }
            catch (Exception ex)
            {
                exception = ex;
            }
            m_runtime.OnInstanceEnded(this, exception, m_aborted);
        }
    }
}
