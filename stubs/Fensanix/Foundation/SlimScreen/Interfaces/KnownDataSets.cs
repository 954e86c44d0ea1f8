// Stand-in for the WMS's known data sets: the column names of the data sets that screens and workflows exchange.
namespace Fensanix.Foundation.SlimScreen.Interfaces.Definitions
{
    /// <summary>A column of a known data set.</summary>
    public sealed class DataSetColumn
    {
        public DataSetColumn(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public static partial class KnownDataSets
    {
        public static partial class LocationDataSet
        {
            public static partial class Columns
            {
                public static readonly DataSetColumn CODE = new DataSetColumn("Code");
                public static readonly DataSetColumn DESCRIPTION = new DataSetColumn("Description");
                public static readonly DataSetColumn WAREHOUSECODE = new DataSetColumn("WarehouseCode");
                public static readonly DataSetColumn WAREHOUSENAME = new DataSetColumn("WarehouseName");
            }
        }

        public static partial class PackingDataDataSet
        {
            public static partial class Columns
            {
                public static readonly DataSetColumn BARCODE = new DataSetColumn("Barcode");
                public static readonly DataSetColumn BATCHNUMBER = new DataSetColumn("BatchNumber");
                public static readonly DataSetColumn BEST_BEFORE_DATE = new DataSetColumn("BestBeforeDate");
                public static readonly DataSetColumn IMAGE_PATH = new DataSetColumn("ImagePath");
                public static readonly DataSetColumn INVENTORY_UOM = new DataSetColumn("InventoryUom");
                public static readonly DataSetColumn ITEM_DESCRIPTION = new DataSetColumn("ItemDescription");
                public static readonly DataSetColumn ITEM_IMAGE = new DataSetColumn("ItemImage");
                public static readonly DataSetColumn ITEMCODE = new DataSetColumn("ItemCode");
                public static readonly DataSetColumn ITEMTRANSACTIONALINFOKEY = new DataSetColumn("ItemTransactionalInfoKey");
                public static readonly DataSetColumn LOCATION_CODE = new DataSetColumn("LocationCode");
                public static readonly DataSetColumn LUID = new DataSetColumn("Luid");
                public static readonly DataSetColumn PACKING_IMAGE = new DataSetColumn("PackingImage");
                public static readonly DataSetColumn PACKING_REMARKS = new DataSetColumn("PackingRemarks");
                public static readonly DataSetColumn PICKLIST_DOC_ENTRY = new DataSetColumn("PickListDocEntry");
                public static readonly DataSetColumn PICKLIST_LINENUM = new DataSetColumn("PickListLineNum");
                public static readonly DataSetColumn QUALITY_STATUS_CODE = new DataSetColumn("QualityStatusCode");
                public static readonly DataSetColumn QUANTITY = new DataSetColumn("Quantity");
                public static readonly DataSetColumn QUANTITY_PER_UOM = new DataSetColumn("QuantityPerUom");
                public static readonly DataSetColumn QUANTITY_TO_PACK = new DataSetColumn("QuantityToPack");
                public static readonly DataSetColumn QUANTITY_UOM2 = new DataSetColumn("QuantityUom2");
                public static readonly DataSetColumn ROW_NUMBER = new DataSetColumn("RowNumber");
                public static readonly DataSetColumn SALES_ITEM_DOC_ENTRY = new DataSetColumn("SalesItemDocEntry");
                public static readonly DataSetColumn SALES_ITEM_ITEM_CODE = new DataSetColumn("SalesItemItemCode");
                public static readonly DataSetColumn SALES_ITEM_ITEM_NAME = new DataSetColumn("SalesItemItemName");
                public static readonly DataSetColumn SALES_ITEM_LINE_NUM = new DataSetColumn("SalesItemLineNum");
                public static readonly DataSetColumn SALES_ITEM_OBJ_TYPE = new DataSetColumn("SalesItemObjType");
                public static readonly DataSetColumn SALES_ITEM_VIS_ORDER = new DataSetColumn("SalesItemVisOrder");
                public static readonly DataSetColumn SELECTED = new DataSetColumn("Selected");
                public static readonly DataSetColumn UOM = new DataSetColumn("Uom");
                public static readonly DataSetColumn UOM2 = new DataSetColumn("Uom2");
            }
        }

        public static partial class WaveDataSet
        {
            public static partial class Columns
            {
                public static readonly DataSetColumn CUSTOM_DESCR = new DataSetColumn("CustomDescr");
                public static readonly DataSetColumn DESCRIPTION = new DataSetColumn("Description");
                public static readonly DataSetColumn DUE_DATE = new DataSetColumn("DueDate");
                public static readonly DataSetColumn INTERNAL_KEY = new DataSetColumn("InternalKey");
                public static readonly DataSetColumn INTERNAL_KEY_AS_STRING = new DataSetColumn("InternalKeyAsString");
            }
        }

        public static partial class ContainerDataSet
        {
            public static partial class Columns
            {
                public static readonly DataSetColumn CONTAINER_CODE = new DataSetColumn("ContainerCode");
                public static readonly DataSetColumn DESCRIPTION = new DataSetColumn("Description");
                public static readonly DataSetColumn DOC_ENTRY = new DataSetColumn("DocEntry");
                public static readonly DataSetColumn ETA = new DataSetColumn("Eta");
            }
        }

        public static partial class SupplierDataSet
        {
            public static partial class Columns
            {
                public static readonly DataSetColumn SUPPLIER_CODE = new DataSetColumn("SupplierCode");
                public static readonly DataSetColumn SUPPLIER_NAME = new DataSetColumn("SupplierName");
            }
        }
    }
}
