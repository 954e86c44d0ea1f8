// Stand-in for the Fensanix WMS (Logex) data objects and business objects that the workflows hand around.
using System;

namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    /// <summary>The WMS company that a workflow runs for.</summary>
    public partial class PmxOseCompany
    {
    }
}

namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    /// <summary>A WMS warehouse and the SAP Business One warehouse it stands on.</summary>
    public partial class PmxOseWarehouseInfo
    {
        public string PmxWarehouseCode { get; set; }

        /// <summary>The SAP Business One warehouse.</summary>
        public string WhsCode { get; set; }
    }

    /// <summary>An item of SAP Business One (OITM).</summary>
    public partial class PmxItemInfo
    {
        public string ItemCode { get; set; }
    }

    /// <summary>A batch attribute that the batch-attributes sub-flow enters.</summary>
    public partial class ItemTransactionalBatchAttributeInfo
    {
    }

    /// <summary>A quality value that the quality-values sub-flow enters.</summary>
    public partial class QualityValueInfo
    {
    }
}
