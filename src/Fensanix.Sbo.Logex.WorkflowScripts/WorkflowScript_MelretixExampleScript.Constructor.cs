/*
 * Holds the parameters, child workflows and their exchanged values for a workflow script, and
 * builds the child workflows when the script is constructed. Culture, company and a cross-docking
 * flag come in as read-only parameter binders, and two private getters read the culture and
 * company values from them. Each child workflow field is paired with fields for the values passed
 * to it or returned from it, such as a quantity, serial numbers, batch attributes or quality
 * values. The constructor passes its arguments to the base class and then creates three child
 * workflows by script name.
 */
using System;
using psd = Fensanix.Sbo.Logex.Data;
using prf = Fensanix.Foundation.Workflows;
using gei = Fensanix.Foundation.SlimScreen.WinGui;
using nol = Fensanix.Sbo.Logex.Data.DataObjects;
using cpf = Fensanix.Foundation;
using bas = Fensanix.Foundation.Data;
using pmn = Fensanix.Sbo.Logex.Data.BusinessObjects;
using prd = Fensanix.Foundation.Data.Sbo;
using lmg = Fensanix.Foundation.SlimScreen;
using System.Resources;
using System.Collections.ObjectModel;
using System.Globalization;
using wco = Fensanix.Foundation.Workflows;
using bar = Fensanix.Foundation.Barcode;
using gos = Fensanix.Foundation.GS1;

namespace Fensanix.Sbo.Logex.WorkflowScripts
{
    public partial class WorkflowScript_MelretixExampleScript : wco.WorkflowInstanceScriptBase
    {
        #region current
        /// <summary>Required implementation. Appropriate value from Parameter is returned</summary>
        private System.Globalization.CultureInfo currentDefaultCultureInfo
        {
            // Calls Get on the binder on every access, so the getter always returns the binder's
            // current value and stores nothing in the script.
            get { return DefaultCultureInfo.Get(); }
        }
        public wco.Parameters.ReadOnlyBinder<System.Globalization.CultureInfo> DefaultCultureInfo;
        /// <summary>Required implementation. Appropriate value from Parameter is returned</summary>
        private Fensanix.Sbo.Logex.Data.BusinessObjects.PmxOseCompany currentPmxOseCompany
        {
            get { return PmxOseCompany.Get(); }
        }
        public wco.Parameters.ReadOnlyBinder<Fensanix.Sbo.Logex.Data.BusinessObjects.PmxOseCompany> PmxOseCompany;
        public wco.Parameters.ReadOnlyBinder<bool> CrossDocking;
        #endregion current
        #region Sub-Flows
        /// <summary>
        /// Child workflow for entering a quantity; the three fields below hold its result and
        /// whether the user asked to go back.
        /// </summary>
        private wco.WorkflowInstanceBase m_enterQuantitySubFlow;
        protected bool m_subFlowBackRequested;
        protected Collection<string> m_subFlowListOfSerialNumbers;
        protected double m_subFlowQuantity;
        private wco.WorkflowInstanceBase m_printItemLabelFlow;
        private string m_printItemLabelFlow_LocationCode;
        private string m_printItemLabelFlow_NeededItemCode;
        private string m_printItemLabelFlow_NeededPackagingType;
        /// <summary>
        /// Nullable so that null can mean "no quantity per packaging type given", which is distinct
        /// from zero.
        /// </summary>
        private int? m_printItemLabelFlow_NeededQuantityByPackagingType;
        private string m_printItemLabelFlow_NeededBatchNumber = null;
        private string m_printItemLabelFlow_NeededBatchNumber2 = null;
        private DateTime? m_printItemLabelFlow_NeededBestBeforeDate = null;
        private int? m_printItemLabelFlow_NeededNrOfLabels = null;
        private double? m_printItemLabelFlow_EnteredQuantity = null;
        private bool m_printItemLabelFlow_BackRequested = false;
        private wco.WorkflowInstanceBase m_enterBatchAttributesFlow;
        /// <summary>
        /// List of batch attributes exchanged with the batch-attributes child workflow.
        /// </summary>
        protected System.Collections.ObjectModel.Collection<nol.ItemTransactionalBatchAttributeInfo> m_enterBatchAttributesFlow_ListOfBatchAttributes;
        private wco.WorkflowInstanceBase m_enterQualityValuesFlow;
        protected System.Collections.ObjectModel.Collection<nol.QualityValueInfo> m_enterQualityValuesFlow_ListOfQualityValues;
        #endregion Sub-Flows
        #region constructor
        #pragma warning disable 1591

        public WorkflowScript_MelretixExampleScript(wco.WorkflowInstanceBase parent, wco.WorkflowInstanceFactory factory) : base(parent, factory)
        {
            // The base constructor has already run by this point, so Create works on a fully
            // initialised base. Each child is created only once here and is then reused through
            // its field.
            m_enterQuantitySubFlow = this.Create("EnterQuantityScript");
            
            m_enterBatchAttributesFlow = this.Create("EnterBatchAttributesScript");

            m_enterQualityValuesFlow = this.Create("EnterQualityValuesScript");
        }
        #endregion constructor

    }
}
