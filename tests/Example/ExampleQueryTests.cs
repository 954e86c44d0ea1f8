/*
 * Runs the example workflow's query builders on a database created from the sample script. Each
 * test first inserts rows that a filter should keep or drop, then compares one result column,
 * joined by commas, with the expected list. Every test makes its own connection and inserts its
 * own rows, so the cases of a theory never see each other's data. Column leaves the row order to
 * the query, so each comparison also checks the sort.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.Sbo;
using Xunit;
using Query = Fensanix.Sbo.Logex.WorkflowScripts.WorkflowScript_MelretixExampleScript.BuildQuery;

namespace Enterprise.Tests.Example
{
    /// <summary>The example's query builders, run on the stand-in database.</summary>
    public class ExampleQueryTests
    {
        /// <summary>
        /// Executes the SQL and returns the named column of the first result table as strings, in
        /// row order; Convert.ToString turns a NULL cell (DBNull) into an empty string.
        /// </summary>
        private static string[] Column(SboConnection conn, string sql, string column)
        {
            return conn.ExecuteDataSet(sql).Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToString(r[column])).ToArray();
        }

        /// <summary>
        /// The cases expect wave 1 from the sample script and wave 3 by default. Ordering by
        /// 'DueDatePriorityWaveKey' puts wave 3 first. Limiting the pick-list types to BULK leaves
        /// only wave 3, the one inserted wave whose pick list has that type.
        /// </summary>
        [Theory]
        [InlineData(null, null, "1,3")]
        [InlineData("DueDatePriorityWaveKey", null, "3,1")]
        [InlineData(null, "BULK", "3")]
        public void WavesOfTheDevicesWarehouseNotLockedByOthers(string orderBy, string pickListType, string expected)
        {
            var conn = TestDatabase.Create("sample.sql");
            // Each added wave differs in one respect: wave 2 is locked by user 2 ('other') while
            // the query runs for 'manager', wave 4's pick list goes to FARLOC, which belongs to
            // warehouse WH02, and wave 3 is unlocked with a BULK pick list; only wave 3 of these
            // is ever expected.
            conn.ExecuteNonQuery(@"INSERT INTO OUSR VALUES (2, 'other');
                INSERT INTO PMX_OSEL (Code, PmxWhsCode) VALUES ('FARLOC', 'WH02');
                INSERT INTO PMX_WAVE (InternalKey, Description, DueDate, Priority, SameDelivery, ItemLabelsPrinted, LockedBy) VALUES (2, 'Locked by other', '2026-12-09', 1, 'N', 'N', 2), (3, 'Later priority', '2026-12-01', 5, 'N', 'N', NULL), (4, 'Other warehouse', '2026-12-01', 1, 'N', 'N', NULL);
                INSERT INTO PMX_PLHE (DocEntry, WaveKey, DestStorLocCode, PickListStatus, DocStatus, PickListType, IsCustomerCollect, PickObjType) VALUES
                  (2, 2, 'PICKLOC', 'R', 'O', 'PICK', 'N', 'Sales'), (3, 3, 'PICKLOC', 'N', 'O', 'BULK', 'N', 'Sales'), (4, 4, 'FARLOC', 'R', 'O', 'PICK', 'N', 'Sales');
                INSERT INTO PMX_PLLI (DocEntry, LineNum, BaseType, BaseEntry, BaseLine, ItemCode, PickListLineStatus, InvLockLevel) VALUES
                  (2, 0, 'PMX_PLPH', 1, 0, 'ITEM01', 'R', 'L'), (3, 0, 'PMX_PLPH', 1, 0, 'ITEM01', 'N', 'L'), (4, 0, 'PMX_PLPH', 1, 0, 'ITEM01', 'R', 'L');");
            // A null type passes no list at all; the BULK case wraps its one type in a list.
            var types = pickListType == null ? null : new List<string> { pickListType };
            string sql = Query.GetPickListForPickingByWave("manager", null, "DEVICE01", null, null, types, null, null, orderBy, false, false, false, new DbTool());
            Assert.Equal(expected, string.Join(",", Column(conn, sql, "InternalKey")));
        }

        /// <summary>
        /// Without a location only the non-inventory line SERVICE is expected, whether or not a
        /// card code is given; with MOVLOC01 the two stocked items come as well.
        /// </summary>
        [Theory]
        [InlineData("MOVLOC01", "C001", "ITEM01,ITEM02,SERVICE")]
        [InlineData("MOVLOC01", null, "ITEM01,ITEM02,SERVICE")]
        [InlineData(null, "C001", "SERVICE")]
        public void PackingLinesAtTheScannedLocationsPlusNonInventoryLines(string location, string cardCode, string expected)
        {
            var conn = TestDatabase.Create("sample.sql");
            // SERVICE is added with InvntItem 'N' and a pick-list line with 4 picked and 1 packed.
            // ITEM01 gets inventory unit 1 and purchase unit 2, each with its own barcode, so the
            // expected PIECE shows that the inventory unit's barcode is the one returned.
            conn.ExecuteNonQuery(@"INSERT INTO OITM (ItemCode, ItemName, InvntItem) VALUES ('SERVICE', 'Assembly', 'N');
                INSERT INTO PMX_PLLI (DocEntry, LineNum, BaseType, BaseEntry, BaseLine, ItemCode, PickListLineStatus, QtyPicked, QtyPacked) VALUES (1, 2, 'PMX_PLPH', 1, 2, 'SERVICE', 'P', 4, 1);
                INSERT INTO PMX_PLPL (DocEntry, LineNum, BaseType, BaseEntry, BaseLine) VALUES (1, 2, '17', 1, 2);
                UPDATE OITM SET IUoMEntry = 1, PUoMEntry = 2 WHERE ItemCode = 'ITEM01';
                INSERT INTO OBCD (ItemCode, UomEntry, BcdCode) VALUES ('ITEM01', 2, 'BOX'), ('ITEM01', 1, 'PIECE');");
            // Without a location no collection is passed, and the card name 'Customer 1' is passed
            // only together with a card code.
            var locations = location == null ? null : new Collection<string> { location };
            string sql = Query.GetPackingDataForNormalPacking(locations, cardCode, null, null, cardCode == null ? null : "Customer 1", null, new DbTool());
            DataTable rows = conn.ExecuteDataSet(sql).Tables[0];
            // Item codes are sorted before joining, so this check does not depend on the query's
            // row order.
            Assert.Equal(expected, string.Join(",", rows.Rows.Cast<DataRow>().Select(r => r["ItemCode"]).OrderBy(c => c)));
            // Runs only when the stocked items are expected; DataTable.Select sorted by ItemCode
            // puts ITEM01 before ITEM02, so PIECE belongs to ITEM01.
            if (expected.Contains("ITEM02"))
            {
                Assert.Equal("PIECE,5400000000028", string.Join(",", rows.Select("ItemCode IN ('ITEM01', 'ITEM02')", "ItemCode").Select(r => r["Barcode"])));
            }
            if (expected.Contains("SERVICE"))
            {
                // The expected 3 is SERVICE's picked 4 less its packed 1.
                Assert.Equal(3.0, Convert.ToDouble(rows.Select("ItemCode = 'SERVICE'")[0]["Quantity"]));
            }
        }

        /// <summary>
        /// DOCK03 is inactive and never expected. Asking for loading docks drops DOCK02, whose
        /// first dock flag is 'N'. Giving device DEVICE01 instead of warehouse WH01 expects the
        /// same two docks.
        /// </summary>
        [Theory]
        [InlineData(null, null, "WH01", null, "DOCK01,DOCK02")]
        [InlineData(true, null, "WH01", null, "DOCK01")]
        [InlineData(null, null, null, "DEVICE01", "DOCK01,DOCK02")]
        public void DocksOfTheWarehouseOrDevice(bool? isLoading, bool? isUnloading, string warehouse, string device, string expected)
        {
            var conn = TestDatabase.Create("sample.sql");
            conn.ExecuteNonQuery(@"INSERT INTO PMX_OSEL (Code, PmxWhsCode) VALUES ('DOCK02', 'WH01'), ('DOCK03', 'WH01');
                INSERT INTO PMX_OSSL (Code, IsActive) VALUES ('DOCK02', 'Y'), ('DOCK03', 'N');
                INSERT INTO PMX_OSDO VALUES ('DOCK02', 'Dock 2', 'N', 'Y'), ('DOCK03', 'Dock 3', 'Y', 'Y');");
            // The third argument is fixed at true; at most one of the two flags is set in these
            // cases, so how they combine is not exercised here.
            string sql = Query.GetCodeNameDockOrderByName(isLoading, isUnloading, true, warehouse, device);
            Assert.Equal(expected, string.Join(",", Column(conn, sql, "Code")));
        }

        [Fact]
        public void ContainersOfOpenConfirmedPurchaseOrdersInTransit()
        {
            var conn = TestDatabase.Create("sample.sql");
            conn.ExecuteNonQuery(@"INSERT INTO OPOR (DocEntry, Confirmed) VALUES (1, 'Y'), (2, 'N');
                INSERT INTO POR1 (DocEntry, LineNum, ObjType, ItemCode, LineStatus) VALUES (1, 0, '22', 'ITEM01', 'O'), (1, 1, '22', 'ITEM02', 'C'), (2, 0, '22', 'ITEM01', 'O');
                INSERT INTO PMX_COHE VALUES (1, 'CONT1', 'In transit', '2026-12-20', '22', 'T'), (2, 'CONT2', 'Closed line', '2026-12-01', '22', 'T'),
                  (3, 'CONT3', 'Unconfirmed', '2026-12-01', '22', 'T'), (4, 'CONT4', 'Arrived', '2026-12-01', '22', 'A');
                INSERT INTO PMX_COLI VALUES (1, '22', 1, 0), (2, '22', 1, 1), (3, '22', 2, 0), (4, '22', 1, 0);");
            Assert.Equal(new[] { "CONT1" }, Column(conn, Query.GetContainers(), "ContainerCode"));
        }

        /// <summary>
        /// Without filters, keys 1 and 2 of ITEM01 are expected; key 3 belongs to ITEM02 despite
        /// its batch B1. Batch B1 narrows the result to key 1 and the best-before date to key 2.
        /// </summary>
        [Theory]
        [InlineData(null, null, "1,2")]
        [InlineData("B1", null, "1")]
        [InlineData(null, "2026-06-30", "2")]
        public void ExistingBatchesOfTheItem(string batch, string bestBefore, string expected)
        {
            var conn = TestDatabase.Create("sample.sql");
            conn.ExecuteNonQuery(@"INSERT INTO PMX_ITRI VALUES (1, 'ITEM01', 'B1', NULL, '2026-12-31'), (2, 'ITEM01', 'B2', NULL, '2026-06-30'), (3, 'ITEM02', 'B1', NULL, NULL);
                INSERT INTO PMX_ITPT VALUES (1, 'BOX', 10), (2, 'BOX', 20), (3, 'BOX', 5);");
            DateTime? date = bestBefore == null ? (DateTime?)null : DateTime.Parse(bestBefore);
            Assert.Equal(expected, string.Join(",", Column(conn, Query.GetExistingITRI("ITEM01", batch, null, date), "InternalKey")));
        }

        [Fact]
        public void SuppliersByName()
        {
            var conn = TestDatabase.Create("sample.sql");
            // Suppliers are inserted out of name order beside a customer, so S1,S2 checks both the
            // ordering by name and that C1 is left out.
            conn.ExecuteNonQuery("INSERT INTO OCRD (CardCode, CardName, CardType) VALUES ('S2', 'Zeta supplies', 'S'), ('S1', 'Alpha supplies', 'S'), ('C1', 'A customer', 'C');");
            Assert.Equal(new[] { "S1", "S2" }, Column(conn, Query.GetSuppliersOrderByName(), "SupplierCode"));
        }
    }
}
