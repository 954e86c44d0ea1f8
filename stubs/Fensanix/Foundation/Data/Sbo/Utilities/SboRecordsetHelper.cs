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
            AddBarcodeUsingPackagingUnitToGroupBy(builder, packagingUnit);
            builder.Append(" AS ").Append(SqlCommandHelper.EscapeColumnName(alias));
        }

        /// <summary>The barcode (OBCD) of the item's unit of measure that the packaging unit names; the item's own (CodeBars) where that unit has none.</summary>
        public static void AddBarcodeUsingPackagingUnitToGroupBy(StringBuilder builder, PackagingUnit packagingUnit)
        {
            string uomEntry = packagingUnit == PackagingUnit.ReceiveOrPurchase ? "PUoMEntry" : packagingUnit == PackagingUnit.Sell ? "SUoMEntry" : "IUoMEntry";
            builder.AppendFormat("COALESCE( ( SELECT {0} FROM {1} WHERE {2} = {3} AND {4} = {5} ), {6} )",
                SqlCommandHelper.EscapeTableColumnName("OBCD", "BcdCode"), SqlCommandHelper.EscapeTableName("OBCD"),
                SqlCommandHelper.EscapeTableColumnName("OBCD", "ItemCode"), SqlCommandHelper.EscapeTableColumnName("OITM", "ItemCode"),
                SqlCommandHelper.EscapeTableColumnName("OBCD", "UomEntry"), SqlCommandHelper.EscapeTableColumnName("OITM", uomEntry),
                SqlCommandHelper.EscapeTableColumnName("OITM", "CodeBars"));
        }
    }
}
