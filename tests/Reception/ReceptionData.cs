/*
 * Builds the reception test data. Create makes an empty test database and runs Seed on it as one
 * batch. Column reduces one column of a query result to a comma-joined string. The query and
 * script tests call Create once per test, so every test seeds its own connection and its writes
 * stay with it.
 */
using System;
using System.Data;
using System.Linq;
using Fensanix.Foundation.Data.Sbo;

namespace Enterprise.Tests.Reception
{
    /// <summary>
    /// A company database for the reception: suppliers S1, S2; items I1 (purchase, box barcode 1110), I2 (sale, frozen, carrier), I3 (carrier,
    /// purchase and sale), I4 (not an inventory item); purchase orders 10 (S1, W1), 11 (S2, W2), 12 (closed), 13 (S1, line 0 from sales order 1);
    /// reserve invoice 20 (W1); containers 30 (order 11), 31 (order 13); docks D1..D4 and locations L1..L3 in warehouses PW1 (W1) and PW2 (W2); stock on L1 and D1 (unit 100, received on 13).
    /// </summary>
    internal static class ReceptionData
    {
        /// <summary>
        /// Rows are shaped for the filters the tests hit. I2 is frozen and I4 is not an inventory
        /// item; order 12 is closed. D4 and L3 are inactive, while L2 and L3 are input locations.
        /// Only S1 has a substitute code, DEV1 is tied to PW2 in PMX_TCWH, and zone type HIDE is
        /// not shown. R4 serves zone types but not purchase receipts. Logistic unit 100 holds I1
        /// and I2 on D1. PMX_INLD locks I1 once for sales order 1 and twice for pick list 50.
        /// Container 32 is closed.
        /// </summary>
        public const string Seed = @"
INSERT INTO OCRD (CardCode, CardName, CardType) VALUES ('S1', 'Supplier one', 'S'), ('S2', 'Supplier two', 'S'), ('C1', 'Customer', 'C');
INSERT INTO OITM (ItemCode, ItemName, InvntItem, PrchseItem, SellItem, CardCode, CodeBars, frozenFor, U_TORDENIA_VIDE, U_TORDENIA_CUDE, U_PMX_CUDE, U_PMX_LOCA) VALUES
 ('I1', 'Item one', 'Y', 'Y', 'N', 'S1', '111', 'N', 'A1', 'Cu1', 'Item one', 'N'), ('I2', 'Item two', 'Y', 'N', 'Y', 'S2', '222', 'Y', '', 'Cu2', 'Crate', 'Y'),
 ('I3', 'Pallet', 'Y', 'Y', 'Y', 'S1', '333', 'N', NULL, 'Cu3', 'Pallet', 'Y'), ('I4', 'Service', 'N', 'Y', 'Y', 'S1', '444', 'N', NULL, 'Cu4', 'Service', 'N');
INSERT INTO PMX_IPTY (ItemCode, PackagingTypeCode, Quantity, BarCode, HideDuringEnteringQuantity) VALUES ('I1', 'BOX', 10, '1110', 'N');
INSERT INTO OSCN (CardCode, ItemCode, Substitute, U_TORDENIA_SIDE) VALUES ('S1', 'I1', 'SUB1', 'SIDE1');
INSERT INTO ORDR (DocEntry, ObjType, Confirmed, DocStatus) VALUES (1, '17', 'Y', 'O');
INSERT INTO RDR1 (DocEntry, LineNum, ItemCode, Dscription, OpenQty, NumPerMsr, unitMsr, LineStatus) VALUES (1, 0, 'I1', 'Item one', 5, 1, 'pc', 'O');
INSERT INTO OPOR (DocEntry, DocNum, CardCode, CardName, NumAtCard, DocStatus, Confirmed) VALUES
 (10, 110, 'S1', 'Supplier one', 'R10', 'O', 'Y'), (11, 111, 'S2', 'Supplier two', 'R11', 'O', 'Y'), (12, 112, 'S1', 'Supplier one', 'R12', 'C', 'Y'), (13, 113, 'S1', 'Supplier one', 'R13', 'O', 'Y');
INSERT INTO POR1 (DocEntry, LineNum, ObjType, ItemCode, LineStatus, WhsCode, BaseType, BaseEntry, BaseLine, Quantity, OpenCreQty, OpenInvQty, NumPerMsr, UomEntry, unitMsr, U_PMX_SULR) VALUES
 (10, 0, '22', 'I1', 'O', 'W1', NULL, NULL, NULL, 8, 8, 8, 1, -1, 'pc', 'L10'), (10, 1, '22', 'I3', 'O', 'W1', NULL, NULL, NULL, 2, 2, 2, 1, -1, 'pc', 'L10'),
 (11, 0, '22', 'I2', 'O', 'W2', NULL, NULL, NULL, 4, 4, 4, 1, -1, 'pc', NULL), (12, 0, '22', 'I1', 'C', 'W1', NULL, NULL, NULL, 1, 0, 0, 1, -1, 'pc', NULL),
 (13, 0, '22', 'I1', 'O', 'W1', 17, 1, 0, 5, 5, 5, 1, -1, 'pc', NULL), (13, 1, '22', 'I3', 'O', 'W1', NULL, NULL, NULL, 1, 1, 1, 1, -1, 'pc', NULL);
INSERT INTO OPCH (DocEntry, DocNum, CardCode, CardName, NumAtCard, DocStatus, InvntSttus, isIns) VALUES (20, 120, 'S1', 'Supplier one', 'R20', 'O', 'O', 'Y');
INSERT INTO PCH1 (DocEntry, LineNum, ItemCode, LineStatus, InvntSttus, BaseType, BaseEntry, BaseLine, OpenCreQty, OpenInvQty, NumPerMsr, UomEntry, unitMsr, WhsCode) VALUES
 (20, 0, 'I1', 'O', 'O', 22, 13, 0, 4, 4, 1, -1, 'pc', 'W1');
INSERT INTO TORDENIA_COLI (DocEntry, BaseType, BaseEntry, BaseLine) VALUES (30, '22', 11, 0), (31, '22', 13, 0), (31, '22', 13, 1);
INSERT INTO OUOM (UomEntry, UomCode, UomName) VALUES (1, 'PC', 'Piece'), (2, 'BOX', 'Box');
INSERT INTO OWHS (WhsCode, U_PMX_IMBP) VALUES ('W1', 'Y'), ('W2', 'Y');
INSERT INTO PMX_OSWH (Code, Name, SboWhsCode) VALUES ('PW1', 'Warehouse one', 'W1'), ('PW2', 'Warehouse two', 'W2');
INSERT INTO PMX_TCWH (ParentCode, PmxWarehouseCode) VALUES ('DEV1', 'PW2');
INSERT INTO PMX_OSSL (Code, Name, IsActive, IsWaInputLocation) VALUES ('D1', 'Dock A', 'Y', NULL), ('D2', 'Dock B', 'Y', NULL), ('D3', 'Dock C', 'Y', NULL), ('D4', 'Dock D', 'N', NULL),
 ('L1', 'Loc 1', 'Y', NULL), ('L2', 'Loc 2', 'Y', 'Y'), ('L3', 'Loc 3', 'N', 'Y');
INSERT INTO PMX_OSEL (Code, PmxWhsCode, PmxZoneCode) VALUES ('D1', 'PW1', NULL), ('D2', 'PW1', NULL), ('D3', 'PW2', NULL), ('D4', 'PW1', NULL), ('L1', 'PW1', 'Z1'), ('L2', 'PW1', 'Z2'), ('L3', 'PW2', 'Z1');
INSERT INTO PMX_OSDO (Code, Name, IsLoadingDock, IsUnloadingDock) VALUES ('D1', 'Dock A', 'Y', 'N'), ('D2', 'Dock B', 'N', 'Y'), ('D3', 'Dock C', 'Y', 'Y'), ('D4', 'Dock D', 'Y', 'Y');
INSERT INTO PMX_LZZT (ParentCode, ZoneTypeCode) VALUES ('Z1', 'COLD'), ('Z2', 'DRY');
INSERT INTO PMX_ZOTY (Code, Name, ShowZoneType, NeedsReason) VALUES ('COLD', 'Cold', 'Y', 'Y'), ('DRY', 'Dry', 'Y', 'N'), ('HIDE', 'Hidden', 'N', 'N');
INSERT INTO PMX_ITZT (ItemCode, ZoneTypeCode) VALUES ('I1', 'COLD'), ('I2', 'DRY'), ('I2', 'HIDE'), ('I3', 'COLD');
INSERT INTO PMX_REAS (Code, Name, RequiresFreeText, UseForPurchaseReceipt, UseForZoneType, SequenceNumber) VALUES
 ('R1', 'Damaged', 'N', 'Y', 'N', 2), ('R2', 'Other', 'Y', 'Y', 'Y', NULL), ('R3', 'Wrong', 'N', 'Y', 'N', 1), ('R4', 'Zone', 'N', 'N', 'Y', 1);
INSERT INTO PMX_QLOG (QualityLogOperationType, ReasonCode) VALUES ('COLD', 'R1'), ('DRY', 'R2');
INSERT INTO PMX_ITRI (InternalKey, ItemCode, BatchNumber, InternalBatchNumber, BestBeforeDate) VALUES
 (1, 'I1', 'B1', 'IB1', '2030-01-01'), (2, 'I1', 'B2', 'IB2', '2031-01-01'), (3, 'I2', 'B3', NULL, NULL), (4, 'I1', 'B4', NULL, NULL);
INSERT INTO PMX_ITPT (ItriKey, PackagingTypeCode, Quantity) VALUES (1, 'BOX', 10), (2, 'BOX', 5);
INSERT INTO PMX_LUID (InternalKey, SSCC) VALUES (100, '000000000000001007'), (101, '000000000000001014');
INSERT INTO PMX_INVT (ItemCode, ItemTransactionalInfoKey, StorLocCode, LogUnitIdentKey, SSCC, Quantity) VALUES
 ('I1', 1, 'L1', NULL, NULL, 3), ('I1', 2, 'D1', 100, '000000000000001007', 5), ('I3', NULL, 'L1', NULL, NULL, 1), ('I2', 3, 'D1', 100, '000000000000001007', 2);
INSERT INTO PMX_INVD (TransType, BaseType, BaseEntry, BaseLine, ItemCode, ItemTransactionalInfoKey, StorLocCode, LogUnitIdentKey, Quantity) VALUES
 ('20', '22', 13, 0, 'I1', 2, 'D1', 100, 5);
INSERT INTO PMX_INLD (BaseType, BaseEntry, BaseLine, ItemCode, ItemTransactionalInfoKey, Quantity, StorLocCode, LogUnitIdentKey, QualityStatusCode) VALUES
 ('17', 1, 0, 'I1', 2, 5, 'D1', 100, 'RELEASED'), ('PMX_PLHE', 50, 0, 'I1', 2, 1, 'D1', 100, 'RELEASED'), ('PMX_PLHE', 50, 1, 'I1', 1, 1, 'L1', 101, 'RELEASED');
INSERT INTO PMX_COHE (DocEntry, ContainerCode, ContainerDescription, EstimatedDateOfArrival, ContainerType, ContainerStatus) VALUES
 (30, 'CONT1', 'Container one', '2030-02-01', '22', 'T'), (31, 'CONT2', 'Container two', '2030-01-01', '22', 'T'), (32, 'CONT3', 'Closed', '2030-01-01', '22', 'C');
INSERT INTO PMX_COLI (DocEntry, BaseType, BaseEntry, BaseLine) VALUES (30, '22', 10, 0), (31, '22', 11, 0), (32, '22', 10, 1);";

        /// <summary>
        /// Seed holds only INSERT statements, so every table it fills must already exist in the
        /// database that TestDatabase.Create returns.
        /// </summary>
        public static SboConnection Create()
        {
            SboConnection conn = TestDatabase.Create();
            conn.ExecuteNonQuery(Seed);
            return conn;
        }

        /// <summary>The column's values, in the order of the rows, joined by commas.</summary>
        public static string Column(PmxDbConnection conn, string sql, string column)
        {
            // The invariant culture keeps numeric values from depending on the machine's culture.
            // A NULL cell converts to an empty string, which is why a result such as 'NEW,' can
            // end in a comma.
            return string.Join(",", conn.ExecuteDataSet(sql).Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToString(r[column], System.Globalization.CultureInfo.InvariantCulture)));
        }
    }
}
