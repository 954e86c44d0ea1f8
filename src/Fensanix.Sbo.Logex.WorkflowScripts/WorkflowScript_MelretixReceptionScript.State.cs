using System.Collections.Generic;
using System.Collections.ObjectModel;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.SlimScreen.Interfaces.Definitions;
using Fensanix.Foundation.Workflows;
using Fensanix.Sbo.Logex.Data.DataObjects;

namespace Fensanix.Sbo.Logex.WorkflowScripts
{
    /// <summary>
    /// The state of the goods reception that the script's methods read and write (the flow that fills it is not part of this project).
    /// </summary>
    public partial class WorkflowScript_MelretixReceptionScript : WorkflowInstanceScriptBase
    {
        #region Reception settings

        internal bool autoSelectInternalBatch;
        internal bool allowToEnterReason;
        internal bool splitQtyInLogUnitsOfItemDefQtyOnLogUnit;
        internal bool checkDataInUDFPOLine;
        internal bool receiveGoodsOnSelectedLocation;
        internal bool showReserveInvoices;
        internal bool allowToExceedOrderedQuantity;
        internal Collection<string> listOfLocationsForWA;

        #endregion

        #region Reception state

        internal string cardCode;
        internal string supplierRef;
        internal string dockCode;
        internal string currentDockCode;
        internal string deviceID;
        internal string destinationLocation;
        internal PmxOseWarehouseInfo whsInfo;
        internal int? containerDocEntry;
        internal LogisticUnitItemGoodReceipt info;
        /// <summary>
        /// Several goods-receipt logistic units can be held at once, so code reading this must not
        /// assume a single entry.
        /// </summary>
        internal Collection<LogisticUnitGoodsReceipt> purchaseDeliveryNoteList;
        internal Collection<QualityValueInfo> currentListOfQualityValueInfos;
        /// <summary>
        /// Keyed by item code, so each item's storage check is kept once and a second lookup for
        /// the same item reuses the first result.
        /// </summary>
        internal Dictionary<string, PmxStorageLocationCanItemBeStoredInfo> canItemBeStoredInfoPerItemCode;
        internal DocumentRef docRef;
        internal Collection<Dictionary<string, object>> listOfListOfParameters;
        internal bool askReprint;

        #endregion

        #region Cross docking state

        /// <summary>
        /// False when CrossDocking is null, so a script without that argument never takes the
        /// cross-docking path.
        /// </summary>
        private bool crossDocking { get { return CrossDocking != null && CrossDocking.Get(); } }
        internal PmxParameterValue crossDockingPickListType;
        internal int salesOrderDocEntry;
        internal int? purchaseOrderToCrossDock;
        internal int? generatedPickListDocEntry;
        internal int? generatedWaveKey;

        #endregion

        #region Private methods

        /// <summary>
        /// The mark mode for selecting the batches of a cross-docking pick list: the WMS's default, automatic (the script holds no setting for it).
        /// </summary>
        private KnownDocumentMarkModes GetSelBatchNumberMarkMode()
        {
            // Always Automatic. A setting for this would replace this constant, and every
            // cross-docking pick list picks it up through this method.
            return KnownDocumentMarkModes.Automatic;
        }

        #endregion
    }
}
