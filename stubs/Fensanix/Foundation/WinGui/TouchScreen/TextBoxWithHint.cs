// Stand-in for the Fensanix WMS touch-screen text box: a WinForms text box with a localization key.
using System.Windows.Forms;

namespace Fensanix.Foundation.WinGui.TouchScreen
{
    /// <summary>
    /// A text box of a touch screen.
    /// </summary>
    public class TextBoxWithHint : TextBox
    {
        /// <summary>The key of the box's hint.</summary>
        public string LocalizationKey { get; set; }
    }
}
