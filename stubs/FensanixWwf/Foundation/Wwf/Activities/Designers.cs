// Stand-in for the Fensanix WMS activity designers: the base designer (body shape, colours) and the case designer.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Workflow.ComponentModel.Design;
using Fensanix.Foundation.Drawing;

namespace Fensanix.Foundation.Wwf.Activities
{
    /// <summary>
    /// The designer of the WMS's activities.
    /// </summary>
    public class BaseActivityDesigner : ActivityDesigner
    {
        /// <summary>Gets the colours of the activity's body (none of its own).</summary>
        protected virtual ColorSet ColorSet
        {
            get { return null; }
        }

        /// <summary>Gets the outline of the activity's body: its borders.</summary>
        protected virtual GraphicsPath GetBodyPath(Rectangle borders)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(borders);
            return path;
        }
    }

    /// <summary>
    /// The designer of a <see cref="CaseActivity"/>.
    /// </summary>
    public class CaseActivityDesigner : BaseActivityDesigner
    {
    }
}
