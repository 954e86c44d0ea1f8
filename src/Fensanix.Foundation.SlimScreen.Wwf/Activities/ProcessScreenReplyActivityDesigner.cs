/*
 * Provides the workflow designer for ProcessScreenReplyActivity. The activity adds its own entries
 * to the property grid, and any change to the activity makes the designer rebuild that list. The
 * designer always shows a fixed mail image.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Workflow.ComponentModel.Design;
using Fensanix.Foundation.Drawing.Resources;
using Fensanix.Foundation.Wwf.Activities;

namespace Fensanix.Foundation.SlimScreen.Wwf.Activities
{
	/// <summary>
	/// Custom designer that allows editing the screen processor interface.
	/// </summary>
    public class ProcessScreenReplyActivityDesigner : CaseActivityDesigner
    {
		/// <see cref="System.Workflow.ComponentModel.Design.ActivityDesigner.PreFilterProperties"/>.
		protected override void PreFilterProperties(IDictionary properties)
		{
			// The base entries go in first, and the activity then adds its descriptors to the same
			// dictionary.
			base.PreFilterProperties(properties);
			ProcessScreenReplyActivity activity = base.Activity as ProcessScreenReplyActivity;
			activity.GetPropertyDescriptors(properties);
		}

		/// <see cref="System.Workflow.ComponentModel.Design.ActivityDesigner.OnActivityChanged"/>.
		protected override void OnActivityChanged(ActivityChangedEventArgs e)
		{
			base.OnActivityChanged(e);
			// force PFP to run again
			TypeDescriptor.Refresh(e.Activity);
		}
		
		/// <see cref="System.Workflow.ComponentModel.Design.ActivityDesigner.Image"/>.
		public override Image Image {
			get {
				// The getter ignores any value stored through the setter and returns the pooled
				// mail image.
				return ImagePool.Mail;
			}
			protected set {
				base.Image = value;
			}
		}
    }
}
