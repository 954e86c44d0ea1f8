// Stand-in for WWF 3's designer support (System.Workflow.ComponentModel.Design): the base types that the Slim session service's designers use.
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;

namespace System.Workflow.ComponentModel.Design
{
    /// <summary>
    /// Gives the type of a property that an activity adds at design time.
    /// </summary>
    public interface IDynamicPropertyTypeProvider
    {
        /// <summary>Gets the property's type.</summary>
        Type GetPropertyType(IServiceProvider serviceProvider, string propertyName);

        /// <summary>Gets how the property may be accessed.</summary>
        Compiler.AccessTypes GetAccessType(IServiceProvider serviceProvider, string propertyName);
    }

    /// <summary>
    /// Tells which types a type browser offers.
    /// </summary>
    public interface ITypeFilterProvider
    {
        /// <summary>Tells whether the type is offered, or throws if not and <paramref name="throwOnError"/>.</summary>
        bool CanFilterType(Type type, bool throwOnError);

        /// <summary>Gets the description of the offered types.</summary>
        string FilterDescription { get; }
    }

    /// <summary>
    /// The editor that picks a type for a property.
    /// </summary>
    public class TypeBrowserEditor : UITypeEditor
    {
    }

    /// <summary>
    /// Tells a designer that its activity changed.
    /// </summary>
    public class ActivityChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityChangedEventArgs"/> class.
        /// </summary>
        public ActivityChangedEventArgs(Activity activity)
        {
            Activity = activity;
        }

        /// <summary>Gets the changed activity.</summary>
        public Activity Activity { get; private set; }
    }

    /// <summary>
    /// The designer of an activity: its image and the properties it shows.
    /// </summary>
    public class ActivityDesigner : IDesigner, IDesignerFilter
    {
        #region Members

        /// <summary>Gets the designed activity.</summary>
        public Activity Activity { get; private set; }

        /// <summary>Gets or sets the activity's image.</summary>
        public virtual Image Image { get; protected set; }

        /// <summary>Adds or removes the properties that the designer shows.</summary>
        protected virtual void PreFilterProperties(IDictionary properties)
        {
        }

        /// <summary>Called when the designed activity changed.</summary>
        protected virtual void OnActivityChanged(ActivityChangedEventArgs e)
        {
        }

        #endregion

        #region IDesigner, IDesignerFilter

        IComponent IDesigner.Component
        {
            get { return Activity; }
        }

        DesignerVerbCollection IDesigner.Verbs
        {
            get { return new DesignerVerbCollection(); }
        }

        void IDesigner.DoDefaultAction()
        {
        }

        /// <summary>
        /// In this stub Initialize only stores the activity, and nothing calls OnActivityChanged.
        /// In WWF, the designer also calls OnActivityChanged whenever the designed activity
        /// changes.
        /// </summary>
        void IDesigner.Initialize(IComponent component)
        {
            Activity = (Activity)component;
        }

        void IDisposable.Dispose()
        {
        }

        void IDesignerFilter.PreFilterProperties(IDictionary properties)
        {
            PreFilterProperties(properties);
        }

        void IDesignerFilter.PreFilterAttributes(IDictionary attributes)
        {
        }

        void IDesignerFilter.PreFilterEvents(IDictionary events)
        {
        }

        void IDesignerFilter.PostFilterAttributes(IDictionary attributes)
        {
        }

        void IDesignerFilter.PostFilterEvents(IDictionary events)
        {
        }

        void IDesignerFilter.PostFilterProperties(IDictionary properties)
        {
        }

        #endregion
    }
}
