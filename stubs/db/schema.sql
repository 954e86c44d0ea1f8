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
  U_PMX_PIMG TEXT, U_PMX_PREM TEXT, U_PMX_PITY TEXT, U_PMX_PTY2 TEXT);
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
