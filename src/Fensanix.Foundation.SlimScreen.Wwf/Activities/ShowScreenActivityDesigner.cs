/*
 * Draws the show-screen activity in the workflow designer as a green, display-shaped node with a
 * monitor image. It also has the activity add its own dynamic property descriptors to the
 * designer's property set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Workflow.ComponentModel.Design;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Drawing;
using Fensanix.Foundation.Drawing.Resources;
using Fensanix.Foundation.Wwf.Activities;

namespace Fensanix.Foundation.SlimScreen.Wwf.Activities
{
	public class ShowScreenActivityDesigner : BaseActivityDesigner
	{
		protected override void PreFilterProperties(IDictionary properties)
		{
			base.PreFilterProperties(properties);
			ShowScreenActivity      activity                = Activity as ShowScreenActivity;
			activity.GetPropertyDescriptors(properties);
		}

        protected override void OnActivityChanged(ActivityChangedEventArgs e)
        {
            base.OnActivityChanged(e);
            // Refreshing the type descriptor after any change makes the grid query
            // PreFilterProperties again, so descriptors that depend on other properties are
            // rebuilt.
            System.ComponentModel.TypeDescriptor.Refresh(e.Activity);
        }

	    public override Image Image
		{
			get { return ImagePool.Monitor2; }
			protected set { base.Image = value; }
		}

        protected override GraphicsPath GetBodyPath(Rectangle borders)
        {
            return ShapeProvider.Display(borders);
        }

        protected override ColorSet ColorSet
        {
            get { return ColorSetProvider.Green; }
        }
	}
}
