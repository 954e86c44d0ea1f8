// Stand-in for the Fensanix WMS PocketSize button: a WinForms button with a localization key.
namespace Fensanix.Foundation.WinGui.PocketSize
{
    /// <summary>
    /// A button of a PocketSize screen.
    /// </summary>
    public class Button : System.Windows.Forms.Button
    {
        /// <summary>The key of the button's text.</summary>
        public string LocalizationKey { get; set; }
    }
}
