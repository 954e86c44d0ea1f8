/*
 * Runs a device workflow that steps through a fixed series of examples, each one pausing for the
 * operator's reply before the next. It shows screens through the session and waits for each reply
 * message. It runs database work through the SBO provider: either as lambdas and static helper
 * methods that receive a connection and a parameter array, or as SQL text built by the nested
 * BuildQuery class and run as a view that returns a DataSet. The steps are: registering extension
 * metadata and localizations, loading packing and wave data for screens, creating a logistic unit,
 * looking up the device's warehouse, running a label-printing subflow, and a button-selection
 * loop. Every screen call is followed by a wait for the reply, and the subflow's bound fields are
 * assigned before it starts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

using Fensanix.Foundation;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.Messages;
using Fensanix.Foundation.Workflows;
using Fensanix.Foundation.Workflows.Parameters;
////Add usings which are used for screens
////Fensanix.Foundation.SlimScreen
using Fensanix.Foundation.SlimScreen;
using Fensanix.Foundation.SlimScreen.Interfaces;
using Fensanix.Foundation.SlimScreen.Interfaces.Definitions;
using CaldaTo.Screens.Interfaces.Picking;
using Fensanix.Foundation.SlimScreen.WinGui;

////Add this using for support of LocalServices of PmxSboConnector in workflows
////Fensanix.Foundation.Wwf.Sbo
using Fensanix.Foundation.Wwf.Sbo.LocalServices;
using Fensanix.Foundation.Wwf.Sbo.DataObjects;
////Add these usings for databases
using Fensanix.Foundation.Data;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.DbClient.Definitions;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Convertors;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Providers.Localization;
////Fensanix.Sbo.Logex.Data
using Fensanix.Sbo.Logex.Data;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Sbo.Logex.Data.DataObjects;

using CaldaTo.Screens.Interfaces;
using CaldaTo.Screens.Interfaces.Packing;

using SAPbobsCOM;

namespace Fensanix.Sbo.Logex.WorkflowScripts
{
    public partial class WorkflowScript_MelretixExampleScript : WorkflowInstanceScriptBase
    {
        /// <summary>
        /// Static logger for the declaring type, found through reflection on the running static
        /// initializer, so the class name is never written here.
        /// </summary>
        private static readonly ILog s_log = LogProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        ////Define binders which will provide access to parameters passed to this workflow script
        ////The DataContractIdentifier (DCI) for machine instances is <Name>; for subflows it is <PhoneApliaceName>-<Name>

        public ReadOnlyBinder<bool> ExampleReadOnlyBinder;


        /// <summary>
        /// Runs the whole example as one blocking sequence. Each ShowScreen is paired with
        /// WaitForMessage, so the workflow halts until the device answers. Values produced earlier
        /// feed later steps: deviceInstanceId is used by the wave query and the warehouse lookup,
        /// and the warehouse info is used by the dock query inside the loop.
        /// </summary>
        protected override void Execute()
        {
            // Both scope parameters are fetched with 'as', so a missing or differently typed entry
            // becomes null. The first member access on session or sboProvider would then throw
            // NullReferenceException.
            var session = GetScopeParameter("Session") as Session;
            var sboProvider = GetScopeParameter("<WwfService>ISboService") as ISboProviderService;
            // error is passed to each screen as InitialErrorKey. It starts null, and the button
            // loop clears it after every reply, so a screen never shows a message left over from
            // an earlier one.
            string error = null;
            // The device instance id is captured once and reused by the wave query, the warehouse
            // lookup and the dock query.
            var deviceInstanceId = session.DeviceInstanceId;
            var user = sboProvider.GetCurrentUser();
            // A single message variable is reused for every reply. Each decision is read from the
            // suffix of Name, for example ".Yes" or ".BackRequested".
            Message message = null;

            #region Use case for build own Services with IDbConnection as parameter

            // Title and message are passed here as literal English text. BuildParamCollection
            // takes alternating name and value arguments, so "TitleKey" maps to "Update database".
            session.ShowScreen(typeof(IDecisionScreen), DefaultCultureInfo.Get(), WorkflowInstanceBase.BuildParamCollection("TitleKey", "Update database", "MessageKey", "Do you want to update the database?"));
            message = this.WaitForMessage();
            // Only a reply whose name ends in ".Yes" runs the update. Any other reply skips
            // straight to the next prompt without touching the database.
            if (message.Name.EndsWith(".Yes"))
            {
                // The lambda receives the connection and the parameter array that
                // InvokeMethodWithDbConnection supplies. Its return value becomes the call's
                // result; object with null is used because this step only performs writes.
                sboProvider.InvokeMethodWithDbConnection<object>(true, false, null, null, (conn, parameters) =>
                {
                    // The connection is cast directly to SboConnection, so any other connection
                    // type throws InvalidCastException before any metadata is written.
                    var dbVersionUpdaterProvider = new PmxDbVersionUpdaterProvider((SboConnection)conn);

                    #region MELRETIX
                    // The calls here reference each other by code. The type "DEMCONTR" is
                    // registered first, and the extension "DEMEXC" names it as its last argument.
                    // Each parameter then names "DEMEXC", and the property names both. Keeping
                    // this order means every code is registered before a later call refers to it.
                    dbVersionUpdaterProvider.AddUpdateExtensionType(@"DEMCONTR", "Custom property for MELRETIX", typeof(CaldaToExample.Generators.ExampleController.IMelretixExampleController));
                    dbVersionUpdaterProvider.AddUpdateExtension(@"DEMEXC", "Melretix example controller", typeof(CaldaToExample.Generators.ExampleController.MelretixExampleController), @"DEMCONTR");

                    // Each parameter key is the extension code and a parameter code joined by a
                    // dot, for example "DEMEXC.DEC_B". The same parameter code is repeated as the
                    // last argument. The fourth argument picks a converter code and the fifth is
                    // the default value as text, such as "True" for the boolean.
                    dbVersionUpdaterProvider.AddUpdateExtensionParameter(@"DEMEXC.DEC_B", "Example of boolean? (Y/N)", "DEMEXC", "CONVBOOL", "True", "DEC_B");
                    dbVersionUpdaterProvider.AddUpdateExtensionParameter(@"DEMEXC.DEC_S", "Example of string", "DEMEXC", "CONVSTR", "Test string", "DEC_S");
                    dbVersionUpdaterProvider.AddUpdateExtensionParameter(@"DEMEXC.DEC_I", "Example of int", "DEMEXC", "CONVINT", "1", "DEC_I");
                    dbVersionUpdaterProvider.AddUpdateExtensionParameter(@"DEMEXC.DEC_L", "Example of list", "DEMEXC", "CONVVL", "Option1", "DEC_L");
                    // The valid values attach to "DEC_L", the code given as the last argument of
                    // the list parameter. The default "Option1" passed there is one of these three
                    // values.
                    dbVersionUpdaterProvider.AddUpdateParameterValidValue("DEC_L", "Option1", "Option 1");
                    dbVersionUpdaterProvider.AddUpdateParameterValidValue("DEC_L", "Option2", "Option 2");
                    dbVersionUpdaterProvider.AddUpdateParameterValidValue("DEC_L", "Option3", "Option 3");

                    // The property "DEMCTRL" ties the extension type "DEMCONTR" to the extension
                    // "DEMEXC", both registered above in the same connection.
                    dbVersionUpdaterProvider.AddUpdateProperty("DEMCTRL", "Melretix example controller", "DEMCONTR", "DEMEXC");
                    #endregion

                   // The localization provider takes the connection as it is, without the
                   // SboConnection cast used for the version updater.
                   var localizationKeyProvider = new PmxLocalizationKeyProvider(conn);
                   // Localization keys are imported from an embedded XML resource in the assembly
                   // that contains MelretixGeneralProvider. The resource name must match the
                   // assembly's manifest name exactly, including its namespace prefix.
                   localizationKeyProvider.AddUpdateLocalizations(typeof(CaldaToExample.Providers.MelretixGeneralProvider).Assembly, "CaldaToExample.Scripts.Localizations.ImportLocalizationKeys.xml", null);

                    return null;
                });
            }

            // Unlike the first prompt, this one passes identifiers in the MELRETIX_MSG_ form as
            // TitleKey and MessageKey, not literal sentences.
            session.ShowScreen(typeof(IDecisionScreen), DefaultCultureInfo.Get(), WorkflowInstanceBase.BuildParamCollection("TitleKey", "MELRETIX_MSG_TITLE_CALL_METHOD", "MessageKey", "MELRETIX_MSG_QUESTION_CALL_METHOD"));
            message = this.WaitForMessage();
            if (message.Name.EndsWith(".Yes"))
            {
                // This is a second independent database call with the same flags as the update
                // step. Because it is a new invocation, the provider it creates gets its own
                // connection handed in by InvokeMethodWithDbConnection.
                sboProvider.InvokeMethodWithDbConnection<object>(true, false, null, null, (conn, parameters) =>
                {
                    var provider = new CaldaToExample.Providers.MelretixGeneralProvider(conn);
                    // TestMethod is called with a constant argument, and the null return leaves no
                    // result to use.
                    provider.TestMethod(1);
                    return null;
                });
            }

            #endregion

            #region Use case for PackingDataDataSet with usage

            // The packing query is filtered to the single location "MOVLOC01". All other filters
            // are null, so the query adds no card or ship-to conditions and requires
            // MoveToWarehouse IS NULL. The one-element list turns into a DestStorLocCode IN clause
            // with one value.
            string sql = BuildQuery.GetPackingDataForNormalPacking(new Collection<string> { "MOVLOC01" }, null, null, null, null, null, sboProvider.GetDbTool());
            // RunView executes the SQL text and returns its rows as a DataSet. That DataSet goes
            // to the packing screen unchanged as "DSPackingData".
            var ds = sboProvider.RunView(false, null, null, sql);

            // These are fixed sample values for the packing screen's header fields, passed
            // alongside the queried data set.
            var sscc = "123456789012345678";
            var customerName = "Customer 1";
            var shipToAddress = "Address 1";
            var pickPackRemarks = "Pick remarks";
            var consolidationPacking = false;
            var pickListDocNumbers = new Collection<Int32>() { 1, 2, 3 };

            #region screens
            // The packing screen gets the data set together with the sample header values as name
            // and value pairs. error is still null at this point, so no initial error is shown.
            session.ShowScreen(typeof(IPackingMainScreenMelretix), DefaultCultureInfo.Get(), WorkflowInstanceBase.BuildParamCollection("InitialErrorKey", error,
                                                                                                               "TitleKey", "MSG_TITLE_PACKING_MAIN", "DSPackingData", ds, "SSCC", sscc, "PickListDocNumbers", pickListDocNumbers,
                                                                                                               "CustomerName", customerName, "ShipToAddress", shipToAddress,
                                                                                                               "PickPackRemarks", pickPackRemarks, "ConsolidationPacking", consolidationPacking));
            // The reply is awaited but not inspected, so any button the operator presses simply
            // moves on to the wave example.
            this.WaitForMessage();
            #endregion
            #endregion

            #region Use case for Wave DataSet with usage

            // The current user's name serves as the lock owner in the wave query. Only waves that
            // are unlocked or locked by this name are returned.
            var owner = sboProvider.GetCurrentUser().Username;  // user who wants to lock
            // "DefaultWaveListOrderBy" matches no case in the ORDER BY switch of
            // GetPickListForPickingByWave. It therefore falls to the default branch and sorts by
            // Priority, DueDate, then InternalKey.
            var orderBy = "DefaultWaveListOrderBy";

            // The wave query gets the user name, no warehouse code and the device id, with no
            // custom description or type filters. isZonePicking, onlyCompleteUnlockedWaves and
            // isProductionPicking are all false, so the WALO joins are left out and pick lists
            // whose PickObjType is not "Production" are kept.
            sql = BuildQuery.GetPickListForPickingByWave(owner, null, deviceInstanceId, null, null, null, null, null, orderBy, false, false, false, sboProvider.GetDbTool());

            DataSet dsWave = sboProvider.RunView(false, null, null, sql);

            #region screen
            // The wave screen receives the result as "WaveDS". The reply lands in message but is
            // overwritten by the next screen's reply before anything reads it.
            session.ShowScreen(typeof(ISelectWaveScreenMelretix), DefaultCultureInfo.Get(), WorkflowInstanceBase.BuildParamCollection("InitialErrorKey", error, "TitleKey", "MSG_TITLE_SELECT_PICKLIST", "WaveDS", dsWave));

            message = this.WaitForMessage();
            #endregion
            #endregion

            #region Use case for generate new SSCC

            {
                // sscc is reset to null here, which overwrites the sample value shown on the
                // packing screen. The lambda below captures the variable, so it always takes the
                // GenerateNewLogisticUnit branch.
                sscc = null;
                string supplierPalletNumber = null;

                // The lambda closes over sscc and supplierPalletNumber instead of reading the
                // parameter array. Its int return is passed back as the call's result in luid,
                // which exists only inside this block.
                int luid = sboProvider.InvokeMethodWithDbConnection<int>(false, false, null, null, (conn, parameters) =>
                {
                    var provider = new PmxLogisticUnitIDProvider(conn);

                    // The -1 initializer is overwritten on both branches, so the value returned is
                    // whatever the provider returns.
                    int newLogisticUnit = -1;
                    // A null or empty SSCC makes the provider generate a fresh logistic unit. A
                    // given SSCC is instead registered through NewLogisticUnitID along with the
                    // supplier pallet number.
                    if (string.IsNullOrEmpty(sscc))
                    {
                        newLogisticUnit = provider.GenerateNewLogisticUnit(supplierPalletNumber);
                    }
                    else
                    {
                        newLogisticUnit = provider.NewLogisticUnitID(sscc, supplierPalletNumber);
                    }

                    return newLogisticUnit;
                });
            }

            #endregion

            #region Use case for GetPmxWarehouseCode

            // The static helper is passed as the delegate and deviceInstanceId as the trailing
            // argument, which the helper reads back as parameters[0]. The resulting warehouse code
            // is used later by the dock query.
            var pmxWarehouseInfo = sboProvider.InvokeMethodWithDbConnection<PmxOseWarehouseInfo>(false, false, null, null, ExecuteGetPmxWarehouseCode, deviceInstanceId);

            #endregion

            #region Use case for Print Item label

            // Creates the label-printing subflow by its script name and keeps it in a field. The
            // binders below refer to that field's companion fields by name.
            this.m_printItemLabelFlow = this.Create("PrintItemLabelScript");

            // Each binder links a subflow parameter name to a field of this instance, given by
            // name as a string. The read-only binders supply inputs. The two read-write binders,
            // BackRequested and EnteredQuantity, let the subflow hand values back; BackRequested
            // is read after it finishes.
            this.m_printItemLabelFlow.BindParameters(
                this.DefaultCultureInfo,
                this.PmxOseCompany,
                new ReadOnlyBinder<string>("LocationCode", this, "m_printItemLabelFlow_LocationCode"),
                new ReadOnlyBinder<string>("NeededItemCode", this, "m_printItemLabelFlow_NeededItemCode"),
                new ReadOnlyBinder<string>("NeededPackagingType", this, "m_printItemLabelFlow_NeededPackagingType"),
                new ReadOnlyBinder<int?>("NeededQuantityByPackagingType", this, "m_printItemLabelFlow_NeededQuantityByPackagingType"),
                new ReadOnlyBinder<string>("NeededBatchNumber", this, "m_printItemLabelFlow_NeededBatchNumber"),
                new ReadOnlyBinder<string>("NeededBatchNumber2", this, "m_printItemLabelFlow_NeededBatchNumber2"),
                new ReadOnlyBinder<DateTime?>("NeededBestBeforeDate", this, "m_printItemLabelFlow_NeededBestBeforeDate"),
                new ReadOnlyBinder<int?>("NeededNrOfLabels", this, "m_printItemLabelFlow_NeededNrOfLabels"),
                new ReadWriteBinder<bool>("BackRequested", this, "m_printItemLabelFlow_BackRequested"),
                new ReadWriteBinder<double?>("EnteredQuantity", this, "m_printItemLabelFlow_EnteredQuantity")
            );

            // These assignments happen after BindParameters and before StartSubFlowAndWait.
            // Because the binders hold this instance and the field names, the subflow reads the
            // values set here. Only the location code is given; every other input is null.
            m_printItemLabelFlow_LocationCode = "LDOK1";
            m_printItemLabelFlow_NeededBatchNumber = null;
            m_printItemLabelFlow_NeededBatchNumber2 = null;
            m_printItemLabelFlow_NeededBestBeforeDate = null;
            m_printItemLabelFlow_NeededItemCode = null;
            m_printItemLabelFlow_NeededNrOfLabels = null;
            m_printItemLabelFlow_EnteredQuantity = null;
            m_printItemLabelFlow_NeededPackagingType = null;
            m_printItemLabelFlow_NeededQuantityByPackagingType = null;

            // Blocks until the subflow has finished, so the read of BackRequested that follows
            // sees whatever the subflow wrote through its read-write binder.
            StartSubFlowAndWait(m_printItemLabelFlow, true);

            // If the subflow ended with back, the first pass of the loop below starts with the
            // "next logistic unit" message. Otherwise that message is skipped the first time.
            var showNextLogisticUnitMessage = m_printItemLabelFlow_BackRequested;

            #endregion

            #region Use Case for ScanItemLabel

            // The loop repeats only through the continue on a back reply. Every other path reaches
            // the unconditional break at the end. For example, a back reply sets the flag, shows
            // the next-logistic-unit message, then shows the button screen again; a button click
            // or stop ends the loop after one pass.
            while (true)
            {
                if (showNextLogisticUnitMessage)
                {
                    // The message screen is shown with its button enabled, and the workflow waits
                    // for the reply before offering the button choices again.
                    session.ShowScreen(typeof(IShowMessageScreen), DefaultCultureInfo.Get(), WorkflowInstanceBase.BuildParamCollection("MessageKey", "MSG_ENTER_NEXT_LOGISTIC_UNIT", "ShowButton", true));
                    this.WaitForMessage();
                }

                #region screens

                // The allowed button keys are built as a list and handed to the screen as a string
                // array through ToArray.
                var allowedButtons = new List<string>(new Collection<string>()
                                        {
                                            "MSG_BUTTON_PO_FILTER_EAN",
                                            "MSG_BUTTON_PO_FILTER_ORDER",
                                            "MSG_BUTTON_PO_FILTER_NO_PO",
                                            "MSG_BUTTON_CONTAINER"
                                        });

                // The enum flags are combined with bitwise OR, so both index movement and back
                // navigation are enabled on the toolbar.
                var toolBarButtons = ToolBarButtons.IndexMove | ToolBarButtons.BackNavigation;

                session.ShowScreen(typeof(ISelectButtonScreen), DefaultCultureInfo.Get(), WorkflowInstanceBase.BuildParamCollection("InitialErrorKey", error,
                                                                                                            "TitleKey", "MSG_TITLE_SELECT_PO_FILTER",
                                                                                                            "AllowedButtons", allowedButtons.ToArray(),
                                                                                                            "EnabledToolBarButtons", toolBarButtons));
                message = WaitForMessage();
                // error is cleared after every reply so a later pass of the loop does not reshow
                // an old error on the button screen.
                error = null;

                if (message.Name.EndsWith(".ButtonClicked"))
                {
                    // For a button click, the pressed key is read from the message parameters
                    // under the name "buttonKey". Control then carries on to the back and stop
                    // checks below.
                    var buttonKey = WorkflowInstanceBase.ExtractParameter<string>(message.Parameters, "buttonKey");
                }

                // A back reply marks the next pass to show the next-logistic-unit message and
                // jumps to the top of the loop, skipping the dock query and the break.
                if (message.Name.EndsWith(".BackRequested"))
                {
                    showNextLogisticUnitMessage = true;
                    continue;
                }

                // Any reply that is not a stop request, including a button click, runs the dock
                // query and shows a message. A stop request goes straight to the break.
                if (!message.Name.EndsWith(".StopRequested"))
                {
                    // The dock query passes null for both loading and unloading, so it adds no
                    // dock-type condition and useAnd has no effect. It filters by the warehouse
                    // found earlier and the device id.
                    sql = BuildQuery.GetCodeNameDockOrderByName(null, null, true, pmxWarehouseInfo.PmxWarehouseCode, deviceInstanceId);

                    // The dock rows are loaded into a DataSet before the message screen is shown.
                    DataSet dsDock = sboProvider.RunView(false, null, null, sql);

                    // The message text is passed as a literal string in the MessageKey slot. The
                    // button is enabled so the operator can confirm, which ends the wait that
                    // follows.
                    session.ShowScreen(typeof(IShowMessageMelretixScreen), DefaultCultureInfo.Get(), WorkflowInstanceBase.BuildParamCollection("MessageKey", "Test for MELRETIX", "ShowButton", true));
                    WaitForMessage();
                }

                #endregion

                break;
            }

            #endregion
        }

        #region SBO provider actions

        /// <summary>
        /// Adapts the warehouse lookup to the connection-and-parameters delegate shape.
        /// parameters[0] is cast directly, so a non-string value throws InvalidCastException, while
        /// null passes through as a null device id.
        /// </summary>
        private static PmxOseWarehouseInfo ExecuteGetPmxWarehouseCode(PmxDbConnection conn, object[] parameters)
        {
            var pmxOseProvider = new PmxOseProvider(conn);
            return pmxOseProvider.GetPmxWarehouseInfo((string)parameters[0]);
        }

        /// <summary>
        /// Same choice as the inline lambda in Execute, but fed from the parameter array: [0] is an
        /// existing SSCC and [1] a supplier pallet number. Both are read with 'as', so a missing or
        /// non-string value becomes null, and an empty or null SSCC leads to a newly generated
        /// unit.
        /// </summary>
        private static int ExecuteGenerateLuid(PmxDbConnection conn, object[] parameters)
        {
            var pmxLogisticUnitProvider = new PmxLogisticUnitIDProvider(conn);
            var existingSscc = parameters[0] as string;
            var supplierPalletNumber = parameters[1] as string;

            int luidToPrintLabel = -1;
            if (String.IsNullOrEmpty(existingSscc))
            {
                luidToPrintLabel = pmxLogisticUnitProvider.GenerateNewLogisticUnit(supplierPalletNumber);
            }
            else
            {
                luidToPrintLabel = pmxLogisticUnitProvider.NewLogisticUnitID(existingSscc, supplierPalletNumber);
            }

            return luidToPrintLabel;
        }

        /// <summary>
        /// Reads batch number, item code, warehouse and a date from positions 0 to 3. The date uses
        /// 'as DateTime?', so a boxed DateTime comes through and anything else becomes null. The
        /// provider's nullable key is returned unchanged.
        /// </summary>
        private static int? ExecuteGetCreateItemTransactionalInfoKey(PmxDbConnection conn, object[] parameters)
        {
            var pmxItemTransactionalInfoProvider = new PmxItemTransactionalInfoProvider(conn);
            var batchNumber = parameters[0] as string;
            var itemCode = parameters[1] as string;
            var warehouse = parameters[2] as string;
            var quantityDate = parameters[3] as DateTime?;

            return pmxItemTransactionalInfoProvider.GetCreateItemTransactionalInfoKey(batchNumber, itemCode, warehouse, quantityDate);
        }
        #endregion

        /// <summary>
        /// Counts rows only in the first table. A null DataSet or one without tables gives 0; a set
        /// with tables of 5 and 3 rows gives 5.
        /// </summary>
        private int GetNumberOfRows(DataSet ds)
        {
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0].Rows.Count;
            }

            return 0;
        }

        #region Item
        /// <summary>
        /// Looks up item information for the item code in parameters[0]. A direct cast is used, so
        /// a non-string value throws.
        /// </summary>
        private static PmxItemInfo ExecuteGetItemInfo(PmxDbConnection conn, object[] parameters)
        {
            var pmxItemAllConnectionsProvider = new PmxItemAllConnectionsProvider(conn);
            return pmxItemAllConnectionsProvider.GetItemInfo((string)parameters[0]);
        }
        #endregion

        ////Use this format to define build queries for methods in workflows
        ////These queries can (if needed) be transferred to SQL or other providers in order to execute DB actions
        internal static partial class BuildQuery
        {
            /// <summary>
            /// Static cache behind BooleanConvertor, shared by all calls of the nested query class.
            /// </summary>
            private static SboBooleanConvertor m_sboBooleanConvertor = null;

            /// <summary>
            /// Creates the convertor on first access and returns the same instance afterwards. It
            /// is used only when GetCodeNameDockOrderByName filters on loading or unloading docks.
            /// </summary>
            private static SboBooleanConvertor BooleanConvertor
            {
                get
                {
                    if (m_sboBooleanConvertor == null)
                    {
                        m_sboBooleanConvertor = new SboBooleanConvertor();
                    }

                    return m_sboBooleanConvertor;
                }
            }

            #region select script
            /// <summary>
            /// Builds the SQL for waves that can be picked. Waves are joined to pick list headers,
            /// open lines and the destination location. Results are restricted to waves that are
            /// unlocked or locked by userName, in the warehouse or the device's child warehouses,
            /// matching the optional type filters, and either production or non-production pick
            /// lists. Optional parts are added when customDescrFields, customDescrJoin,
            /// isZonePicking or the list filters are given. One row is returned per wave, in the
            /// order chosen by orderBy.
            /// </summary>
            public static string GetPickListForPickingByWave(string userName, string pmxWarehouseCode, string deviceID, string[] customDescrFields, string customDescrJoin, List<string> availablePickListTypes,
                                                                     List<string> availableItemPickType1, List<string> availableItemPickType2, string orderBy, bool isZonePicking, bool onlyCompleteUnlockedWaves, bool isProductionPicking, DbTool dbTool)
            {
                // The query builder comes from dbTool, which supplies the IFNULL keyword and
                // AsIdentifier quoting for the target database used throughout this query.
                var builder = dbTool.GetQueryBuilder();

                // This alias lets OUSR be joined a second time for zone-picking owners without
                // clashing with the unaliased OUSR join that resolves the wave lock owner.
                var userTableAlias = "OUSR_WALO";

                builder.Append(" \r\n SELECT ");

                // InternalKey is selected twice, once as a number and once cast to NVARCHAR under
                // a separate string column name, so the data set carries both forms of the key.
                SqlCommandHelper.AddTableColumnNameWithAs(builder, "PMX_WAVE", "InternalKey", KnownDataSets.WaveDataSet.Columns.INTERNAL_KEY.Name);
                builder.Append(", CAST(");
                builder.Append(SqlCommandHelper.EscapeTableName("PMX_WAVE"));
                builder.Append(".");
                builder.Append(SqlCommandHelper.EscapeColumnName("InternalKey"));
                builder.Append(" AS NVARCHAR) AS ");
                builder.Append(builder.AsIdentifier(KnownDataSets.WaveDataSet.Columns.INTERNAL_KEY_AS_STRING.Name));
                builder.Append(", ");

                SqlCommandHelper.AddTableColumnNameWithAs(builder, "PMX_WAVE", "DueDate", KnownDataSets.WaveDataSet.Columns.DUE_DATE.Name);
                builder.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(builder, "PMX_WAVE", "Description", KnownDataSets.WaveDataSet.Columns.DESCRIPTION.Name);
                builder.Append(", ");
                // These columns keep their own names instead of taking a data set alias. Every
                // non-aggregated column here must also be listed in the GROUP BY below.
                SqlCommandHelper.AddTableColumnName(builder, "PMX_WAVE", "Priority");
                builder.Append(", ");
                SqlCommandHelper.AddTableColumnName(builder, "PMX_WAVE", "SameDelivery");
                builder.Append(", ");
                SqlCommandHelper.AddTableColumnName(builder, "PMX_OSEL", "PmxWhsCode");
                builder.Append(", ");
                SqlCommandHelper.AddTableColumnName(builder, "PMX_WAVE", "ItemLabelsPrinted");

                // Set when any custom description field mentions ORDR, in any case. It forces the
                // order join inside the line subjoin so those fields can be resolved.
                bool isOrderJoin = false;

                // Builds an optional custom description. Each field is converted to NVARCHAR, an
                // empty value becomes NULL and then '.', and the parts are joined with ' - '. The
                // NULLIF compares this against a string of dots built by the second loop. For
                // example, with two fields the text is compared to '. - .', so a wave whose fields
                // are all empty gets NULL instead of placeholder dots.
                if (customDescrFields != null && customDescrFields.Length > 0 && !isProductionPicking)
                {
                    builder.Append(", NULLIF( ");
                    builder.Flags(QBF.CheckParenthesisClose);

                    string separator = "";
                    foreach (var customDescrField in customDescrFields)
                    {
                        builder.Append(separator);
                        builder.Append("IFNULL( NULLIF( CONVERT( NVARCHAR, ");
                        builder.Append(customDescrField);
                        builder.Append(" ), '' ), '.' )");
                        separator = " || ' - ' || ";

                        // Both sides are upper-cased, so a field written as "ordr.DocDueDate" also
                        // turns on the order join.
                        isOrderJoin |= customDescrField.ToUpper().Contains("ORDR".ToUpper());
                    }
                    builder.Flags(QBF.CheckParenthesisOpen);
                    // The second loop writes one dot per field, separated by ' - ', which matches
                    // what the concatenation produces when every field is empty.
                    separator = ", '";
                    foreach (var customDescrField in customDescrFields)
                    {
                        builder.Append(separator);
                        builder.Append(".");
                        separator = " - ";
                    }
                    builder.Append("' ) AS ");
                    builder.Append(builder.AsIdentifier(KnownDataSets.WaveDataSet.Columns.CUSTOM_DESCR.Name));
                }

                // Inner joins keep only waves that have at least one pick list header, and headers
                // whose destination location exists in PMX_OSEL.
                builder.Append("\r\n FROM ");
                builder.Append(SqlCommandHelper.EscapeTableName("PMX_WAVE"));
                builder.Append("\r\n INNER JOIN ");
                builder.Append(SqlCommandHelper.EscapeTableName("PMX_PLHE"));
                builder.Append(" ON ");
                SqlCommandHelper.AddTableColumnName(builder, "PMX_WAVE", "InternalKey");
                builder.Append(" = ");
                SqlCommandHelper.AddTableColumnName(builder, "PMX_PLHE", "WaveKey");
                builder.Append("\r\n INNER JOIN ");
                builder.Append(SqlCommandHelper.EscapeTableName("PMX_OSEL"));
                builder.Append(" ON ");
                SqlCommandHelper.AddTableColumnName(builder, "PMX_OSEL", "Code");
                builder.Append(" = ");
                SqlCommandHelper.AddTableColumnName(builder, "PMX_PLHE", "DestStorLocCode");

                // The lock owner is joined with LEFT JOIN so unlocked waves, where LockedBy is
                // NULL, still appear. Its USER_CODE is compared with userName in the WHERE clause.
                builder.Append("\r\n LEFT JOIN ");
                builder.Append(SqlCommandHelper.EscapeTableName("OUSR"));
                builder.Append(" ON ");
                SqlCommandHelper.AddTableColumnName(builder, "PMX_WAVE", "LockedBy");
                builder.Append(" = ");
                SqlCommandHelper.AddTableColumnName(builder, "OUSR", "INTERNAL_K");

                // Pick list lines are joined inside parentheses with their proposal lines and
                // optional tables. The combined block is then left-joined to the header on
                // DocEntry. The proposal link also requires the line's BaseType to equal the
                // literal "PMX_PLPH".
                builder.AppendFormat("\r\n LEFT JOIN (  {0}", SqlCommandHelper.EscapeTableName("PMX_PLLI"));
                builder.AppendFormat("\r\n    INNER JOIN {0}", SqlCommandHelper.EscapeTableName("PMX_PLPL"));
                builder.AppendFormat(" ON {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_PLPL", "DocEntry"), SqlCommandHelper.EscapeTableColumnName("PMX_PLLI", "BaseEntry"));
                builder.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_PLPL", "LineNum"), SqlCommandHelper.EscapeTableColumnName("PMX_PLLI", "BaseLine"));
                builder.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_PLLI", "BaseType"), SqlCommandHelper.FormatAndEscapeColumnValue("PMX_PLPH", CultureInfo.InvariantCulture));

                // we need to make an extra join in order to be able to return all order lines. If we need to add order fields based on the Order than it will affect the query.
                // By default when $w should display orderdue time and if document is from SAP tp pick(not production) than we need to make the join too. 
                if (isOrderJoin || (customDescrJoin != null && customDescrJoin.ToUpper().Contains("ORDR") && !isProductionPicking))
                {
                    builder.AppendFormat("\r\n    INNER JOIN {0}", SqlCommandHelper.EscapeTableName("ORDR"));
                    builder.AppendFormat(" ON {0} = {1}", SqlCommandHelper.EscapeTableColumnName("ORDR", "DocEntry"), SqlCommandHelper.EscapeTableColumnName("PMX_PLPL", "BaseEntry"));
                    // The order join matches proposal lines whose BaseType equals the numeric
                    // object type of oOrders from the SBO enum, formatted as invariant text.
                    builder.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_PLPL", "BaseType"), SqlCommandHelper.FormatAndEscapeColumnValue(((int)BoObjectTypes.oOrders).ToString(), CultureInfo.InvariantCulture));
                }

                // This left join plus the IS NULL test on PMX_OSWA.Code in the outer ON keeps only
                // lines whose storage location has no PMX_OSWA row.
                builder.AppendFormat("\r\n    LEFT JOIN {0}", SqlCommandHelper.EscapeTableName("PMX_OSWA"));
                builder.AppendFormat(" ON {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_OSWA", "Code"), SqlCommandHelper.EscapeTableColumnName("PMX_PLLI", "StorLocCode"));

                builder.AppendFormat("\r\n ) ON {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_PLLI", "DocEntry"), SqlCommandHelper.EscapeTableColumnName("PMX_PLHE", "DocEntry"));
                builder.AppendFormat(" AND {0} IS NULL", SqlCommandHelper.EscapeTableColumnName("PMX_OSWA", "Code"));
                // Only lines with status 'N' or 'R' are joined. Because these conditions sit in
                // the ON of a LEFT JOIN, non-matching lines leave NULL line columns instead of
                // removing the header row.
                builder.AppendFormat("\r\n  AND {0} IN ({1},{2})", SqlCommandHelper.EscapeTableColumnName("PMX_PLLI", "PickListLineStatus"),
                                        SqlCommandHelper.FormatAndEscapeColumnValue('N', CultureInfo.InvariantCulture),
                                        SqlCommandHelper.FormatAndEscapeColumnValue('R', CultureInfo.InvariantCulture));

                // The caller's join text is inserted verbatim after the line block. It is skipped
                // for production picking, the same case in which the custom description columns
                // are left out.
                if (!string.IsNullOrEmpty(customDescrJoin) && !isProductionPicking)
                {
                    builder.Append("\r\n ");
                    builder.Append(customDescrJoin);
                }

                // In zone picking, each line is matched to its PMX_WALO row on item, wave,
                // location, quality status, LUID and transactional info. The IFNULL wrappers make
                // two NULLs compare equal: a NULL StorLocCode and a NULL LocationCode both become
                // '' and match.
                if (isZonePicking)
                {
                    builder.Append(" LEFT JOIN ");
                    builder.Append(SqlCommandHelper.EscapeTableName("PMX_WALO"));
                    builder.Append(" ON ");
                    SqlCommandHelper.AddTableColumnName(builder, "PMX_PLLI", "ItemCode");
                    builder.Append(" = ");
                    SqlCommandHelper.AddTableColumnName(builder, "PMX_WALO", "ItemCode");
                    builder.Append(" AND ");
                    SqlCommandHelper.AddTableColumnName(builder, "PMX_WAVE", "InternalKey");
                    builder.Append(" = ");
                    SqlCommandHelper.AddTableColumnName(builder, "PMX_WALO", "WaveKey");

                    builder.AppendFormat(" AND " + builder.IFNULL + "({0}, '') = " + builder.IFNULL + "( {1}, '') ", SqlCommandHelper.EscapeTableColumnName("PMX_PLLI", "StorLocCode"), SqlCommandHelper.EscapeTableColumnName("PMX_WALO", "LocationCode"));
                    builder.Append(" AND ");
                    SqlCommandHelper.AddTableColumnName(builder, "PMX_PLLI", "QualityStatusCode");
                    builder.Append(" = ");
                    SqlCommandHelper.AddTableColumnName(builder, "PMX_WALO", "QualityStatusCode");
                    builder.AppendFormat(" AND " + builder.IFNULL + "({0}, 0) = " + builder.IFNULL + "( {1}, 0) ", SqlCommandHelper.EscapeTableColumnName("PMX_PLLI", "LogUnitIdentKey"), SqlCommandHelper.EscapeTableColumnName("PMX_WALO", "LUID"));
                    builder.AppendFormat(" AND " + builder.IFNULL + "({0}, 0) = " + builder.IFNULL + "( {1}, 0) ", SqlCommandHelper.EscapeTableColumnName("PMX_PLLI", "ItemTransactionalInfoKey"), SqlCommandHelper.EscapeTableColumnName("PMX_WALO", "Itri"));

                    // The owner of each WALO row is resolved through the aliased OUSR join, so the
                    // zone filter below can compare that owner's USER_CODE with userName.
                    builder.Append(" LEFT JOIN ");
                    builder.Append(SqlCommandHelper.EscapeTableName("OUSR"));
                    builder.AppendFormat(" AS {0} ", SqlCommandHelper.EscapeTableName(userTableAlias));

                    builder.Append(" ON ");
                    SqlCommandHelper.AddTableColumnName(builder, "PMX_WALO", "UserSign");
                    builder.Append(" = ");
                    SqlCommandHelper.AddTableColumnName(builder, userTableAlias, "INTERNAL_K");
                }


                // A wave qualifies only if at least one of its headers has PickListStatus 'N',
                // 'R', 'A' or 'I'. The DISTINCT subquery yields those wave keys.
                builder.Append("\r\n \r\n  WHERE ");
                builder.Append(SqlCommandHelper.EscapeTableColumnName("PMX_WAVE", "InternalKey"));
                builder.Append(" IN  ( SELECT DISTINCT ");
                SqlCommandHelper.AddTableColumnName(builder, "PMX_PLHE", "WaveKey");
                builder.Append(" FROM ");
                builder.Append(SqlCommandHelper.EscapeTableName("PMX_PLHE"));
                builder.Append(" WHERE ");
                builder.Append(SqlCommandHelper.EscapeColumnName("PickListStatus"));
                builder.Append(" IN (");
                builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue('N', CultureInfo.InvariantCulture));
                builder.Append(" , ");
                builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue('R', CultureInfo.InvariantCulture));
                builder.Append(" , ");
                builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue('A', CultureInfo.InvariantCulture));
                builder.Append(" , ");
                builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue('I', CultureInfo.InvariantCulture));
                builder.Append(" ))");

                // With zone picking and onlyCompleteUnlockedWaves both set, any wave with a WALO
                // row signed by a user other than userName is excluded.
                if (isZonePicking && onlyCompleteUnlockedWaves)
                {
                    builder.Append("\r\n\r\n AND ");
                    builder.Append(SqlCommandHelper.EscapeTableColumnName("PMX_WAVE", "InternalKey"));
                    builder.Append(" NOT IN  ( \r\n SELECT ");
                    SqlCommandHelper.AddTableColumnName(builder, "PMX_WALO", "WaveKey");
                    builder.Append(" FROM ");
                    builder.Append(SqlCommandHelper.EscapeTableName("PMX_WALO"));
                    builder.Append("\r\n  INNER JOIN ");
                    builder.Append(SqlCommandHelper.EscapeTableName("PMX_WAVE"));
                    builder.Append(" ON ");
                    SqlCommandHelper.AddTableColumnName(builder, "PMX_WAVE", "InternalKey");
                    builder.Append(" = ");
                    SqlCommandHelper.AddTableColumnName(builder, "PMX_WALO", "WaveKey");
                    builder.Append("\r\n  INNER JOIN ");
                    builder.Append(SqlCommandHelper.EscapeTableName("OUSR"));
                    builder.Append(" ON ");
                    SqlCommandHelper.AddTableColumnName(builder, "PMX_WALO", "UserSign");
                    builder.Append(" = ");
                    SqlCommandHelper.AddTableColumnName(builder, "OUSR", "INTERNAL_K");
                    builder.Append("\r\n  WHERE ");
                    builder.Append(SqlCommandHelper.EscapeTableColumnName("OUSR", "USER_CODE"));
                    builder.Append(" <> ");
                    builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(userName, CultureInfo.InvariantCulture));
                    builder.Append(" ) ");
                }

                // Lock rule: a wave is returned when it has no LockedBy or when the lock owner's
                // USER_CODE equals userName.
                builder.Append(" AND (");
                SqlCommandHelper.AddTableColumnName(builder, "PMX_WAVE", "LockedBy");
                builder.Append(" IS NULL ");
                builder.Append(" OR ");
                SqlCommandHelper.AddTableColumnName(builder, "OUSR", "USER_CODE");
                builder.Append(" = ");
                builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(userName, CultureInfo.InvariantCulture));
                builder.Append(") ");

                // Zone rule: the matched WALO row must be unassigned or assigned to userName.
                if (isZonePicking)
                {
                    builder.Append(" AND (");
                    SqlCommandHelper.AddTableColumnName(builder, "PMX_WALO", "UserSign");
                    builder.Append(" IS NULL ");
                    builder.Append(" OR ");
                    SqlCommandHelper.AddTableColumnName(builder, userTableAlias, "USER_CODE");
                    builder.Append(" = ");
                    builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(userName, CultureInfo.InvariantCulture));
                    builder.Append(") ");
                }

                // The warehouse condition accepts the given code directly, or any PmxWarehouseCode
                // listed in PMX_TCWH with deviceID as its ParentCode.
                builder.Append("\r\n\r\n AND (");
                builder.Append(SqlCommandHelper.EscapeColumnName("PmxWhsCode"));
                builder.Append(" = ");
                builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(pmxWarehouseCode, CultureInfo.InvariantCulture));
                builder.Append(" OR ");
                builder.Append(SqlCommandHelper.EscapeColumnName("PmxWhsCode"));
                builder.Append(" IN ( ");
                builder.AppendFormat("SELECT {0} FROM {1} WHERE {2} = {3}", SqlCommandHelper.EscapeTableColumnName("PMX_TCWH", "PmxWarehouseCode"), SqlCommandHelper.EscapeTableName("PMX_TCWH"),
                                                                            SqlCommandHelper.EscapeTableColumnName("PMX_TCWH", "ParentCode"), SqlCommandHelper.FormatAndEscapeColumnValue(deviceID, CultureInfo.InvariantCulture));
                builder.Append(") ) ");

                builder.Append(" AND ");
                builder.Append(SqlCommandHelper.EscapeColumnName("IsCustomerCollect"));
                builder.Append(" = ");
                builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue("N", CultureInfo.InvariantCulture));

                // Rows with no joined line have a NULL InvLockLevel, which fails the <>
                // comparison. In practice this also requires a matching line, not just a header.
                builder.Append(" AND ");
                builder.Append(SqlCommandHelper.EscapeTableColumnName("PMX_PLLI", "InvLockLevel"));
                builder.Append(" <> ");
                builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue('N', CultureInfo.InvariantCulture));

                // The type list is formatted as an IN list only when it has entries. A null or
                // empty list adds no condition.
                if (availablePickListTypes != null && availablePickListTypes.Count > 0)
                {
                    builder.AppendFormat(" AND {0} IN ( {1} )", SqlCommandHelper.EscapeColumnName("PickListType"), SqlCommandHelper.FormatAndEscapeColumnValue(availablePickListTypes, CultureInfo.InvariantCulture));
                }

                // The header must be among the DocEntries of lines whose item has an empty
                // U_PMX_PITY or one of the given types. The second pick-type block below works the
                // same way on U_PMX_PTY2.
                if (availableItemPickType1 != null && availableItemPickType1.Count > 0)
                {
                    builder.AppendFormat("\r\n\r\n AND {0} IN ( SELECT  {1} FROM {2} ", SqlCommandHelper.EscapeTableColumnName("PMX_PLHE", "DocEntry"), SqlCommandHelper.EscapeTableColumnName("PMX_PLLI", "DocEntry"), SqlCommandHelper.EscapeTableName("PMX_PLLI"));
                    builder.AppendFormat("\r\n    INNER JOIN {0}", SqlCommandHelper.EscapeTableName("OITM"));
                    builder.AppendFormat(" ON {0} = {1}", SqlCommandHelper.EscapeTableColumnName("OITM", "ItemCode"), SqlCommandHelper.EscapeTableColumnName("PMX_PLLI", "ItemCode"));
                    builder.AppendFormat("\r\n    WHERE " + builder.IFNULL + "({0}, '') = '' OR {0} IN ( {1} ))", SqlCommandHelper.EscapeTableColumnName("OITM", "U_PMX_PITY"), SqlCommandHelper.FormatAndEscapeColumnValue(availableItemPickType1, CultureInfo.InvariantCulture));
                }

                if (availableItemPickType2 != null && availableItemPickType2.Count > 0)
                {
                    builder.AppendFormat("\r\n\r\n AND {0} IN ( SELECT  {1} FROM {2} ", SqlCommandHelper.EscapeTableColumnName("PMX_PLHE", "DocEntry"), SqlCommandHelper.EscapeTableColumnName("PMX_PLLI", "DocEntry"), SqlCommandHelper.EscapeTableName("PMX_PLLI"));
                    builder.AppendFormat("\r\n    INNER JOIN {0}", SqlCommandHelper.EscapeTableName("OITM"));
                    builder.AppendFormat(" ON {0} = {1}", SqlCommandHelper.EscapeTableColumnName("OITM", "ItemCode"), SqlCommandHelper.EscapeTableColumnName("PMX_PLLI", "ItemCode"));
                    builder.AppendFormat("\r\n    WHERE " + builder.IFNULL + "({0}, '') = '' OR {0} IN ( {1} ))", SqlCommandHelper.EscapeTableColumnName("OITM", "U_PMX_PTY2"), SqlCommandHelper.FormatAndEscapeColumnValue(availableItemPickType2, CultureInfo.InvariantCulture));
                }
                // One flag picks between = and <> against 'Production', so production and
                // non-production pick lists are never mixed in one result.
                builder.AppendFormat("\r\n AND {0} {1} {2} ", SqlCommandHelper.EscapeTableColumnName("PMX_PLHE", "PickObjType"), isProductionPicking ? "=" : "<>", SqlCommandHelper.FormatAndEscapeColumnValue("Production", CultureInfo.InvariantCulture));

                // The grouping repeats every non-aggregated select column so each wave collapses
                // to one row. The custom fields are added under the same production rule as the
                // select.
                builder.Append("\r\n GROUP BY ");
                builder.Append(SqlCommandHelper.EscapeTableColumnName("PMX_WAVE", "LockedBy"));
                builder.Append(", ");
                builder.Append(SqlCommandHelper.EscapeTableColumnName("PMX_WAVE", "Priority"));
                builder.Append(", ");
                builder.Append(SqlCommandHelper.EscapeTableColumnName("PMX_WAVE", "DueDate"));
                builder.Append(", ");
                builder.Append(SqlCommandHelper.EscapeTableColumnName("PMX_WAVE", "InternalKey"));
                builder.Append(", ");
                builder.Append(SqlCommandHelper.EscapeTableColumnName("PMX_WAVE", "Description"));
                builder.Append(", ");
                builder.Append(SqlCommandHelper.EscapeTableColumnName("PMX_WAVE", "SameDelivery"));
                builder.Append(", ");
                builder.Append(SqlCommandHelper.EscapeTableColumnName("PMX_WAVE", "ItemLabelsPrinted"));
                builder.Append(", ");
                builder.Append(SqlCommandHelper.EscapeTableColumnName("PMX_OSEL", "PmxWhsCode"));
                if (customDescrFields != null && !isProductionPicking)
                {
                    foreach (var customDescrField in customDescrFields)
                    {
                        builder.Append(", ");
                        builder.Append(customDescrField);
                    }
                }

                // LockedBy descending comes before every other sort key, so rows are first ordered
                // by lock owner and only then by the chosen order.
                builder.Append("\r\n ORDER BY ");
                builder.Append(SqlCommandHelper.EscapeTableColumnName("PMX_WAVE", "LockedBy"));
                builder.Append(" DESC, ");

                // In zone picking the next key is the highest WALO owner per wave. It is an
                // aggregate because the rows are grouped by wave.
                if (isZonePicking)
                {
                    builder.Append(" MAX ( ");
                    builder.Append(SqlCommandHelper.EscapeTableColumnName("PMX_WALO", "UserSign"));
                    builder.Append(" ) DESC, ");
                }

                // Only "DueDatePriorityWaveKey" sorts by due date first. "PriorityDueDateWaveKey"
                // and any other value, including null, use the default Priority, DueDate,
                // InternalKey order; InternalKey makes the order deterministic.
                switch (orderBy)
                {
                    case "DueDatePriorityWaveKey":
                        {
                            builder.Append(SqlCommandHelper.EscapeTableColumnName("PMX_WAVE", "DueDate"));
                            builder.Append(", ");
                            builder.Append(SqlCommandHelper.EscapeTableColumnName("PMX_WAVE", "Priority"));
                            builder.Append(", ");
                            builder.Append(SqlCommandHelper.EscapeTableColumnName("PMX_WAVE", "InternalKey"));
                            break;
                        }
                    case "PriorityDueDateWaveKey":
                    default:
                        {
                            builder.Append(SqlCommandHelper.EscapeTableColumnName("PMX_WAVE", "Priority"));
                            builder.Append(", ");
                            builder.Append(SqlCommandHelper.EscapeTableColumnName("PMX_WAVE", "DueDate"));
                            builder.Append(", ");
                            builder.Append(SqlCommandHelper.EscapeTableColumnName("PMX_WAVE", "InternalKey"));
                            break;
                        }
                }



                return builder.ToString();
            }
            #endregion        

            #region select script
            ////Use case for usage of PackingDataDataSet with build query
            public static string GetPackingDataForNormalPacking(Collection<string> listOfScannedLocations, string cardCode, string shipToAddressCode, string shipToAddress, string cardName, string moveToWarehouse, DbTool dbTool)
            {
                // A separate alias lets OITM be joined a second time for the sales item while the
                // plain OITM join describes the picked item.
                var salesItemAlias = "OITM_SalesItem";
                var builder = dbTool.GetQueryBuilder();

                builder.Append("SELECT ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("PMX_ITRI", "BatchNumber", KnownDataSets.PackingDataDataSet.Columns.BATCHNUMBER.Name));
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("PMX_ITRI", "BestBeforeDate", KnownDataSets.PackingDataDataSet.Columns.BEST_BEFORE_DATE.Name));
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("PMX_MVLI", "ItemTransactionalInfoKey", KnownDataSets.PackingDataDataSet.Columns.ITEMTRANSACTIONALINFOKEY.Name));
                builder.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(builder, "PMX_MVLI", "ItemCode", KnownDataSets.PackingDataDataSet.Columns.ITEMCODE.Name);
                builder.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(builder, "PMX_MVLI", "Dscription", KnownDataSets.PackingDataDataSet.Columns.ITEM_DESCRIPTION.Name);
                builder.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(builder, "PMX_MVLI", "DestStorLocCode", KnownDataSets.PackingDataDataSet.Columns.LOCATION_CODE.Name);
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("PMX_MVLI", "DestLogUnitIdentKey", KnownDataSets.PackingDataDataSet.Columns.LUID.Name));
                builder.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(builder, "PMX_MVLI", "DestQualityStatusCode", KnownDataSets.PackingDataDataSet.Columns.QUALITY_STATUS_CODE.Name);
                builder.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(builder, "PMX_LPLM", "PickListDocEntry", KnownDataSets.PackingDataDataSet.Columns.PICKLIST_DOC_ENTRY.Name);
                builder.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(builder, "PMX_LPLM", "PickListLineNum", KnownDataSets.PackingDataDataSet.Columns.PICKLIST_LINENUM.Name);
                // The quantity is the sum of linked move quantities per group. QUANTITY_TO_PACK
                // starts as a double zero and SELECTED as the literal 'N' for every row.
                builder.Append(", SUM (");
                builder.Append(builder.AsIdentifier("PMX_LPLM", "Quantity"));
                builder.Append(" ) AS ");
                builder.Append(SqlCommandHelper.EscapeColumnName(KnownDataSets.PackingDataDataSet.Columns.QUANTITY.Name));
                builder.Append(", ");
                SqlCommandHelper.AddDoubleZeroColumnWithName(builder, KnownDataSets.PackingDataDataSet.Columns.QUANTITY_TO_PACK.Name);
                builder.Append(", SUM (");
                builder.Append(builder.AsIdentifier("PMX_LPLM", "QuantityUom2"));
                builder.Append(" ) AS ");
                builder.Append(SqlCommandHelper.EscapeColumnName(KnownDataSets.PackingDataDataSet.Columns.QUANTITY_UOM2.Name));
                builder.Append(", ");
                builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue("N", CultureInfo.InvariantCulture));
                builder.Append(" AS ");
                builder.Append(SqlCommandHelper.EscapeColumnName(KnownDataSets.PackingDataDataSet.Columns.SELECTED.Name));

                //49. Row_Number needs the cast because of the different return type between HANA (int) and SQL (bigint)
                builder.Append(", CAST ( Row_Number() OVER ( ORDER BY  ");
                builder.Append(builder.AsIdentifier("PMX_MVLI", "ItemCode"));
                builder.Append(" ) AS int ) AS ");
                builder.Append(SqlCommandHelper.EscapeColumnName(KnownDataSets.PackingDataDataSet.Columns.ROW_NUMBER.Name));
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("PMX_MVLI", "Uom", KnownDataSets.PackingDataDataSet.Columns.UOM.Name));
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("PMX_MVLI", "Uom2", KnownDataSets.PackingDataDataSet.Columns.UOM2.Name));
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("PMX_MVLI", "QuantityPerUom", KnownDataSets.PackingDataDataSet.Columns.QUANTITY_PER_UOM.Name));
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("OITM", "InvntryUom", KnownDataSets.PackingDataDataSet.Columns.INVENTORY_UOM.Name));
                builder.Append(", ");

                // Barcode column
                SboCommands.AddBarcodeUsingPackagingUnit(builder, SboCommands.PackagingUnit.InventoryPackagingUnit, KnownDataSets.PackingDataDataSet.Columns.BARCODE.Name);

                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("OITM", "U_PMX_PIMG", KnownDataSets.PackingDataDataSet.Columns.PACKING_IMAGE.Name));
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("OITM", "PicturName", KnownDataSets.PackingDataDataSet.Columns.ITEM_IMAGE.Name));
                builder.AppendFormat(", CAST( {0} AS NVARCHAR (4000)) AS {1}", SqlCommandHelper.EscapeTableColumnName("OITM", "U_PMX_PREM"), SqlCommandHelper.EscapeColumnName(KnownDataSets.PackingDataDataSet.Columns.PACKING_REMARKS.Name));
                builder.AppendFormat(", CAST( {0} AS NVARCHAR (4000)) AS {1}", SqlCommandHelper.EscapeTableColumnName("OADP", "BitmapPath"), SqlCommandHelper.EscapeColumnName(KnownDataSets.PackingDataDataSet.Columns.IMAGE_PATH.Name));
                //58. SAP-2555 - Additional item part for selling s
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull(salesItemAlias, "ItemCode", KnownDataSets.PackingDataDataSet.Columns.SALES_ITEM_ITEM_CODE.Name));
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull(salesItemAlias, "ItemName", KnownDataSets.PackingDataDataSet.Columns.SALES_ITEM_ITEM_NAME.Name));
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("PMX_COMPONENT_SALES_ITEM", "ObjType", KnownDataSets.PackingDataDataSet.Columns.SALES_ITEM_OBJ_TYPE.Name));
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("PMX_COMPONENT_SALES_ITEM", "DocEntry", KnownDataSets.PackingDataDataSet.Columns.SALES_ITEM_DOC_ENTRY.Name));
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("PMX_COMPONENT_SALES_ITEM", "SalesItemLineNum", KnownDataSets.PackingDataDataSet.Columns.SALES_ITEM_LINE_NUM.Name));
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("PMX_COMPONENT_SALES_ITEM", "VisOrder", KnownDataSets.PackingDataDataSet.Columns.SALES_ITEM_VIS_ORDER.Name));

                // OADP is listed with a comma, so every move line is paired with every OADP row.
                // One OADP row leaves the count unchanged, and an empty OADP yields no rows at
                // all.
                builder.Append("\r\n  FROM ");
                builder.Append(SqlCommandHelper.EscapeTableName("OADP"));
                builder.Append(", ");
                builder.Append(SqlCommandHelper.EscapeTableName("PMX_MVLI"));
                // The joins run from the move line to its item, then through PMX_LPLM to the pick
                // list header and line, then to the proposal line.
                builder.Append("\r\n  INNER JOIN ");
                builder.Append(SqlCommandHelper.EscapeTableName("OITM"));
                builder.Append(" ON ");
                builder.Append(builder.AsIdentifier("PMX_MVLI", "ItemCode"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier("OITM", "ItemCode"));
                builder.Append("\r\n  INNER JOIN ");
                builder.Append(SqlCommandHelper.EscapeTableName("PMX_LPLM"));
                builder.Append(" ON ");
                builder.Append(builder.AsIdentifier("PMX_LPLM", "MoveDocEntry"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier("PMX_MVLI", "DocEntry"));
                builder.Append(" AND ");
                builder.Append(builder.AsIdentifier("PMX_LPLM", "MoveLineNum"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier("PMX_MVLI", "LineNum"));
                builder.Append("\r\n  INNER JOIN ");
                builder.Append(SqlCommandHelper.EscapeTableName("PMX_PLHE"));
                builder.Append(" ON ");
                builder.Append(builder.AsIdentifier("PMX_PLHE", "DocEntry"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier("PMX_LPLM", "PickListDocEntry"));
                builder.Append("\r\n  INNER JOIN ");
                builder.Append(SqlCommandHelper.EscapeTableName("PMX_PLLI"));
                builder.Append(" ON ");
                builder.Append(builder.AsIdentifier("PMX_PLHE", "DocEntry"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier("PMX_PLLI", "DocEntry"));
                builder.Append(" AND ");
                builder.Append(builder.AsIdentifier("PMX_PLLI", "LineNum"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier("PMX_LPLM", "PickListLineNum"));
                builder.Append("\r\n  INNER JOIN ");
                builder.Append(SqlCommandHelper.EscapeTableName("PMX_PLPL"));
                builder.Append(" ON ");
                builder.Append(builder.AsIdentifier("PMX_PLPL", "DocEntry"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier("PMX_PLLI", "BaseEntry"));
                builder.Append(" AND ");
                builder.Append(builder.AsIdentifier("PMX_PLPL", "LineNum"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier("PMX_PLLI", "BaseLine"));
                builder.Append(" AND ");
                builder.Append(builder.AsIdentifier("PMX_PLLI", "BaseType"));
                builder.Append(" = ");
                builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue("PMX_PLPH", CultureInfo.InvariantCulture));   // Warning! Just "pick" BaseType is used by all SAP BOs. If no join with base document is wanted, then add it as Outer Join(later in this method)!

                // The LUID and transactional info joins are outer joins, so lines with no logistic
                // unit or batch still appear with NULL in those columns.
                builder.Append("\r\n  LEFT OUTER JOIN ");
                builder.Append(SqlCommandHelper.EscapeTableName("PMX_LUID"));
                builder.Append(" ON ");
                builder.Append(builder.AsIdentifier("PMX_LUID", "InternalKey"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier("PMX_MVLI", "DestLogUnitIdentKey"));
                builder.Append("\r\n  LEFT JOIN ");
                builder.Append(SqlCommandHelper.EscapeTableName("PMX_ITRI"));
                builder.Append(" ON ");
                builder.Append(builder.AsIdentifier("PMX_MVLI", "ItemTransactionalInfoKey"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier("PMX_ITRI", "InternalKey"));
                //58. SAP-2555 - Additional item part for selling set
                //// Join OITM twice - one for item that is displayed, one for the item that has been picked (returns NULL if it is a normal item)
                //// Using a table alias in order for the grid and the VB script to work
                builder.Append("\r\n  LEFT JOIN ");
                builder.Append(SqlCommandHelper.EscapeTableName("PMX_COMPONENT_SALES_ITEM"));
                builder.Append(" ON ");
                builder.Append(builder.AsIdentifier("PMX_COMPONENT_SALES_ITEM", "DocEntry"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier("PMX_PLPL", "BaseEntry"));
                builder.Append(" AND ");
                builder.Append(builder.AsIdentifier("PMX_COMPONENT_SALES_ITEM", "ComponentLineNum"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier("PMX_PLPL", "BaseLine"));
                builder.Append(" AND ");
                builder.Append(builder.AsIdentifier("PMX_COMPONENT_SALES_ITEM", "ObjType"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier("PMX_PLPL", "BaseType"));
                builder.Append("\r\n  LEFT JOIN ");
                builder.Append(SqlCommandHelper.EscapeTableNameWithAlias("OITM", salesItemAlias));
                builder.Append(" ON ");
                builder.Append(builder.AsIdentifier("PMX_COMPONENT_SALES_ITEM", "SalesItemItemCode"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier(salesItemAlias, "ItemCode"));
                // End SAP-2555

                builder.Append("\r\n  WHERE ");
                builder.Append(builder.AsIdentifier("PMX_PLHE", "DocStatus"));
                builder.Append(" = ");
                builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue('O', CultureInfo.InvariantCulture));

                // Given locations become an IN list. For example, "A" and "B" give DestStorLocCode
                // IN ( 'A', 'B' ). A null or empty collection does not drop the filter; it demands
                // DestStorLocCode IS NULL instead.
                if (listOfScannedLocations != null && listOfScannedLocations.Count > 0)
                {
                    builder.Append("\r\n  AND ");
                    builder.Append(builder.AsIdentifier("PMX_MVLI", "DestStorLocCode"));
                    builder.Append(" IN ( ");

                    string separator = "";
                    foreach (var scannedLocation in listOfScannedLocations)
                    {
                        builder.Append(separator);
                        builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(scannedLocation, CultureInfo.InvariantCulture));
                        separator = ", ";
                    }
                    builder.Append(" ) ");
                }
                else
                {
                    builder.Append("\r\n  AND ");
                    builder.Append(builder.AsIdentifier("PMX_MVLI", "DestStorLocCode"));
                    builder.Append(" IS NULL ");
                }

                // Card code and card name filter only when non-empty, so null and "" both mean no
                // restriction.
                if (!string.IsNullOrEmpty(cardCode))
                {
                    builder.Append("\r\n  AND ");
                    builder.Append(builder.AsIdentifier("PMX_PLHE", "CardCode"));
                    builder.Append(" = ");
                    builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(cardCode, CultureInfo.InvariantCulture));
                }

                if (!string.IsNullOrEmpty(cardName))
                {
                    builder.Append("\r\n  AND ");
                    builder.Append(builder.AsIdentifier("PMX_PLHE", "CardName"));
                    builder.Append(" = ");
                    builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(cardName, CultureInfo.InvariantCulture));
                }
                // MoveToWarehouse is always constrained: it is equal to the given value, or IS
                // NULL when none is given.
                builder.Append("\r\n  AND ");
                builder.Append(builder.AsIdentifier("PMX_PLHE", "MoveToWarehouse"));

                if (!string.IsNullOrEmpty(moveToWarehouse))
                {
                    builder.Append(" = ");
                    builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(moveToWarehouse, CultureInfo.InvariantCulture));
                }
                else
                {
                    builder.Append(" IS NULL ");
                }

                // The ship-to filters test only for null, so an empty string still adds a
                // condition that matches an empty stored value.
                if (shipToAddressCode != null)
                {
                    builder.Append("\r\n  AND ");
                    builder.Append(builder.AsIdentifier("PMX_PLHE", "ShipToCode"));
                    builder.Append(" = ");
                    builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(shipToAddressCode, CultureInfo.InvariantCulture));
                }

                if (shipToAddress != null)
                {
                    builder.Append("\r\n  AND ");
                    builder.Append(builder.AsIdentifier("PMX_PLHE", "ShipToAddress"));
                    builder.Append(" = ");
                    builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(shipToAddress, CultureInfo.InvariantCulture));
                }

                ////group by
                builder.Append("\r\n  GROUP BY ");
                builder.Append(builder.AsIdentifier("PMX_ITRI", "BatchNumber"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_ITRI", "BestBeforeDate"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_MVLI", "ItemTransactionalInfoKey"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_MVLI", "ItemCode"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_MVLI", "Dscription"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_MVLI", "DestStorLocCode"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_MVLI", "DestLogUnitIdentKey"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_MVLI", "DestQualityStatusCode"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_LPLM", "PickListDocEntry"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_LPLM", "PickListLineNum"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_MVLI", "Uom"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_MVLI", "Uom2"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_MVLI", "QuantityPerUom"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("OITM", "NumInSale"));
                builder.Append(", ");
                // The barcode helper for GROUP BY mirrors the barcode select, so the grouping
                // matches whatever the select emitted.
                SboCommands.AddBarcodeUsingPackagingUnitToGroupBy(builder, SboCommands.PackagingUnit.InventoryPackagingUnit);
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("OITM", "InvntryUom"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("OITM", "U_PMX_PIMG"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("OITM", "PicturName"));
                builder.AppendFormat(", CAST( {0} AS NVARCHAR (4000)) ", SqlCommandHelper.EscapeTableColumnName("OITM", "U_PMX_PREM"));
                builder.AppendFormat(", CAST( {0} AS NVARCHAR (4000)) ", SqlCommandHelper.EscapeTableColumnName("OADP", "BitmapPath"));
                //58. SAP-2555 - Additional item part for selling set
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_COMPONENT_SALES_ITEM", "VisOrder"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_COMPONENT_SALES_ITEM", "DocEntry"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_COMPONENT_SALES_ITEM", "ObjType"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_COMPONENT_SALES_ITEM", "SalesItemLineNum"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier(salesItemAlias, "ItemCode"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier(salesItemAlias, "ItemName"));
                // End SAP-2555

                builder.Append("\r\n \r\n  UNION \r\n \r\n ");
                ////NonInventory Select:
                builder.Append(GetPackingDataForNonInventoryItems(cardCode, shipToAddressCode, shipToAddress, cardName, moveToWarehouse, dbTool));

                // This ORDER BY comes after the union and uses the output column names, so it
                // sorts the combined rows of both halves.
                builder.AppendFormat(" ORDER BY {0}", builder.AsIdentifier(KnownDataSets.PackingDataDataSet.Columns.SALES_ITEM_OBJ_TYPE.Name));
                builder.AppendFormat(", {0}", builder.AsIdentifier(KnownDataSets.PackingDataDataSet.Columns.SALES_ITEM_DOC_ENTRY.Name));
                builder.AppendFormat(", {0}", builder.AsIdentifier(KnownDataSets.PackingDataDataSet.Columns.SALES_ITEM_VIS_ORDER.Name));

                return builder.ToString();
            }
            #endregion

            #region select script
            /// <summary>
            /// Builds the second half of the packing union for pick list lines with no move-link
            /// row. NULL columns sit in the stock-related positions so the column layout matches
            /// the first half. The caller appends the ORDER BY, so this method must not add its
            /// own.
            /// </summary>
            public static string GetPackingDataForNonInventoryItems(string cardCode, string shipToAddressCode, string shipToAddress, string cardName, string moveToWarehouse, DbTool dbTool)
            {
                var salesItemAlias = "OITM_SalesItem";
                var builder = dbTool.GetQueryBuilder();

                builder.Append("SELECT ");
                // These placeholder NULLs stand where the first half selects batch, best-before
                // date, transactional key, location, LUID and quality status, keeping the
                // positions aligned.
                SboRecordsetHelper.AddNullColumnWithNameAndIsColumnNull(builder, KnownDataSets.PackingDataDataSet.Columns.BATCHNUMBER.Name);
                builder.Append(", ");
                SboRecordsetHelper.AddNullColumnWithNameAndIsColumnNull(builder, KnownDataSets.PackingDataDataSet.Columns.BEST_BEFORE_DATE.Name);
                builder.Append(", ");
                SboRecordsetHelper.AddNullColumnWithNameAndIsColumnNull(builder, KnownDataSets.PackingDataDataSet.Columns.ITEMTRANSACTIONALINFOKEY.Name);
                builder.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(builder, "PMX_PLLI", "ItemCode", KnownDataSets.PackingDataDataSet.Columns.ITEMCODE.Name);
                builder.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(builder, "OITM", "ItemName", KnownDataSets.PackingDataDataSet.Columns.ITEM_DESCRIPTION.Name);
                builder.Append(", ");
                SqlCommandHelper.AddNullColumnWithName(builder, KnownDataSets.PackingDataDataSet.Columns.LOCATION_CODE.Name);
                builder.Append(", ");
                SboRecordsetHelper.AddNullColumnWithNameAndIsColumnNull(builder, KnownDataSets.PackingDataDataSet.Columns.LUID.Name);
                builder.Append(", ");
                SqlCommandHelper.AddNullColumnWithName(builder, KnownDataSets.PackingDataDataSet.Columns.QUALITY_STATUS_CODE.Name);
                builder.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(builder, "PMX_PLHE", "DocEntry", KnownDataSets.PackingDataDataSet.Columns.PICKLIST_DOC_ENTRY.Name);
                builder.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(builder, "PMX_PLLI", "LineNum", KnownDataSets.PackingDataDataSet.Columns.PICKLIST_LINENUM.Name);
                // Quantity is picked minus packed, with NULLs counted as 0. For example, picked 10
                // and packed 4 gives 6, and picked 5 with packed NULL gives 5.
                builder.Append(", SUM (");
                builder.Append(builder.IFNULL);
                builder.Append("(");
                builder.Append(builder.AsIdentifier("PMX_PLLI", "QtyPicked"));
                builder.Append(" , 0) - ");
                builder.Append(builder.IFNULL);
                builder.Append("(");
                builder.Append(builder.AsIdentifier("PMX_PLLI", "QtyPacked"));
                builder.Append(" , 0) ) AS ");
                builder.Append(SqlCommandHelper.EscapeColumnName(KnownDataSets.PackingDataDataSet.Columns.QUANTITY.Name));
                builder.Append(", ");
                SqlCommandHelper.AddDoubleZeroColumnWithName(builder, KnownDataSets.PackingDataDataSet.Columns.QUANTITY_TO_PACK.Name);
                builder.Append(", SUM (");
                builder.Append(builder.IFNULL);
                builder.Append("(");
                builder.Append(builder.AsIdentifier("PMX_PLLI", "QtyPickedUom2"));
                builder.Append(" , 0) - ");
                builder.Append(builder.IFNULL);
                builder.Append("(");
                builder.Append(builder.AsIdentifier("PMX_PLLI", "QtyPackedUom2"));
                builder.Append(" , 0) ) AS ");
                builder.Append(SqlCommandHelper.EscapeColumnName(KnownDataSets.PackingDataDataSet.Columns.QUANTITY_UOM2.Name));
                builder.Append(", ");
                builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue("N", CultureInfo.InvariantCulture));
                builder.Append(" AS ");
                builder.Append(SqlCommandHelper.EscapeColumnName(KnownDataSets.PackingDataDataSet.Columns.SELECTED.Name));

                //49. Row_Number needs the cast because of the different return type between HANA (int) and SQL (bigint)
                builder.Append(", CAST ( Row_Number() OVER ( ORDER BY  ");
                builder.Append(builder.AsIdentifier("PMX_PLLI", "ItemCode"));
                //37. Assign the pick list row number + 1000000 in order to avoid problems with the a positive number if lines are picked (SAP-1529)
                builder.Append(" ) AS int ) + 1000000 AS ");
                builder.Append(SqlCommandHelper.EscapeColumnName(KnownDataSets.PackingDataDataSet.Columns.ROW_NUMBER.Name));
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("PMX_PLLI", "Uom", KnownDataSets.PackingDataDataSet.Columns.UOM.Name));
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("PMX_PLLI", "Uom2", KnownDataSets.PackingDataDataSet.Columns.UOM2.Name));
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("PMX_PLLI", "QuantityPerUom", KnownDataSets.PackingDataDataSet.Columns.QUANTITY_PER_UOM.Name));
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("OITM", "InvntryUom", KnownDataSets.PackingDataDataSet.Columns.INVENTORY_UOM.Name));
                builder.Append(", ");

                // Barcode column
                SboCommands.AddBarcodeUsingPackagingUnit(builder, SboCommands.PackagingUnit.InventoryPackagingUnit, KnownDataSets.PackingDataDataSet.Columns.BARCODE.Name);

                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("OITM", "U_PMX_PIMG", KnownDataSets.PackingDataDataSet.Columns.PACKING_IMAGE.Name));
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("OITM", "PicturName", KnownDataSets.PackingDataDataSet.Columns.ITEM_IMAGE.Name));
                builder.AppendFormat(", CAST( {0} AS NVARCHAR (4000)) AS {1}", SqlCommandHelper.EscapeTableColumnName("OITM", "U_PMX_PREM"), SqlCommandHelper.EscapeColumnName(KnownDataSets.PackingDataDataSet.Columns.PACKING_REMARKS.Name));
                builder.AppendFormat(", CAST( {0} AS NVARCHAR (4000)) AS {1}", SqlCommandHelper.EscapeTableColumnName("OADP", "BitmapPath"), SqlCommandHelper.EscapeColumnName(KnownDataSets.PackingDataDataSet.Columns.IMAGE_PATH.Name));
                //58. SAP-2555 - Additional item part for selling set
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull(salesItemAlias, "ItemCode", KnownDataSets.PackingDataDataSet.Columns.SALES_ITEM_ITEM_CODE.Name));
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull(salesItemAlias, "ItemName", KnownDataSets.PackingDataDataSet.Columns.SALES_ITEM_ITEM_NAME.Name));
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("PMX_COMPONENT_SALES_ITEM", "ObjType", KnownDataSets.PackingDataDataSet.Columns.SALES_ITEM_OBJ_TYPE.Name));
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("PMX_COMPONENT_SALES_ITEM", "DocEntry", KnownDataSets.PackingDataDataSet.Columns.SALES_ITEM_DOC_ENTRY.Name));
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("PMX_COMPONENT_SALES_ITEM", "SalesItemLineNum", KnownDataSets.PackingDataDataSet.Columns.SALES_ITEM_LINE_NUM.Name));
                builder.Append(", ");
                builder.Append(SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("PMX_COMPONENT_SALES_ITEM", "VisOrder", KnownDataSets.PackingDataDataSet.Columns.SALES_ITEM_VIS_ORDER.Name));

                // As in the first half, OADP is comma-joined to supply BitmapPath. Here the rows
                // start from headers and their lines instead of move lines.
                builder.Append("\r\n  FROM ");
                builder.Append(SqlCommandHelper.EscapeTableName("OADP"));
                builder.Append(", ");
                builder.Append(SqlCommandHelper.EscapeTableName("PMX_PLHE"));
                builder.Append("\r\n  INNER JOIN ");
                builder.Append(SqlCommandHelper.EscapeTableName("PMX_PLLI"));
                builder.Append(" ON ");
                builder.Append(builder.AsIdentifier("PMX_PLHE", "DocEntry"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier("PMX_PLLI", "DocEntry"));
                builder.Append("\r\n  INNER JOIN ");
                builder.Append(SqlCommandHelper.EscapeTableName("OITM"));
                builder.Append(" ON ");
                builder.Append(builder.AsIdentifier("PMX_PLLI", "ItemCode"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier("OITM", "ItemCode"));
                builder.Append(" INNER JOIN ");
                builder.Append(SqlCommandHelper.EscapeTableName("PMX_PLPL"));
                builder.Append(" ON ");
                builder.Append(builder.AsIdentifier("PMX_PLPL", "DocEntry"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier("PMX_PLLI", "BaseEntry"));
                builder.Append(" AND ");
                builder.Append(builder.AsIdentifier("PMX_PLPL", "LineNum"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier("PMX_PLLI", "BaseLine"));
                builder.Append(" AND ");
                builder.Append(builder.AsIdentifier("PMX_PLLI", "BaseType"));
                builder.Append(" = ");
                builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue("PMX_PLPH", CultureInfo.InvariantCulture));   // Warning! Just "pick" BaseType is used by all SAP BOs. If no join with base document is wanted, then add it as Outer Join(later in this method)!

                // PMX_LPLM is left-joined and then required to be NULL in the WHERE clause. This
                // keeps only pick list lines that have no move link, so no line appears in both
                // halves.
                builder.Append("\r\n  LEFT JOIN ");
                builder.Append(SqlCommandHelper.EscapeTableName("PMX_LPLM"));
                builder.Append(" ON ");
                builder.Append(builder.AsIdentifier("PMX_LPLM", "PickListDocEntry"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier("PMX_PLLI", "DocEntry"));
                builder.Append(" AND ");
                builder.Append(builder.AsIdentifier("PMX_LPLM", "PickListLineNum"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier("PMX_PLLI", "LineNum"));
                //<SAP-2555>
                builder.Append("\r\n  LEFT JOIN ");
                builder.Append(SqlCommandHelper.EscapeTableName("PMX_COMPONENT_SALES_ITEM"));
                builder.Append(" ON ");
                builder.Append(builder.AsIdentifier("PMX_COMPONENT_SALES_ITEM", "DocEntry"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier("PMX_PLPL", "BaseEntry"));
                builder.Append(" AND ");
                builder.Append(builder.AsIdentifier("PMX_COMPONENT_SALES_ITEM", "ComponentLineNum"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier("PMX_PLPL", "BaseLine"));
                builder.Append(" AND ");
                builder.Append(builder.AsIdentifier("PMX_COMPONENT_SALES_ITEM", "ObjType"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier("PMX_PLPL", "BaseType"));
                builder.Append("\r\n  LEFT JOIN ");
                builder.Append(SqlCommandHelper.EscapeTableNameWithAlias("OITM", salesItemAlias));
                builder.Append(" ON ");
                builder.Append(builder.AsIdentifier("PMX_COMPONENT_SALES_ITEM", "SalesItemItemCode"));
                builder.Append(" = ");
                builder.Append(builder.AsIdentifier(salesItemAlias, "ItemCode"));
                //</SAP-2555>
                builder.Append("\r\n  WHERE ");
                builder.Append(builder.AsIdentifier("PMX_PLHE", "DocStatus"));
                builder.Append(" = ");
                builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue('O', CultureInfo.InvariantCulture));
                // Only lines with status 'P' or 'T' are taken in this half.
                builder.Append("\r\n  AND ");
                builder.Append(builder.AsIdentifier("PMX_PLLI", "PickListLineStatus"));
                builder.Append(" IN (");
                builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue('P', CultureInfo.InvariantCulture));
                builder.Append(", ");
                builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue('T', CultureInfo.InvariantCulture));
                builder.Append(" )");
                builder.Append("\r\n  AND ");
                builder.Append(builder.AsIdentifier("PMX_LPLM", "InternalKey"));
                builder.Append(" IS NULL ");
                // The card, warehouse and ship-to filters follow the same rules as the first half,
                // so both halves cover the same pick lists. There is no location filter here.
                if (!string.IsNullOrEmpty(cardCode))
                {
                    builder.Append("\r\n  AND ");
                    builder.Append(builder.AsIdentifier("PMX_PLHE", "CardCode"));
                    builder.Append(" = ");
                    builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(cardCode, CultureInfo.InvariantCulture));
                }

                if (!string.IsNullOrEmpty(cardName))
                {
                    builder.Append("\r\n  AND ");
                    builder.Append(builder.AsIdentifier("PMX_PLHE", "CardName"));
                    builder.Append(" = ");
                    builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(cardName, CultureInfo.InvariantCulture));
                }
                builder.Append("\r\n  AND ");
                builder.Append(builder.AsIdentifier("PMX_PLHE", "MoveToWarehouse"));
                if (!string.IsNullOrEmpty(moveToWarehouse))
                {
                    builder.Append(" = ");
                    builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(moveToWarehouse, CultureInfo.InvariantCulture));
                }
                else
                {
                    builder.Append(" IS NULL ");
                }

                if (shipToAddressCode != null)
                {
                    builder.Append("\r\n  AND ");
                    builder.Append(builder.AsIdentifier("PMX_PLHE", "ShipToCode"));
                    builder.Append(" = ");
                    builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(shipToAddressCode, CultureInfo.InvariantCulture));
                }

                if (shipToAddress != null)
                {
                    builder.Append("\r\n  AND ");
                    builder.Append(builder.AsIdentifier("PMX_PLHE", "ShipToAddress"));
                    builder.Append(" = ");
                    builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(shipToAddress, CultureInfo.InvariantCulture));
                }

                ////group by
                builder.Append("\r\n  GROUP BY ");
                builder.Append(builder.AsIdentifier("PMX_PLLI", "ItemCode"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("OITM", "ItemName"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_PLHE", "DocEntry"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_PLLI", "LineNum"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_PLLI", "Uom"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_PLLI", "Uom2"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_PLLI", "QuantityPerUom"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("OITM", "NumInSale"));
                builder.Append(", ");
                SboCommands.AddBarcodeUsingPackagingUnitToGroupBy(builder, SboCommands.PackagingUnit.InventoryPackagingUnit);
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("OITM", "InvntryUom"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("OITM", "U_PMX_PIMG"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("OITM", "PicturName"));
                builder.AppendFormat(", CAST( {0} AS NVARCHAR (4000)) ", SqlCommandHelper.EscapeTableColumnName("OITM", "U_PMX_PREM"));
                builder.AppendFormat(", CAST( {0} AS NVARCHAR (4000)) ", SqlCommandHelper.EscapeTableColumnName("OADP", "BitmapPath"));
                //<SAP-2555>
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_COMPONENT_SALES_ITEM", "VisOrder"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_COMPONENT_SALES_ITEM", "DocEntry"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_COMPONENT_SALES_ITEM", "ObjType"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier("PMX_COMPONENT_SALES_ITEM", "SalesItemLineNum"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier(salesItemAlias, "ItemCode"));
                builder.Append(", ");
                builder.Append(builder.AsIdentifier(salesItemAlias, "ItemName"));
                //</SAP-2555>

                return builder.ToString();
            }
            #endregion

            #region select script
            /// <summary>
            /// Builds the dock query: docks that have an active storage location and an OWHS
            /// warehouse with U_PMX_IMBP 'Y', optionally limited by warehouse or device and by dock
            /// type, sorted by name. It takes no DbTool and writes into a plain StringBuilder
            /// through the same SqlCommandHelper calls.
            /// </summary>
            public static string GetCodeNameDockOrderByName(bool? isLoading, bool? isUnloading, bool useAnd, string pmxWarehouseCode, string deviceID)
            {
                var builder = new System.Text.StringBuilder();

                // Columns are aliased to the LocationDataSet names: code, description, warehouse
                // code and warehouse name.
                builder.Append("SELECT ");
                SqlCommandHelper.AddTableColumnNameWithAs(builder, "PMX_OSDO", "Code", KnownDataSets.LocationDataSet.Columns.CODE.Name);
                builder.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(builder, "PMX_OSDO", "Name", KnownDataSets.LocationDataSet.Columns.DESCRIPTION.Name);
                builder.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(builder, "PMX_OSEL", "PmxWhsCode", KnownDataSets.LocationDataSet.Columns.WAREHOUSECODE.Name);
                builder.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(builder, "PMX_OSWH", "Name", KnownDataSets.LocationDataSet.Columns.WAREHOUSENAME.Name);
                // Every join is an inner join, so a dock without a matching PMX_OSEL, PMX_OSSL,
                // PMX_OSWH or qualifying OWHS row is dropped.
                builder.Append("\r\n FROM ");
                builder.Append(SqlCommandHelper.EscapeTableName("PMX_OSDO"));
                builder.Append("\r\n INNER JOIN ");
                builder.Append(SqlCommandHelper.EscapeTableName("PMX_OSEL"));
                builder.Append(" ON ");
                SqlCommandHelper.AddTableColumnName(builder, "PMX_OSEL", "Code");
                builder.Append(" = ");
                SqlCommandHelper.AddTableColumnName(builder, "PMX_OSDO", "Code");
                builder.Append("\r\n INNER JOIN ");
                builder.Append(SqlCommandHelper.EscapeTableName("PMX_OSSL"));
                builder.Append(" ON ");
                SqlCommandHelper.AddTableColumnName(builder, "PMX_OSSL", "Code");
                builder.Append(" = ");
                SqlCommandHelper.AddTableColumnName(builder, "PMX_OSDO", "Code");
                builder.Append("\r\n INNER JOIN ");
                builder.Append(SqlCommandHelper.EscapeTableName("PMX_OSWH"));
                builder.Append(" ON ");
                SqlCommandHelper.AddTableColumnName(builder, "PMX_OSEL", "PmxWhsCode");
                builder.Append(" = ");
                SqlCommandHelper.AddTableColumnName(builder, "PMX_OSWH", "Code");
                builder.Append("\r\n INNER JOIN ");
                builder.Append(SqlCommandHelper.EscapeTableName("OWHS"));
                builder.Append(" ON ");
                SqlCommandHelper.AddTableColumnName(builder, "OWHS", "WhsCode");
                builder.Append(" = ");
                SqlCommandHelper.AddTableColumnName(builder, "PMX_OSWH", "SboWhsCode");
                builder.Append("\r\n AND ");
                SqlCommandHelper.AddTableColumnName(builder, "OWHS", "U_PMX_IMBP");
                builder.Append(" = ");
                builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", CultureInfo.InvariantCulture));
                builder.Append("\r\n WHERE ");
                SqlCommandHelper.AddTableColumnName(builder, "PMX_OSSL", "IsActive");
                builder.Append(" = ");
                builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", CultureInfo.InvariantCulture));


                // With both a code and a device, the clause is ( PmxWhsCode = code OR PmxWhsCode
                // IN child warehouses of the device ). With only one, its half appears alone
                // without OR, and with neither the clause is left out.
                if (!string.IsNullOrEmpty(pmxWarehouseCode) || !string.IsNullOrEmpty(deviceID))
                {
                    builder.Append(" AND ( ");
                    if (!string.IsNullOrEmpty(pmxWarehouseCode))
                    {
                        SqlCommandHelper.AddTableColumnName(builder, "PMX_OSEL", "PmxWhsCode");
                        builder.Append(" = ");
                        builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(pmxWarehouseCode, CultureInfo.InvariantCulture));
                    }

                    if (!string.IsNullOrEmpty(deviceID))
                    {
                        if (!string.IsNullOrEmpty(pmxWarehouseCode))
                            builder.Append(" OR ");

                        builder.AppendFormat("{0} IN ( SELECT {1} FROM {2} WHERE {3} = {4} )",
                            SqlCommandHelper.EscapeTableColumnName("PMX_OSEL", "PmxWhsCode"),
                            SqlCommandHelper.EscapeTableColumnName("PMX_TCWH", "PmxWarehouseCode"),
                            SqlCommandHelper.EscapeTableName("PMX_TCWH"),
                            SqlCommandHelper.EscapeTableColumnName("PMX_TCWH", "ParentCode"),
                            SqlCommandHelper.FormatAndEscapeColumnValue(deviceID, CultureInfo.InvariantCulture));
                    }
                    builder.Append(" )");
                }

                // useAnd matters only when both flags are given. For example, isUnloading true,
                // isLoading false and useAnd false give ( IsUnloadingDock = converted true OR
                // IsLoadingDock = converted false ). A single flag gives just its own comparison.
                if (isUnloading != null || isLoading != null)
                {
                    builder.Append(" AND (");
                    if (isUnloading != null)
                    {
                        SqlCommandHelper.AddTableColumnName(builder, "PMX_OSDO", "IsUnloadingDock");
                        builder.Append(" = ");
                        // The shared convertor turns the bool into the column's stored form before
                        // it is escaped as a value.
                        builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(BooleanConvertor.ConvertBOPropertyToColumn(isUnloading.Value), CultureInfo.InvariantCulture));
                    }
                    if (isLoading != null)
                    {
                        if (isUnloading != null)
                        {
                            if (useAnd)
                            {
                                builder.Append(" AND ");
                            }
                            else
                            {
                                builder.Append(" OR ");
                            }
                        }
                        SqlCommandHelper.AddTableColumnName(builder, "PMX_OSDO", "IsLoadingDock");
                        builder.Append(" = ");
                        builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(BooleanConvertor.ConvertBOPropertyToColumn(isLoading.Value), CultureInfo.InvariantCulture));
                    }
                    builder.Append(" )");
                }

                // Docks are sorted by name only, with no secondary key.
                builder.Append("\r\n ORDER BY ");
                SqlCommandHelper.AddTableColumnName(builder, "PMX_OSDO", "Name");

                return builder.ToString();
            }
            #endregion
        }


    }
}
