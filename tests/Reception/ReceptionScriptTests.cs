/*
 * Tests the reception workflow script in parts. Script creates it through the workflow factory,
 * and Database seeds the reception data plus the reception settings and report setup. Each test
 * sets the script fields a data manipulator reads, calls that manipulator directly and checks the
 * fields it fills or the rows it writes. The barcode tests build scanned data with chosen GS1
 * identifiers and check each detection method against it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Fensanix.Foundation.Barcode;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.GS1;
using Fensanix.Foundation.Workflows;
using Fensanix.Foundation.Workflows.Parameters;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.WorkflowScripts;
using Xunit;

namespace Enterprise.Tests.Reception
{
    /// <summary>The reception script as the host creates it, its data manipulators (P_*) on the stand-in database, and its barcode checks.</summary>
    public class ReceptionScriptTests
    {
        /// <summary>The reception's parameters (property PDNGEN): PD-ASIB and PD-CDPLT set, PD-ERBI and PD-AEOQ at their defaults; the reports of the events.</summary>
        private const string Settings = @"
INSERT INTO PMX_PROP (Code, ExtensionCode) VALUES ('PDNGEN', 'PDNEXT');
INSERT INTO PMX_EXPA (Code, ExtensionCode, ConvertorCode, DefaultValue, ShortCode) VALUES ('PDN_ASIB', 'PDNEXT', 'CONVBOOL', 'False', 'PD-ASIB'),
 ('PDN_ERBI', 'PDNEXT', 'CONVBOOL', 'False', 'PD-ERBI'), ('PDN_AEOQ', 'PDNEXT', 'CONVBOOL', 'False', 'PD-AEOQ'), ('PDN_CDPLT', 'PDNEXT', 'CONVSTR', NULL, 'PD-CDPLT');
INSERT INTO PMX_PAVA (PropertyCode, ParameterCode, Value) VALUES ('PDNGEN', 'PDN_ASIB', 'True'), ('PDNGEN', 'PDN_CDPLT', 'XD');
INSERT INTO PMX_PAVV (ParameterCode, Value, Description) VALUES ('PDN_CDPLT', 'XD', 'Cross dock');
INSERT INTO PMX_PREP (EventType, ReportCode, StorLocCode, AskReprint) VALUES ('GoodsReceiptLogisticUnitsCreated', 'LULABEL', NULL, 'Y'), ('GoodsReceiptCreated', 'GRDOC', 'D2', 'N');";

        /// <summary>
        /// Each call returns a newly seeded connection, so tests that pass Database() straight into
        /// a call get a copy no other test uses.
        /// </summary>
        private static SboConnection Database()
        {
            SboConnection conn = ReceptionData.Create();
            conn.ExecuteNonQuery(Settings);
            return conn;
        }

        /// <summary>
        /// Created by its registered name and cast to the concrete type so tests can reach its
        /// fields and P_ methods; the cast throws InvalidCastException if the name yields another
        /// type.
        /// </summary>
        private static WorkflowScript_MelretixReceptionScript Script()
        {
            var factory = new WorkflowInstanceFactory(typeof(WorkflowScript_MelretixReceptionScript).Assembly);
            return (WorkflowScript_MelretixReceptionScript)factory.Create("MelretixReceptionScript", null);
        }

        private static object Scalar(PmxDbConnection conn, string sql)
        {
            return conn.ExecuteScalar(sql);
        }

        [Fact]
        public void P3ReadsTheReceptionSettingsAndTheInputLocationsOfWarehouseAutomation()
        {
            // PD-ASIB is stored as 'True', so autoSelectInternalBatch is expected true; PD-ERBI
            // has no stored value and its default 'False' is expected. L2 is the only active input
            // location, since L3 is marked too but inactive.
            var script = Script();
            script.P_3_ExecuteDataManipulator(Database(), null);
            Assert.True(script.autoSelectInternalBatch);
            Assert.False(script.allowToEnterReason);
            Assert.Equal(new[] { "L2" }, script.listOfLocationsForWA);
        }

        /// <summary>
        /// With CrossDocking bound to true, the stored PD-CDPLT value XD and its description from
        /// PMX_PAVV are expected; unbound, no pick-list type is read. PD-AEOQ stays at its default
        /// false in both cases.
        /// </summary>
        [Theory]
        [InlineData(true, "XD/Cross dock")]
        [InlineData(null, null)]
        public void P6ReadsThePickListTypeOfCrossDockingOnlyWhenCrossDockingIsBound(bool? crossDocking, string expected)
        {
            var script = Script();
            if (crossDocking.HasValue)
            {
                script.BindParameters(new ReadOnlyBinder<bool>("CrossDocking", crossDocking.Value));
            }
            script.P_6_ExecuteDataManipulator(Database(), null);
            var type = script.crossDockingPickListType;
            Assert.Equal(expected, type == null ? null : type.ValueCode + "/" + type.ValueDescription);
            Assert.False(script.allowToExceedOrderedQuantity);
        }

        [Fact]
        public void P10PrintsTheLogisticUnitReportsOncePerUnitAndAsksToReprint()
        {
            var conn = Database();
            var script = Script();
            // Event GoodsReceiptLogisticUnitsCreated has report LULABEL with no location and
            // AskReprint 'Y'. Two parameter sets, for units 100 and 101, give the expected two
            // jobs, stored as 'LUID=' plus the unit.
            script.currentDockCode = "D1";
            script.deviceID = "DEV1";
            script.listOfListOfParameters = new Collection<Dictionary<string, object>> { new Dictionary<string, object> { { "LUID", 100 } }, new Dictionary<string, object> { { "LUID", 101 } } };
            Assert.Equal(2, script.P_10_ExecuteDataManipulator(conn, null));
            Assert.True(script.askReprint);
            Assert.Equal("LUID=100,LUID=101", ReceptionData.Column(conn, "SELECT Parameters FROM PMX_PRJO WHERE ReportCode = 'LULABEL' ORDER BY InternalKey", "Parameters"));
        }

        [Fact]
        public void P23PrintsTheGoodsReceiptReportsOfTheDock()
        {
            var conn = Database();
            var script = Script();
            // GRDOC is set up for dock D2 with AskReprint 'N', so on D2 one job for delivery note
            // 7 is expected and askReprint stays false.
            script.currentDockCode = "D2";
            script.docRef = new DocumentRef(SboObjectType.PurchaseDeliveryNotes, 7);
            Assert.Equal(1, script.P_23_ExecuteDataManipulator(conn, null));
            Assert.False(script.askReprint);
            Assert.Equal("GRDOC/7", ReceptionData.Column(conn, "SELECT ReportCode || '/' || DocEntry AS Job FROM PMX_PRJO", "Job"));
        }

        [Fact]
        public void P11AddsTheDeliveryNoteOfTheUnitsAndLocksCrossDockedStockForTheSalesOrder()
        {
            var conn = Database();
            var script = Script();
            // CrossDocking is bound and P_6 run first, so crossDockingPickListType holds XD, which
            // the delivery note header is expected to carry as PickListType.
            script.BindParameters(new ReadOnlyBinder<bool>("CrossDocking", true));
            script.P_6_ExecuteDataManipulator(conn, null);
            script.cardCode = "S1";
            script.currentDockCode = "D2";
            script.supplierRef = "SR";
            script.purchaseDeliveryNoteList = new Collection<LogisticUnitGoodsReceipt> { new LogisticUnitGoodsReceipt(), new LogisticUnitGoodsReceipt() };
            script.purchaseDeliveryNoteList[0].ItemsOnLogisticUnit.Add(new LogisticUnitItemGoodReceipt { ItemCode = "I1", Quantity = 3, BatchNumber1 = "NEW", PurchaseDocumentRef = new DocumentRef("22", 10), PurchaseDocumentLineNum = 0 });
            script.purchaseDeliveryNoteList[1].ItemsOnLogisticUnit.Add(new LogisticUnitItemGoodReceipt { ItemCode = "I1", Quantity = 5, PurchaseDocumentRef = new DocumentRef("22", 13), PurchaseDocumentLineNum = 0 });
            // One delivery note is expected in result.Key, and two distinct values in
            // result.Value.
            var result = script.P_11_ExecuteDataManipulator(conn, null);
            Assert.Equal("20/S1/SR/XD", ReceptionData.Column(conn, "SELECT ObjType || '/' || CardCode || '/' || NumAtCard || '/' || PickListType AS D FROM OPDN WHERE DocEntry = " + result.Key.Single().DocEntry, "D"));
            Assert.Equal(2, result.Value.Distinct().Count());
            Assert.Equal("10/5/O,13/0/C", ReceptionData.Column(conn, "SELECT DocEntry || '/' || OpenCreQty || '/' || LineStatus AS L FROM POR1 WHERE DocEntry IN (10, 13) AND LineNum = 0 ORDER BY DocEntry", "L")
                .Replace(".0", ""));
            // Of the stock rows on D2, the first carries batch NEW and the second has no batch
            // row, hence the empty value after the comma.
            Assert.Equal("NEW,", ReceptionData.Column(conn, "SELECT i.BatchNumber FROM PMX_INVT v LEFT JOIN PMX_ITRI i ON i.InternalKey = v.ItemTransactionalInfoKey WHERE v.StorLocCode = 'D2' ORDER BY v.InternalKey", "BatchNumber"));
            // One lock row for sales order 1 is seeded; a second is expected after the receipt.
            Assert.Equal(2L, Scalar(conn, "SELECT COUNT(*) FROM PMX_INLD WHERE BaseType = '17' AND BaseEntry = 1"));
        }

        [Fact]
        public void P16ChecksThatEachItemMayBeStoredOnTheDestination()
        {
            var script = Script();
            script.destinationLocation = "L1";
            // L1 lies in zone Z1 of type COLD, the zone type given to both I1 and I3, and the
            // check is expected to pass.
            script.canItemBeStoredInfoPerItemCode = new[] { "I1", "I3" }.ToDictionary(i => i, i => new PmxStorageLocationCanItemBeStoredInfo());
            Assert.True(script.P_16_ExecuteDataManipulator(Database(), null));
        }

        [Fact]
        public void P18FindsTheBatchOfTheReceivedItem()
        {
            var script = Script();
            // These values match ITRI key 1 exactly, so key 1 is expected.
            script.info = new LogisticUnitItemGoodReceipt { ItemCode = "I1", BatchNumber1 = "B1", BatchNumber2 = "IB1", BestBeforeDate = new DateTime(2030, 1, 1) };
            Assert.Equal(1, script.P_18_ExecuteDataManipulator(Database(), null));
        }

        [Fact]
        public void P19ListsThePurchaseOrdersReceivedOnTheDockWhoseSalesOrderIsNotPicked()
        {
            var script = Script();
            script.dockCode = "D1";
            var conn = Database();
            Assert.Equal("13", string.Join(",", script.P_19_ExecuteSqlForDataSet(conn, null).Tables[0].Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToString(r["PoId"], CultureInfo.InvariantCulture))));
        }

        [Fact]
        public void P22PicksTheCrossDockedStockForTheSalesOrder()
        {
            var conn = Database();
            var script = Script();
            // These values point at the seeded lock of 5 of I1 on unit 100 at D1 for sales order 1
            // and order 13. A released pick list on the generated wave is expected, its line
            // picked in full (5) and closed. The locks for it and for the sales order are expected
            // to be gone, and the stock to stay on D1 under the pick-list line's unit rather than
            // unit 100.
            script.salesOrderDocEntry = 1;
            script.whsInfo = new PmxOseWarehouseInfo { PmxWarehouseCode = "PW1" };
            script.dockCode = "D1";
            script.purchaseOrderToCrossDock = 13;
            script.P_22_ExecuteDataManipulator(conn, null);
            // Value throws InvalidOperationException if no pick list was generated, failing the
            // test at this point.
            int pickList = script.generatedPickListDocEntry.Value;
            Assert.Equal("R/" + script.generatedWaveKey, ReceptionData.Column(conn, "SELECT PickListStatus || '/' || WaveKey AS P FROM PMX_PLHE WHERE DocEntry = " + pickList, "P"));
            Assert.Equal("I1/5/C", ReceptionData.Column(conn, "SELECT ItemCode || '/' || QtyPicked || '/' || PickListLineStatus AS L FROM PMX_PLLI WHERE DocEntry = " + pickList, "L").Replace(".0", ""));
            Assert.Equal(0L, Scalar(conn, "SELECT COUNT(*) FROM PMX_INLD WHERE BaseEntry = " + pickList + " OR (BaseType = '17' AND BaseEntry = 1)"));
            Assert.Equal("I1/5/D1", ReceptionData.Column(conn, "SELECT v.ItemCode || '/' || v.Quantity || '/' || v.StorLocCode AS S FROM PMX_INVT v JOIN PMX_PLLI l ON l.LogUnitIdentKey = v.LogUnitIdentKey WHERE l.DocEntry = " + pickList, "S").Replace(".0", ""));
            Assert.Equal(0L, Scalar(conn, "SELECT COUNT(*) FROM PMX_INVT WHERE ItemCode = 'I1' AND LogUnitIdentKey = 100"));
        }

        /// <summary>A scanned barcode: "plain" (no GS1 data), or GS1 data as application identifiers, e.g. "00,15" (SSCC and best before date).</summary>
        private static BarcodeContainer Barcode(string spec)
        {
            // A null spec stands for nothing scanned.
            if (spec == null)
            {
                return null;
            }
            if (spec == "plain")
            {
                // A plain scan carries a code but no GS1 data object.
                return new BarcodeContainer("5400000000011", null);
            }
            // Each listed identifier sets one field to a fixed value and unlisted fields stay
            // null; for example, '02,37' sets GTINLU and a Count of 5 but no Gtin.
            var ais = spec.Split(',');
            return new BarcodeContainer(spec, new GS1Data
            {
                Sscc = ais.Contains("00") ? "000000000000001007" : null,
                Gtin = ais.Contains("01") ? "05400000000011" : null,
                GTINLU = ais.Contains("02") ? "05400000000011" : null,
                LotNumber = ais.Contains("10") ? "B1" : null,
                BestBeforeDate = ais.Contains("15") ? new DateTime(2030, 1, 1) : (DateTime?)null,
                Count = ais.Contains("37") ? 5 : (int?)null,
            });
        }

        /// <summary>
        /// Each check is paired with data that has or lacks its identifier. A product needs 01, and
        /// an SSCC alone does not count. A logistic unit is found from 02 with 37, and a quantity
        /// needs 37 beside 02. A plain code or no scan answers false.
        /// </summary>
        [Theory]
        [InlineData("Product", "01", true)]
        [InlineData("Product", "00", false)]
        [InlineData("Product", null, false)]
        [InlineData("LU", "02,37", true)]
        [InlineData("LU", "01", false)]
        [InlineData("LU", "plain", false)]
        [InlineData("SSCC", "00", true)]
        [InlineData("SSCC", "01", false)]
        [InlineData("SSCC", null, false)]
        [InlineData("BestBeforeDate", "01,15", true)]
        [InlineData("BestBeforeDate", "01", false)]
        [InlineData("Quantity", "02,37", true)]
        [InlineData("Quantity", "02", false)]
        [InlineData("Quantity", "plain", false)]
        [InlineData("BatchNumber", "01,10", true)]
        [InlineData("BatchNumber", "01", false)]
        public void BarcodeChecksAnswerFromTheScannedData(string check, string spec, bool expected)
        {
            var script = Script();
            BarcodeContainer barcode = Barcode(spec);
            // Three checks take the GS1 data rather than the container, and a missing scan passes
            // null to those as well.
            GS1Data gs1 = barcode == null ? null : barcode.GS1DataObject;
            bool found;
            switch (check)
            {
                case "Product": found = script.IsProductOnBarcode(barcode); break;
                case "LU": found = script.IsLUOnBarcode(barcode); break;
                case "SSCC": found = script.IsSSCCOnBarcode(gs1); break;
                case "BestBeforeDate": found = script.IsBestBeforeDateOnBarcode(gs1); break;
                case "Quantity": found = script.IsQuantityOnBarcode(barcode); break;
                default: found = script.IsBatchNumberOnBarcode(gs1); break;
            }
            Assert.Equal(expected, found);
        }
    }
}
