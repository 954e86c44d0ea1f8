// Stand-in for the WMS's SQL parts about items that the goods reception adds to its queries: barcodes, frozen items, SAP dates.
using System;
using System.Globalization;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.SqlClient;

namespace Fensanix.Foundation.Data.Sbo.Utilities
{
    public static partial class SboCommands
    {
        /// <summary>The item's barcode of that packaging unit, as the alias.</summary>
        public static void AddBarcodeUsingPackagingUnit(this DbQueryBuilder builder, PackagingUnit packagingUnit, string alias)
        {
            AddBarcodeUsingPackagingUnit((System.Text.StringBuilder)builder, packagingUnit, alias);
        }

        /// <summary>The condition that the item (OITM) has the barcode: its own, or that of one of its packaging types.</summary>
        public static void AddWhereClauseSearchForBarcodePackagingType(this DbQueryBuilder builder, string barcode)
        {
            string value = SqlCommandHelper.FormatAndEscapeColumnValue(barcode, CultureInfo.InvariantCulture);
            builder.AppendFormat("( {0} = {1} OR {2} IN ( SELECT {3} FROM {4} WHERE {5} = {1} ) )",
                SqlCommandHelper.EscapeTableColumnName("OITM", "CodeBars"), value,
                SqlCommandHelper.EscapeTableColumnName("OITM", "ItemCode"),
                SqlCommandHelper.EscapeTableColumnName("PMX_IPTY", "ItemCode"),
                SqlCommandHelper.EscapeTableName("PMX_IPTY"),
                SqlCommandHelper.EscapeTableColumnName("PMX_IPTY", "BarCode"));
        }

        /// <summary>The condition, after the given joining word, that the item (OITM) is not frozen.</summary>
        public static void GetFrozenItemFilterSQLWherePart(this DbQueryBuilder builder, string prefix)
        {
            builder.AppendFormat("{0}{1} = {2}", prefix, SqlCommandHelper.EscapeTableColumnName("OITM", "frozenFor"),
                SqlCommandHelper.FormatAndEscapeColumnValue("N", CultureInfo.InvariantCulture));
        }
    }

    public static class SboHelper
    {
        /// <summary>SAP Business One keeps dates without their time.</summary>
        public static DateTime ConvertDateToSboDate(DateTime date)
        {
            return date.Date;
        }
    }
}
