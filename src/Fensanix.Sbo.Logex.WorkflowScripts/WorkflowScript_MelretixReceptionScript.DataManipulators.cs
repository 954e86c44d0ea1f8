/*
 * Runs the data steps of a goods-reception workflow script. Each numbered method takes an open
 * connection, calls one or more providers, and reads or writes instance fields that the other
 * parts of this partial class share. P_3 and P_6 load reception parameters into flags, and P_6
 * also stores the cross-docking pick list type when cross docking is on. P_11 and P_22 read that
 * stored type: P_11 books the delivery notes for the collected logistic units, and P_22 turns one
 * sales order into ready pick lists and picks its locked stock on the dock. P_10 and P_23 print
 * the reports for their events.
 */
namespace Fensanix.Sbo.Logex.WorkflowScripts
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Data.Common;
    using Fensanix.Foundation.Convertors;
    using Fensanix.Foundation.Data;
    using Fensanix.Foundation.Data.Sbo;
    using Fensanix.Foundation.Data.Sbo.BusinessObjects;
    using Fensanix.Foundation.Data.Sbo.DataObjects;
    using Fensanix.Foundation.Data.Sbo.Extensions;
    using Fensanix.Foundation.Data.Sbo.Providers;
    using Fensanix.Foundation.Workflows;
    using Fensanix.Sbo.Logex.Data.BusinessObjects;
    using Fensanix.Sbo.Logex.Data.DataObjects;
    using Fensanix.Sbo.Logex.Data.Providers;

    public partial class WorkflowScript_MelretixReceptionScript : WorkflowInstanceScriptBase
    {
        private static class Definitions
        {
            public const string SEPARATOR = ", ";

            public const int MINIMUM_NUMBER_OF_CHARACTERS_FOR_REASON = 10;
        }

        /// <summary>
        /// Reads three reception flags by parameter code and stores them in fields for later steps.
        /// It also caches the input locations for warehouse automation in listOfLocationsForWA. It
        /// returns null because the step has no result of its own.
        /// </summary>
        public object P_3_ExecuteDataManipulator(PmxDbConnection conn, object[] parameters)
        {
            var provider = new PmxPurchaseDeliveryNoteProvider();
            var parameterValues = provider.GetParametersPurchaseOrderGenerator(conn);

            this.autoSelectInternalBatch = PmxParameterValueProvider.GetParameterValue(parameterValues, "PD-ASIB", false);
            this.allowToEnterReason = PmxParameterValueProvider.GetParameterValue(parameterValues, "PD-ERBI", false);
            this.splitQtyInLogUnitsOfItemDefQtyOnLogUnit = PmxParameterValueProvider.GetParameterValue(parameterValues, "PD-SQLU", false);
            this.checkDataInUDFPOLine = PmxParameterValueProvider.GetParameterValue(parameterValues, "PD-SQLU", false);

            var oseWarehouseAutomationProvider = new PmxOseWarehouseAutomationProvider(conn);
            this.listOfLocationsForWA = oseWarehouseAutomationProvider.GetAllInputLocationsForWA(true);

            return null;
        }

        public object P_6_ExecuteDataManipulator(PmxDbConnection conn, object[] parameters)
        {
            var provider = new PmxPurchaseDeliveryNoteProvider(conn);
            var parameterValues = provider.GetParametersPurchaseOrderGenerator(conn);

            // PD-AEOQ is the only code here read with true as the last argument; the other two use
            // false.
            this.receiveGoodsOnSelectedLocation = PmxParameterValueProvider.GetParameterValue(parameterValues, "PD-ROL", false);
            this.showReserveInvoices = PmxParameterValueProvider.GetParameterValue(parameterValues, "PD-SRI", false);
            this.allowToExceedOrderedQuantity = PmxParameterValueProvider.GetParameterValue(parameterValues, "PD-AEOQ", true);

            if (this.crossDocking)
            {
                // TryGetValue writes straight into the field, so a missing key leaves it null.
                // P_11 and P_22 test for null before they add a PickListType entry.
                parameterValues.TryGetValue("PD-CDPLT", out this.crossDockingPickListType);
            }

            return null;
        }

        /// <summary>
        /// Prints the reports bound to the creation of goods-receipt logistic units for the current
        /// dock and device, and returns the provider's int result. askReprint is passed by ref, so
        /// the provider can change the value that later print steps, such as P_23, will see.
        /// </summary>
        public int P_10_ExecuteDataManipulator(PmxDbConnection conn, object[] parameters)
        {
            var provider = new PmxPrintReportProvider(conn);
            return provider.PrintReportsForEventWithParametersCollection(PmxPrintReportEventType.GoodsReceiptLogisticUnitsCreated, this.currentDockCode, this.deviceID, this.listOfListOfParameters, false, ref this.askReprint);
        }

        public KeyValuePair<Collection<DocumentRef>, Collection<int>> P_11_ExecuteDataManipulator(PmxDbConnection conn, object[] parameters)
        {
            var sboReceptionProvider = new PmxPurchaseDeliveryNoteProvider(conn);
            Dictionary<string, PmxParameterValue> dictionary = null;

            // The options dictionary is built only when cross docking is on and a pick list type
            // is known; in every other case the provider receives null.
            if (this.crossDocking && this.crossDockingPickListType != null)
            {
                dictionary = new Dictionary<string, PmxParameterValue>();
                dictionary.Add("PickListType", this.crossDockingPickListType);
            }

            // Returns the provider's pair of a document-reference collection and an int
            // collection, built from the card code, the dock, the collected delivery note list and
            // the quality values.
            return sboReceptionProvider.AddPurchaseDeliveryNoteListOfLogisticUnits(this.cardCode, this.currentDockCode, this.purchaseDeliveryNoteList, this.supplierRef, this.containerDocEntry, this.currentListOfQualityValueInfos, dictionary);
        }

        public bool P_16_ExecuteDataManipulator(PmxDbConnection conn, object[] parameters)
        {
            var provider = new PmxOseStorageLocationProvider(conn);
            // Returns whether the items described in canItemBeStoredInfoPerItemCode may be stored
            // on destinationLocation.
            return provider.CanItemsBeStoredOnStorageLocation(this.destinationLocation, this.canItemBeStoredInfoPerItemCode);
        }

        public int? P_18_ExecuteDataManipulator(PmxDbConnection conn, object[] parameters)
        {
            var provider = new PmxItemTransactionalInfoProvider(conn);
            // Looks up the transactional-info key for the current item, its two batch numbers and
            // its best-before date; the result is null when the provider returns no key.
            return provider.GetItemTransactionalInfoKey(this.info.ItemCode, this.info.BatchNumber1, this.info.BatchNumber2, this.info.BestBeforeDate);
        }

        /// <summary>
        /// Runs the received-but-unfinished-orders query for dockCode and loads every row into the
        /// single table of a new DataSet. The using block disposes the reader once the load is
        /// done.
        /// </summary>
        public DataSet P_19_ExecuteSqlForDataSet(PmxDbConnection conn, object[] parameters)
        {
            var dataSet = new DataSet();
            var dataTable = dataSet.Tables.Add();
            var command = conn.CreateCommand(BuildQuery.GetReceivedButUnfinishedOrders(this.dockCode, conn.DbCultureInfo));

            using (var dataReader = command.ExecuteReader())
            {
                dataTable.Load(dataReader);
            }

            return dataSet;
        }

        /// <summary>
        /// Turns the sales order in salesOrderDocEntry into pick list proposals on the warehouse's
        /// dock, groups them into a wave, and makes each pick list ready. It then picks every
        /// locked-stock row that belongs to those pick lists onto the dock. If no proposals or no
        /// pick lists come back, nothing is picked; null is returned in every case.
        /// </summary>
        public object P_22_ExecuteDataManipulator(PmxDbConnection conn, object[] parameters)
        {
            var purchaseDeliveryProvider = new PmxPurchaseDeliveryNoteProvider();
            var pickListProposalProvider = new PmxPickListProposalProvider(conn);
            var pickListProvider = new PmxPickListProvider(conn);

            var salesOrderDocRefs = new Collection<DocumentRef>();
            salesOrderDocRefs.Add(new DocumentRef(SboObjectType.OrdersOfSales, this.salesOrderDocEntry));

            Dictionary<string, PmxParameterValue> dictionary = null;

            // Unlike P_11, this test ignores crossDocking and checks only whether a pick list type
            // was stored.
            if (this.crossDockingPickListType != null)
            {
                dictionary = new Dictionary<string, PmxParameterValue>();
                dictionary.Add("PickListType", this.crossDockingPickListType);
            }

            var notProcessedSalesOrdersDocRef = new Collection<DocumentRef>();
            var generatedPickListProposalKeys = pickListProposalProvider.GeneratePickListProposalsForSalesOrders(salesOrderDocRefs, this.whsInfo.PmxWarehouseCode, dockCode, null, dictionary, ref notProcessedSalesOrdersDocRef);

            if (generatedPickListProposalKeys.Count > 0)
            {
                var pickListDocEntries = pickListProvider.GeneratePickListWave(generatedPickListProposalKeys);

                if (pickListDocEntries.Count > 0)
                {
                    // The first pick list's doc entry is kept in a field, and it is the one passed
                    // to the locked-stock query below.
                    this.generatedPickListDocEntry = pickListDocEntries[0];

                    foreach (var docEntry in pickListDocEntries)
                    {
                        pickListProvider.MakePicklistReadyFromDocEntry(docEntry);
                    }

                    // Needs purchaseOrderToCrossDock to have a value, because .Value throws
                    // InvalidOperationException when it is null.
                    var command = conn.CreateCommand(BuildQuery.GetSalesOrderAndPickListLockedStock(this.purchaseOrderToCrossDock.Value, -1, this.generatedPickListDocEntry.Value, conn.DbCultureInfo));

                    var lockedStockDt = new DataTable();

                    using (var reader = command.ExecuteReader())
                    {
                        lockedStockDt.Load(reader);
                    }

                    lockedStockDt.Columns.Add("key", typeof(string));

                    foreach (DataRow row in lockedStockDt.Rows)
                    {
                        // Builds the key as item/transactional info/logistic unit/quality status;
                        // for example, item A, info 5, unit 12 and status OK give "A/5/12/OK".
                        row["key"] = string.Format("{0}/{1}/{2}/{3}", row["ItemCode"], row["ItemTransactionalInfoKey"], row["LogUnitIdentKey"], row["QualityStatusCode"]);
                    }

                    var processedLogUnitIdentKeys = new List<int>();

                    foreach (var pickListDocEntry in pickListDocEntries)
                    {
                        using (var pickList = pickListProvider.GetBO(pickListDocEntry))
                        {
                            // Overwritten for each pick list, so after the loop it holds the wave
                            // key of the last pick list.
                            this.generatedWaveKey = pickList.WaveKey;

                            foreach (var line in pickList.Lines)
                            {
                                foreach (DataRow row in lockedStockDt.Rows)
                                {
                                    // Keeps only the locked-stock rows whose base document is this
                                    // pick list and whose base line is this line.
                                    if ((string)row["BaseType"] != "PMX_PLHE" || (int)row["BaseEntry"] != pickListDocEntry || (int)row["BaseLine"] != line.LineNum)
                                    {
                                        continue;
                                    }

                                    var quantity = Convert.ToDouble(row["Quantity"]);
                                    var quantityUom2 = row["QuantityUom2"].ConvertToDoubleNullable();
                                    var logUnitKey = Convert.ToInt32(row["LogUnitIdentKey"]);
                                    var itemCode = Convert.ToString(row["ItemCode"]);
                                    var itemTransactionalInfoKey = row["ItemTransactionalInfoKey"].ObjectToIntOrNull();

                                    // Quantity takes the larger of the line's base quantity and
                                    // the row's quantity, converted back to the line's UoM and
                                    // rounded to 6 places. For example, 2 units at 12 per UoM give
                                    // 24; a row quantity of 30 wins, and 30 / 12 gives 2.5.
                                    var info = new PickingItemInfo
                                    {
                                        PickListDocEntry = line.DocEntry.Value,
                                        PickListLineID = line.LineNum.Value,
                                        ItemCode = line.ItemCode,
                                        ItemDescription = line.ItemDescription,
                                        ItemTransactionalInfoKey = line.ItemTransactionalInfoKey,
                                        QualityStatusCode = line.QualityStatusCode,
                                        Quantity = Math.Round(Math.Max(line.Quantity * line.QuantityPerUom, quantity) / line.QuantityPerUom, 6),
                                        QuantityPerUom = line.QuantityPerUom,
                                        Uom = line.Uom,
                                        LocationCode = this.dockCode,
                                        LogisticUnitIdentKey = logUnitKey
                                    };

                                    // The second-UoM quantity is set only when both the line and
                                    // the row carry one; otherwise it stays at its default.
                                    if (line.QuantityUom2.HasValue && quantityUom2.HasValue)
                                    {
                                        info.QuantityUom2 = Math.Max(line.QuantityUom2.Value, quantityUom2.Value);
                                    }

                                    // Only the first row that carries a given logistic unit key,
                                    // across all pick lists in this call, asks for a new logistic
                                    // unit; later rows with that key pick onto the existing one.
                                    var createNewLogUnit = !processedLogUnitIdentKeys.Contains(logUnitKey);

                                    if (createNewLogUnit)
                                        processedLogUnitIdentKeys.Add(logUnitKey);

                                    pickListProvider.PickItem(info, pickListDocEntry, info.LogisticUnitIdentKey, this.dockCode, null, createNewLogUnit, false, null, false, null, false);
                                    // After the pick, the row's quantity is set to 0 in this local
                                    // table only.
                                    row["Quantity"] = 0.0;
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        public int P_23_ExecuteDataManipulator(PmxDbConnection conn, object[] parameters)
        {
            var provider = new PmxPrintReportProvider(conn);
            // Prints the reports for the goods-receipt-created event for the document in docRef,
            // sharing the askReprint flag with P_10.
            return provider.PrintReportsForEvent(PmxPrintReportEventType.GoodsReceiptCreated, this.currentDockCode, this.deviceID, this.docRef.DocEntry, ref this.askReprint);
        }
    }
}
