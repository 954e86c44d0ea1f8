-- The plainest data that lets the host's start show rows: one user, one warehouse and the device's link to it, one dock,
-- one wave with an open pick list, lines packed at location MOVLOC01 and the items they name.
INSERT INTO OUSR VALUES (1, 'manager');
INSERT INTO OITM (ItemCode, ItemName, InvntItem, InvntryUom, NumInSale, CodeBars, U_PMX_PREM) VALUES ('ITEM01', 'Blue box', 'Y', 'pc', 1, '5400000000011', 'Fragile');
INSERT INTO OITM (ItemCode, ItemName, InvntItem, InvntryUom, NumInSale, CodeBars) VALUES ('ITEM02', 'Red box', 'Y', 'pc', 1, '5400000000028');
INSERT INTO OWHS VALUES ('01', 'Y');
INSERT INTO OADP VALUES (NULL);
INSERT INTO PMX_OSWH VALUES ('WH01', 'Main warehouse', '01');
INSERT INTO PMX_TCWH VALUES ('DEVICE01', 'WH01');
INSERT INTO PMX_OSEL (Code, PmxWhsCode) VALUES ('DOCK01', 'WH01'), ('MOVLOC01', 'WH01'), ('PICKLOC', 'WH01');
INSERT INTO PMX_OSSL (Code, IsActive) VALUES ('DOCK01', 'Y');
INSERT INTO PMX_OSDO VALUES ('DOCK01', 'Dock 1', 'Y', 'Y');
INSERT INTO PMX_WAVE (InternalKey, Description, DueDate, Priority, SameDelivery, ItemLabelsPrinted, LockedBy) VALUES (1, 'Morning wave', '2026-12-10', 1, 'N', 'N', NULL);
INSERT INTO PMX_PLHE (DocEntry, WaveKey, DestStorLocCode, PickListStatus, DocStatus, CardCode, CardName, MoveToWarehouse, ShipToCode, ShipToAddress, PickListType, IsCustomerCollect, PickObjType) VALUES (1, 1, 'PICKLOC', 'R', 'O', 'C001', 'Customer 1', NULL, NULL, NULL, 'PICK', 'N', 'Sales');
INSERT INTO PMX_PLLI (DocEntry, LineNum, BaseType, BaseEntry, BaseLine, ItemCode, StorLocCode, PickListLineStatus, QualityStatusCode, LogUnitIdentKey, ItemTransactionalInfoKey, InvLockLevel, Uom, Uom2, QuantityPerUom, QtyPicked, QtyPacked, QtyPickedUom2, QtyPackedUom2) VALUES (1, 0, 'PMX_PLPH', 1, 0, 'ITEM01', NULL, 'R', 'RELEASED', NULL, NULL, 'L', 'pc', NULL, 1, 2, 0, 0, 0),
                            (1, 1, 'PMX_PLPH', 1, 1, 'ITEM02', NULL, 'R', 'RELEASED', NULL, NULL, 'L', 'pc', NULL, 1, 3, 0, 0, 0);
INSERT INTO PMX_PLPL (DocEntry, LineNum, BaseType, BaseEntry, BaseLine) VALUES (1, 0, '17', 1, 0), (1, 1, '17', 1, 1);
INSERT INTO PMX_MVLI VALUES (1, 0, 'ITEM01', 'Blue box', 'MOVLOC01', NULL, 'RELEASED', NULL, 'pc', NULL, 1),
                            (1, 1, 'ITEM02', 'Red box', 'MOVLOC01', NULL, 'RELEASED', NULL, 'pc', NULL, 1);
INSERT INTO PMX_LPLM (PickListDocEntry, PickListLineNum, MoveDocEntry, MoveLineNum, Quantity, QuantityUom2) VALUES (1, 0, 1, 0, 2, 0), (1, 1, 1, 1, 3, 0);
