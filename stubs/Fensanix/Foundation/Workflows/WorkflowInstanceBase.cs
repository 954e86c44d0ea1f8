// Stand-in for the WMS's second-generation ("G2") script engine: workflow instances, their scope, sub-flows and parameter binding.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Fensanix.Foundation.Messages;
using Fensanix.Foundation.SlimScreen;
using Fensanix.Foundation.Workflows.Parameters;

namespace Fensanix.Foundation.Workflows
{
    /// <summary>
    /// One running workflow: it sees the scope parameters of its parents and creates its sub-flows through the factory.
    /// </summary>
    public abstract partial class WorkflowInstanceBase
    {
        private readonly WorkflowInstanceBase m_parent;
        private readonly WorkflowInstanceFactory m_factory;
        private readonly Dictionary<string, object> m_scopeParameters = new Dictionary<string, object>();

        protected WorkflowInstanceBase(WorkflowInstanceBase parent, WorkflowInstanceFactory factory)
        {
            m_parent = parent;
            m_factory = factory;
        }

        /// <summary>Creates the sub-flow of that name, with this instance as its parent.</summary>
        public WorkflowInstanceBase Create(string flowName)
        {
            return m_factory.Create(flowName, this);
        }

        /// <summary>The value that this instance, a parent or the engine holds under that name; null if none does.</summary>
        public object GetScopeParameter(string name)
        {
            object value;
            if (m_scopeParameters.TryGetValue(name, out value))
            {
                return value;
            }
            return m_parent != null ? m_parent.GetScopeParameter(name) : m_factory.GetScopeParameter(name);
        }

        public void SetScopeParameter(string name, object value)
        {
            m_scopeParameters[name] = value;
        }

        /// <summary>Binds each binder to the public binder field of this instance that has its name.</summary>
        public void BindParameters(params IParameterBinder[] binders)
        {
            foreach (IParameterBinder binder in binders)
            {
                FieldInfo field = GetType().GetField(binder.Name, BindingFlags.Public | BindingFlags.Instance);
                if (field != null && field.FieldType.IsInstanceOfType(binder))
                {
                    field.SetValue(this, binder);
                }
            }
        }

        /// <summary>Runs the workflow until it ends.</summary>
        public void Run()
        {
            Execute();
        }

        protected abstract void Execute();

        /// <summary>Runs the sub-flow until it ends.</summary>
        protected void StartSubFlowAndWait(WorkflowInstanceBase subFlow, bool inheritScope)
        {
            subFlow.Run();
        }

        /// <summary>Waits for the next message that the session's device sends.</summary>
        protected Message WaitForMessage()
        {
            return ((Session)GetScopeParameter("Session")).ReceiveMessage();
        }

        /// <summary>Parameters from pairs of name and value.</summary>
        public static ReadOnlyCollection<Parameter> BuildParamCollection(params object[] namesAndValues)
        {
            var parameters = new List<Parameter>();
            for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
            {
                object value = namesAndValues[i + 1];
                parameters.Add(new Parameter((string)namesAndValues[i], value == null ? typeof(object) : value.GetType(), value));
            }
            return parameters.AsReadOnly();
        }

        /// <summary>The value of the parameter of that name.</summary>
        public static T ExtractParameter<T>(ReadOnlyCollection<Parameter> parameters, string name)
        {
            Parameter parameter = parameters.FirstOrDefault(p => p.Name == name);
            if (parameter == null)
            {
                throw new ArgumentException("No parameter " + name, "name");
            }
            return (T)parameter.Value;
        }
    }

    /// <summary>
    /// Base of the workflow scripts.
    /// </summary>
    public abstract class WorkflowInstanceScriptBase : WorkflowInstanceBase
    {
        protected WorkflowInstanceScriptBase(WorkflowInstanceBase parent, WorkflowInstanceFactory factory) : base(parent, factory)
        {
        }

        /// <summary>A script without a flow of its own ends at once.</summary>
        protected override void Execute()
        {
        }
    }

    /// <summary>
    /// Creates workflows by name: the scripts <c>WorkflowScript_&lt;name&gt;</c> of the given assemblies, or the WMS's own sub-flows.
    /// </summary>
    public class WorkflowInstanceFactory
    {
        /// <summary>The sub-flows that the WMS itself provides.</summary>
        public static readonly HashSet<string> WmsFlowNames = new HashSet<string>
        {
            "EnterQuantityScript", "EnterBatchAttributesScript", "EnterQualityValuesScript", "PrintItemLabelScript",
        };

        private readonly Assembly[] m_scriptAssemblies;
        private readonly Dictionary<string, object> m_scopeParameters = new Dictionary<string, object>();

        public WorkflowInstanceFactory(params Assembly[] scriptAssemblies)
        {
            m_scriptAssemblies = scriptAssemblies;
        }

        public object GetScopeParameter(string name)
        {
            object value;
            return m_scopeParameters.TryGetValue(name, out value) ? value : null;
        }

        public void SetScopeParameter(string name, object value)
        {
            m_scopeParameters[name] = value;
        }

        public WorkflowInstanceBase Create(string flowName, WorkflowInstanceBase parent)
        {
            Type type = m_scriptAssemblies.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == "WorkflowScript_" + flowName);
            if (type != null)
            {
                return (WorkflowInstanceBase)Activator.CreateInstance(type, parent, this);
            }
            if (WmsFlowNames.Contains(flowName))
            {
                return new WmsFlow(parent, this);
            }
            throw new ArgumentException("Unknown workflow: " + flowName, "flowName");
        }

        /// <summary>Stand-in for a sub-flow of the WMS: it ends at once.</summary>
        private class WmsFlow : WorkflowInstanceBase
        {
            public WmsFlow(WorkflowInstanceBase parent, WorkflowInstanceFactory factory) : base(parent, factory)
            {
            }

            protected override void Execute()
            {
            }
        }
    }
}
