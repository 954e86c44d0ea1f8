// Stand-in for the Fensanix WMS picture box: a WinForms picture box with a localization key.
namespace Fensanix.Foundation.WinGui
{
    /// <summary>
    /// A picture box whose picture may depend on the device's language.
    /// </summary>
    public class PictureBox : System.Windows.Forms.PictureBox
    {
        /// <summary>The key of the picture's localization.</summary>
        public string LocalizationKey { get; set; }
    }
}
