/*
 * Exercises the reception script's query builders on a freshly seeded reception database. Each
 * test builds the SQL with chosen filters, runs it and compares a comma-joined column with the
 * seeded rows the filters should keep, in the order the query returns them. Where the order is not
 * under test, Sorted makes the comparison order-free. One test expects a builder to refuse
 * document type '17' with an ArgumentException before any SQL runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Xunit;
using static Fensanix.Foundation.Data.Sbo.Utilities.SboCommands;
using Query = Fensanix.Sbo.Logex.WorkflowScripts.WorkflowScript_MelretixReceptionScript.BuildQuery;

namespace Enterprise.Tests.Reception
{
    /// <summary>The reception's query builders, run on the stand-in database with rows that each filter and branch keeps or drops.</summary>
    public class ReceptionQueryTests
    {
        /// <summary>
        /// Invariant culture, handed to the builders that take a culture and used to parse the test
        /// dates.
        /// </summary>
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// Splits on commas and sorts ordinally, so 'B2,B1' and 'B1,B2' compare equal; an empty
        /// input stays a single empty value.
        /// </summary>
        private static string Sorted(string values)
        {
            return string.Join(",", values.Split(',').OrderBy(v => v, StringComparer.Ordinal));
        }

        /// <summary>
        /// InlineData cannot hold a DocumentRef, so theories pass a type string and an entry; a
        /// null type yields a null reference, and the entry, 0 in those rows, goes unused.
        /// </summary>
        private static DocumentRef Doc(string type, int docEntry)
        {
            return type == null ? null : new DocumentRef(type, docEntry);
        }

        /// <summary>
        /// Expected values are DocNum values: orders 10, 11 and 13 give 110, 111 and 113, and
        /// closed order 12 (112) never appears. S1 owns orders 10 and 13, and GTIN 222 is I2's
        /// CodeBars, found only on order 11. Warehouse W2 keeps order 11, and cross docking keeps
        /// 113, the only order with a line based on another document. Asking for reserve invoices
        /// adds 120, listed first.
        /// </summary>
        [Theory]
        [InlineData(null, null, false, false, null, "110,111,113")]
        [InlineData("S1", null, false, false, null, "110,113")]
        [InlineData(null, "222", false, false, null, "111")]
        [InlineData(null, null, false, true, "W2", "111")]
        [InlineData(null, null, true, false, null, "113")]
        [InlineData(null, null, false, true, null, "120,110,111,113")]
        public void OpenPurchaseOrdersAndReserveInvoices(string cardCode, string gtin, bool crossDocking, bool reserveInvoices, string warehouse, string expected)
        {
            var conn = ReceptionData.Create();
            string sql = Query.GetPOsOrderByPONumber(cardCode, gtin, crossDocking, reserveInvoices, warehouse, new DbTool());
            Assert.Equal(expected, ReceptionData.Column(conn, sql, "PoNumber"));
        }

        /// <summary>
        /// Arguments are vendor, GTIN, document, card code, unit, no frozen, distinct, cross
        /// docking, container and line columns. '+open' marks results that carry an OpenCreQty
        /// column. I4, not an inventory item, is never listed. ReceiveOrPurchase keeps purchase
        /// items I1 and I3, Sell keeps sale items I2 and I3, and noFrozen drops I2. With order 10,
        /// line columns come back unless distinct is set. Container 31, linked to order 13's two
        /// lines, keeps only I1 under cross docking.
        /// </summary>
        [Theory]
        [InlineData(null, null, null, 0, null, PackagingUnit.InventoryPackagingUnit, false, false, false, null, false, "I1,I2,I3")]
        [InlineData("S1", null, null, 0, null, PackagingUnit.InventoryPackagingUnit, false, false, false, null, false, "I1,I3")]
        [InlineData(null, "1110", null, 0, null, PackagingUnit.InventoryPackagingUnit, false, false, false, null, false, "I1")]
        [InlineData(null, null, null, 0, null, PackagingUnit.ReceiveOrPurchase, false, false, false, null, false, "I1,I3")]
        [InlineData(null, null, null, 0, null, PackagingUnit.Sell, false, false, false, null, false, "I2,I3")]
        [InlineData(null, null, null, 0, null, PackagingUnit.InventoryPackagingUnit, true, false, false, null, false, "I1,I3")]
        [InlineData(null, null, null, 0, "S1", PackagingUnit.InventoryPackagingUnit, false, false, false, null, false, "I2,I3,I1")]
        [InlineData(null, null, "22", 10, null, PackagingUnit.InventoryPackagingUnit, false, false, false, null, false, "I3,I1+open")]
        [InlineData(null, null, "22", 10, null, PackagingUnit.InventoryPackagingUnit, false, true, false, null, false, "I3,I1")]
        [InlineData(null, null, "22", 10, null, PackagingUnit.InventoryPackagingUnit, false, false, false, null, true, "I1,I3+open")]
        [InlineData(null, null, "22", 13, null, PackagingUnit.InventoryPackagingUnit, false, false, true, null, false, "I1+open")]
        [InlineData(null, null, "18", 20, null, PackagingUnit.InventoryPackagingUnit, false, false, false, null, true, "I1+open")]
        [InlineData(null, null, null, 0, null, PackagingUnit.InventoryPackagingUnit, false, false, false, null, true, "I1,I2,I3")]
        [InlineData(null, null, null, 0, null, PackagingUnit.InventoryPackagingUnit, false, false, false, 30, false, "I2+open")]
        [InlineData(null, null, null, 0, null, PackagingUnit.InventoryPackagingUnit, false, false, true, 31, false, "I1+open")]
        public void ItemsToReceive(string vendor, string gtin, string docType, int docEntry, string cardCode, PackagingUnit unit, bool noFrozen, bool distinct, bool crossDocking,
            int? container, bool lineColumns, string expected)
        {
            var conn = ReceptionData.Create();
            string sql = Query.GetCodeNameItemsOrderByName(vendor, gtin, Doc(docType, docEntry), cardCode, unit, noFrozen, distinct, crossDocking, container, lineColumns, new DbTool());
            var table = conn.ExecuteDataSet(sql).Tables[0];
            // ReceptionData.Column runs the SQL a second time; the table from the first run is
            // used only to look at its columns.
            Assert.Equal(expected, ReceptionData.Column(conn, sql, "ProductCode") + (table.Columns.Contains("OpenCreQty") ? "+open" : ""));
        }

        [Fact]
        public void ItemsToReceiveCarryTheBarcodeOfTheAskedUnitElseTheirOwn()
        {
            var conn = ReceptionData.Create();
            // Every item gets inventory unit 1 and purchase unit 2, but only I1 gets barcodes.
            // With ReceiveOrPurchase, I1 is expected with its purchase-unit barcode I1BOX, and I3
            // with its own CodeBars 333.
            conn.ExecuteNonQuery("UPDATE OITM SET IUoMEntry = 1, PUoMEntry = 2; INSERT INTO OBCD (ItemCode, UomEntry, BcdCode) VALUES ('I1', 1, 'I1PC'), ('I1', 2, 'I1BOX');");
            string sql = Query.GetCodeNameItemsOrderByName(null, null, null, null, PackagingUnit.ReceiveOrPurchase, false, false, false, null, false, new DbTool());
            Assert.Equal("I1BOX,333", ReceptionData.Column(conn, sql, "Gtin"));
        }

        [Fact]
        public void ItemsOfAnotherDocumentTypeAreRefused()
        {
            // Nothing touches a database here; the builder itself is expected to throw.
            Assert.Throws<ArgumentException>(() => Query.GetCodeNameItemsOrderByName(null, null, Doc("17", 1), null, PackagingUnit.Sell, false, false, false, null, false, new DbTool()));
        }

        /// <summary>
        /// D4 is inactive and never listed. D1 only loads, D2 only unloads and D3 does both. Asking
        /// for both with useAnd true keeps D3, and with useAnd false keeps all three. PW1 holds D1
        /// and D2. DEV1 is tied to PW2, which gives D3, and with warehouse PW2 and unknown device
        /// DEV9, D3 is still expected.
        /// </summary>
        [Theory]
        [InlineData(null, null, false, null, null, "D1,D2,D3")]
        [InlineData(true, null, false, null, null, "D1,D3")]
        [InlineData(null, true, false, null, null, "D2,D3")]
        [InlineData(true, true, true, null, null, "D3")]
        [InlineData(true, true, false, null, null, "D1,D2,D3")]
        [InlineData(null, null, false, "PW1", null, "D1,D2")]
        [InlineData(null, null, false, null, "DEV1", "D3")]
        [InlineData(null, null, false, "PW2", "DEV9", "D3")]
        public void ActiveDocks(bool? loading, bool? unloading, bool useAnd, string warehouse, string device, string expected)
        {
            var conn = ReceptionData.Create();
            Assert.Equal(expected, ReceptionData.Column(conn, Query.GetCodeNameDockOrderByName(loading, unloading, useAnd, warehouse, device), "Code"));
        }

        [Fact]
        public void PackagingTypesAndBatchesInStock()
        {
            var conn = ReceptionData.Create();
            // PC comes before BOX, following unit entries 1 and 2. I1's batches in stock are B1
            // (on L1) and B2 (on D1), while B4 has no stock row. For B2 only the internal batch
            // IB2 is expected.
            Assert.Equal("PC,BOX", ReceptionData.Column(conn, Query.GetAllPackagingTypes(), "UomCode"));
            Assert.Equal("B1,B2", Sorted(ReceptionData.Column(conn, Query.GetAllBatchesInStock("I1"), "Text")));
            Assert.Equal("IB2", ReceptionData.Column(conn, Query.GetAllInternalBatchesInStock("I1", "B2"), "Text"));
        }

        [Fact]
        public void StockLockedForTheSalesOrderOrForThePickListFromThePurchaseOrder()
        {
            var conn = ReceptionData.Create();
            // Of the three seeded lock rows, one for sales order 1 and two for pick list 50,
            // exactly one of each base type is expected.
            Assert.Equal("17,PMX_PLHE", ReceptionData.Column(conn, Query.GetSalesOrderAndPickListLockedStock(13, 1, 50, Inv), "BaseType"));
        }

        /// <summary>
        /// Inactive L3 and D4 never appear. PW2 gives D3. Zone type COLD keeps L1 in zone Z1, since
        /// L3 shares that zone but is inactive. empty=true drops D1 and L1, the two locations
        /// holding stock in PMX_INVT.
        /// </summary>
        [Theory]
        [InlineData(null, null, null, false, "D1,D2,D3,L1,L2")]
        [InlineData("L2", null, null, false, "L2")]
        [InlineData(null, "PW2", null, false, "D3")]
        [InlineData(null, null, "COLD", false, "L1")]
        [InlineData(null, null, null, true, "D2,D3,L2")]
        public void StorageLocations(string location, string warehouse, string zoneType, bool empty, string expected)
        {
            var conn = ReceptionData.Create();
            var zoneTypes = zoneType == null ? null : new Collection<string> { zoneType };
            Assert.Equal(expected, ReceptionData.Column(conn, Query.GetStorageLocationForZoneTypes(location, warehouse, zoneTypes, empty), "Code"));
        }

        [Fact]
        public void ZoneTypesAndReasons()
        {
            var conn = ReceptionData.Create();
            // I2's two zone types are both listed beside I1's COLD. Reasons are expected with R3
            // (sequence 1) before R1 (2) and R2 (no sequence) last. Zone-type reasons are expected
            // as R4 then R2, R3 and R1 not being for zone types.
            Assert.Equal("COLD,DRY,HIDE", Sorted(ReceptionData.Column(conn, Query.GetZoneTypesForItems(new Collection<string> { "I1", "I2" }), "ZoneTypeCode")));
            Assert.Equal("R3,R1,R2", ReceptionData.Column(conn, Query.GetReasons(), "ReasonCode"));
            Assert.Equal("R4,R2", ReceptionData.Column(conn, Query.GetReasonsForZoneTypes(), "ReasonCode"));
            Assert.Equal("I1,I2,I3", Sorted(ReceptionData.Column(conn, Query.GetZoneTypesOnItem(Inv), "ItemCode")));
            // For I2 only DRY is expected, HIDE having ShowZoneType 'N'. Open lines of I1 from S1
            // are on orders 10 and 13; closed order 12 is left out.
            Assert.Equal("DRY", ReceptionData.Column(conn, Query.GetZoneTypesOnItemCode("I2", Inv), "ZoneTypeCode"));
            Assert.Equal("10,13", Sorted(ReceptionData.Column(conn, Query.GetOpenPOLinesForCardCodeAndItemCode("I1", "S1", new DbTool()), "DocEntry")));
        }

        /// <summary>
        /// I1's zone type COLD has quality-log reason R1. I2's visible zone type DRY has
        /// NeedsReason 'N', and with mustHaveReasons set nothing is expected.
        /// </summary>
        [Theory]
        [InlineData("I1", false, "COLD/R1")]
        [InlineData("I2", true, "")]
        public void ZoneTypesOfTheItemWithTheirReasons(string item, bool mustHaveReasons, string expected)
        {
            var conn = ReceptionData.Create();
            var rows = conn.ExecuteDataSet(Query.GetZoneTypesOnItemCodeAndPossibleReasons(item, mustHaveReasons, Inv)).Tables[0].Rows.Cast<System.Data.DataRow>();
            Assert.Equal(expected, string.Join(",", rows.Select(r => r["ZoneTypeCode"] + "/" + r["ReasonCode"])));
        }

        [Fact]
        public void ContainersInTransitForTheWarehouse()
        {
            var conn = ReceptionData.Create();
            // CONT1 and CONT2 are both in transit. CONT1 (container 30) links order 10, whose line
            // is in W1, while CONT2 links order 11 in W2. CONT3 is closed.
            Assert.Equal("CONT1", ReceptionData.Column(conn, Query.GetContainers("W1", new DbTool()), "ContainerCode"));
        }

        /// <summary>
        /// I1 has keys 1 (B1/IB1), 2 (B2/IB2) and 4 (no batch data); only keys 1 and 2 have
        /// packaging-type rows. Without filters, key 2 is expected before key 1.
        /// </summary>
        [Theory]
        [InlineData("B1", null, null, "1")]
        [InlineData(null, "IB2", null, "2")]
        [InlineData(null, null, "2030-01-01", "1")]
        [InlineData(null, null, null, "2,1")]
        public void ExistingBatchesWithPackagingTypes(string batch, string batch2, string bestBefore, string expected)
        {
            var conn = ReceptionData.Create();
            DateTime? date = bestBefore == null ? (DateTime?)null : DateTime.Parse(bestBefore, Inv);
            Assert.Equal(expected, ReceptionData.Column(conn, Query.GetExistingITRI("I1", batch, batch2, date), "InternalKey"));
        }

        [Fact]
        public void Suppliers()
        {
            var conn = ReceptionData.Create();
            // Customer C1 is seeded too, but only the two suppliers are expected.
            Assert.Equal("S1,S2", ReceptionData.Column(conn, Query.GetSuppliersOrderByName(), "SupplierCode"));
        }

        /// <summary>
        /// The carriers are I2 and I3. noFrozen drops frozen I2, and onlyInStock also leaves I3
        /// alone.
        /// </summary>
        [Theory]
        [InlineData(false, false, "I2,I3")]
        [InlineData(false, true, "I3")]
        [InlineData(true, false, "I3")]
        public void LogisticCarriers(bool onlyInStock, bool noFrozen, string expected)
        {
            var conn = ReceptionData.Create();
            Assert.Equal(expected, ReceptionData.Column(conn, Query.GetLogisticCarriersOrderByName(onlyInStock, noFrozen, new DbTool()), "ProductCode"));
        }

        [Theory]
        [InlineData("22", 13)]
        [InlineData("18", 20)]
        public void StockLockedForTheSalesOrderOfThePurchaseDocument(string docType, int docEntry)
        {
            var conn = ReceptionData.Create();
            string sql = Query.GetLockedStockForBaseOrder(new Collection<string> { "I1" }, new DocumentRef(docType, docEntry));
            Assert.Equal("000000000000001007/D1/Warehouse one", string.Join(",", conn.ExecuteDataSet(sql).Tables[0].Rows.Cast<System.Data.DataRow>()
                .Select(r => r["Sscc"] + "/" + r["StorageLocationCode"] + "/" + r["PmxWarehouseName"])));
        }

        [Fact]
        public void StockWithALaterBestBeforeDate()
        {
            var conn = ReceptionData.Create();
            // Of I1's batches with a best-before date, only key 2's falls after the given day.
            Assert.Equal("2031-01-01", ReceptionData.Column(conn, Query.GetStockWithLaterBBD("I1", new DateTime(2030, 6, 1)), "BestBeforeDate"));
        }
    }
}
