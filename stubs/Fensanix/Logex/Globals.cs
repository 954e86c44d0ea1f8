// Stand-in for the WMS's names of tables and columns, and its module-wide settings.
using Fensanix.Sbo.Logex.Data.DataObjects;

namespace Fensanix.Sbo.Logex.Data
{
    public static class Globals
    {
        public static class Tables
        {
            public const string OUOM = "OUOM";
            public const string OWHS = "OWHS";
            public const string PMX_INVT = "PMX_INVT";
            public const string PMX_ITRI = "PMX_ITRI";
            public const string PMX_OSDO = "PMX_OSDO";
            public const string PMX_OSEL = "PMX_OSEL";
            public const string PMX_OSSL = "PMX_OSSL";
            public const string PMX_OSWH = "PMX_OSWH";
            public const string PMX_TCWH = "PMX_TCWH";
        }

        public static class Columns
        {
            public const string BatchNumber = "BatchNumber";
            public const string Code = "Code";
            public const string InternalBatchNumber = "InternalBatchNumber";
            public const string IsActive = "IsActive";
            public const string IsLoadingDock = "IsLoadingDock";
            public const string IsUnloadingDock = "IsUnloadingDock";
            public const string ItemCode = "ItemCode";
            public const string ItemTransactionalInfoKey = "ItemTransactionalInfoKey";
            public const string Name = "Name";
            public const string ParentCode = "ParentCode";
            public const string PmxWarehouseCode = "PmxWarehouseCode";
            public const string PmxWhsCode = "PmxWhsCode";
            public const string SboWhsCode = "SboWhsCode";
            public const string U_PMX_IMBP = "U_PMX_IMBP";
            public const string UomCode = "UomCode";
            public const string UomName = "UomName";
            public const string WhsCode = "WhsCode";
        }
    }

    public static class ModuleGlobals
    {
        /// <summary>The priority that the module gives the documents it creates: the default one.</summary>
        public static PmxPriority Priority
        {
            get { return new PmxPriority { Sequence = 0 }; }
        }
    }
}
