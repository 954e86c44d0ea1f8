// Stand-in for WWF 3's activities and local services (System.Workflow.Activities).
using System.Collections.Generic;
using System.Workflow.ComponentModel;

namespace System.Workflow.Activities
{
    /// <summary>
    /// Runs its child activities in order.
    /// </summary>
    public class SequenceActivity : CompositeActivity
    {
    }

    /// <summary>
    /// The root of a workflow that runs its activities in order.
    /// </summary>
    public class SequentialWorkflowActivity : SequenceActivity
    {
    }

    /// <summary>
    /// Marks an interface as a local service that workflows call.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class ExternalDataExchangeAttribute : Attribute
    {
    }

    /// <summary>
    /// Holds the local services that workflows' activities ask for.
    /// </summary>
    public class ExternalDataExchangeService
    {
        private readonly List<object> m_services = new List<object>();

        /// <summary>Adds a local service.</summary>
        public void AddService(object service)
        {
            m_services.Add(service);
        }

        /// <summary>Gets the first local service of the type, null if none.</summary>
        public object GetService(Type serviceType)
        {
            return m_services.Find(serviceType.IsInstanceOfType);
        }
    }
}
