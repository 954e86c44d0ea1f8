// Stand-in for the Fensanix WMS PocketSize Slim screen base: a handheld's screen, laid out in its 240 pixels' width.
using System.Drawing;
using System.Windows.Forms;

namespace Fensanix.Foundation.SlimScreen.WinGui.PocketSize
{
    /// <summary>
    /// A screen of a PocketSize (handheld) device: it keeps the pixel sizes it was laid out in, whatever the font.
    /// </summary>
    public class BaseScreen : ScreenControl
    {
        public BaseScreen()
        {
            Size = new Size(240, 283);
        }

        protected override bool ScaleChildren
        {
            get { return false; }
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
        }
    }
}
