// Stand-in for the Fensanix WMS (Logex) data objects of goods reception, picking and waves.
using System;
using System.Collections.ObjectModel;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.SlimScreen.Interfaces.Definitions;

namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    public partial class PmxItemInfo
    {
        public Collection<PmxItemPackagingTypeInfo> ListOfPackagingTypes { get; set; }
    }

    /// <summary>A packaging type of an item (PMX_IPTY): how many items one pack holds, and its barcodes.</summary>
    public class PmxItemPackagingTypeInfo
    {
        public string PackagingTypeCode { get; set; }
        public string PackagingTypeName { get; set; }
        public double Quantity { get; set; }
        public Collection<string> Barcodes { get; set; }
        public bool HideDuringEnteringQuantity { get; set; }
    }

    /// <summary>A packaging type and its quantity, for showing quantities in packs.</summary>
    public class PackagingTypeInfo
    {
        public string PackagingTypeName { get; set; }
        public double QuantityPerPack { get; set; }
    }

    /// <summary>The packaging type of a received item.</summary>
    public class ItemTransactionalPackagingTypeInfo
    {
        public string ItemCode { get; set; }
        public string PackagingTypeCode { get; set; }
        public double Quantity { get; set; }
    }

    /// <summary>A logistic unit that is being received, with its items.</summary>
    public class LogisticUnitGoodsReceipt
    {
        public LogisticUnitGoodsReceipt()
        {
            ItemsOnLogisticUnit = new Collection<LogisticUnitItemGoodReceipt>();
        }

        /// <summary>The logistic unit; null when the reception is to create one.</summary>
        public int? LogUnitIdentKey { get; set; }

        public Collection<LogisticUnitItemGoodReceipt> ItemsOnLogisticUnit { get; private set; }
    }

    /// <summary>An item received on a logistic unit, and the purchase document line it is received for.</summary>
    public class LogisticUnitItemGoodReceipt
    {
        public string ItemCode { get; set; }
        public double Quantity { get; set; }
        public string BatchNumber1 { get; set; }
        public string BatchNumber2 { get; set; }
        public DateTime? BestBeforeDate { get; set; }
        public DocumentRef PurchaseDocumentRef { get; set; }
        public int? PurchaseDocumentLineNum { get; set; }
        public Collection<ItemTransactionalPackagingTypeInfo> ListOfPackagingTypes { get; set; }
    }

    /// <summary>What is checked before items are stored on a location.</summary>
    public class PmxStorageLocationCanItemBeStoredInfo
    {
    }

    public class GeneratedBatchNumberReception
    {
        public string BatchNumber { get; set; }
    }

    public class GeneratedBestBeforeDateReception
    {
        public DateTime? BestBeforeDate { get; set; }
    }

    public class PmxBusinessPartnerInfo
    {
        public string CardCode { get; set; }
        public string CardName { get; set; }
    }

    /// <summary>The events after which reports are printed.</summary>
    public enum PmxPrintReportEventType
    {
        GoodsReceiptCreated,
        GoodsReceiptLogisticUnitsCreated,
    }

    /// <summary>What is picked for a pick list line.</summary>
    public class PickingItemInfo
    {
        public int PickListDocEntry { get; set; }
        public int PickListLineID { get; set; }
        public string ItemCode { get; set; }
        public string ItemDescription { get; set; }
        public int? ItemTransactionalInfoKey { get; set; }
        public string QualityStatusCode { get; set; }
        public double Quantity { get; set; }
        public double QuantityPerUom { get; set; }
        public double? QuantityUom2 { get; set; }
        public string Uom { get; set; }
        public string LocationCode { get; set; }
        public int LogisticUnitIdentKey { get; set; }
    }

    /// <summary>A pick list (PMX_PLHE) and its lines.</summary>
    public class PmxPickList : IDisposable
    {
        public int WaveKey { get; set; }
        public Collection<PmxPickListLine> Lines { get; set; }

        public void Dispose()
        {
        }
    }

    /// <summary>A pick list line (PMX_PLLI).</summary>
    public class PmxPickListLine
    {
        public int? DocEntry { get; set; }
        public int? LineNum { get; set; }
        public string ItemCode { get; set; }
        public string ItemDescription { get; set; }
        public int? ItemTransactionalInfoKey { get; set; }
        public string QualityStatusCode { get; set; }
        public double Quantity { get; set; }
        public double QuantityPerUom { get; set; }
        public double? QuantityUom2 { get; set; }
        public string Uom { get; set; }
    }

    /// <summary>A line of a document, as the WMS handles it.</summary>
    public class PmxOseDocumentLineInfo
    {
        public int DocEntry { get; set; }
        public int LineNum { get; set; }
        public string ItemCode { get; set; }
        public double Quantity { get; set; }
    }

    /// <summary>A pick list line with its batch.</summary>
    public class PmxOsePickListDetailLine
    {
        public string BatchNumber { get; set; }
        public double Quantity { get; set; }
    }

    /// <summary>The pick list and wave that a movement generated.</summary>
    public class WaveMovementResult
    {
        public int PickListDocEntry { get; set; }
        public int WaveKey { get; set; }
    }

    public class WaveHeader
    {
        public KnownWaveTypes WaveType { get; set; }
    }

    public class PmxPriority
    {
        public int Sequence { get; set; }
    }
}
