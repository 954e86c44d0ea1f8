// Stand-in for the Fensanix WMS barcode helper: removes the AIM symbology identifiers a scanner puts before a code.
using System.Text.RegularExpressions;

namespace Fensanix.Foundation.Barcode
{
    /// <summary>
    /// Helps reading scanned barcodes.
    /// </summary>
    public static partial class BarcodeHelper
    {
        /// <summary>The text without the AIM identifier it starts with (a "]", a letter and one more character, such as "]C1").</summary>
        public static string StripAimIds(string text)
        {
            return text == null ? null : Regex.Replace(text, @"^\][A-Za-z][0-9A-Za-z]", string.Empty);
        }
    }
}
