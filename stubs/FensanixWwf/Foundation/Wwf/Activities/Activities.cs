// Stand-in for the Fensanix WMS workflow activities: the base activity, the switch and its cases, the dynamic property descriptor.
using System;
using System.ComponentModel;
using System.Reflection;
using System.Workflow.Activities;
using System.Workflow.ComponentModel;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Foundation.Wwf.Activities
{
    /// <summary>
    /// The base of the WMS's activities.
    /// </summary>
    public class BaseActivity : Activity
    {
    }

    /// <summary>
    /// One case of a <see cref="SwitchActivity"/>: its activities run when it matches.
    /// </summary>
    public abstract class CaseActivity : SequenceActivity
    {
        /// <summary>Tells whether this case is the one to run.</summary>
        public abstract bool Matches(SwitchActivity switchActivity, ActivityExecutionContext context);

        /// <summary>Prepares the case before it runs.</summary>
        public abstract void Prepare(SwitchActivity switchActivity);
    }

    /// <summary>
    /// Runs the first of its cases that matches, after preparing it; none if none matches.
    /// </summary>
    public class SwitchActivity : CompositeActivity
    {
        private static readonly ILog s_log = LogProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <inheritdoc/>
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            foreach (CaseActivity caseActivity in Activities)
            {
                if (caseActivity.Matches(this, executionContext))
                {
                    s_log.DebugFormat("Execute -- Case '{0}' matches", caseActivity.Name);
                    caseActivity.Prepare(this);
                    executionContext.ExecuteActivity(caseActivity);
                    return ActivityExecutionStatus.Closed;
                }
            }
            s_log.Warn("Execute -- No case matches");
            return ActivityExecutionStatus.Closed;
        }
    }

    /// <summary>
    /// A property that an activity adds at design time; its value is the activity's parameter binding of that name.
    /// </summary>
    public class DynamicWorkflowPropertyDescriptor : PropertyDescriptor
    {
        #region Fields

        private readonly Type m_componentType;
        private readonly Type m_propertyType;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicWorkflowPropertyDescriptor"/> class.
        /// </summary>
        /// <param name="componentType">The activity type.</param>
        /// <param name="name">The property's name.</param>
        /// <param name="propertyType">The property's type.</param>
        public DynamicWorkflowPropertyDescriptor(Type componentType, string name, Type propertyType)
            : base(name, new Attribute[0])
        {
            m_componentType = componentType;
            m_propertyType = propertyType;
        }

        #region PropertyDescriptor

        /// <inheritdoc/>
        public override Type ComponentType
        {
            get { return m_componentType; }
        }

        /// <inheritdoc/>
        public override Type PropertyType
        {
            get { return m_propertyType; }
        }

        /// <inheritdoc/>
        public override bool IsReadOnly
        {
            get { return false; }
        }

        /// <inheritdoc/>
        public override bool CanResetValue(object component)
        {
            return false;
        }

        /// <inheritdoc/>
        public override object GetValue(object component)
        {
            WorkflowParameterBinding binding = GetBinding(component);
            return binding == null ? null : binding.Value;
        }

        /// <inheritdoc/>
        public override void SetValue(object component, object value)
        {
            GetBinding(component).Value = value;
        }

        /// <inheritdoc/>
        public override void ResetValue(object component)
        {
        }

        /// <inheritdoc/>
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        #endregion

        private WorkflowParameterBinding GetBinding(object component)
        {
            PropertyInfo bindingsProperty = component.GetType().GetProperty("ParameterBindings");
            return ((WorkflowParameterBindingCollection)bindingsProperty.GetValue(component, null))[Name];
        }
    }
}
