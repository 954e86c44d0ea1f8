// Stand-in for the Fensanix WMS (Logex) providers of goods reception: delivery notes, printing, locations, business partners, batches.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Sbo.Logex.Data.DataObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>Statements that the providers share.</summary>
    internal static class ProviderSql
    {
        /// <summary>Runs the insert; the key of the new row.</summary>
        public static int Insert(PmxDbConnection connection, string sql, params object[] values)
        {
            connection.ExecuteNonQuery(sql, values);
            return Convert.ToInt32(connection.ExecuteScalar("SELECT last_insert_rowid()"), CultureInfo.InvariantCulture);
        }

        public static bool IsYes(object value)
        {
            return "Y".Equals(value as string);
        }
    }

    /// <summary>Purchase delivery notes (OPDN, PDN1) of received logistic units, and the settings of the reception (property PDNGEN).</summary>
    public class PmxPurchaseDeliveryNoteProvider : SboProvider
    {
        /// <summary>The WMS property whose parameters (keyed on their short codes) set the reception up.</summary>
        private const string GeneratorPropertyCode = "PDNGEN";

        public PmxPurchaseDeliveryNoteProvider()
        {
        }

        public PmxPurchaseDeliveryNoteProvider(PmxDbConnection connection) : base(connection)
        {
        }

        /// <summary>The reception's parameters by short code, each with its stored value (else its default) and that value's description.</summary>
        public Dictionary<string, PmxParameterValue> GetParametersPurchaseOrderGenerator(PmxDbConnection connection)
        {
            var values = new PmxParameterValueProvider(connection).GetParameterValuesAsDictionary(GeneratorPropertyCode, true, true);
            foreach (PmxParameterValue value in values.Values)
            {
                value.ValueDescription = connection.ExecuteScalar("SELECT Description FROM PMX_PAVV WHERE ParameterCode = @p0 AND Value = @p1", value.ParameterCode, value.ParameterValue) as string;
            }
            return values;
        }

        public bool ReceiveAllItemsOnOnePurchaseDelivery()
        {
            return PmxParameterValueProvider.GetParameterValue(GetParametersPurchaseOrderGenerator(Connection), "PD-RAOD", false);
        }

        public bool AllowToSelectBatches()
        {
            return PmxParameterValueProvider.GetParameterValue(GetParametersPurchaseOrderGenerator(Connection), "PD-ATSB", false);
        }

        /// <summary>
        /// One purchase delivery note for the logistic units received on the dock: its lines, the stock on the units, the open quantities
        /// of the purchase lines, and (for purchase lines that come from a sales order) the stock locked for that sales order.
        /// </summary>
        /// <returns>The delivery note, and the logistic units.</returns>
        public KeyValuePair<Collection<DocumentRef>, Collection<int>> AddPurchaseDeliveryNoteListOfLogisticUnits(string cardCode, string dockCode, Collection<LogisticUnitGoodsReceipt> logisticUnits,
            string supplierReference, int? containerDocEntry, Collection<QualityValueInfo> qualityValues, Dictionary<string, PmxParameterValue> parameters)
        {
            var documents = new Collection<DocumentRef>();
            var units = new Collection<int>();
            PmxParameterValue pickListType;
            string pickListTypeCode = parameters != null && parameters.TryGetValue("PickListType", out pickListType) ? pickListType.ValueCode : null;
            int docEntry = ProviderSql.Insert(Connection, "INSERT INTO OPDN (ObjType, CardCode, NumAtCard, ContainerDocEntry, PickListType) VALUES ('20', @p0, @p1, @p2, @p3)",
                cardCode, supplierReference, containerDocEntry, pickListTypeCode);
            Connection.ExecuteNonQuery("UPDATE OPDN SET DocNum = DocEntry WHERE DocEntry = @p0", docEntry);
            int lineNum = 0;
            var luidProvider = new PmxLogisticUnitIDProvider(Connection);
            var itriProvider = new PmxItemTransactionalInfoProvider(Connection);
            foreach (LogisticUnitGoodsReceipt unit in logisticUnits)
            {
                int luid = unit.LogUnitIdentKey ?? luidProvider.GenerateNewLogisticUnit(null);
                units.Add(luid);
                foreach (LogisticUnitItemGoodReceipt item in unit.ItemsOnLogisticUnit)
                {
                    int? itri = itriProvider.GetItemTransactionalInfoKey(item.ItemCode, item.BatchNumber1, item.BatchNumber2, item.BestBeforeDate);
                    if (itri == null && !string.IsNullOrEmpty(item.BatchNumber1))
                    {
                        itri = ProviderSql.Insert(Connection, "INSERT INTO PMX_ITRI (ItemCode, BatchNumber, InternalBatchNumber, BestBeforeDate) VALUES (@p0, @p1, @p2, @p3)",
                            item.ItemCode, item.BatchNumber1, item.BatchNumber2, item.BestBeforeDate.HasValue ? item.BestBeforeDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : null);
                    }
                    string baseType = item.PurchaseDocumentRef != null ? item.PurchaseDocumentRef.DocType : null;
                    int? baseEntry = item.PurchaseDocumentRef != null ? item.PurchaseDocumentRef.DocEntry : (int?)null;
                    Connection.ExecuteNonQuery("INSERT INTO PDN1 (DocEntry, LineNum, ItemCode, Quantity, BaseType, BaseEntry, BaseLine, ItemTransactionalInfoKey, LogUnitIdentKey, StorLocCode) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                        docEntry, lineNum++, item.ItemCode, item.Quantity, baseType, baseEntry, item.PurchaseDocumentLineNum, itri, luid, dockCode);
                    Connection.ExecuteNonQuery("INSERT INTO PMX_INVT (ItemCode, ItemTransactionalInfoKey, StorLocCode, LogUnitIdentKey, SSCC, Quantity, QualityStatusCode) SELECT @p0, @p1, @p2, @p3, SSCC, @p4, 'RELEASED' FROM PMX_LUID WHERE InternalKey = @p3",
                        item.ItemCode, itri, dockCode, luid, item.Quantity);
                    Connection.ExecuteNonQuery("INSERT INTO PMX_INVD (TransType, BaseType, BaseEntry, BaseLine, ItemCode, ItemTransactionalInfoKey, StorLocCode, LogUnitIdentKey, Quantity) VALUES ('20', @p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                        baseType ?? "20", baseEntry ?? docEntry, item.PurchaseDocumentLineNum, item.ItemCode, itri, dockCode, luid, item.Quantity);
                    if (baseEntry != null && item.PurchaseDocumentLineNum != null)
                    {
                        string lineTable = baseType == "18" ? "PCH1" : "POR1";
                        Connection.ExecuteNonQuery("UPDATE " + lineTable + " SET OpenInvQty = OpenInvQty - @p2 * IFNULL(NumPerMsr, 1), OpenCreQty = OpenCreQty - @p2, LineStatus = CASE WHEN OpenCreQty - @p2 <= 0 THEN 'C' ELSE LineStatus END WHERE DocEntry = @p0 AND LineNum = @p1",
                            baseEntry, item.PurchaseDocumentLineNum, item.Quantity);
                        Connection.ExecuteNonQuery("INSERT INTO PMX_INLD (BaseType, BaseEntry, BaseLine, ItemCode, ItemTransactionalInfoKey, Quantity, StorLocCode, LogUnitIdentKey, QualityStatusCode) " +
                            "SELECT '17', BaseEntry, BaseLine, @p2, @p3, @p4, @p5, @p6, 'RELEASED' FROM " + lineTable + " WHERE DocEntry = @p0 AND LineNum = @p1 AND BaseType = 17",
                            baseEntry, item.PurchaseDocumentLineNum, item.ItemCode, itri, item.Quantity, dockCode, luid);
                    }
                }
            }
            documents.Add(new DocumentRef(SboObjectType.PurchaseDeliveryNotes, docEntry) { DocumentNumber = docEntry });
            return new KeyValuePair<Collection<DocumentRef>, Collection<int>>(documents, units);
        }
    }

    /// <summary>Reports printed on events: the reports set up for the event (PMX_PREP) become print jobs (PMX_PRJO).</summary>
    public class PmxPrintReportProvider : SboProvider
    {
        public PmxPrintReportProvider(PmxDbConnection connection) : base(connection)
        {
        }

        /// <summary>Prints the event's reports once per set of parameters; asks to reprint when a printed report is set up so.</summary>
        /// <returns>The number of print jobs.</returns>
        public int PrintReportsForEventWithParametersCollection(PmxPrintReportEventType eventType, string locationCode, string deviceCode, Collection<Dictionary<string, object>> parameterSets,
            bool isReprint, ref bool askReprint)
        {
            int count = 0;
            foreach (var parameters in parameterSets ?? new Collection<Dictionary<string, object>>())
            {
                string text = string.Join(";", parameters.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
                count += Print(eventType, locationCode, deviceCode, null, text, isReprint, ref askReprint);
            }
            return count;
        }

        /// <summary>Prints the event's reports for the document.</summary>
        /// <returns>The number of print jobs.</returns>
        public int PrintReportsForEvent(PmxPrintReportEventType eventType, string locationCode, string deviceCode, int docEntry, ref bool askReprint)
        {
            return Print(eventType, locationCode, deviceCode, docEntry, null, false, ref askReprint);
        }

        private int Print(PmxPrintReportEventType eventType, string locationCode, string deviceCode, int? docEntry, string parameters, bool isReprint, ref bool askReprint)
        {
            DataTable reports = Connection.ExecuteDataSet("SELECT ReportCode, AskReprint FROM PMX_PREP WHERE EventType = @p0 AND (StorLocCode IS NULL OR StorLocCode = @p1)", eventType.ToString(), locationCode).Tables[0];
            foreach (DataRow report in reports.Rows)
            {
                Connection.ExecuteNonQuery("INSERT INTO PMX_PRJO (ReportCode, EventType, DeviceCode, StorLocCode, DocEntry, Parameters, IsReprint) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                    report["ReportCode"], eventType.ToString(), deviceCode, locationCode, docEntry, parameters, isReprint ? "Y" : "N");
                askReprint |= ProviderSql.IsYes(report["AskReprint"]);
            }
            return reports.Rows.Count;
        }
    }

    /// <summary>Storage locations (PMX_OSSL) and what may be stored on them.</summary>
    public class PmxOseStorageLocationProvider : SboProvider
    {
        public PmxOseStorageLocationProvider(PmxDbConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// Whether the item may be stored on the location: the location is active, and an item with zone types only goes
        /// to a location whose zone has one of them.
        /// </summary>
        public bool CanItemBeStoredOnStorageLocation(string itemCode, string locationCode, PmxStorageLocationCanItemBeStoredInfo info)
        {
            if (!ProviderSql.IsYes(Connection.ExecuteScalar("SELECT IsActive FROM PMX_OSSL WHERE Code = @p0", locationCode)))
            {
                return false;
            }
            if (Convert.ToInt32(Connection.ExecuteScalar("SELECT COUNT(*) FROM PMX_ITZT WHERE ItemCode = @p0", itemCode)) == 0)
            {
                return true;
            }
            return Convert.ToInt32(Connection.ExecuteScalar(
                "SELECT COUNT(*) FROM PMX_OSEL e INNER JOIN PMX_LZZT z ON z.ParentCode = e.PmxZoneCode INNER JOIN PMX_ITZT i ON i.ZoneTypeCode = z.ZoneTypeCode WHERE e.Code = @p0 AND i.ItemCode = @p1",
                locationCode, itemCode)) > 0;
        }

        /// <summary>Whether each of the items may be stored on the location.</summary>
        public bool CanItemsBeStoredOnStorageLocation(string locationCode, Dictionary<string, PmxStorageLocationCanItemBeStoredInfo> infoPerItemCode)
        {
            return infoPerItemCode == null || infoPerItemCode.All(i => CanItemBeStoredOnStorageLocation(i.Key, locationCode, i.Value));
        }

        public bool IsLocationLocked(string locationCode)
        {
            return ProviderSql.IsYes(Connection.ExecuteScalar("SELECT IsLocked FROM PMX_OSSL WHERE Code = @p0", locationCode));
        }
    }

    /// <summary>The locations where warehouse automation takes goods in.</summary>
    public class PmxOseWarehouseAutomationProvider : SboProvider
    {
        public PmxOseWarehouseAutomationProvider(PmxDbConnection connection) : base(connection)
        {
        }

        public Collection<string> GetAllInputLocationsForWA(bool onlyActive)
        {
            DataTable table = Connection.ExecuteDataSet("SELECT Code FROM PMX_OSSL WHERE IsWaInputLocation = 'Y' AND (@p0 = 0 OR IsActive = 'Y') ORDER BY Code", onlyActive ? 1 : 0).Tables[0];
            return new Collection<string>(table.Rows.Cast<DataRow>().Select(r => (string)r[0]).ToList());
        }
    }

    /// <summary>Business partners (OCRD) and what their receptions ask for.</summary>
    public class PmxBusinessPartnerProvider : SboProvider
    {
        public PmxBusinessPartnerProvider(SboConnection connection) : base(connection)
        {
        }

        public PmxBusinessPartnerInfo GetBusinessPartnerInfo(string cardCode)
        {
            object name = Connection.ExecuteScalar("SELECT CardName FROM OCRD WHERE CardCode = @p0", cardCode);
            return name == null ? null : new PmxBusinessPartnerInfo { CardCode = cardCode, CardName = (string)name };
        }

        public bool NeedToEnterSupplierPalletNumber(string cardCode)
        {
            return IsSet(cardCode, "U_PMX_ESPN");
        }

        public bool CheckIfLabelScanningAllowedOnReception(string cardCode)
        {
            return IsSet(cardCode, "U_PMX_ALSR");
        }

        public bool CheckIfLogisticCarriersAreAllowedOnReception(string cardCode)
        {
            return IsSet(cardCode, "U_PMX_ALCR");
        }

        private bool IsSet(string cardCode, string column)
        {
            return ProviderSql.IsYes(Connection.ExecuteScalar("SELECT " + column + " FROM OCRD WHERE CardCode = @p0", cardCode));
        }
    }

    /// <summary>General functions: the best before date of received items.</summary>
    public class PmxGeneralProvider : SboProvider
    {
        public PmxGeneralProvider(PmxDbConnection connection) : base(connection)
        {
        }

        /// <summary>Today plus the item's shelf life in days (OITM.U_PMX_BBDD); no date when the item has none.</summary>
        public GeneratedBestBeforeDateReception GenerateBestBeforeDateForReception(string itemCode)
        {
            object days = Connection.ExecuteScalar("SELECT U_PMX_BBDD FROM OITM WHERE ItemCode = @p0", itemCode);
            return new GeneratedBestBeforeDateReception { BestBeforeDate = days == null ? (DateTime?)null : DateTime.Today.AddDays(Convert.ToInt32(days)) };
        }
    }

    /// <summary>Batch numbers generated on reception: the document, its line and the item.</summary>
    public class PmxBatchNumberReceptionProvider : SboProvider
    {
        public PmxBatchNumberReceptionProvider(PmxDbConnection connection) : base(connection)
        {
        }

        public GeneratedBatchNumberReception GenerateBatchNumber1ForReception(DocumentRef document, int? lineNum, string itemCode, string supplierBatch)
        {
            return Generate("B1", document, lineNum, itemCode, supplierBatch);
        }

        public GeneratedBatchNumberReception GenerateBatchNumber2ForReception(DocumentRef document, int? lineNum, string itemCode, string supplierBatch)
        {
            return Generate("B2", document, lineNum, itemCode, supplierBatch);
        }

        private static GeneratedBatchNumberReception Generate(string prefix, DocumentRef document, int? lineNum, string itemCode, string supplierBatch)
        {
            string batch = string.Format(CultureInfo.InvariantCulture, "{0}-{1}-{2}-{3}", prefix, document == null ? 0 : document.DocEntry, lineNum ?? 0, itemCode);
            return new GeneratedBatchNumberReception { BatchNumber = string.IsNullOrEmpty(supplierBatch) ? batch : supplierBatch };
        }
    }

    /// <summary>SSCC numbers.</summary>
    public class PmxSSCCProvider : SboProvider
    {
        public PmxSSCCProvider(PmxDbConnection connection) : base(connection)
        {
        }

        /// <summary>Whether the SSCC has 18 digits of which the last is the GS1 check digit of the others.</summary>
        public bool IsValidChecksumSSCC(string sscc)
        {
            if (sscc == null || sscc.Length != 18 || !sscc.All(char.IsDigit))
            {
                return false;
            }
            int sum = 0;
            for (int i = 0; i < 17; i++)
            {
                sum += (sscc[16 - i] - '0') * (i % 2 == 0 ? 3 : 1);
            }
            return (10 - sum % 10) % 10 == sscc[17] - '0';
        }
    }

    /// <summary>Packaging types of items.</summary>
    public class PmxPackagingTypeProvider : SboProvider
    {
        public PmxPackagingTypeProvider(PmxDbConnection connection) : base(connection)
        {
        }
    }

    public partial class PmxLogisticUnitIDProvider
    {
        /// <summary>The logistic unit with that SSCC; -1 when there is none.</summary>
        public int GetLUIDBySSCC(string sscc)
        {
            object key = Connection.ExecuteScalar("SELECT InternalKey FROM PMX_LUID WHERE SSCC = @p0", sscc);
            return key == null ? -1 : Convert.ToInt32(key);
        }

        public string GetSSCCByLUID(int logUnitIdentKey)
        {
            return Connection.ExecuteScalar("SELECT SSCC FROM PMX_LUID WHERE InternalKey = @p0", logUnitIdentKey) as string;
        }
    }

    public partial class PmxItemTransactionalInfoProvider
    {
        /// <summary>The key of the item's batch with those batch numbers and best before date; null when there is none.</summary>
        public int? GetItemTransactionalInfoKey(string itemCode, string batchNumber, string batchNumber2, DateTime? bestBeforeDate)
        {
            object key = Connection.ExecuteScalar(
                "SELECT InternalKey FROM PMX_ITRI WHERE ItemCode = @p0 AND IFNULL(BatchNumber, '') = IFNULL(@p1, '') AND IFNULL(InternalBatchNumber, '') = IFNULL(@p2, '') AND IFNULL(BestBeforeDate, '') = IFNULL(@p3, '')",
                itemCode, batchNumber, batchNumber2, bestBeforeDate.HasValue ? bestBeforeDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : null);
            return key == null ? (int?)null : Convert.ToInt32(key);
        }
    }

    public partial class PmxItemAllConnectionsProvider
    {
        private readonly Dictionary<string, PmxItemInfo> m_cache = new Dictionary<string, PmxItemInfo>();

        /// <summary>The item with its packaging types, read once per provider.</summary>
        public PmxItemInfo GetCachedItemInfo(string itemCode)
        {
            PmxItemInfo info;
            if (!m_cache.TryGetValue(itemCode, out info))
            {
                info = GetItemInfo(itemCode);
                if (info != null)
                {
                    DataTable types = Connection.ExecuteDataSet(
                        "SELECT i.PackagingTypeCode, t.Name, i.Quantity, i.BarCode, i.HideDuringEnteringQuantity FROM PMX_IPTY i LEFT JOIN PMX_PATY t ON t.Code = i.PackagingTypeCode WHERE i.ItemCode = @p0 ORDER BY i.Quantity DESC",
                        itemCode).Tables[0];
                    info.ListOfPackagingTypes = new Collection<PmxItemPackagingTypeInfo>(types.Rows.Cast<DataRow>().Select(r => new PmxItemPackagingTypeInfo
                    {
                        PackagingTypeCode = (string)r[0],
                        PackagingTypeName = r[1] as string,
                        Quantity = Convert.ToDouble(r[2]),
                        Barcodes = new Collection<string>(r[3] is string ? new List<string> { (string)r[3] } : new List<string>()),
                        HideDuringEnteringQuantity = ProviderSql.IsYes(r[4]),
                    }).ToList());
                }
                m_cache[itemCode] = info;
            }
            return info;
        }
    }
}
