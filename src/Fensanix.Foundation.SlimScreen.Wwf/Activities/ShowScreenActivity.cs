/*
 * Shows a screen from a workflow: when executed, the activity asks a screen service for a screen
 * of the type in ScreenType, passing a culture and a list of named, typed parameters. The
 * parameters come from those properties of the screen type that carry
 * ScreenInitializationAttribute. GetPropertyDescriptors reflects over ScreenType and builds one
 * descriptor per such property. InitializeProperties adds a parameter binding for each of those
 * names that is not already in ParameterBindings. Execute reads each binding's bound or literal
 * value, looks up its type through GetPropertyType and hands the resulting list to
 * ISlimScreenWwfService.ShowScreen. The bindings collection is a read-only dependency property
 * created once in the constructor, so it is only ever extended in place.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Reflection;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;

using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Messages;
using Fensanix.Foundation.Reflection;
using Fensanix.Foundation.SlimScreen.Wwf.LocalServices;
using Fensanix.Foundation.Wwf;
using Fensanix.Foundation.Wwf.Activities;

namespace Fensanix.Foundation.SlimScreen.Wwf.Activities
{
    /// <summary>
    /// Activity that shows a screen.
    /// </summary>
    [Designer(typeof(ShowScreenActivityDesigner), typeof(System.ComponentModel.Design.IDesigner))]
    public class ShowScreenActivity : BaseActivity, IDynamicPropertyTypeProvider
    {
        #region Fields
        /// <summary>
        /// Log facility.
        /// </summary>
        private static readonly ILog s_log = LogProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Dependency property of the ScreenType member.
        /// </summary>
        public static readonly DependencyProperty ScreenTypeProperty = DependencyProperty.Register("ScreenType",
            typeof(Type), typeof(ShowScreenActivity));

        /// <summary>
        /// Dependency property of the ScreenCultureInfo member.
        /// </summary>
        public static readonly DependencyProperty ScreenCultureInfoProperty = DependencyProperty.Register("ScreenCultureInfo",
            typeof(System.Globalization.CultureInfo), typeof(ShowScreenActivity));

        /// <summary>
        /// Dependency property of the ParameterBindings member.
        /// </summary>
        public static readonly DependencyProperty ParameterBindingsProperty = DependencyProperty.Register("ParameterBindings",
            typeof(WorkflowParameterBindingCollection), typeof(ShowScreenActivity),
            new PropertyMetadata(DependencyPropertyOptions.Metadata |
                DependencyPropertyOptions.ReadOnly, new System.Attribute[] {
                new System.ComponentModel.BrowsableAttribute(false),
                new System.ComponentModel.DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content) }));
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ShowScreenActivity"/> class.
        /// </summary>
        public ShowScreenActivity()
        {
            s_log.Debug(".ctor -- Start");

            // Sets Name to "ShowScreenActivity" before the bindings collection is created.
            InitializeComponent();

            // ParameterBindingsProperty is registered with DependencyPropertyOptions.ReadOnly, so
            // its value can only be stored through SetReadOnlyPropertyValue. The collection
            // created here is what InitializeProperties and Execute later iterate and extend.
            SetReadOnlyPropertyValue(ParameterBindingsProperty, new WorkflowParameterBindingCollection(this));

            s_log.Debug(".ctor -- Done");
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the parameters bindings of the activity.
        /// </summary>
        /// <value>The parameter bindings.</value>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public WorkflowParameterBindingCollection ParameterBindings {
            // The 'as' cast yields null instead of throwing if the stored value is not a
            // WorkflowParameterBindingCollection.
            get { return GetValue(ParameterBindingsProperty) as WorkflowParameterBindingCollection; }
        }

        /// <summary>
        /// Gets or sets the type of the screen that will be shown.
        /// </summary>
        /// <value>The type of the screen.</value>
        [Editor(typeof(TypeBrowserEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.Description("The type of the screen that will be displayed.")]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.RefreshProperties(RefreshProperties.All)]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.Category("Input")]
        public Type ScreenType {
            // Returns null while no screen type is set, and every other member treats that as "no
            // screen".
            get { return (Type) GetValue(ScreenTypeProperty); }
            set { SetValue(ScreenTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the culture info of the screen that will be shown.
        /// </summary>
        /// <value>The type of the screen culture.</value>
        [System.ComponentModel.Description("The culture info of the screen that will be displayed.")]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.Category("Input")]
        public System.Globalization.CultureInfo ScreenCultureInfo {
            get { return (System.Globalization.CultureInfo) GetValue(ScreenCultureInfoProperty); }
            set { SetValue(ScreenCultureInfoProperty, value); }
        }
        #endregion

        #region IDynamicPropertyTypeProvider implementation
        /// <summary>
        /// Gets the access type.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>System.Workflow.ComponentModel.Compiler.AccessTypes.Read</returns>
        public System.Workflow.ComponentModel.Compiler.AccessTypes GetAccessType(IServiceProvider serviceProvider, string propertyName)
        {
            // Every dynamic property is reported as readable only, whatever the property name
            // passed in.
            return System.Workflow.ComponentModel.Compiler.AccessTypes.Read;
        }

        /// <summary>
        /// Gets the type of the property type.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>The type of it.</returns>
        public Type GetPropertyType(IServiceProvider serviceProvider, string propertyName)
        {
            // Descriptors are rebuilt from the current ScreenType on every call rather than
            // cached, so each lookup reflects over the screen type again, once per binding during
            // Execute.
            Dictionary<string, object> properties = new Dictionary<string, object>();
            GetPropertyDescriptors(properties);

            // Unknown names fall through to null, and so does every name while ScreenType is null,
            // because the dictionary then stays empty.
            if (properties.ContainsKey(propertyName)) {
                DynamicWorkflowPropertyDescriptor pd = (properties[propertyName] as
                    DynamicWorkflowPropertyDescriptor);

                if (pd != null) {
                    // For example, a screen property "CustomerId" of type int yields typeof(int).
                    return pd.PropertyType;
                }
            }

            return null;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Initializes the properties.
        /// </summary>
        protected override void InitializeProperties()
        {
            s_log.Debug("InitializeProperties -- Start");

            // Cache the parameter bindings
            WorkflowParameterBindingCollection bindings = ParameterBindings;

            // Add bindings for screen initialization properties
            Dictionary<string, object> properties = new Dictionary<string, object>();
            
            // The dictionary stays empty when ScreenType is null or has no attributed properties,
            // and the bindings are then left as they are.
            GetPropertyDescriptors(properties);

            foreach (KeyValuePair<string, object> kvp in properties) {
                // Existing bindings keep their values, and bindings whose names no longer appear
                // on the screen type are not removed here.
                if (!bindings.Contains(kvp.Key)) {
                    s_log.DebugFormat("InitializeProperties -- Added property '{0}'", kvp.Key);

                    // The new binding carries only the parameter name; its value is set afterwards
                    // or left unset.
                    bindings.Add(new WorkflowParameterBinding(kvp.Key));
                }
                else {
                    s_log.DebugFormat("InitializeProperties -- Skipped property '{0}' (already available)", kvp.Key);
                }
            }

            // The bindings are added before the base call, so the base initialization already sees
            // the full collection.
            s_log.Debug("InitializeProperties -- About to call base.InitializeProperties...");            

            // Call base
            base.InitializeProperties();

            s_log.Debug("InitializeProperties -- Done");
        }
        
        /// <summary>
        /// Executes the specified execution context.
        /// </summary>
        /// <param name="executionContext">The execution context.</param>
        /// <returns>System.Workflow.ComponentModel.ActivityExecutionStatus.Closed</returns>
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            s_log.Debug("Execute -- Start");

            // Retrieve type of the screen to show
            Type screenType = ScreenType;

            // Checked before any binding is read, so a missing screen type fails fast.
            if (screenType == null) {
                // Raises a FensanixException built from the UnrecognizedScreenType error, which
                // also receives the logger.
                throw new FensanixException(FensanixErrors.UnrecognizedScreenType(s_log));
            }

            // Prepare parameters
            List<Parameter> screenParameters = new List<Parameter>();
            foreach (WorkflowParameterBinding binding in ParameterBindings) {
                object value = null;

                // A bound value is resolved through the activity binding at run time; otherwise
                // the literal Value stored on the binding is used, which may be null.
                if (binding.IsBindingSet(WorkflowParameterBinding.ValueProperty)) {
                    value = binding.GetValue(WorkflowParameterBinding.ValueProperty);

                    s_log.DebugFormat("Execute -- Parameter {0} -- Bound -- Value: {1}", binding.ParameterName, value);
                }
                else {
                    value = binding.Value;

                    s_log.DebugFormat("Execute -- Parameter {0} -- Unbound -- Value: {1}", binding.ParameterName, value);
                }

                // Determine type using passed in instance
                Type parameterType = GetPropertyType(null, binding.ParameterName);                

                // This happens for a binding whose name is no longer an attributed property of
                // ScreenType, for example after the screen type was changed.
                if (parameterType == null) {
                    s_log.WarnFormat("Execute -- Failed to determine type of dynamic property '{0}'", binding.ParameterName);
                    // Such a binding is skipped with a warning rather than failing the activity,
                    // so that value never reaches the screen.
                    continue;
                }

                // Register parameter
                Parameter parameter = new Parameter(binding.ParameterName, parameterType);
                // The value may be null, which happens for an unbound binding with no literal
                // value.
                parameter.Value = value;

                // Parameters are added in the order of ParameterBindings, minus any that were
                // skipped.
                screenParameters.Add(parameter);
            }

            // Get service
            ISlimScreenWwfService slimScreenWwfService = executionContext.GetService<ISlimScreenWwfService>();

            // The service must be reachable through the execution context. In WwfSlimScreenService
            // it is added to the ExternalDataExchangeService that is registered with the runtime.
            if (slimScreenWwfService == null) {
                // A missing service raises a FensanixException carrying the expected service type.
                throw new FensanixException(Fensanix.Foundation.Wwf.FensanixErrors.ExpectedServiceNotAvailable(s_log, typeof(ISlimScreenWwfService)));
            }

            // Retrieve culture info
            System.Globalization.CultureInfo cultureInfo = ScreenCultureInfo;

            // Call the service
            s_log.Debug("Execute -- About to call ISlimScreenWwfService.ShowScreen");
            
            // ScreenCultureInfo is passed unchanged and may be null. The list is wrapped by
            // AsReadOnly, so the service cannot add or remove parameters.
            slimScreenWwfService.ShowScreen(screenType, cultureInfo, screenParameters.AsReadOnly());
            
            s_log.Debug("Execute -- Done -- ISlimScreenWwfService.ShowScreen called");

            // The activity closes as soon as ShowScreen returns and does not wait for any result
            // from the screen.
            return ActivityExecutionStatus.Closed;
        }
        #endregion

        #region Internal Members
        /// <summary>
        /// Retrieves the provided property descriptors.
        /// </summary>
        /// <param name="properties">The properties.</param>
        internal void GetPropertyDescriptors(IDictionary properties)
        {
            s_log.Debug("GetPropertyDescriptors -- Start");

            Type screenType = ScreenType;

            // Without a screen type the caller's dictionary is left untouched, which is why
            // GetPropertyType and InitializeProperties see nothing.
            if (screenType == null) {
                s_log.Debug("GetPropertyDescriptors -- No screen type set, nothing to do -- Done");
                return;
            }

            // Retrieve properties with 'ScreenInitialization' attribute
            Collection<PropertyInfo> propertiesWithAttribute = ReflectionHelper.GetPropertiesWithAttribute(screenType,
                typeof(ScreenInitializationAttribute));

            // An empty result ends the method early, so no descriptors are added for a screen type
            // with no attributed properties.
            if (propertiesWithAttribute.Count == 0) {
                s_log.DebugFormat("GetPropertyDescriptors -- Found no initialization properties for type {0} -- Done",
                    screenType.FullName);
                return;
            }

            // Iterate through the collection
            foreach (PropertyInfo propertyInfo in propertiesWithAttribute) {
                // The descriptor's owner is GetType(), the runtime type of this activity, so a
                // subclass is used as the owner when one is instantiated. Name and type are copied
                // from the screen property.
                DynamicWorkflowPropertyDescriptor dynamicWorkflowPropertyDescriptor =
                    new DynamicWorkflowPropertyDescriptor(GetType(), propertyInfo.Name, propertyInfo.PropertyType);

                // Both callers pass a fresh Dictionary, and IDictionary.Add on it throws
                // ArgumentException if the same property name is returned twice.
                properties.Add(propertyInfo.Name, dynamicWorkflowPropertyDescriptor);

                s_log.DebugFormat("GetPropertyDescriptors -- Added dynamic property '{0}', type is '{1}'", propertyInfo.Name,
                    propertyInfo.PropertyType.FullName);
            }
        }
        #endregion

        #region Designer
        /// <summary>
        /// The debugger treats this method as non-user code, so with Just My Code it is stepped
        /// over.
        /// </summary>
        [DebuggerNonUserCode]
        private void InitializeComponent()
        {
            this.Name = "ShowScreenActivity";
        }
        #endregion
    }    
}
