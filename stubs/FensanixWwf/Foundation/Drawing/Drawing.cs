// Stand-in for the Fensanix WMS designer drawing resources: blank placeholder images, shapes and colour sets.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Fensanix.Foundation.Drawing
{
    /// <summary>
    /// The colours of an activity's body (a blank placeholder).
    /// </summary>
    public class ColorSet
    {
    }

    /// <summary>
    /// The WMS's colour sets.
    /// </summary>
    public static class ColorSetProvider
    {
        /// <summary>Gets the green set.</summary>
        public static ColorSet Green
        {
            get { return new ColorSet(); }
        }
    }

    /// <summary>
    /// The WMS's activity shapes.
    /// </summary>
    public static class ShapeProvider
    {
        /// <summary>Gets the display shape within the borders (a plain rectangle here).</summary>
        public static GraphicsPath Display(Rectangle borders)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(borders);
            return path;
        }
    }
}

namespace Fensanix.Foundation.Drawing.Resources
{
    /// <summary>
    /// The WMS's activity images (blank placeholders).
    /// </summary>
    public static class ImagePool
    {
        /// <summary>Gets the mail image.</summary>
        public static Image Mail
        {
            get { return new Bitmap(16, 16); }
        }

        /// <summary>Gets the monitor image.</summary>
        public static Image Monitor2
        {
            get { return new Bitmap(16, 16); }
        }
    }
}
