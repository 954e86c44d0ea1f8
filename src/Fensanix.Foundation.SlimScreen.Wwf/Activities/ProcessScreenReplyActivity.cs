/*
 * Defines a workflow case activity that matches an incoming screen reply message and exposes that
 * reply's parameters as bindable properties. ScreenType and Method select a method on the screen's
 * reply interface, and GetMessagePrototype turns that method into a prototype Message. The
 * prototype's parameters drive the dynamic property descriptors, the WorkflowParameterBinding
 * entries that InitializeProperties creates, and the types that GetPropertyType reports. At run
 * time Matches accepts the Message property when its name equals the prototype's name, and Prepare
 * copies each parameter value into the binding of the same name. The prototype is rebuilt by
 * reflection on every call and is never cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Workflow.Activities;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Compiler;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Messages;
using Fensanix.Foundation.Reflection;
using Fensanix.Foundation.Wwf.Activities;

namespace Fensanix.Foundation.SlimScreen.Wwf.Activities
{
    /// <summary>
    /// Implementing IDynamicPropertyTypeProvider lets binding tools ask for the type and access of
    /// the per-parameter properties, which exist only as entries in ParameterBindings and not as
    /// CLR properties.
    /// </summary>
    [Designer(typeof(ProcessScreenReplyActivityDesigner), typeof(IDesigner))]
    public class ProcessScreenReplyActivity : CaseActivity, IDynamicPropertyTypeProvider
	{
        private static readonly ILog s_log = LogProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Message is the run-time input that Matches checks and Prepare unpacks, while ScreenType
        /// and Method only serve to build the prototype.
        /// </summary>
        public static readonly DependencyProperty		MessageProperty = DependencyProperty.Register("Message", typeof(Message), typeof(ProcessScreenReplyActivity));
        public static readonly DependencyProperty		ScreenTypeProperty = DependencyProperty.Register("ScreenType", typeof(Type), typeof(ProcessScreenReplyActivity));
        public static readonly DependencyProperty		MethodProperty = DependencyProperty.Register("Method", typeof(string), typeof(ProcessScreenReplyActivity));

		/// <summary>
		/// Registered as read-only Metadata, so its value can be set only through
		/// SetReadOnlyPropertyValue. It is hidden from the grid but serialized as content, so the
		/// individual bindings persist.
		/// </summary>
		public static readonly DependencyProperty		ParameterBindingsProperty = DependencyProperty.Register("ParameterBindings", typeof(WorkflowParameterBindingCollection), typeof(ProcessScreenReplyActivity), new PropertyMetadata(DependencyPropertyOptions.Metadata | DependencyPropertyOptions.ReadOnly, new Attribute[] { new BrowsableAttribute(false), new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content) }));


        public ProcessScreenReplyActivity()
        {
            s_log.Debug(".ctor -- Start");
            InitializeComponent();
            // Must run before anything reads ParameterBindings, because InitializeProperties and
            // Prepare index straight into the collection.
            base.SetReadOnlyPropertyValue(ParameterBindingsProperty, new WorkflowParameterBindingCollection(this));
            s_log.Debug(".ctor -- Done");
        }

	    [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public WorkflowParameterBindingCollection ParameterBindings
		{
			get
			{
				return GetValue(ParameterBindingsProperty) as WorkflowParameterBindingCollection;
			}
        }
		
		[Description("The message that will be matched against the configured screen type and method")]
        [Category("Input")]
        [Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Message Message
        {
            get { return ((Message) (GetValue(MessageProperty))); }
            set { SetValue(MessageProperty, value); }
        }

        /// <summary>
        /// RefreshProperties.All makes the grid re-read every descriptor when this value changes,
        /// so the dynamic parameter properties follow the newly chosen screen type.
        /// </summary>
        [Description("The type of the screen for which a reply message is expected.")]
        [Editor(typeof(TypeBrowserEditor), typeof(UITypeEditor))]
        [RefreshProperties(RefreshProperties.All)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(null)]
        [Category("Input")]
        public Type ScreenType
        {
            get { return ((Type) (GetValue(ScreenTypeProperty))); }
            set { SetValue(ScreenTypeProperty, value); }
        }

        /// <summary>
        /// If Message.FromInterfaceMethod throws for this name, no prototype is built, so there are
        /// no dynamic properties and no match.
        /// </summary>
        [Description("The method on the reply interface to intercept.")]
        [RefreshProperties(RefreshProperties.All)]
        [Category("Input")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Method
        {
            get { return ((string) (GetValue(MethodProperty))); }
            set { SetValue(MethodProperty, value); }
        }

        /// <summary>
        /// Every dynamic property, whatever its name, is reported as read access.
        /// </summary>
        public AccessTypes GetAccessType(IServiceProvider serviceProvider, string propertyName)
        {
            return AccessTypes.Read;
        }

        /// <summary>
        /// Rebuilds the whole descriptor set on each call and returns the named parameter's type.
        /// It returns null when there is no prototype or the name is not a parameter; with
        /// ScreenType unset, every name gives null.
        /// </summary>
        public Type GetPropertyType(IServiceProvider serviceProvider, string propertyName)
        {
            Dictionary<string, object>  properties  = new Dictionary<string, object>();
            GetPropertyDescriptors(properties);

            if (properties.ContainsKey(propertyName))
            {
                DynamicWorkflowPropertyDescriptor       property    = properties[propertyName] as DynamicWorkflowPropertyDescriptor;

                if (property != null)
                {
                    return property.PropertyType;
                }
            }

            return null;
        }

        /// <summary>
        /// Adds one binding per prototype parameter before the base initialization runs. Bindings
        /// already in the collection are kept, and none are removed when the parameter list gets
        /// shorter.
        /// </summary>
        protected override void InitializeProperties()
        {
            s_log.Debug("InitializeProperties -- Start");
            WorkflowParameterBindingCollection      collection  = ParameterBindings;
            Dictionary<string, object>              descriptors = new Dictionary<string, object>();
            GetPropertyDescriptors(descriptors);

            // For a reply method with two parameters, a fresh activity gets two bindings; a second
            // call finds both and adds nothing.
            foreach (KeyValuePair<string, object> property in descriptors)
            {
                if (!collection.Contains(property.Key))
                {
                    s_log.DebugFormat("InitializeProperties -- Added property '{0}'", property.Key);
                    collection.Add(new WorkflowParameterBinding(property.Key));
                }
                else
                {
                    s_log.DebugFormat("InitializeProperties -- Skipped property '{0}' (already available)", property.Key);
                }
            }

            s_log.Debug("InitializeProperties -- About to call base.InitializeProperties...");
            base.InitializeProperties();
            s_log.Debug("InitializeProperties -- Done");
        }

        /// <summary>
        /// IDictionary.Add throws on a duplicate key, so a parameter name that is already a key in
        /// the caller's dictionary makes this call fail.
        /// </summary>
        internal void GetPropertyDescriptors(IDictionary properties)
        {
            s_log.Debug("GetPropertyDescriptors -- Start");
            Message     message     = GetMessagePrototype();

            if (message == null)
            {
                s_log.Debug("GetPropertyDescriptors -- Message prototype is null -- Done");
                return;
            }

            foreach (Parameter parameter in message.Parameters)
            {
                DynamicWorkflowPropertyDescriptor   property    = new DynamicWorkflowPropertyDescriptor(GetType(), parameter.Name, parameter.Type);

                properties.Add(parameter.Name, property);
                s_log.DebugFormat("GetPropertyDescriptors -- Added dynamic property '{0}', type is '{1}'", parameter.Name, parameter.Type.FullName);
            }

            s_log.Debug("GetPropertyDescriptors -- Done");
        }

        /// <summary>
        /// Matching compares message names only; parameter counts and types are not checked.
        /// </summary>
        public override bool Matches(SwitchActivity switchActivity, ActivityExecutionContext context)
        {
            Message     message     = Message;

            if (message == null)
            {
                s_log.Debug("Matches -- No match because the Message property is null");
                return false;
            }

            Message     prototype   = GetMessagePrototype();

            if (prototype == null)
            {
                s_log.Debug("Matches -- No match because the prototype message is null");
                return false;
            }

            // The != operator compares strings ordinally, so names that differ only in case do not
            // match.
            if (prototype.Name != message.Name)
            {
                s_log.DebugFormat("Matches -- No match because the message names differ -- Expected: {0}; Message: {1}", prototype.Name, message.Name);
                return false;
            }

            s_log.DebugFormat("Matches -- Message name matches: {0}", message.Name);
            return true;
        }

        /// <summary>
        /// A parameter with no binding of the same name fails Validate.IsNotNull. The received
        /// Message should therefore carry only parameters for which InitializeProperties created
        /// bindings.
        /// </summary>
        public override void Prepare(SwitchActivity switchActivity)
        {
            Message     message     = Message;

            if (message == null)
            {
                s_log.Warn("Prepare -- Message is null");
                return;
            }

            foreach (Parameter parameter in message.Parameters)
            {
                object                      value   = parameter.Value;
                WorkflowParameterBinding    binding = ParameterBindings[parameter.Name];

                Validate.IsNotNull(binding, "binding");
                binding.Value = parameter.Value;
                s_log.DebugFormat("Prepare -- Set dynamic property: {0} = {1}", parameter.Name, value == null ? "<null>" : value);
            }
        }

        /// <summary>
        /// Returns null instead of throwing when there is no screen type, no method name, no
        /// property marked with ScreenReplyInterfaceAttribute, or when Message.FromInterfaceMethod
        /// throws.
        /// </summary>
        private Message GetMessagePrototype()
        {
            s_log.Debug("GetMessagePrototype -- Start");
            Type        screenType  = ScreenType;

            if (screenType == null)
            {
                s_log.Debug("GetMessagePrototype -- No screen type set, nothing to do -- Done");
                return null;
            }

            string      methodName  = Method;

            if (methodName == null)
            {
                s_log.Debug("GetMessagePrototype -- No method name set, nothing to do -- Done");
                return null;
            }

            Collection<PropertyInfo>    replyInterfaceProperties = ReflectionHelper.GetPropertiesWithAttribute(screenType, typeof(ScreenReplyInterfaceAttribute));

            if (replyInterfaceProperties.Count == 0)
            {
                s_log.DebugFormat("GetMessagePrototype -- Found no reply interface for type {0} -- Done", screenType.FullName);
                return null;
            }

            // When several properties carry the attribute, only the first one's property type is
            // used, in whatever order ReflectionHelper returns them.
            Type        replyInterface  = replyInterfaceProperties[0].PropertyType;
            Message     message         = null;

            try
            {
                message     = Message.FromInterfaceMethod(replyInterface, Method);
            }
            catch (Exception ex)
            {
                s_log.Debug("GetMessagePrototype -- Failed to create message prototype -- Message.FromInterfaceMethod threw an exception: ", ex);
                return null;
            }

            s_log.DebugFormat("GetMessagePrototype -- Done");
            return message;
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        private void InitializeComponent()
        {
            this.Name = "ProcessScreenReplyActivity";
        }
    }
}
