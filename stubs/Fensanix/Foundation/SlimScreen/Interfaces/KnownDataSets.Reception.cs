// Stand-in for the WMS's known definitions that the goods reception uses: the columns of its data sets, screen parameter names, mark modes, move and wave types.
namespace Fensanix.Foundation.SlimScreen.Interfaces.Definitions
{
    public static partial class KnownDataSets
    {
        public static partial class PurchaseOrderDataSet
        {
            public static partial class Columns
            {
                public static readonly DataSetColumn DOC_OBJ_TYPE = new DataSetColumn("DocObjType");
                public static readonly DataSetColumn PO_ID = new DataSetColumn("PoId");
                public static readonly DataSetColumn PO_NUMBER = new DataSetColumn("PoNumber");
                public static readonly DataSetColumn PO_NUMBER_ASSTRING = new DataSetColumn("PoNumberAsString");
                public static readonly DataSetColumn SUPPLIER_CODE = new DataSetColumn("SupplierCode");
                public static readonly DataSetColumn SUPPLIER_NAME = new DataSetColumn("SupplierName");
                public static readonly DataSetColumn SUPPLIER_REFERENCE = new DataSetColumn("SupplierReference");
                public static readonly DataSetColumn SUPPLIER_LINE_REF = new DataSetColumn("SupplierLineRef");
            }
        }

        public static partial class ProductDataSet
        {
            public static partial class Columns
            {
                public static readonly DataSetColumn LINE_NUMBER = new DataSetColumn("LineNumber");
                public static readonly DataSetColumn PRODUCT_CODE = new DataSetColumn("ProductCode");
                public static readonly DataSetColumn PRODUCT_DESCRIPTION = new DataSetColumn("ProductDescription");
                public static readonly DataSetColumn GTIN = new DataSetColumn("Gtin");
                public static readonly DataSetColumn BATCH1 = new DataSetColumn("Batch1");
                public static readonly DataSetColumn BATCH2 = new DataSetColumn("Batch2");
                public static readonly DataSetColumn BEST_BEFORE_DATE = new DataSetColumn("BestBeforeDate");
                public static readonly DataSetColumn SERIAL_NUMBER_INFO = new DataSetColumn("SerialNumberInfo");
            }
        }

        public static partial class ContainerDataSet
        {
            public static partial class Columns
            {
                public static readonly DataSetColumn DOC_ENTRY_AS_STRING = new DataSetColumn("DocEntryAsString");
            }
        }

        public static partial class ReasonDataSet
        {
            public static partial class Columns
            {
                public static readonly DataSetColumn REASON_CODE = new DataSetColumn("ReasonCode");
                public static readonly DataSetColumn REASON_NAME = new DataSetColumn("ReasonName");
                public static readonly DataSetColumn REASON_REQUIRES_FREE_TEXT = new DataSetColumn("ReasonRequiresFreeText");
            }
        }

        public static partial class ZoneTypeDataSet
        {
            public static partial class Columns
            {
                public static readonly DataSetColumn ZONETYPE_CODE = new DataSetColumn("ZoneTypeCode");
                public static readonly DataSetColumn ZONETYPE_NAME = new DataSetColumn("ZoneTypeName");
                public static readonly DataSetColumn REASON_CODE = new DataSetColumn("ReasonCode");
                public static readonly DataSetColumn REASON_NAME = new DataSetColumn("ReasonName");
                public static readonly DataSetColumn NEEDS_REASON = new DataSetColumn("NeedsReason");
            }
        }

        public static partial class SSCCDataSet
        {
            public static partial class Columns
            {
                public static readonly DataSetColumn SSCC = new DataSetColumn("Sscc");
                public static readonly DataSetColumn LUID = new DataSetColumn("Luid");
                public static readonly DataSetColumn STORAGE_LOCATION_CODE = new DataSetColumn("StorageLocationCode");
                public static readonly DataSetColumn PMX_WAREHOUSE_CODE = new DataSetColumn("PmxWarehouseCode");
                public static readonly DataSetColumn PMX_WAREHOUSE_NAME = new DataSetColumn("PmxWarehouseName");
            }
        }

        public static partial class TextDataSet
        {
            public static partial class Columns
            {
                public static readonly DataSetColumn TEXT = new DataSetColumn("Text");
            }
        }
    }

    /// <summary>Names of screen parameters that several screens share.</summary>
    public static class KnownScreenParameters
    {
        public const string TitleKey = "TitleKey";
        public const string POs = "POs";
    }

    /// <summary>How the batches of a document's lines are chosen.</summary>
    public enum KnownDocumentMarkModes
    {
        Automatic,
        Manual,
    }

    /// <summary>Kinds of move orders.</summary>
    public enum KnownMoveTypes
    {
        Transfer,
        PutAway,
    }

    /// <summary>Kinds of waves (by the documents they pick for).</summary>
    public enum KnownWaveTypes
    {
        SalesOrder,
        SupplierGoodsIssue,
    }
}
