// Stand-in for the WMS's scanned barcode: its text and, for a GS1 barcode, its data.
using Fensanix.Foundation.GS1;

namespace Fensanix.Foundation.Barcode
{
    /// <summary>One scanned barcode.</summary>
    public class BarcodeContainer
    {
        public BarcodeContainer(string barcode, GS1Data gs1Data)
        {
            Barcode = barcode;
            GS1DataObject = gs1Data;
        }

        /// <summary>The text that was scanned.</summary>
        public string Barcode { get; private set; }

        /// <summary>The GS1 data of the barcode; null when it is no GS1 barcode.</summary>
        public GS1Data GS1DataObject { get; private set; }
    }

    public static partial class BarcodeHelper
    {
        /// <summary>The product that the barcode identifies: the GTIN of a GS1 barcode, else the scanned text.</summary>
        public static string GetProductIdentification(BarcodeContainer barcode)
        {
            return barcode.GS1DataObject != null ? barcode.GS1DataObject.Gtin : barcode.Barcode;
        }
    }
}
