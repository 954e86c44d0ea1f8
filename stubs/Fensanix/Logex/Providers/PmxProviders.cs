// Stand-in for the Fensanix WMS (Logex) providers that the workflows call: logistic units, warehouses, items and their transactional info.
using System;
using System.Data;
using System.Globalization;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Sbo.Logex.Data.DataObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>Logistic units (PMX_LUID) and their SSCC.</summary>
    public partial class PmxLogisticUnitIDProvider : SboProvider
    {
        public PmxLogisticUnitIDProvider(PmxDbConnection connection) : base(connection)
        {
        }

        /// <summary>A new logistic unit with a new SSCC; its key.</summary>
        public int GenerateNewLogisticUnit(string supplierPalletNumber)
        {
            int key = NewLogisticUnitID(null, supplierPalletNumber);
            string serial = "0" + key.ToString("D16", CultureInfo.InvariantCulture);
            Connection.ExecuteNonQuery("UPDATE PMX_LUID SET SSCC = @p0 WHERE InternalKey = @p1", serial + CheckDigit(serial), key);
            return key;
        }

        /// <summary>A new logistic unit with the given SSCC; its key.</summary>
        public int NewLogisticUnitID(string sscc, string supplierPalletNumber)
        {
            Connection.ExecuteNonQuery("INSERT INTO PMX_LUID (SSCC, SupplierPalletNumber) VALUES (@p0, @p1)", sscc, supplierPalletNumber);
            return Convert.ToInt32(Connection.ExecuteScalar("SELECT last_insert_rowid()"));
        }

        /// <summary>The GS1 check digit: weights 3 and 1 from the right.</summary>
        private static int CheckDigit(string digits)
        {
            int sum = 0;
            for (int i = 0; i < digits.Length; i++)
            {
                sum += (digits[digits.Length - 1 - i] - '0') * (i % 2 == 0 ? 3 : 1);
            }
            return (10 - sum % 10) % 10;
        }
    }

    /// <summary>The WMS's organisational structure: warehouses and the devices linked to them.</summary>
    public partial class PmxOseProvider : SboProvider
    {
        public PmxOseProvider(PmxDbConnection connection) : base(connection)
        {
        }

        /// <summary>The warehouse that the device (or WMS element) is linked to; null when none is.</summary>
        public PmxOseWarehouseInfo GetPmxWarehouseInfo(string parentCode)
        {
            DataTable table = Connection.ExecuteDataSet(
                "SELECT w.Code, w.SboWhsCode FROM PMX_TCWH t INNER JOIN PMX_OSWH w ON w.Code = t.PmxWarehouseCode WHERE t.ParentCode = @p0", parentCode).Tables[0];
            if (table.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = table.Rows[0];
            return new PmxOseWarehouseInfo { PmxWarehouseCode = (string)row[0], WhsCode = row[1] as string };
        }
    }

    /// <summary>Item transactional info (PMX_ITRI): batch numbers of items.</summary>
    public partial class PmxItemTransactionalInfoProvider : SboProvider
    {
        public PmxItemTransactionalInfoProvider(PmxDbConnection connection) : base(connection)
        {
        }

        /// <summary>The key of the item's batch, created when it does not exist yet; null for no batch.</summary>
        public int? GetCreateItemTransactionalInfoKey(string batchNumber, string itemCode, string warehouse, DateTime? quantityDate)
        {
            if (string.IsNullOrEmpty(batchNumber))
            {
                return null;
            }
            object key = Connection.ExecuteScalar("SELECT InternalKey FROM PMX_ITRI WHERE ItemCode = @p0 AND BatchNumber = @p1", itemCode, batchNumber);
            if (key == null)
            {
                Connection.ExecuteNonQuery("INSERT INTO PMX_ITRI (ItemCode, BatchNumber) VALUES (@p0, @p1)", itemCode, batchNumber);
                key = Connection.ExecuteScalar("SELECT last_insert_rowid()");
            }
            return Convert.ToInt32(key);
        }
    }

    /// <summary>Items and all that is connected to them.</summary>
    public partial class PmxItemAllConnectionsProvider : SboProvider
    {
        public PmxItemAllConnectionsProvider(PmxDbConnection connection) : base(connection)
        {
        }

        /// <summary>The item; null when it does not exist.</summary>
        public PmxItemInfo GetItemInfo(string itemCode)
        {
            object code = Connection.ExecuteScalar("SELECT ItemCode FROM OITM WHERE ItemCode = @p0", itemCode);
            return code == null ? null : new PmxItemInfo { ItemCode = (string)code };
        }
    }
}
