// Stand-in for the Fensanix WMS PocketSize styled label: the touch-screen one on a handheld.
namespace Fensanix.Foundation.WinGui.PocketSize
{
    /// <summary>
    /// A label of a PocketSize screen with a see-through background and a text style.
    /// </summary>
    public class TransparentStyledLabel : TouchScreen.TransparentStyledLabel
    {
    }
}
