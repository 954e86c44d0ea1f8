/*
 * Runs the cross-docking step of reception and holds small helpers for reading barcodes, splitting
 * pipe-joined cell values, building packaging-type texts and keeping a products data set in line
 * with what has been received. ExecuteCrossDocking loads the receivable purchase orders. Unless a
 * given order is still in that list, it lets the user pick one on a screen. Then, inside one
 * database call, it builds put-away moves, a wave and a pick list for the linked sales order, and
 * starts a picking sub-workflow on them. The static Execute methods share the (PmxDbConnection,
 * object[]) shape so they can be handed to InvokeMethodWithDbConnection, and each reads its inputs
 * by position from the parameters array. RemoveReceivedItems and GetStillToReceive work on the
 * same products data set and act only when its first table has an OpenCreQty column.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Fensanix.Foundation;
using Fensanix.Foundation.Barcode;
using Fensanix.Foundation.Classes;
using Fensanix.Foundation.Data;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.GS1;
using Fensanix.Foundation.Messages;
using Fensanix.Foundation.SlimScreen;
using Fensanix.Foundation.SlimScreen.Interfaces;
using Fensanix.Foundation.SlimScreen.Interfaces.Definitions;
using Fensanix.Foundation.SlimScreen.Interfaces.Reception;
using Fensanix.Foundation.Utilities;
using Fensanix.Foundation.Wwf.Sbo.LocalServices;
using Fensanix.Foundation.Workflows;
using Fensanix.Foundation.Workflows.Parameters;
using Fensanix.Sbo.Logex.Data;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.Providers;

namespace Fensanix.Sbo.Logex.WorkflowScripts
{
    public partial class WorkflowScript_MelretixReceptionScript : WorkflowInstanceScriptBase
    {
        /// <summary>
        /// Executes the complete cross docking logic.
        /// </summary>
        /// <param name="purchaseOrderDocEntry">The purchase order document entry.</param>
        /// <param name="whsInfo">The WHS info.</param>
        /// <param name="dockCode">The dock code.</param>
        /// <param name="crossDockingPickListType">Type of the cross docking pick list.</param>
        /// <param name="session">The session.</param>
        /// <param name="sboProviderService">The SBO provider service.</param>
        /// <returns></returns>
        private bool ExecuteCrossDocking(int? purchaseOrderDocEntry, PmxOseWarehouseInfo whsInfo, string dockCode, PmxParameterValue crossDockingPickListType, Session session, ISboProviderService sboProviderService)
        {
            // lastError is passed to the selection screen as its initial error key and is cleared
            // once that screen has been shown.
            string lastError = null;
            DataSet purchaseOrderDataSet;

            // The outer loop lets a refresh request from the selection screen reload the order
            // list; every other path leaves through a return.
            while (true)
            {
                // The list is filtered by warehouse and dock when both are known, by warehouse
                // alone when only whsInfo is set, and not at all otherwise; it is loaded again on
                // every pass.
                purchaseOrderDataSet = sboProviderService.InvokeMethodWithDbConnection<DataSet>(
                  delegate(PmxDbConnection conn, object[] parameters)
                  {
                      PmxPackagingTypeProvider packProvider = new PmxPackagingTypeProvider(conn);
                      PmxDocumentProvider documentProvider = new PmxDocumentProvider(conn.SboConnection);
                      
                      //1. purchase order selected in previous screen
                      if (whsInfo != null && !string.IsNullOrEmpty(dockCode))
                      {
                          return documentProvider.LoadReceivingPurchaseOrders(whsInfo.WhsCode, dockCode);
                      }
                      else if (whsInfo != null)
                      {
                          return documentProvider.LoadReceivingPurchaseOrders(whsInfo.WhsCode);
                      }
                      else
                      {
                          return documentProvider.LoadReceivingPurchaseOrders();
                      }
                  }
                  , null);

                int? purchaseOrderToCrossDock = null;
                // A given document entry is used only when it is still among the loaded orders,
                // checked with a DataTable filter on the PO id column; otherwise the user must
                // choose.
                if (purchaseOrderDocEntry != null && purchaseOrderDataSet.Tables[0].Select(KnownDataSets.PurchaseOrderDataSet.Columns.PO_ID.Name + " = " + purchaseOrderDocEntry.Value.ToString()).Length > 0)
                {
                    purchaseOrderToCrossDock = purchaseOrderDocEntry;
                }
                else
                {
                    // With no receivable orders the selection screen is skipped,
                    // purchaseOrderToCrossDock stays null and the method returns true below.
                    if (purchaseOrderDataSet.Tables[0].Rows.Count > 0)
                    {
                        session.ShowScreen(typeof(ISelectPOScreen), DefaultCultureInfo.Get(), BuildParamCollection("InitialErrorKey", lastError, KnownScreenParameters.TitleKey, "MSG_TITLE_SELECT_RECEIVED_PO_FOR_CROSS_DOCKING", KnownScreenParameters.POs, purchaseOrderDataSet));
                        
                        lastError = null;
                        // Reply names are matched by suffix; a reply that is none of the three
                        // leaves the order null, which also ends the method with true.
                        Message screenResult = WaitForMessage();
                        // Back is the only path that returns false, so the result tells a back
                        // request apart from a finished or skipped cross dock.
                        if (screenResult.Name.EndsWith(ISelectPOScreenReply.BackRequested.Name))
                        {
                            return false;
                        }
                        else if (screenResult.Name.EndsWith(ISelectPOScreenReply.POSelected.Name))
                        {
                            purchaseOrderToCrossDock = ExtractParameter<int>(screenResult.Parameters, ISelectPOScreenReply.POSelected.DocEntry);
                        }
                        else if (screenResult.Name.EndsWith(ISelectPOScreenReply.RefreshRequested.Name))
                        {
                            // continue re-runs the outer loop, which reloads the order list before
                            // the screen is shown again.
                            continue;
                        }
                    }
                }

                // Returning true here means there was nothing to cross dock.
                if (purchaseOrderToCrossDock == null)
                {
                    return true;
                }

                session.ShowScreen(typeof(IShowMessageScreen), DefaultCultureInfo.Get(), BuildParamCollection(nameof(IShowMessageScreen.MessageKey), "MSG_PROCESSING_CROSS_DOCKING"));

                // The chosen order's row carries the linked sales order in its ORDR_DocEntry
                // column; that sales order is the target of the moves and the wave built below.
                DataRow[] poData = purchaseOrderDataSet.Tables[0].Select(KnownDataSets.PurchaseOrderDataSet.Columns.PO_ID.Name + " = " + purchaseOrderToCrossDock.Value.ToString());
                int salesOrderDocEntry = Convert.ToInt32(poData[0]["ORDR_DocEntry"]);
                // Both keys stay null unless the database call below gets as far as creating a
                // wave, and the picking sub-flow further down starts only when the wave key is
                // set.
                int? generatedPickListDocEntry = null;
                int? generatedWaveKey = null;

                // Retry loop: each pass runs the whole generation again in a new database call,
                // and the loop ends after a success or after an error the user chooses not to
                // retry.
                while (true)
                {
                    try
                    {
                        sboProviderService.InvokeMethodWithDbConnection<object>(
                          delegate(PmxDbConnection conn, object[] parameters)
                          {
                              PmxDocumentProvider documentProvider = new PmxDocumentProvider(conn.SboConnection);

                              // With no cross-dock lines between the sales order and the purchase
                              // order, nothing is generated, the keys stay null and no picking
                              // sub-flow starts.
                              Collection<PmxOseDocumentLineInfo> lines = documentProvider.GetCrossDockingDocumentLinesFromOrder(salesOrderDocEntry, purchaseOrderToCrossDock.Value);
                              if (lines.Count == 0)
                              {
                                  return null;
                              }

                              KnownDocumentMarkModes batchSelectMarkMode = GetSelBatchNumberMarkMode();
                              // Only the first movement result is used; its pick list and its wave
                              // drive every later step.
                              Collection<PmxPair<int, WaveMovementResult>> movementResults = documentProvider.GenerateCrossDockingPutAwayMoveOrders(lines, new DocumentRef(salesOrderDocEntry), new DocumentRef(purchaseOrderToCrossDock.Value), batchSelectMarkMode, whsInfo.WhsCode, purchaseOrderToCrossDock.Value, ModuleGlobals.Priority);
                              WaveMovementResult waveMovementResult = movementResults[0].Second;

                              // In manual batch mode the batch lines already chosen on the new
                              // pick list are read first, because SelectWaveBatches below takes
                              // them as input.
                              bool selectManualInputBatches = batchSelectMarkMode == KnownDocumentMarkModes.Manual;

                              Collection<PmxOsePickListDetailLine> selBatchLines = null;
                              if (selectManualInputBatches)
                              {
                                  selBatchLines = PmxOsePickListDetailLineProvider.GetSelBatchLines(conn, waveMovementResult.PickListDocEntry, false);
                              }

                              documentProvider = new PmxDocumentProvider(conn.SboConnection);
                              // The keys are written to the outer variables here, before the
                              // remaining steps run; if a later step throws, they stay set, and
                              // the picking sub-flow still starts after the retry prompt is
                              // declined.
                              generatedPickListDocEntry = waveMovementResult.PickListDocEntry;
                              generatedWaveKey = waveMovementResult.WaveKey;

                              // The pick list type is applied only when a cross-docking pick list
                              // type was passed in.
                              if (crossDockingPickListType != null)
                              {
                                  PmxParameterValueProvider parValProvider = new PmxParameterValueProvider(conn.SboConnection);
                                  parValProvider.SetPickListTypeValue(waveMovementResult.PickListDocEntry, crossDockingPickListType.ValueCode, crossDockingPickListType.ValueDescription, true);
                              }
                              WaveHeaderProvider waveHeaderProvider = new WaveHeaderProvider(conn);
                              WaveHeader wave = waveHeaderProvider.GetWave(waveMovementResult.WaveKey);
                              // In manual batch mode the batches read above are selected on the
                              // wave. A put-away order is then generated against the first
                              // transfer movement document of that wave.
                              if (selectManualInputBatches)
                              {
                                  PmxWaveProvider waveProvider = new PmxWaveProvider(conn.SboConnection);
                                  Collection<PmxPair<string, double>> selectedBatches = waveProvider.SelectWaveBatches(waveMovementResult.WaveKey, selBatchLines);

                                  Collection<DocumentRef> waveMoveOrderRefColl = new Collection<DocumentRef>(waveProvider.GetWaveMovementDocuments(waveMovementResult.WaveKey, KnownMoveTypes.Transfer));
                                  waveProvider.GenerateWavePutAwayOrder(waveMovementResult.WaveKey, ModuleGlobals.Priority.Sequence, null, false, waveMoveOrderRefColl[0].DocumentNumber);
                              }

                              // The sales order entry is assigned by wave type: as a sales order
                              // for a sales-order wave and as a supplier goods issue for a
                              // supplier-goods-issue wave. Other wave types get no assignment.
                              if (wave.WaveType == KnownWaveTypes.SalesOrder)
                              {
                                  PmxWaveProvider waveProvider = new PmxWaveProvider(conn.SboConnection);
                                  waveProvider.AssignSalesOrders(waveMovementResult.WaveKey, new Collection<DocumentRef>(new DocumentRef[] { new DocumentRef(salesOrderDocEntry) }));
                              }
                              if (wave.WaveType == KnownWaveTypes.SupplierGoodsIssue)
                              {
                                  PmxWaveProvider waveProvider = new PmxWaveProvider(conn.SboConnection);
                                  waveProvider.AssignSupplierGoodsIssues(waveMovementResult.WaveKey, new Collection<DocumentRef>(new DocumentRef[] { new DocumentRef(salesOrderDocEntry) }));
                              }

                              return null;
                          }, null);
                        break;
                    }
                    catch (Exception e)
                    {
                        // The error is logged before any screen is shown, so it is recorded even
                        // when the user then retries.
                        s_log.Error("", e);

                        // An exception without a structured error is shown as formatted text with
                        // translation turned off and the error flag set; a FensanixException that
                        // carries an Error is shown through the screen's PmxError parameter
                        // instead.
                        if (!(e is FensanixException && ((FensanixException)e).Error != null))
                        {
                            session.ShowScreen(typeof(IShowMessageScreen), DefaultCultureInfo.Get(), BuildParamCollection(nameof(IShowMessageScreen.MessageKey), ExceptionHelper.Format(e, DefaultCultureInfo), nameof(IShowMessageScreen.NoTranslationOfMessageKey), true, nameof(IShowMessageScreen.IsError), true, nameof(IShowMessageScreen.ShowButton), true));
                            // This WaitForMessage only waits for the user to dismiss the message;
                            // its reply is not read.
                            WaitForMessage();
                        }
                        else
                        {
                            session.ShowScreen(typeof(IShowMessageScreen), DefaultCultureInfo.Get(), BuildParamCollection(nameof(IShowMessageScreen.PmxError), ((FensanixException)e).Error, nameof(IShowMessageScreen.ShowButton), true));
                            WaitForMessage();
                        }
                        session.ShowScreen(typeof(IDecisionScreen), DefaultCultureInfo.Get(), BuildParamCollection(KnownScreenParameters.TitleKey, "MSG_TITLE_RETRY_UPDATE", nameof(IDecisionScreen.MessageKey), "MSG_QUESTION_AN_ERROR_OCCURED_WANT_RETRY"));
                        
                        Message screenResult = WaitForMessage();
                        // Only a reply whose lower-cased name ends in ".yes" retries; any other
                        // answer falls through to the break and leaves the generated keys as they
                        // were.
                        if (screenResult.Name.ToLower().EndsWith(".yes"))
                        {
                            continue;
                        }
                    }
                    break;
                }

                // The picking sub-workflow gets the generated pick list and wave as read-only
                // parameters, and the call waits for it to end before the method returns true.
                if (generatedWaveKey != null)
                {
                    WorkflowInstanceBase wfPicking = Create("PickingScript");
                    wfPicking.BindParameters(DefaultCultureInfo, PmxOseCompany, new ReadOnlyBinder<int>("CrossDockingPickListDocEntry", generatedPickListDocEntry.Value), new ReadOnlyBinder<int>("CrossDockingWaveKey", generatedWaveKey.Value));
                    StartSubFlowAndWait(wfPicking, true);
                }

                return true;
            }
        }

        /// <summary>
        /// Asks the open connection which database server type it reports and returns true only for
        /// HANA.
        /// </summary>
        private bool IsHana(ISboProviderService sboProviderService)
        {
            return sboProviderService.InvokeMethodWithDbConnection<bool>(
                delegate(PmxDbConnection conn, object[] parameters)
                {
                    return conn.DbTool.DbServerType == Fensanix.Foundation.Data.DbClient.DbServerType.HANA;
                }, null);
        }

        /// <summary>
        /// Splits a pipe-joined cell into its parts; for example "A|B|C" gives three strings. When
        /// the first part is empty, as with "" or "|B", the result is an empty list. Empty parts
        /// after a non-empty first one, as in "A||C", are kept. cellValue must not be null, since
        /// Split is called on it directly.
        /// </summary>
        private List<string> ExtractStringValuesFromPipes(string cellValue)
        {
            List<string> values = new List<string>();
            string[] items = cellValue.Split(new Char[] {'|'});
            if (!String.IsNullOrEmpty(items[0]))
            {
                foreach (string myItem in items)
                {
                    values.Add(myItem);
                }
            }

            return values;
        }

        /// <summary>
        /// Same split as ExtractStringValuesFromPipes, but each part must be eight digits in
        /// yyyyMMdd form and is parsed with ParseExact, which throws FormatException for any other
        /// text, including an empty part after the first. The values are returned as nullable
        /// dates, though none of them is null.
        /// </summary>
        private List<DateTime?> ExtractDateTimeValuesFromPipes(string cellValue)
        {
            List<DateTime?> values = new List<DateTime?>();
            string[] items = cellValue.Split(new Char[] { '|' });
            if (!String.IsNullOrEmpty(items[0]))
            {
                foreach (string myItem in items)
                {
                    values.Add(DateTime.ParseExact(myItem, "yyyyMMdd", System.Globalization.CultureInfo.CurrentUICulture));
                }
            }

            return values;
        }

        /// <summary>
        /// Executes the is storage location locked.
        /// </summary>
        /// <param name="conn">The conn.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        private static bool ExecuteIsLocationLocked(PmxDbConnection conn, object[] parameters)
        {
            // The storage location code is read from parameters[0]; like the other Execute
            // methods, this one runs inside InvokeMethodWithDbConnection.
            PmxOseStorageLocationProvider providerLocations = new PmxOseStorageLocationProvider(conn);
            return providerLocations.IsLocationLocked((string)parameters[0]);
        }

        /// <summary>
        /// Gets the transactional packaging types text.
        /// </summary>
        /// <param name="quantity">The quantity.</param>
        /// <param name="uom">The uom.</param>
        /// <param name="listOfTransactionalPackagingTypes">The Packaging types list.</param>
        /// <returns></returns>
        private string GetTransactionalPackagingTypesText(double quantity, string uom, Collection<PackagingTypeInfo> listOfTransactionalPackagingTypes)
        {
            // With no packaging types the text is just the quantity and the unit, for example "#
            // 12 KG".
            if (listOfTransactionalPackagingTypes == null || listOfTransactionalPackagingTypes.Count == 0)
            {
                return String.Format("# {0} {1}", quantity.ToString(), uom);
            }

            // The breakdown is greedy and follows list order: each type takes as many whole packs
            // as fit into what is left, and the remainder passes to the next type. With 130 and
            // types of 48, 6 and 1, 130/48 floors to 2 leaving 34, then 34/6 floors to 5 leaving
            // 4, and 4/1 gives 4, so the text is "2 Box, 5 Pack, 4 Piece". Whatever is left after
            // the last type is not shown.
            double tempQuantity = quantity;
            StringBuilder transactionalPackTypesText = new StringBuilder();
            string separator = "";
            for (int j = 0; j < listOfTransactionalPackagingTypes.Count; j++)
            {
                double packCount = tempQuantity / listOfTransactionalPackagingTypes[j].QuantityPerPack;
                packCount = Math.Floor(packCount);
                transactionalPackTypesText.AppendFormat("{0}{1} {2}",separator, packCount.ToString(), listOfTransactionalPackagingTypes[j].PackagingTypeName);

                tempQuantity = tempQuantity - packCount * listOfTransactionalPackagingTypes[j].QuantityPerPack;
                separator = ", ";
            }
            return transactionalPackTypesText.ToString();
        }

        /// <summary>
        /// Builds a conversion phrase between each packaging type and the next one in the list;
        /// types of 48, 6 and 1 yield "1 Box = 8 Pack, 1 Pack = 6 Piece". A null or empty list
        /// gives null, while a list with a single type gives an empty string because the loop never
        /// runs.
        /// </summary>
        private string GetQuantityInPackagingTypesText(Collection<PackagingTypeInfo> listOfTransactionalPackagingTypes)
        {
            if (listOfTransactionalPackagingTypes == null || listOfTransactionalPackagingTypes.Count == 0)
            {
                return null;
            }

            StringBuilder itemQuantityInPackTypeText = new StringBuilder();
            string separator = "";
            // The loop stops one short of the end because each step divides by the next type's
            // quantity per pack.
            for (int j = 0; j < listOfTransactionalPackagingTypes.Count - 1; j++)
            {
                itemQuantityInPackTypeText.AppendFormat("{0}1 {1} = {2} {3}", separator,
                                                            listOfTransactionalPackagingTypes[j].PackagingTypeName,
                                                            listOfTransactionalPackagingTypes[j].QuantityPerPack /
                                                            listOfTransactionalPackagingTypes[j + 1].QuantityPerPack,
                                                            listOfTransactionalPackagingTypes[j + 1].PackagingTypeName);
                separator = ", ";
            }
            return itemQuantityInPackTypeText.ToString();
        }
        /// <summary>
        /// Gets the name of the packing type.
        /// </summary>
        /// <param name="packagingTypeCode">The packaging type code.</param>
        /// <param name="listOfPackagingTypes">The list of packaging types.</param>
        /// <returns></returns>
        private static string GetPackTypeName(string packagingTypeCode, Collection<PmxItemPackagingTypeInfo> listOfPackagingTypes)
        {
            // Returns the name of the first pack type whose code is equal by ordinal string
            // comparison, or null when the list is null or has no match.
            if (listOfPackagingTypes != null)
            {
                foreach (PmxItemPackagingTypeInfo packType in listOfPackagingTypes)
                {
                    if (packType.PackagingTypeCode == packagingTypeCode)
                    {
                        return packType.PackagingTypeName;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the barcodes of the first pack type with a matching code; null stands for no
        /// list, no match, or a match without barcodes, so a single null check covers all three.
        /// </summary>
        private static Collection<string> GetPackBarcode(string packagingTypeCode, Collection<PmxItemPackagingTypeInfo> listOfPackagingTypes)
        {
            if (listOfPackagingTypes != null)
            {
                foreach (PmxItemPackagingTypeInfo packType in listOfPackagingTypes)
                {
                    if (packType.PackagingTypeCode == packagingTypeCode)
                    {
                        if (packType.Barcodes.Count > 0)
                        {
                            return packType.Barcodes;
                        }
                        return null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike the other lookups, a missing list or an unknown code defaults to true here, so an
        /// unknown packaging type is treated as hidden while quantities are entered.
        /// </summary>
        private static bool GetHideDuringEnteringQuantity(string packagingTypeCode, Collection<PmxItemPackagingTypeInfo> listOfPackagingTypes)
        {
            if (listOfPackagingTypes != null)
            {
                foreach (PmxItemPackagingTypeInfo packType in listOfPackagingTypes)
                {
                    if (packType.PackagingTypeCode == packagingTypeCode)
                    {
                        return packType.HideDuringEnteringQuantity;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Executes the generate luid.
        /// </summary>
        /// <param name="conn">The conn.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        private static int ExecuteGenerateLuid(PmxDbConnection conn, object[] parameters)
        {
            PmxLogisticUnitIDProvider luidProvider = new PmxLogisticUnitIDProvider(conn);
            string existingSscc = (string) parameters[0];
            string warehouseCode = (string) parameters[1];
            // The -1 start value is overwritten in both branches.
            int luid = -1;

            // A null or empty SSCC creates a fresh logistic unit in the warehouse from
            // parameters[1]; a given SSCC is turned into a new logistic unit ID under that code.
            if (string.IsNullOrEmpty(existingSscc))
            {
                luid = luidProvider.GenerateNewLogisticUnit(warehouseCode);
            }
            else
            {
                luid = luidProvider.NewLogisticUnitID(existingSscc, warehouseCode);
            }

            return luid;
        }

        /// <summary>
        /// Expects the item code, first batch, second batch and nullable batch date in
        /// parameters[0] to [3], cast in that order, and returns the provider's nullable key for
        /// that combination.
        /// </summary>
        private static int? ExecuteGetCreateItemTransactionalInfoKey(PmxDbConnection conn, object[] parameters)
        {
            PmxItemTransactionalInfoProvider itemProvider = new PmxItemTransactionalInfoProvider(conn);

            string itemCode = (string) parameters[0];

            string batchNumber = (string) parameters[1];
            string secondBatchNumber = (string) parameters[2];
            DateTime? batchDate = (DateTime?) parameters[3];
            return itemProvider.GetCreateItemTransactionalInfoKey(itemCode, batchNumber, secondBatchNumber, batchDate);
        }

        /// <summary>
        /// Wraps the purchase delivery note setting that says whether all items go on one purchase
        /// delivery, so it can run through InvokeMethodWithDbConnection.
        /// </summary>
        private static bool ExecuteGetReceiveAllItemsOnOnePurchaseDelivery(PmxDbConnection conn, object[] parameters)
        {
            var pdnProvider = new PmxPurchaseDeliveryNoteProvider((SboConnection)conn);
            return pdnProvider.ReceiveAllItemsOnOnePurchaseDelivery();
        }

        /// <summary>
        /// Wraps the purchase delivery note setting that says whether batches may be selected
        /// during reception.
        /// </summary>
        private static bool ExecuteGetAllowToSelectBatches(PmxDbConnection conn, object[] parameters)
        {
            var pdnProvider = new PmxPurchaseDeliveryNoteProvider((SboConnection)conn);
            return pdnProvider.AllowToSelectBatches();
        }

        /// <summary>
        /// parameters[0] is a collection of document references and parameters[1] a string passed
        /// on unchanged. One put-away order is requested per document, each with the default
        /// priority's sequence, and that priority is read again for every document.
        /// </summary>
        private static object ExecuteGeneratePutAwayOrder(PmxDbConnection conn, object[] parameters)
        {
            PmxMoveOrderProvider moveOrdersProvider = new PmxMoveOrderProvider(conn);
            PmxPriorityProvider priorityProvider = new PmxPriorityProvider(conn);

            foreach (DocumentRef docRef in(Collection < DocumentRef>)parameters[0])
            {
                moveOrdersProvider.GeneratePutAwayOrder(docRef.DocEntry, priorityProvider.GetDefaultPriority().Sequence, null, true, (string)parameters[1]);
            }
            return null;
        }

        /// <summary>
        /// Forwards the string in parameters[0] to the move provider and returns its result.
        /// </summary>
        private static bool ExecuteCreateMoveForLogisticUnitsWithOnlyLogicCarriersIfConfigured(PmxDbConnection conn, object[] parameters)
        {
            PmxMoveProvider provider = new PmxMoveProvider(conn);
            return provider.CreateMoveForLogisticUnitsWithOnlyLogicCarriersIfConfigured((string)parameters[0]);
        }

        /// <summary>
        /// Copies the code and quantity of each packaging type of the item into new transactional
        /// entries tagged with the item code; an item with no packaging types yields an empty
        /// collection.
        /// </summary>
        private Collection<ItemTransactionalPackagingTypeInfo> SetItemTransactionalPackagingTypeInfoList(PmxItemInfo itemInfo)
        {
            Collection<ItemTransactionalPackagingTypeInfo> list = new Collection<ItemTransactionalPackagingTypeInfo>();
            foreach (PmxItemPackagingTypeInfo packagingTypeInfo in itemInfo.ListOfPackagingTypes)
            {
                var itemPakType = new ItemTransactionalPackagingTypeInfo();
                itemPakType.PackagingTypeCode = packagingTypeInfo.PackagingTypeCode;
                itemPakType.Quantity = packagingTypeInfo.Quantity;
                itemPakType.ItemCode = itemInfo.ItemCode;
                list.Add(itemPakType);
            }
            return list;
        }
        
        /// <summary>
        /// Searches every delivery note, then its items, for the first item whose first and second
        /// batch numbers, best-before date and item code all match, and returns that item's
        /// packaging list. A null compares equal to a null here, so an item without batches matches
        /// a search for none; no match gives null.
        /// </summary>
        private static Collection<ItemTransactionalPackagingTypeInfo> GetTransactionalPackagingInfo(Collection<LogisticUnitGoodsReceipt> purchaseDeliveryNoteList, string batchNumber, string secondBatchNumber, DateTime? bestBeforeDate, string itemCode)
        {
            foreach (LogisticUnitGoodsReceipt delNote in purchaseDeliveryNoteList)
            {
                foreach (LogisticUnitItemGoodReceipt itemLogisticUnit in delNote.ItemsOnLogisticUnit)
                {
                    if (batchNumber ==  itemLogisticUnit.BatchNumber1 && 
                        secondBatchNumber == itemLogisticUnit.BatchNumber2 && 
                        bestBeforeDate == itemLogisticUnit.BestBeforeDate && 
                        itemCode == itemLogisticUnit.ItemCode)
                    {
                        return itemLogisticUnit.ListOfPackagingTypes;
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// parameters[4] chooses the branch: true generates a first batch number and false a second
        /// one. Both use the same document reference, nullable int and two strings from
        /// parameters[0] to [3].
        /// </summary>
        private static GeneratedBatchNumberReception ExecuteGenerateBatchNumber1ForReception(PmxDbConnection conn, object[] parameters)
        {
            PmxBatchNumberReceptionProvider provider = new PmxBatchNumberReceptionProvider(conn);
            if((bool) parameters[4])
            {
                return provider.GenerateBatchNumber1ForReception((DocumentRef)parameters[0], (int?)parameters[1], (string)parameters[2], (string)parameters[3]);
            }
            else
            {
                return provider.GenerateBatchNumber2ForReception((DocumentRef)parameters[0], (int?)parameters[1], (string)parameters[2], (string)parameters[3]);
            }
        }
        
        /// <summary>
        /// Subtracts received quantities from the open lines of the products data set, so that it
        /// shows only what is still open. Items already on delivery notes are applied first, then
        /// those on the current unit. Rows are matched by product code, and also by LineNum when
        /// the item has a purchase line number.
        /// </summary>
        private void RemoveReceivedItems(Collection<LogisticUnitGoodsReceipt> purchaseDeliveryNoteList, DataSet dsProducts, LogisticUnitGoodsReceipt currentUnit)
        {
            foreach (LogisticUnitGoodsReceipt delNote in purchaseDeliveryNoteList)
            {
                foreach (LogisticUnitItemGoodReceipt item in delNote.ItemsOnLogisticUnit)
                {
                    if (dsProducts == null || !dsProducts.Tables[0].Columns.Contains("OpenCreQty"))
                    {
                        continue;
                    }

                    // Quotes in the item code are doubled so that the code stays a valid literal
                    // in the DataTable filter expression.
                    DataRow[] poRows = dsProducts.Tables[0].Select(KnownDataSets.ProductDataSet.Columns.PRODUCT_CODE.Name + "= '" + item.ItemCode.Replace("'", "''") + "'");
                    double quantityLeft = item.Quantity;
                    for (int i = 0; i < poRows.Length; i++)
                    {
                        if (item.PurchaseDocumentLineNum != null && Convert.ToInt32(poRows[i]["LineNum"]) != item.PurchaseDocumentLineNum.Value)
                        {
                            continue;
                        }
                        if (quantityLeft <= 0)
                        {
                            break;
                        }

                        // Worked example: an item quantity of 10 against rows with OpenCreQty 4
                        // and 8 and NumPerMsr 2. The first row, 4 <= 10, is deleted and 6 remain;
                        // the second, 8 > 6, becomes OpenCreQty 2 and OpenInvQty 8*2 - 6*2 = 4,
                        // and nothing remains.
                        double openQuantity = Convert.ToDouble(poRows[i]["OpenCreQty"]);
                        double numPerMeasure = Convertor.ConvertToDouble(poRows[i]["NumPerMsr"]);
                        double receivedOnLine;
                        if (openQuantity <= quantityLeft)
                        {
                            poRows[i].Delete();
                            receivedOnLine = openQuantity;
                        }
                        else
                        {
                            poRows[i]["OpenCreQty"] = openQuantity - quantityLeft;
                            poRows[i]["OpenInvQty"] = openQuantity * numPerMeasure - quantityLeft * numPerMeasure;
                            receivedOnLine = quantityLeft;
                        }
                        quantityLeft -= receivedOnLine;
                    }
                    // AcceptChanges after each item removes the deleted rows, so the next item's
                    // Select no longer returns them.
                    dsProducts.AcceptChanges();
                }
            }

            if (currentUnit != null)
            {
                // Same subtraction for the unit being received now, except that a partly consumed
                // row ends the loop at once; a quantity larger than all matching rows simply
                // deletes them all.
                foreach (LogisticUnitItemGoodReceipt item in currentUnit.ItemsOnLogisticUnit)
                {
                    if (dsProducts == null || !dsProducts.Tables[0].Columns.Contains("OpenCreQty"))
                    {
                        continue;
                    }

                    DataRow[] poRows = dsProducts.Tables[0].Select(KnownDataSets.ProductDataSet.Columns.PRODUCT_CODE.Name + "= '" + item.ItemCode.Replace("'", "''") + "'");
                    double quantityLeft = item.Quantity;
                    for (int i = 0; i < poRows.Length; i++)
                    {
                        if (item.PurchaseDocumentLineNum != null && Convert.ToInt32(poRows[i]["LineNum"]) != item.PurchaseDocumentLineNum.Value)
                        {
                            continue;
                        }

                        double numPerMeasure = Convertor.ConvertToDouble(poRows[i]["NumPerMsr"]);
                        double openQuantity = Convert.ToDouble(poRows[i]["OpenCreQty"]);
                        if (openQuantity <= quantityLeft)
                        {
                            poRows[i].Delete();
                            quantityLeft -= openQuantity;
                        }
                        else
                        {
                            poRows[i]["OpenCreQty"] = openQuantity - quantityLeft;
                            poRows[i]["OpenInvQty"] = openQuantity * numPerMeasure - quantityLeft * numPerMeasure;
                            break;
                        }
                    }
                    dsProducts.AcceptChanges();
                }
            }
        }
        
        /// <summary>
        /// Sums OpenInvQty over all rows of the item, the column RemoveReceivedItems keeps at
        /// OpenCreQty times NumPerMsr. The result is 0 when there is no data set, no OpenCreQty
        /// column or no row for the item.
        /// </summary>
        private double GetStillToReceive(DataSet dsProducts, string itemCode)
        {
            double toReceive = 0;
            if (dsProducts != null && dsProducts.Tables[0].Columns.Contains("OpenCreQty"))
            {
                DataRow[] poRows = dsProducts.Tables[0].Select(string.Format("{0} = '{1}'", KnownDataSets.ProductDataSet.Columns.PRODUCT_CODE.Name, itemCode.Replace("'", "''")));

                toReceive = 0;
                for (int i = 0; i < poRows.Length; i++)
                {
                    toReceive += Convert.ToDouble(poRows[i]["OpenInvQty"]);
                }
            }
            return toReceive;
        }

        /// <summary>
        /// Executes the can item be stored on storage location.
        /// </summary>
        /// <param name="conn">The conn.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        private static bool ExecuteCanItemBeStoredOnStorageLocation(PmxDbConnection conn, object[] parameters)
        {
            PmxOseStorageLocationProvider providerLocations = new PmxOseStorageLocationProvider(conn);
            // Forwards the first two parameters as strings, together with a newly created info
            // object.
            return providerLocations.CanItemBeStoredOnStorageLocation((string)parameters[0], (string)parameters[1], new PmxStorageLocationCanItemBeStoredInfo());
        }

        /// <summary>
        /// Executes the is SSCC valid.
        /// </summary>
        /// <param name="conn">The conn.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        private static bool ExecuteIsSSCCValid(PmxDbConnection conn, object[] parameters)
        {
            PmxSSCCProvider providerSSCC = new PmxSSCCProvider(conn);
            // Returns whether the SSCC string in parameters[0] passes the provider's checksum
            // test.
            return providerSSCC.IsValidChecksumSSCC((string)parameters[0]);
        }

        /// <summary>
        /// Gets the LUID by SSCC.
        /// </summary>
        /// <param name="conn">The conn.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        private static int ExecuteGetLUIDBySSCC(PmxDbConnection conn, object[] parameters)
        {
            PmxLogisticUnitIDProvider luidProvider = new PmxLogisticUnitIDProvider(conn);

            // Looks up the logistic unit ID for the SSCC string in parameters[0].
            return luidProvider.GetLUIDBySSCC((string)parameters[0]);
        }

        private static string ExecuteGetSSCCByLUID(PmxDbConnection conn, object[] parameters)
        {
            PmxLogisticUnitIDProvider luidProvider = new PmxLogisticUnitIDProvider(conn);

            // parameters[0] must hold a boxed int, since the unboxing cast fails for any other
            // type.
            return luidProvider.GetSSCCByLUID((int)parameters[0]);
        }


        /// <summary>
        /// Row count of the first table; 0 when the data set is null or has no tables.
        /// </summary>
        private int GetNumberOfRows(DataSet ds)
        {
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0].Rows.Count;
            }
            return (0);
        }
        
        /// <summary>
        /// True when BarcodeHelper returns a non-empty product identification for the barcode,
        /// false for a null container.
        /// </summary>
        public bool IsProductOnBarcode(BarcodeContainer BarcodeContainerObject)
        {
            if (BarcodeContainerObject != null && !string.IsNullOrEmpty(BarcodeHelper.GetProductIdentification(BarcodeContainerObject)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only when the container has GS1 data with a non-null GTINLU value.
        /// </summary>
        public bool IsLUOnBarcode(BarcodeContainer barcodeContainerObject)
        {
            if (barcodeContainerObject != null && barcodeContainerObject.GS1DataObject != null && barcodeContainerObject.GS1DataObject.GTINLU != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Like the other GS1 checks below, this returns false for a null argument, so a scan
        /// result can be passed without a prior null check.
        /// </summary>
        public bool IsSSCCOnBarcode(GS1Data GS1DataScanned)
        {
            if (GS1DataScanned != null && GS1DataScanned.Sscc != null)
            {
                return true;
            }
            return false;
        }

        public bool IsBestBeforeDateOnBarcode(GS1Data GS1DataScanned)
        {
            if (GS1DataScanned != null && GS1DataScanned.BestBeforeDate.HasValue)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the count from the container's GS1 data, so a barcode without GS1 data returns
        /// false.
        /// </summary>
        public bool IsQuantityOnBarcode(BarcodeContainer barcode)
        {
            if (barcode != null && barcode.GS1DataObject != null && barcode.GS1DataObject.Count.HasValue)
            {
                return true;
            }
            return false;
        }

        public bool IsBatchNumberOnBarcode(GS1Data GS1DataScanned)
        {
            if (GS1DataScanned != null && GS1DataScanned.LotNumber != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Executes the get item info.
        /// </summary>
        /// <param name="conn">The conn.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        private static PmxItemInfo ExecuteGetItemInfo(PmxDbConnection conn, object[] parameters)
        {
            // Returns item info through the provider's cached lookup for the item code in
            // parameters[0].
            PmxItemAllConnectionsProvider provider = new PmxItemAllConnectionsProvider(conn);
            return provider.GetCachedItemInfo((string)parameters[0]);
        }

        private static PmxOseWarehouseInfo ExecuteGetPmxWarehouseCode(PmxDbConnection conn, object[] parameters)
        {
            // Returns the warehouse info the provider finds for the code string in parameters[0].
            PmxOseProvider provider = new PmxOseProvider(conn);
            return provider.GetPmxWarehouseInfo((string)parameters[0]);
        }

        /// <summary>
        /// Executes the need to enter supplier pallet number.
        /// </summary>
        /// <param name="conn">The conn.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        private static bool ExecuteNeedToEnterSupplierPalletNumber(PmxDbConnection conn, object[] parameters)
        {
            // Asks the business partner provider, for the string in parameters[0], whether a
            // supplier pallet number has to be entered.
            PmxBusinessPartnerProvider providerBusinessPartner = new PmxBusinessPartnerProvider((SboConnection)conn);
            return providerBusinessPartner.NeedToEnterSupplierPalletNumber((string)parameters[0]);
        }

        /// <summary>
        /// Executes the check if label scanning allowed on reception.
        /// </summary>
        /// <param name="conn">The conn.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        private static bool ExecuteCheckIfLabelScanningAllowedOnReception(PmxDbConnection conn, object[] parameters)
        {
            // Asks the business partner provider, for the string in parameters[0], whether labels
            // may be scanned during reception.
            PmxBusinessPartnerProvider providerBusinessPartner = new PmxBusinessPartnerProvider((SboConnection)conn);
            return providerBusinessPartner.CheckIfLabelScanningAllowedOnReception((string)parameters[0]);
        }

        /// <summary>
        /// Executes the check if logistic carriers are allowed on reception.
        /// </summary>
        /// <param name="conn">The conn.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        private static bool ExecuteCheckIfLogisticCarriersAreAllowedOnReception(PmxDbConnection conn, object[] parameters)
        {
            // Asks the business partner provider, for the string in parameters[0], whether
            // logistic carriers are allowed during reception.
            PmxBusinessPartnerProvider providerBusinessPartner = new PmxBusinessPartnerProvider((SboConnection)conn);
            return providerBusinessPartner.CheckIfLogisticCarriersAreAllowedOnReception((string)parameters[0]);
        }     
    }
}
