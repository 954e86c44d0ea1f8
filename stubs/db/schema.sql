-- Stand-in for the SAP Business One / Fensanix WMS company database: only the tables and columns that the project's SQL and the stand-ins use.
-- WMS configuration: extension types, extensions, their parameters and valid values, properties and their parameter values.
CREATE TABLE PMX_EXTY (Code TEXT PRIMARY KEY, Name TEXT, Type TEXT);
CREATE TABLE PMX_EXTE (Code TEXT PRIMARY KEY, Name TEXT, Type TEXT, ExtensionTypeCode TEXT);
CREATE TABLE PMX_EXPA (Code TEXT PRIMARY KEY, Name TEXT, ExtensionCode TEXT, ConvertorCode TEXT, DefaultValue TEXT, ShortCode TEXT);
CREATE TABLE PMX_PAVV (ParameterCode TEXT, Value TEXT, Description TEXT, PRIMARY KEY (ParameterCode, Value));
CREATE TABLE PMX_PROP (Code TEXT PRIMARY KEY, Name TEXT, ExtensionTypeCode TEXT, ExtensionCode TEXT);
CREATE TABLE PMX_PAVA (PropertyCode TEXT, ParameterCode TEXT, Value TEXT, PRIMARY KEY (PropertyCode, ParameterCode));

-- Localization texts (imported from the add-ons' files).
CREATE TABLE PMX_LOCA (Code TEXT, Culture TEXT, Text TEXT, PRIMARY KEY (Code, Culture));

-- SAP Business One: users, business partners, items, warehouses, sales and purchase orders, company picture path.
CREATE TABLE OUSR (INTERNAL_K INTEGER PRIMARY KEY, USER_CODE TEXT);
CREATE TABLE OCRD (CardCode TEXT PRIMARY KEY, CardName TEXT, CardType TEXT);
CREATE TABLE OITM (ItemCode TEXT PRIMARY KEY, ItemName TEXT, InvntItem TEXT, InvntryUom TEXT, NumInSale REAL, CodeBars TEXT, PicturName TEXT,
  U_PMX_PIMG TEXT, U_PMX_PREM TEXT, U_PMX_PITY TEXT, U_PMX_PTY2 TEXT, IUoMEntry INT, PUoMEntry INT, SUoMEntry INT);
-- The item's barcodes per unit of measure.
CREATE TABLE OBCD (BcdEntry INTEGER PRIMARY KEY, ItemCode TEXT, UomEntry INT, BcdCode TEXT);
CREATE TABLE OWHS (WhsCode TEXT PRIMARY KEY, U_PMX_IMBP TEXT);
CREATE TABLE ORDR (DocEntry INTEGER PRIMARY KEY);
CREATE TABLE OPOR (DocEntry INTEGER PRIMARY KEY, Confirmed TEXT);
CREATE TABLE POR1 (DocEntry INTEGER, LineNum INTEGER, ObjType TEXT, ItemCode TEXT, LineStatus TEXT, PRIMARY KEY (DocEntry, LineNum));
CREATE TABLE OADP (BitmapPath TEXT);

-- WMS organisational structure: elements, warehouses, storage locations, docks, and the warehouses a device (parent) is linked to.
CREATE TABLE PMX_OSEL (Code TEXT PRIMARY KEY, PmxWhsCode TEXT);
CREATE TABLE PMX_OSWH (Code TEXT PRIMARY KEY, Name TEXT, SboWhsCode TEXT);
CREATE TABLE PMX_OSSL (Code TEXT PRIMARY KEY, IsActive TEXT);
CREATE TABLE PMX_OSDO (Code TEXT PRIMARY KEY, Name TEXT, IsLoadingDock TEXT, IsUnloadingDock TEXT);
CREATE TABLE PMX_OSWA (Code TEXT PRIMARY KEY);
CREATE TABLE PMX_TCWH (ParentCode TEXT, PmxWarehouseCode TEXT);

-- WMS picking: waves, pick lists (header, lines, proposal lines), zone-picking locks, moves and the link of picked lines to moves.
CREATE TABLE PMX_WAVE (InternalKey INTEGER PRIMARY KEY, Description TEXT, DueDate TEXT, Priority INTEGER, SameDelivery TEXT, ItemLabelsPrinted TEXT, LockedBy INTEGER);
CREATE TABLE PMX_PLHE (DocEntry INTEGER PRIMARY KEY, WaveKey INTEGER, DestStorLocCode TEXT, PickListStatus TEXT, DocStatus TEXT, CardCode TEXT, CardName TEXT,
  MoveToWarehouse TEXT, ShipToCode TEXT, ShipToAddress TEXT, PickListType TEXT, IsCustomerCollect TEXT, PickObjType TEXT);
CREATE TABLE PMX_PLLI (DocEntry INTEGER, LineNum INTEGER, BaseType TEXT, BaseEntry INTEGER, BaseLine INTEGER, ItemCode TEXT, StorLocCode TEXT,
  PickListLineStatus TEXT, QualityStatusCode TEXT, LogUnitIdentKey INTEGER, ItemTransactionalInfoKey INTEGER, InvLockLevel TEXT,
  Uom TEXT, Uom2 TEXT, QuantityPerUom REAL, QtyPicked REAL, QtyPacked REAL, QtyPickedUom2 REAL, QtyPackedUom2 REAL, PRIMARY KEY (DocEntry, LineNum));
CREATE TABLE PMX_PLPL (DocEntry INTEGER, LineNum INTEGER, BaseType TEXT, BaseEntry INTEGER, BaseLine INTEGER, PRIMARY KEY (DocEntry, LineNum));
CREATE TABLE PMX_WALO (WaveKey INTEGER, ItemCode TEXT, LocationCode TEXT, QualityStatusCode TEXT, LUID INTEGER, Itri INTEGER, UserSign INTEGER);
CREATE TABLE PMX_MVLI (DocEntry INTEGER, LineNum INTEGER, ItemCode TEXT, Dscription TEXT, DestStorLocCode TEXT, DestLogUnitIdentKey INTEGER,
  DestQualityStatusCode TEXT, ItemTransactionalInfoKey INTEGER, Uom TEXT, Uom2 TEXT, QuantityPerUom REAL, PRIMARY KEY (DocEntry, LineNum));
CREATE TABLE PMX_LPLM (InternalKey INTEGER PRIMARY KEY, PickListDocEntry INTEGER, PickListLineNum INTEGER, MoveDocEntry INTEGER, MoveLineNum INTEGER,
  Quantity REAL, QuantityUom2 REAL);
CREATE TABLE PMX_COMPONENT_SALES_ITEM (DocEntry INTEGER, ObjType TEXT, ComponentLineNum INTEGER, SalesItemLineNum INTEGER, SalesItemItemCode TEXT, VisOrder INTEGER);

-- WMS logistic units, item transactional info (batches) and their packaging types, containers.
CREATE TABLE PMX_LUID (InternalKey INTEGER PRIMARY KEY AUTOINCREMENT, SSCC TEXT, SupplierPalletNumber TEXT);
CREATE TABLE PMX_ITRI (InternalKey INTEGER PRIMARY KEY AUTOINCREMENT, ItemCode TEXT, BatchNumber TEXT, InternalBatchNumber TEXT, BestBeforeDate TEXT);
CREATE TABLE PMX_ITPT (ItriKey INTEGER, PackagingTypeCode TEXT, Quantity REAL);
CREATE TABLE PMX_COHE (DocEntry INTEGER PRIMARY KEY, ContainerCode TEXT, ContainerDescription TEXT, EstimatedDateOfArrival TEXT, ContainerType TEXT, ContainerStatus TEXT);
CREATE TABLE PMX_COLI (DocEntry INTEGER, BaseType TEXT, BaseEntry INTEGER, BaseLine INTEGER);

-- The goods reception: purchase documents, sales orders, stock and its locks, locations and zone types, reasons,
-- pick list proposals, pick lists, waves, move orders and print jobs, as the reception's SQL and its stand-ins use them.
ALTER TABLE OCRD ADD COLUMN U_PMX_ESPN TEXT;
ALTER TABLE OCRD ADD COLUMN U_PMX_ALSR TEXT;
ALTER TABLE OCRD ADD COLUMN U_PMX_ALCR TEXT;
ALTER TABLE OITM ADD COLUMN CardCode TEXT;
ALTER TABLE OITM ADD COLUMN PrchseItem TEXT;
ALTER TABLE OITM ADD COLUMN SellItem TEXT;
ALTER TABLE OITM ADD COLUMN frozenFor TEXT DEFAULT 'N';
ALTER TABLE OITM ADD COLUMN ManBtchNum TEXT;
ALTER TABLE OITM ADD COLUMN NumInBuy REAL;
ALTER TABLE OITM ADD COLUMN BuyUnitMsr TEXT;
ALTER TABLE OITM ADD COLUMN U_TORDENIA_VIDE TEXT;
ALTER TABLE OITM ADD COLUMN U_TORDENIA_CUDE TEXT;
ALTER TABLE OITM ADD COLUMN U_TORDENIA_HBBD TEXT;
ALTER TABLE OITM ADD COLUMN U_TORDENIA_PILR TEXT;
ALTER TABLE OITM ADD COLUMN U_TORDENIA_LOUN TEXT;
ALTER TABLE OITM ADD COLUMN U_PMX_CUDE TEXT;
ALTER TABLE OITM ADD COLUMN U_PMX_LOCA TEXT;
ALTER TABLE OITM ADD COLUMN U_PMX_BBDD INT;
ALTER TABLE ORDR ADD COLUMN ObjType TEXT DEFAULT '17';
ALTER TABLE ORDR ADD COLUMN Confirmed TEXT;
ALTER TABLE ORDR ADD COLUMN DocStatus TEXT;
CREATE TABLE RDR1 (DocEntry INT, LineNum INT, ItemCode TEXT, Dscription TEXT, OpenQty REAL, NumPerMsr REAL, unitMsr TEXT, LineStatus TEXT, PRIMARY KEY (DocEntry, LineNum));
ALTER TABLE OPOR ADD COLUMN DocNum INT;
ALTER TABLE OPOR ADD COLUMN ObjType TEXT DEFAULT '22';
ALTER TABLE OPOR ADD COLUMN CardCode TEXT;
ALTER TABLE OPOR ADD COLUMN CardName TEXT;
ALTER TABLE OPOR ADD COLUMN NumAtCard TEXT;
ALTER TABLE OPOR ADD COLUMN DocStatus TEXT;
ALTER TABLE OPOR ADD COLUMN CANCELED TEXT DEFAULT 'N';
ALTER TABLE POR1 ADD COLUMN U_PMX_SULR TEXT;
ALTER TABLE POR1 ADD COLUMN BaseType INT;
ALTER TABLE POR1 ADD COLUMN BaseEntry INT;
ALTER TABLE POR1 ADD COLUMN BaseLine INT;
ALTER TABLE POR1 ADD COLUMN WhsCode TEXT;
ALTER TABLE POR1 ADD COLUMN Quantity REAL;
ALTER TABLE POR1 ADD COLUMN OpenCreQty REAL;
ALTER TABLE POR1 ADD COLUMN OpenInvQty REAL;
ALTER TABLE POR1 ADD COLUMN NumPerMsr REAL;
ALTER TABLE POR1 ADD COLUMN UomEntry INT;
ALTER TABLE POR1 ADD COLUMN UomCode TEXT;
ALTER TABLE POR1 ADD COLUMN unitMsr TEXT;
ALTER TABLE POR1 ADD COLUMN U_TORDENIA_BATC TEXT;
ALTER TABLE POR1 ADD COLUMN U_TORDENIA_BAT2 TEXT;
ALTER TABLE POR1 ADD COLUMN U_TORDENIA_BBDT TEXT;
ALTER TABLE POR1 ADD COLUMN U_TORDENIA_SENU TEXT;
CREATE TABLE OPCH (DocEntry INTEGER PRIMARY KEY, DocNum INT, ObjType TEXT DEFAULT '18', CardCode TEXT, CardName TEXT, NumAtCard TEXT, DocStatus TEXT, InvntSttus TEXT,
  CANCELED TEXT DEFAULT 'N', isIns TEXT);
CREATE TABLE PCH1 (DocEntry INT, LineNum INT, ObjType TEXT DEFAULT '18', ItemCode TEXT, U_PMX_SULR TEXT, LineStatus TEXT, InvntSttus TEXT, BaseType INT, BaseEntry INT,
  BaseLine INT, OpenCreQty REAL, OpenInvQty REAL, NumPerMsr REAL, UomEntry INT, UomCode TEXT, unitMsr TEXT, WhsCode TEXT, U_TORDENIA_BATC TEXT, U_TORDENIA_BAT2 TEXT,
  U_TORDENIA_BBDT TEXT, U_TORDENIA_SENU TEXT, PRIMARY KEY (DocEntry, LineNum));
CREATE TABLE OPDN (DocEntry INTEGER PRIMARY KEY, DocNum INT, ObjType TEXT, CardCode TEXT, NumAtCard TEXT, ContainerDocEntry INT, PickListType TEXT);
CREATE TABLE PDN1 (DocEntry INT, LineNum INT, ItemCode TEXT, Quantity REAL, BaseType TEXT, BaseEntry INT, BaseLine INT, ItemTransactionalInfoKey INT,
  LogUnitIdentKey INT, StorLocCode TEXT, PRIMARY KEY (DocEntry, LineNum));
CREATE TABLE OSCN (CardCode TEXT, ItemCode TEXT, Substitute TEXT, U_TORDENIA_SIDE TEXT, PRIMARY KEY (CardCode, ItemCode));
CREATE TABLE OUOM (UomEntry INTEGER PRIMARY KEY, UomCode TEXT, UomName TEXT);
CREATE TABLE TORDENIA_COLI (DocEntry INT, BaseType TEXT, BaseEntry INT, BaseLine INT);
ALTER TABLE PMX_OSEL ADD COLUMN PmxZoneCode TEXT;
ALTER TABLE PMX_OSSL ADD COLUMN Name TEXT;
ALTER TABLE PMX_OSSL ADD COLUMN IsLocked TEXT;
ALTER TABLE PMX_OSSL ADD COLUMN IsWaInputLocation TEXT;
CREATE TABLE PMX_INVT (InternalKey INTEGER PRIMARY KEY, ItemCode TEXT, ItemTransactionalInfoKey INT, StorLocCode TEXT, LogUnitIdentKey INT, SSCC TEXT, Quantity REAL,
  QualityStatusCode TEXT);
CREATE TABLE PMX_INVD (InternalKey INTEGER PRIMARY KEY, TransType TEXT, BaseType TEXT, BaseEntry INT, BaseLine INT, ItemCode TEXT, ItemTransactionalInfoKey INT,
  StorLocCode TEXT, LogUnitIdentKey INT, Quantity REAL);
CREATE TABLE PMX_INLD (InternalKey INTEGER PRIMARY KEY, BaseType TEXT, BaseEntry INT, BaseLine INT, ItemCode TEXT, ItemTransactionalInfoKey INT, Quantity REAL,
  QuantityUom2 REAL, StorLocCode TEXT, LogUnitIdentKey INT, QualityStatusCode TEXT);
CREATE TABLE PMX_ITZT (ItemCode TEXT, ZoneTypeCode TEXT, PRIMARY KEY (ItemCode, ZoneTypeCode));
CREATE TABLE PMX_ZOTY (Code TEXT PRIMARY KEY, Name TEXT, ShowZoneType TEXT, NeedsReason TEXT);
CREATE TABLE PMX_LZZT (ParentCode TEXT, ZoneTypeCode TEXT);
CREATE TABLE PMX_REAS (Code TEXT PRIMARY KEY, Name TEXT, RequiresFreeText TEXT, UseForPurchaseReceipt TEXT, UseForZoneType TEXT, SequenceNumber INT);
CREATE TABLE PMX_QLOG (QualityLogOperationType TEXT, ReasonCode TEXT);
CREATE TABLE PMX_IPTY (ItemCode TEXT, PackagingTypeCode TEXT, Quantity REAL, BarCode TEXT, HideDuringEnteringQuantity TEXT, PRIMARY KEY (ItemCode, PackagingTypeCode));
CREATE TABLE PMX_PATY (Code TEXT PRIMARY KEY, Name TEXT);
CREATE TABLE PMX_PLPH (DocEntry INTEGER PRIMARY KEY, BaseType TEXT, BaseEntry INT, PmxWhsCode TEXT, DestStorLocCode TEXT, DueDate TEXT, PickListType TEXT);
ALTER TABLE PMX_PLPL ADD COLUMN ItemCode TEXT;
ALTER TABLE PMX_PLPL ADD COLUMN Quantity REAL;
ALTER TABLE PMX_PLPL ADD COLUMN LineStatus TEXT;
ALTER TABLE PMX_PLHE ADD COLUMN PickListTypeDescription TEXT;
ALTER TABLE PMX_PLLI ADD COLUMN Dscription TEXT;
ALTER TABLE PMX_PLLI ADD COLUMN Quantity REAL;
ALTER TABLE PMX_PLLI ADD COLUMN QuantityUom2 REAL;
ALTER TABLE PMX_WAVE ADD COLUMN WaveType TEXT;
CREATE TABLE PMX_WASO (WaveKey INT, BaseType TEXT, BaseEntry INT);
CREATE TABLE PMX_MVHE (DocEntry INTEGER PRIMARY KEY, DocNum INT, MoveType TEXT, WaveKey INT, BaseType TEXT, BaseEntry INT, PrioritySequence INT, DestStorLocCode TEXT);
CREATE TABLE PMX_PRIO (Sequence INT, IsDefault TEXT);
CREATE TABLE PMX_PREP (EventType TEXT, ReportCode TEXT, StorLocCode TEXT, AskReprint TEXT);
CREATE TABLE PMX_PRJO (InternalKey INTEGER PRIMARY KEY, ReportCode TEXT, EventType TEXT, DeviceCode TEXT, StorLocCode TEXT, DocEntry INT, Parameters TEXT, IsReprint TEXT);
