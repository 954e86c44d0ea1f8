// Stand-in for the Fensanix WMS label styles: weight, colour and pixel size of a label's text, as their names say.
namespace Fensanix.Foundation.WinGui
{
    /// <summary>
    /// The look of a styled label's text.
    /// </summary>
    public enum TransparentLabelStyle
    {
        None,
        RegularBlack,
        RegularBlack28,
        RegularBlackBold26,
        MultilineRegularBlue,
        RegularBlueRightBottom
    }
}
