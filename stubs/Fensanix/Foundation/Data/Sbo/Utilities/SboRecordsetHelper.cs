// Stand-in for the WMS SAP Business One SQL helpers: a column together with its null flag, and the item barcode columns.
using System.Text;
using Fensanix.Foundation.Data.SqlClient;

namespace Fensanix.Foundation.Data.Sbo.Utilities
{
    public static partial class SboRecordsetHelper
    {
        /// <summary>The column as the alias, and whether it is null ('Y'/'N') as alias + "_IsNull".</summary>
        public static string GetSelectPartsColumnAndIsColumnNull(string table, string column, string alias)
        {
            string name = SqlCommandHelper.EscapeTableColumnName(table, column);
            return name + " AS " + SqlCommandHelper.EscapeColumnName(alias) + ", CASE WHEN " + name + " IS NULL THEN 'Y' ELSE 'N' END AS " + SqlCommandHelper.EscapeColumnName(alias + "_IsNull");
        }

        /// <summary>A null column of that name, with its null flag.</summary>
        public static void AddNullColumnWithNameAndIsColumnNull(StringBuilder builder, string name)
        {
            builder.Append("NULL AS ").Append(SqlCommandHelper.EscapeColumnName(name)).Append(", 'Y' AS ").Append(SqlCommandHelper.EscapeColumnName(name + "_IsNull"));
        }
    }

    public static partial class SboCommands
    {
        public enum PackagingUnit
        {
            InventoryPackagingUnit,
            ReceiveOrPurchase,
            Sell,
        }

        /// <summary>The item's barcode of that packaging unit, as the alias.</summary>
        public static void AddBarcodeUsingPackagingUnit(StringBuilder builder, PackagingUnit packagingUnit, string alias)
        {
            SqlCommandHelper.AddTableColumnNameWithAs(builder, "OITM", "CodeBars", alias);
        }

        public static void AddBarcodeUsingPackagingUnitToGroupBy(StringBuilder builder, PackagingUnit packagingUnit)
        {
            SqlCommandHelper.AddTableColumnName(builder, "OITM", "CodeBars");
        }
    }
}
