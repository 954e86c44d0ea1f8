/*
 * Declares the reception workflow's parameter binders and the fields that hold its sub-workflow
 * instances and the values passed to and from them. The constructor creates three of those
 * sub-workflows by script name, so they exist before any other member of the partial class runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;

using SAPbobsCOM;

using Fensanix.Foundation;
using Fensanix.Foundation.Data;
using Fensanix.Foundation.Workflows;
using Fensanix.Foundation.Workflows.Parameters;
using Fensanix.Foundation.Barcode;
using Fensanix.Foundation.Wwf;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.SlimScreen;
using Fensanix.Foundation.SlimScreen.WinGui;
using Fensanix.Foundation.SlimScreen.Interfaces;

using Fensanix.Sbo.Logex.Data;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects;

namespace Fensanix.Sbo.Logex.WorkflowScripts
{
    public partial class WorkflowScript_MelretixReceptionScript : WorkflowInstanceScriptBase
    {
        #region parameters
        public ReadOnlyBinder<CultureInfo> DefaultCultureInfo;
        public ReadOnlyBinder<PmxOseCompany> PmxOseCompany;
        public ReadOnlyBinder<bool> CrossDocking;

        /// <summary>
        /// Reads the binder on every access instead of caching, so each use sees the binder's
        /// current value.
        /// </summary>
        private CultureInfo currentDefaultCultureInfo { get { return DefaultCultureInfo.Get(); } }
        private PmxOseCompany currentPmxOseCompany { get { return PmxOseCompany.Get(); } }

        #endregion

        /// <summary>
        /// Assigned in the constructor, so it is non-null once construction completes.
        /// </summary>
        private WorkflowInstanceBase m_enterQuantitySubFlow = null;
        protected bool m_subFlowBackRequested = false;
        /// <summary>
        /// Left null here; nothing in the constructor creates the collection.
        /// </summary>
        protected Collection<string> m_subFlowListOfSerialNumbers;
        protected double m_subFlowQuantity = 0;

        /// <summary>
        /// Unlike the three flows assigned in the constructor, this one is not created there and is
        /// null after construction.
        /// </summary>
        private WorkflowInstanceBase m_printItemLabelFlow;
        private string                   m_printItemLabelFlow_LocationCode;
        private string                   m_printItemLabelFlow_NeededItemCode;
        private string                   m_printItemLabelFlow_NeededPackagingType;
        /// <summary>
        /// Nullable, so a missing value can be told apart from zero.
        /// </summary>
        private int?                     m_printItemLabelFlow_NeededQuantityByPackagingType;
        private string                   m_printItemLabelFlow_NeededBatchNumber;
        private string                   m_printItemLabelFlow_NeededBatchNumber2;
        private DateTime?                m_printItemLabelFlow_NeededBestBeforeDate;
        private int?                     m_printItemLabelFlow_NeededNrOfLabels;
        private double?                  m_printItemLabelFlow_EnteredQuantity;
        private double?                  m_printItemLabelFlow_EnteredQuantityUom2;
        /// <summary>
        /// Starts false so no back request is assumed before the print flow has run.
        /// </summary>
        private bool                     m_printItemLabelFlow_BackRequested = false;
        private bool                     m_printItemLabelFlow_ShowPrintMessage = false;

        private WorkflowInstanceBase m_enterBatchAttributesFlow = null;
        protected Collection<ItemTransactionalBatchAttributeInfo> m_enterBatchAttributesFlow_ListOfBatchAttributes;

        private WorkflowInstanceBase m_enterQualityValuesFlow;
        protected Collection<QualityValueInfo>                       m_enterQualityValuesFlow_ListOfQualityValues;

        public WorkflowScript_MelretixReceptionScript(WorkflowInstanceBase parent, WorkflowInstanceFactory factory)
            : base(parent, factory)
        {
            // Each script instance creates its own sub-workflow instances, keyed by these script
            // names.
            m_enterQuantitySubFlow = Create("EnterQuantityScript");
            m_enterBatchAttributesFlow = Create("EnterBatchAttributesScript");
            m_enterQualityValuesFlow = Create("EnterQualityValuesScript");
        }

        /// <summary>
        /// Static, so one value is shared by every instance of this script class.
        /// </summary>
        private static DelegateWithPmxDbConnection<bool> f;
    }
}
