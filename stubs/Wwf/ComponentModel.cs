// Stand-in for WWF 3's activity model (System.Workflow.ComponentModel): dependency properties, binds, activities.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;

namespace System.Workflow.ComponentModel
{
    #region Dependency properties

    /// <summary>
    /// The options of a dependency property.
    /// </summary>
    [Flags]
    public enum DependencyPropertyOptions
    {
        ReadOnly = 2,
        Metadata = 8
    }

    /// <summary>
    /// The options and attributes of a dependency property, for the designer; the runtime needs none of them.
    /// </summary>
    public class PropertyMetadata
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyMetadata"/> class.
        /// </summary>
        public PropertyMetadata(DependencyPropertyOptions options, Attribute[] attributes)
        {
        }
    }

    /// <summary>
    /// A property whose value a <see cref="DependencyObject"/> keeps, or reaches through an <see cref="ActivityBind"/>.
    /// </summary>
    public sealed class DependencyProperty
    {
        private DependencyProperty()
        {
        }

        /// <summary>Registers a property.</summary>
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType)
        {
            return Register(name, propertyType, ownerType, null);
        }

        /// <summary>Registers a property with metadata: a new key under which dependency objects keep the property's value or bind.</summary>
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return new DependencyProperty();
        }
    }

    /// <summary>
    /// A bind of a property to a member (field or property) of the root workflow, named by its path.
    /// </summary>
    public sealed class ActivityBind
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityBind"/> class.
        /// </summary>
        /// <param name="name">The name of the workflow (the bind always reaches the root workflow).</param>
        /// <param name="path">The name of the workflow's member.</param>
        public ActivityBind(string name, string path)
        {
            Path = path;
        }

        /// <summary>Gets the name of the workflow's member.</summary>
        public string Path { get; private set; }

        /// <summary>Reads the bound member of the root of <paramref name="owner"/>.</summary>
        internal object GetRuntimeValue(DependencyObject owner)
        {
            object root = owner.Root;
            MemberInfo member = GetMember(root);
            FieldInfo field = member as FieldInfo;
            return field != null ? field.GetValue(root) : ((PropertyInfo)member).GetValue(root, null);
        }

        /// <summary>Writes the bound member of the root of <paramref name="owner"/>.</summary>
        internal void SetRuntimeValue(DependencyObject owner, object value)
        {
            object root = owner.Root;
            MemberInfo member = GetMember(root);
            FieldInfo field = member as FieldInfo;
            if (field != null)
            {
                field.SetValue(root, value);
            }
            else
            {
                ((PropertyInfo)member).SetValue(root, value, null);
            }
        }

        private MemberInfo GetMember(object root)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            return (MemberInfo)root.GetType().GetField(Path, flags) ?? root.GetType().GetProperty(Path, flags);
        }
    }

    /// <summary>
    /// An object that keeps the values of dependency properties, or their binds.
    /// </summary>
    public abstract class DependencyObject : Component
    {
        #region Fields

        private readonly Dictionary<DependencyProperty, object> m_values = new Dictionary<DependencyProperty, object>();
        private readonly Dictionary<DependencyProperty, ActivityBind> m_binds = new Dictionary<DependencyProperty, ActivityBind>();

        #endregion

        /// <summary>Gets or sets the object that holds this one (an activity's parent, a binding's activity).</summary>
        internal DependencyObject ParentDependencyObject { get; set; }

        /// <summary>Gets the top-most holder: the root workflow.</summary>
        internal DependencyObject Root
        {
            get { return ParentDependencyObject == null ? this : ParentDependencyObject.Root; }
        }

        /// <summary>Gets the value, read through the bind if one is set.</summary>
        public object GetValue(DependencyProperty dependencyProperty)
        {
            ActivityBind bind;
            if (m_binds.TryGetValue(dependencyProperty, out bind))
            {
                return bind.GetRuntimeValue(this);
            }
            object value;
            return m_values.TryGetValue(dependencyProperty, out value) ? value : null;
        }

        /// <summary>Sets the value, written through the bind if one is set.</summary>
        public void SetValue(DependencyProperty dependencyProperty, object value)
        {
            ActivityBind bind;
            if (m_binds.TryGetValue(dependencyProperty, out bind))
            {
                bind.SetRuntimeValue(this, value);
            }
            else
            {
                m_values[dependencyProperty] = value;
            }
        }

        /// <summary>Binds the property to a member of the root workflow.</summary>
        public void SetBinding(DependencyProperty dependencyProperty, ActivityBind bind)
        {
            m_binds[dependencyProperty] = bind;
        }

        /// <summary>Tells whether the property is bound.</summary>
        public bool IsBindingSet(DependencyProperty dependencyProperty)
        {
            return m_binds.ContainsKey(dependencyProperty);
        }

        /// <summary>Sets the value of a read-only property.</summary>
        protected void SetReadOnlyPropertyValue(DependencyProperty dependencyProperty, object value)
        {
            m_values[dependencyProperty] = value;
        }
    }

    #endregion

    #region Parameter bindings

    /// <summary>
    /// A named parameter of an activity with its value or its bind.
    /// </summary>
    public sealed class WorkflowParameterBinding : DependencyObject
    {
        /// <summary>The dependency property of <see cref="Value"/>.</summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(WorkflowParameterBinding));

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowParameterBinding"/> class.
        /// </summary>
        public WorkflowParameterBinding(string parameterName)
        {
            ParameterName = parameterName;
        }

        /// <summary>Gets the parameter's name.</summary>
        public string ParameterName { get; private set; }

        /// <summary>Gets or sets the value (through the bind if one is set).</summary>
        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
    }

    /// <summary>
    /// The parameter bindings of one activity, by parameter name.
    /// </summary>
    public sealed class WorkflowParameterBindingCollection : KeyedCollection<string, WorkflowParameterBinding>
    {
        private readonly Activity m_owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowParameterBindingCollection"/> class.
        /// </summary>
        public WorkflowParameterBindingCollection(Activity owner)
        {
            m_owner = owner;
        }

        /// <summary>Gets the binding of the parameter, null if there is none.</summary>
        public new WorkflowParameterBinding this[string key]
        {
            get { return Contains(key) ? base[key] : null; }
        }

        /// <inheritdoc/>
        protected override string GetKeyForItem(WorkflowParameterBinding item)
        {
            return item.ParameterName;
        }

        /// <inheritdoc/>
        protected override void InsertItem(int index, WorkflowParameterBinding item)
        {
            item.ParentDependencyObject = m_owner;
            base.InsertItem(index, item);
        }
    }

    #endregion

    #region Activities

    /// <summary>
    /// The state an activity's execution leaves it in.
    /// </summary>
    public enum ActivityExecutionStatus
    {
        Closed
    }

    /// <summary>
    /// One step of a workflow.
    /// </summary>
    public class Activity : DependencyObject
    {
        /// <summary>Gets or sets the activity's name.</summary>
        public string Name { get; set; }

        /// <summary>Sets up the activity's properties before the workflow runs.</summary>
        protected internal virtual void InitializeProperties()
        {
        }

        /// <summary>Does the activity's work.</summary>
        protected internal virtual ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            return ActivityExecutionStatus.Closed;
        }
    }

    /// <summary>
    /// The child activities of a composite.
    /// </summary>
    public sealed class ActivityCollection : Collection<Activity>
    {
        private readonly CompositeActivity m_owner;

        internal ActivityCollection(CompositeActivity owner)
        {
            m_owner = owner;
        }

        /// <inheritdoc/>
        protected override void InsertItem(int index, Activity item)
        {
            item.ParentDependencyObject = m_owner;
            base.InsertItem(index, item);
        }
    }

    /// <summary>
    /// An activity made of child activities, which it runs in order.
    /// </summary>
    public class CompositeActivity : Activity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeActivity"/> class.
        /// </summary>
        public CompositeActivity()
        {
            Activities = new ActivityCollection(this);
        }

        /// <summary>Gets the child activities.</summary>
        public ActivityCollection Activities { get; private set; }

        /// <inheritdoc/>
        protected internal override void InitializeProperties()
        {
            base.InitializeProperties();
            foreach (Activity activity in Activities)
            {
                activity.InitializeProperties();
            }
        }

        /// <inheritdoc/>
        protected internal override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            foreach (Activity activity in Activities)
            {
                executionContext.ExecuteActivity(activity);
            }
            return ActivityExecutionStatus.Closed;
        }
    }

    /// <summary>
    /// What an activity sees while it runs: the runtime's services, and the running of child activities.
    /// </summary>
    public sealed class ActivityExecutionContext
    {
        private readonly Runtime.WorkflowRuntime m_runtime;

        internal ActivityExecutionContext(Runtime.WorkflowRuntime runtime)
        {
            m_runtime = runtime;
        }

        /// <summary>Gets the runtime's service of type <typeparamref name="T"/>, null if it has none.</summary>
        public T GetService<T>()
        {
            return (T)m_runtime.GetService(typeof(T));
        }

        /// <summary>Runs a child activity to its end.</summary>
        public void ExecuteActivity(Activity activity)
        {
            activity.Execute(new ActivityExecutionContext(m_runtime));
        }
    }

    #endregion
}

namespace System.Workflow.ComponentModel.Compiler
{
    /// <summary>
    /// How a dynamic property may be accessed.
    /// </summary>
    [Flags]
    public enum AccessTypes
    {
        Read = 1
    }
}
