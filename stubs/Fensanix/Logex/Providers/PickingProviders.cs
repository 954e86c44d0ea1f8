// Stand-in for the Fensanix WMS (Logex) providers of picking for sales orders: proposals, pick lists, waves, move orders, cross docking.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using Fensanix.Foundation.Classes;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.SlimScreen.Interfaces.Definitions;
using Fensanix.Sbo.Logex.Data.DataObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>Pick list proposals (PMX_PLPH, PMX_PLPL) for the open lines of sales orders (RDR1).</summary>
    public class PmxPickListProposalProvider : SboProvider
    {
        public PmxPickListProposalProvider(PmxDbConnection connection) : base(connection)
        {
        }

        /// <summary>One proposal per sales order that has open lines; the others are added to the not processed ones.</summary>
        /// <returns>The keys of the proposals.</returns>
        public Collection<int> GeneratePickListProposalsForSalesOrders(Collection<DocumentRef> salesOrders, string pmxWarehouseCode, string destinationLocationCode, DateTime? dueDate,
            Dictionary<string, PmxParameterValue> parameters, ref Collection<DocumentRef> notProcessedSalesOrders)
        {
            var keys = new Collection<int>();
            PmxParameterValue pickListType;
            string pickListTypeCode = parameters != null && parameters.TryGetValue("PickListType", out pickListType) ? pickListType.ValueCode : null;
            foreach (DocumentRef salesOrder in salesOrders)
            {
                DataTable lines = Connection.ExecuteDataSet("SELECT LineNum, ItemCode, OpenQty FROM RDR1 WHERE DocEntry = @p0 AND LineStatus = 'O' AND OpenQty > 0 ORDER BY LineNum", salesOrder.DocEntry).Tables[0];
                if (lines.Rows.Count == 0)
                {
                    notProcessedSalesOrders.Add(salesOrder);
                    continue;
                }
                int key = ProviderSql.Insert(Connection, "INSERT INTO PMX_PLPH (BaseType, BaseEntry, PmxWhsCode, DestStorLocCode, DueDate, PickListType) VALUES ('17', @p0, @p1, @p2, @p3, @p4)",
                    salesOrder.DocEntry, pmxWarehouseCode, destinationLocationCode, dueDate, pickListTypeCode);
                int lineNum = 0;
                foreach (DataRow line in lines.Rows)
                {
                    Connection.ExecuteNonQuery("INSERT INTO PMX_PLPL (DocEntry, LineNum, BaseType, BaseEntry, BaseLine, ItemCode, Quantity, LineStatus) VALUES (@p0, @p1, '17', @p2, @p3, @p4, @p5, 'O')",
                        key, lineNum++, salesOrder.DocEntry, line["LineNum"], line["ItemCode"], line["OpenQty"]);
                }
                keys.Add(key);
            }
            return keys;
        }
    }

    /// <summary>Pick lists (PMX_PLHE, PMX_PLLI) in waves (PMX_WAVE), and the stock they lock (PMX_INLD).</summary>
    public class PmxPickListProvider : SboProvider
    {
        public PmxPickListProvider(PmxDbConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// One wave with a pick list per proposal, its lines from the proposal's open lines (which close); the stock locked for the
        /// sales order lines is locked for the pick list lines instead.
        /// </summary>
        /// <returns>The pick lists.</returns>
        public Collection<int> GeneratePickListWave(Collection<int> proposalKeys)
        {
            var pickLists = new Collection<int>();
            int waveKey = ProviderSql.Insert(Connection, "INSERT INTO PMX_WAVE (WaveType) VALUES (@p0)", KnownWaveTypes.SalesOrder.ToString());
            foreach (int key in proposalKeys)
            {
                int docEntry = ProviderSql.Insert(Connection, "INSERT INTO PMX_PLHE (WaveKey, PickListType, PickListStatus, DestStorLocCode) SELECT @p0, PickListType, 'N', DestStorLocCode FROM PMX_PLPH WHERE DocEntry = @p1", waveKey, key);
                DataTable lines = Connection.ExecuteDataSet(
                    "SELECT l.LineNum, l.BaseEntry, l.BaseLine, l.ItemCode, l.Quantity, r.Dscription, IFNULL(r.NumPerMsr, 1) AS NumPerMsr, r.unitMsr FROM PMX_PLPL l " +
                    "LEFT JOIN RDR1 r ON r.DocEntry = l.BaseEntry AND r.LineNum = l.BaseLine WHERE l.DocEntry = @p0 AND l.LineStatus = 'O' ORDER BY l.LineNum", key).Tables[0];
                foreach (DataRow line in lines.Rows)
                {
                    Connection.ExecuteNonQuery("INSERT INTO PMX_PLLI (DocEntry, LineNum, BaseType, BaseEntry, BaseLine, ItemCode, Dscription, Quantity, QuantityPerUom, Uom, QtyPicked, PickListLineStatus) " +
                        "VALUES (@p0, @p1, 'PMX_PLPH', @p2, @p1, @p3, @p4, @p5, @p6, @p7, 0, 'O')", docEntry, line["LineNum"], key, line["ItemCode"], line["Dscription"], line["Quantity"], line["NumPerMsr"], line["unitMsr"]);
                    Connection.ExecuteNonQuery("UPDATE PMX_INLD SET BaseType = 'PMX_PLHE', BaseEntry = @p0, BaseLine = @p1 WHERE BaseType = '17' AND BaseEntry = @p2 AND BaseLine = @p3",
                        docEntry, line["LineNum"], line["BaseEntry"], line["BaseLine"]);
                }
                Connection.ExecuteNonQuery("UPDATE PMX_PLPL SET LineStatus = 'C' WHERE DocEntry = @p0", key);
                pickLists.Add(docEntry);
            }
            return pickLists;
        }

        public void MakePicklistReadyFromDocEntry(int docEntry)
        {
            Connection.ExecuteNonQuery("UPDATE PMX_PLHE SET PickListStatus = 'R' WHERE DocEntry = @p0", docEntry);
        }

        public PmxPickList GetBO(int docEntry)
        {
            object waveKey = Connection.ExecuteScalar("SELECT WaveKey FROM PMX_PLHE WHERE DocEntry = @p0", docEntry);
            DataTable lines = Connection.ExecuteDataSet(
                "SELECT LineNum, ItemCode, Dscription, ItemTransactionalInfoKey, QualityStatusCode, Quantity, QuantityPerUom, Uom, QuantityUom2 FROM PMX_PLLI WHERE DocEntry = @p0 ORDER BY LineNum", docEntry).Tables[0];
            return new PmxPickList
            {
                WaveKey = Convert.ToInt32(waveKey),
                Lines = new Collection<PmxPickListLine>(lines.Rows.Cast<DataRow>().Select(r => new PmxPickListLine
                {
                    DocEntry = docEntry,
                    LineNum = Convert.ToInt32(r["LineNum"]),
                    ItemCode = r["ItemCode"] as string,
                    ItemDescription = r["Dscription"] as string,
                    ItemTransactionalInfoKey = r["ItemTransactionalInfoKey"] is DBNull ? (int?)null : Convert.ToInt32(r["ItemTransactionalInfoKey"]),
                    QualityStatusCode = r["QualityStatusCode"] as string,
                    Quantity = Convert.ToDouble(r["Quantity"]),
                    QuantityPerUom = Convert.ToDouble(r["QuantityPerUom"]),
                    Uom = r["Uom"] as string,
                    QuantityUom2 = r["QuantityUom2"] is DBNull ? (double?)null : Convert.ToDouble(r["QuantityUom2"]),
                }).ToList()),
            };
        }

        /// <summary>
        /// Picks the quantity (in the line's unit) from the logistic unit for the pick list line: the line counts it as picked (and closes when all is),
        /// the lock of the line on that unit ends, and the goods go onto the picked unit: a new one when asked, else the same.
        /// </summary>
        public void PickItem(PickingItemInfo info, int pickListDocEntry, int? logisticUnitIdentKey, string locationCode, string reasonCode, bool createNewLogisticUnit,
            bool isLogisticCarrier, string logisticCarrierCode, bool keepLogisticUnit, string destinationSscc, bool isPartial)
        {
            int? pickedUnit = createNewLogisticUnit ? new PmxLogisticUnitIDProvider(Connection).GenerateNewLogisticUnit(null) : logisticUnitIdentKey;
            Connection.ExecuteNonQuery("UPDATE PMX_PLLI SET QtyPicked = IFNULL(QtyPicked, 0) + @p2, LogUnitIdentKey = @p3, PickListLineStatus = CASE WHEN IFNULL(QtyPicked, 0) + @p2 >= Quantity * QuantityPerUom THEN 'C' ELSE 'O' END " +
                "WHERE DocEntry = @p0 AND LineNum = @p1", pickListDocEntry, info.PickListLineID, info.Quantity * info.QuantityPerUom, pickedUnit);
            Connection.ExecuteNonQuery("DELETE FROM PMX_INLD WHERE BaseType = 'PMX_PLHE' AND BaseEntry = @p0 AND BaseLine = @p1 AND LogUnitIdentKey = @p2", pickListDocEntry, info.PickListLineID, logisticUnitIdentKey);
            object stock = Connection.ExecuteScalar("SELECT InternalKey FROM PMX_INVT WHERE ItemCode = @p0 AND (@p1 IS NULL OR ItemTransactionalInfoKey = @p1) AND StorLocCode = @p2 AND LogUnitIdentKey IS @p3 ORDER BY InternalKey LIMIT 1",
                info.ItemCode, info.ItemTransactionalInfoKey, locationCode, logisticUnitIdentKey);
            if (stock != null && pickedUnit != logisticUnitIdentKey)
            {
                double quantity = info.Quantity * info.QuantityPerUom;
                Connection.ExecuteNonQuery("INSERT INTO PMX_INVT (ItemCode, ItemTransactionalInfoKey, StorLocCode, LogUnitIdentKey, SSCC, Quantity, QualityStatusCode) SELECT ItemCode, ItemTransactionalInfoKey, StorLocCode, @p1, " +
                    "(SELECT SSCC FROM PMX_LUID WHERE InternalKey = @p1), @p2, QualityStatusCode FROM PMX_INVT WHERE InternalKey = @p0", stock, pickedUnit, quantity);
                Connection.ExecuteNonQuery("UPDATE PMX_INVT SET Quantity = Quantity - @p1 WHERE InternalKey = @p0", stock, quantity);
                Connection.ExecuteNonQuery("DELETE FROM PMX_INVT WHERE InternalKey = @p0 AND Quantity <= 0", stock);
            }
        }
    }

    /// <summary>The batches of pick list lines.</summary>
    public static class PmxOsePickListDetailLineProvider
    {
        /// <summary>The lines of the pick list with their batches (only the open ones, unless asked for all).</summary>
        public static Collection<PmxOsePickListDetailLine> GetSelBatchLines(PmxDbConnection connection, int pickListDocEntry, bool includeClosedLines)
        {
            DataTable lines = connection.ExecuteDataSet(
                "SELECT i.BatchNumber, l.Quantity * l.QuantityPerUom FROM PMX_PLLI l LEFT JOIN PMX_ITRI i ON i.InternalKey = l.ItemTransactionalInfoKey " +
                "WHERE l.DocEntry = @p0 AND (@p1 = 1 OR l.PickListLineStatus = 'O') ORDER BY l.LineNum", pickListDocEntry, includeClosedLines ? 1 : 0).Tables[0];
            return new Collection<PmxOsePickListDetailLine>(lines.Rows.Cast<DataRow>().Select(r => new PmxOsePickListDetailLine
            {
                BatchNumber = r[0] as string, Quantity = Convert.ToDouble(r[1]),
            }).ToList());
        }
    }

    public class WaveHeaderProvider : SboProvider
    {
        public WaveHeaderProvider(PmxDbConnection connection) : base(connection)
        {
        }

        public WaveHeader GetWave(int waveKey)
        {
            var type = Connection.ExecuteScalar("SELECT WaveType FROM PMX_WAVE WHERE InternalKey = @p0", waveKey) as string;
            return type == null ? null : new WaveHeader { WaveType = (KnownWaveTypes)Enum.Parse(typeof(KnownWaveTypes), type) };
        }
    }

    /// <summary>Waves: their documents (PMX_WASO), batches and move orders.</summary>
    public class PmxWaveProvider : SboProvider
    {
        public PmxWaveProvider(SboConnection connection) : base(connection)
        {
        }

        /// <summary>The batch and quantity of each of the lines.</summary>
        public Collection<PmxPair<string, double>> SelectWaveBatches(int waveKey, Collection<PmxOsePickListDetailLine> lines)
        {
            return new Collection<PmxPair<string, double>>((lines ?? new Collection<PmxOsePickListDetailLine>()).Select(l => new PmxPair<string, double>(l.BatchNumber, l.Quantity)).ToList());
        }

        public Collection<DocumentRef> GetWaveMovementDocuments(int waveKey, KnownMoveTypes moveType)
        {
            DataTable table = Connection.ExecuteDataSet("SELECT DocEntry, DocNum FROM PMX_MVHE WHERE WaveKey = @p0 AND MoveType = @p1 ORDER BY DocEntry", waveKey, moveType.ToString()).Tables[0];
            return new Collection<DocumentRef>(table.Rows.Cast<DataRow>().Select(r => new DocumentRef("PMX_MVHE", Convert.ToInt32(r[0])) { DocumentNumber = Convert.ToInt32(r[1]) }).ToList());
        }

        /// <summary>A put-away move order of the wave, with the priority, for the move order of that number.</summary>
        public void GenerateWavePutAwayOrder(int waveKey, int prioritySequence, string destinationLocationCode, bool keepLogisticUnits, int? moveOrderNumber)
        {
            new PmxMoveOrderProvider(Connection).Add(KnownMoveTypes.PutAway, waveKey, "PMX_MVHE", moveOrderNumber, prioritySequence, destinationLocationCode);
        }

        public void AssignSalesOrders(int waveKey, Collection<DocumentRef> documents)
        {
            Assign(waveKey, "17", documents);
        }

        public void AssignSupplierGoodsIssues(int waveKey, Collection<DocumentRef> documents)
        {
            Assign(waveKey, "19", documents);
        }

        private void Assign(int waveKey, string baseType, Collection<DocumentRef> documents)
        {
            foreach (DocumentRef document in documents)
            {
                Connection.ExecuteNonQuery("INSERT INTO PMX_WASO (WaveKey, BaseType, BaseEntry) VALUES (@p0, @p1, @p2)", waveKey, baseType, document.DocEntry);
            }
        }
    }

    /// <summary>Move orders (PMX_MVHE).</summary>
    public class PmxMoveOrderProvider : SboProvider
    {
        public PmxMoveOrderProvider(PmxDbConnection connection) : base(connection)
        {
        }

        /// <summary>A put-away move order for the purchase delivery note, with the priority.</summary>
        public void GeneratePutAwayOrder(int deliveryDocEntry, int prioritySequence, string destinationLocationCode, bool keepLogisticUnits, string dockCode)
        {
            Add(KnownMoveTypes.PutAway, null, "20", deliveryDocEntry, prioritySequence, destinationLocationCode);
        }

        internal void Add(KnownMoveTypes moveType, int? waveKey, string baseType, int? baseEntry, int prioritySequence, string destinationLocationCode)
        {
            int docEntry = ProviderSql.Insert(Connection, "INSERT INTO PMX_MVHE (MoveType, WaveKey, BaseType, BaseEntry, PrioritySequence, DestStorLocCode) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                moveType.ToString(), waveKey, baseType, baseEntry, prioritySequence, destinationLocationCode);
            Connection.ExecuteNonQuery("UPDATE PMX_MVHE SET DocNum = DocEntry WHERE DocEntry = @p0", docEntry);
        }
    }

    /// <summary>Priorities (PMX_PRIO).</summary>
    public class PmxPriorityProvider : SboProvider
    {
        public PmxPriorityProvider(PmxDbConnection connection) : base(connection)
        {
        }

        public PmxPriority GetDefaultPriority()
        {
            object sequence = Connection.ExecuteScalar("SELECT Sequence FROM PMX_PRIO WHERE IsDefault = 'Y'");
            return sequence == null ? null : new PmxPriority { Sequence = Convert.ToInt32(sequence) };
        }
    }

    /// <summary>Moves of stock.</summary>
    public class PmxMoveProvider : SboProvider
    {
        public PmxMoveProvider(PmxDbConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// When the reception names a location for logistic carriers (parameter PD-LCLO), the logistic units on the location that hold only
        /// logistic carriers (OITM.U_PMX_LOCA) move there; whether that is set up.
        /// </summary>
        public bool CreateMoveForLogisticUnitsWithOnlyLogicCarriersIfConfigured(string locationCode)
        {
            var parameters = new PmxPurchaseDeliveryNoteProvider().GetParametersPurchaseOrderGenerator(Connection);
            string destination = PmxParameterValueProvider.GetParameterValue<string>(parameters, "PD-LCLO", null);
            if (destination == null)
            {
                return false;
            }
            Connection.ExecuteNonQuery("UPDATE PMX_INVT SET StorLocCode = @p1 WHERE StorLocCode = @p0 AND LogUnitIdentKey IN (SELECT v.LogUnitIdentKey FROM PMX_INVT v INNER JOIN OITM i ON i.ItemCode = v.ItemCode " +
                "WHERE v.StorLocCode = @p0 AND v.LogUnitIdentKey IS NOT NULL GROUP BY v.LogUnitIdentKey HAVING MIN(IFNULL(i.U_PMX_LOCA, 'N')) = 'Y')", locationCode, destination);
            return true;
        }
    }

    /// <summary>Documents as the WMS handles them: purchase orders to receive and cross docking.</summary>
    public class PmxDocumentProvider : SboProvider
    {
        public PmxDocumentProvider(SboConnection connection) : base(connection)
        {
        }

        public DataSet LoadReceivingPurchaseOrders()
        {
            return LoadReceivingPurchaseOrders(null, null);
        }

        public DataSet LoadReceivingPurchaseOrders(string whsCode)
        {
            return LoadReceivingPurchaseOrders(whsCode, null);
        }

        /// <summary>The open purchase orders for sales orders that were received (in the warehouse, on the dock) and still have open lines.</summary>
        public DataSet LoadReceivingPurchaseOrders(string whsCode, string dockCode)
        {
            return Connection.ExecuteDataSet(
                "SELECT DISTINCT o.DocEntry AS " + KnownDataSets.PurchaseOrderDataSet.Columns.PO_ID.Name + ", o.DocNum AS " + KnownDataSets.PurchaseOrderDataSet.Columns.PO_NUMBER.Name +
                ", o.CardCode AS " + KnownDataSets.PurchaseOrderDataSet.Columns.SUPPLIER_CODE.Name + ", o.CardName AS " + KnownDataSets.PurchaseOrderDataSet.Columns.SUPPLIER_NAME.Name +
                ", l.BaseEntry AS ORDR_DocEntry FROM OPOR o INNER JOIN POR1 l ON l.DocEntry = o.DocEntry INNER JOIN PMX_INVD d ON d.BaseType = '22' AND d.BaseEntry = o.DocEntry AND d.BaseLine = l.LineNum " +
                "WHERE o.DocStatus = 'O' AND l.BaseType = 17 AND (@p0 IS NULL OR l.WhsCode = @p0) AND (@p1 IS NULL OR d.StorLocCode = @p1)", whsCode, dockCode);
        }

        /// <summary>The lines of the purchase order that come from the sales order.</summary>
        public Collection<PmxOseDocumentLineInfo> GetCrossDockingDocumentLinesFromOrder(int salesOrderDocEntry, int purchaseOrderDocEntry)
        {
            DataTable lines = Connection.ExecuteDataSet("SELECT DocEntry, LineNum, ItemCode, Quantity FROM POR1 WHERE DocEntry = @p0 AND BaseType = 17 AND BaseEntry = @p1 ORDER BY LineNum",
                purchaseOrderDocEntry, salesOrderDocEntry).Tables[0];
            return new Collection<PmxOseDocumentLineInfo>(lines.Rows.Cast<DataRow>().Select(r => new PmxOseDocumentLineInfo
            {
                DocEntry = Convert.ToInt32(r[0]), LineNum = Convert.ToInt32(r[1]), ItemCode = r[2] as string, Quantity = Convert.ToDouble(r[3]),
            }).ToList());
        }

        /// <summary>A wave with one pick list of the lines, to the sales order; the transfer move order of the wave, with the priority.</summary>
        public Collection<PmxPair<int, WaveMovementResult>> GenerateCrossDockingPutAwayMoveOrders(Collection<PmxOseDocumentLineInfo> lines, DocumentRef salesOrder, DocumentRef purchaseOrder,
            KnownDocumentMarkModes batchMarkMode, string whsCode, int purchaseOrderDocEntry, PmxPriority priority)
        {
            int waveKey = ProviderSql.Insert(Connection, "INSERT INTO PMX_WAVE (WaveType) VALUES (@p0)", KnownWaveTypes.SalesOrder.ToString());
            int pickList = ProviderSql.Insert(Connection, "INSERT INTO PMX_PLHE (WaveKey, PickListStatus) VALUES (@p0, 'N')", waveKey);
            int lineNum = 0;
            foreach (PmxOseDocumentLineInfo line in lines)
            {
                Connection.ExecuteNonQuery("INSERT INTO PMX_PLLI (DocEntry, LineNum, BaseType, BaseEntry, BaseLine, ItemCode, Quantity, QuantityPerUom, QtyPicked, PickListLineStatus) VALUES (@p0, @p1, '22', @p2, @p3, @p4, @p5, 1, 0, 'O')",
                    pickList, lineNum++, line.DocEntry, line.LineNum, line.ItemCode, line.Quantity);
            }
            new PmxMoveOrderProvider(Connection).Add(KnownMoveTypes.Transfer, waveKey, "22", purchaseOrderDocEntry, priority.Sequence, null);
            var result = new WaveMovementResult { PickListDocEntry = pickList, WaveKey = waveKey };
            return new Collection<PmxPair<int, WaveMovementResult>> { new PmxPair<int, WaveMovementResult>(salesOrder.DocEntry, result) };
        }
    }
}
