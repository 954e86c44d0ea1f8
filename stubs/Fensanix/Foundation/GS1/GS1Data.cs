// Stand-in for the WMS's data of a GS1 barcode, by application identifier.
using System;

namespace Fensanix.Foundation.GS1
{
    public class GS1Data
    {
        /// <summary>AI 00: the SSCC of the logistic unit.</summary>
        public string Sscc { get; set; }

        /// <summary>AI 01: the GTIN of the product.</summary>
        public string Gtin { get; set; }

        /// <summary>AI 02: the GTIN of the products on the logistic unit.</summary>
        public string GTINLU { get; set; }

        /// <summary>AI 10: the batch (lot) number.</summary>
        public string LotNumber { get; set; }

        /// <summary>AI 15: the best before date.</summary>
        public DateTime? BestBeforeDate { get; set; }

        /// <summary>AI 37: the number of products on the logistic unit.</summary>
        public int? Count { get; set; }
    }
}
