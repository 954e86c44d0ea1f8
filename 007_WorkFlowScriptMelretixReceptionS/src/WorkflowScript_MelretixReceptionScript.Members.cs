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
    /// The state of the goods reception that the pieces of the script read and write (the flow that fills it is not part of the pieces).
    /// </summary>
    public partial class WorkflowScript_MelretixReceptionScript : WorkflowInstanceScriptBase
    {
        #region Reception settings

        private bool autoSelectInternalBatch;
        private bool allowToEnterReason;
        private bool splitQtyInLogUnitsOfItemDefQtyOnLogUnit;
        private bool checkDataInUDFPOLine;
        private bool receiveGoodsOnSelectedLocation;
        private bool showReserveInvoices;
        private bool allowToExceedOrderedQuantity;
        private Collection<string> listOfLocationsForWA;

        #endregion

        #region Reception state

        private string cardCode;
        private string supplierRef;
        private string dockCode;
        private string currentDockCode;
        private string deviceID;
        private string destinationLocation;
        private PmxOseWarehouseInfo whsInfo;
        private int? containerDocEntry;
        private LogisticUnitItemGoodReceipt info;
        private Collection<LogisticUnitGoodsReceipt> purchaseDeliveryNoteList;
        private Collection<QualityValueInfo> currentListOfQualityValueInfos;
        private Dictionary<string, PmxStorageLocationCanItemBeStoredInfo> canItemBeStoredInfoPerItemCode;
        private DocumentRef docRef;
        private Collection<Dictionary<string, object>> listOfListOfParameters;
        private bool askReprint;

        #endregion

        #region Cross docking state

        private bool crossDocking;
        private PmxParameterValue crossDockingPickListType;
        private int salesOrderDocEntry;
        private int? purchaseOrderToCrossDock;
        private int? generatedPickListDocEntry;
        private int? generatedWaveKey;

        #endregion

        #region Private methods

        /// <summary>
        /// The mark mode for selecting the batches of a cross-docking pick list: the WMS's default, automatic (the pieces hold no setting for it).
        /// </summary>
        private KnownDocumentMarkModes GetSelBatchNumberMarkMode()
        {
            return KnownDocumentMarkModes.Automatic;
        }

        #endregion
    }
}
