// Stand-in for the WMS's reference to a SAP Business One document (its object type and key) and SAP's object type numbers.
namespace Fensanix.Foundation.Data.Sbo
{
    /// <summary>SAP Business One object types, numbered as SAP numbers them.</summary>
    public enum SboObjectType
    {
        OrdersOfSales = 17,
        PurchaseDeliveryNotes = 20,
    }
}

namespace Fensanix.Foundation.Data.Sbo.DataObjects
{
    /// <summary>A document: its object type (SAP's number as text), its key and its number.</summary>
    public class DocumentRef
    {
        /// <summary>A document whose type the caller knows.</summary>
        public DocumentRef(int docEntry)
        {
            DocEntry = docEntry;
        }

        public DocumentRef(SboObjectType docType, int docEntry) : this(((int)docType).ToString(System.Globalization.CultureInfo.InvariantCulture), docEntry)
        {
        }

        public DocumentRef(string docType, int docEntry)
        {
            DocType = docType;
            DocEntry = docEntry;
        }

        public string DocType { get; private set; }

        public int DocEntry { get; private set; }

        public int? DocumentNumber { get; set; }
    }
}
