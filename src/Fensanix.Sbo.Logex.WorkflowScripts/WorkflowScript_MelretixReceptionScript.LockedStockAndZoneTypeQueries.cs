/*
 * Builds SQL query text for a reception workflow: stock locked by a sales order or pick list, zone
 * types linked to items, storage locations that carry given zone types, reasons for purchase
 * receipt or zone type, and open purchase order lines. Each method starts its own StringBuilder,
 * escapes table and column names through SqlCommandHelper, formats each literal value through
 * FormatAndEscapeColumnValue with either the invariant culture or the caller's database culture,
 * and returns the finished string. No method reads or writes state shared with another, so they
 * can be called in any order. None of them runs the query; the caller executes the returned text.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.Globalization;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Convertors;
using Fensanix.Foundation.SlimScreen.Interfaces.Definitions;


namespace Fensanix.Sbo.Logex.WorkflowScripts
{
    partial class WorkflowScript_MelretixReceptionScript
    {
        internal static partial class BuildQuery
        {

            #region Private props

            private static SboBooleanConvertor m_sboBooleanConvertor = null;

            #endregion

            #region Internal Methods

            /// <summary>
            /// Returns PMX_INLD rows that match one of two groups: lines based on the given sales
            /// order, or lines based on the given pick list whose logistic unit also appears in
            /// PMX_INVD with base type "22" and the given purchase order entry. The OR between the
            /// two parenthesised groups is not wrapped in outer parentheses, so any further
            /// condition appended with AND would bind only to the second group unless the whole
            /// WHERE is enclosed first.
            /// </summary>
            internal static string GetSalesOrderAndPickListLockedStock(int purchaseOrderDocEntry, int salesOrderDocEntry, int pickListDocEntry, System.Globalization.CultureInfo dbCulture)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("SELECT {0}", SqlCommandHelper.EscapeTableColumnName("PMX_INLD", "BaseType"));
                sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("PMX_INLD", "BaseEntry"));
                sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("PMX_INLD", "BaseLine"));
                sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("PMX_INLD", "ItemCode"));
                sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("PMX_INLD", "ItemTransactionalInfoKey"));
                sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("PMX_INLD", "Quantity"));
                // QuantityUom2 goes through a different helper than the other columns, given the
                // same name as both column and alias.
                sb.AppendFormat(", {0}", SboRecordsetHelper.GetSelectPartsColumnAndIsColumnNull("PMX_INLD", "QuantityUom2", "QuantityUom2"));
                sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("PMX_INLD", "StorLocCode"));
                sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("PMX_INLD", "LogUnitIdentKey"));
                sb.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnName("PMX_INLD", "QualityStatusCode"));
                sb.AppendFormat("\r\n FROM {0}", SqlCommandHelper.EscapeTableName("PMX_INLD"));
                // The sales order object type is cast to its integer value and turned into
                // invariant text before formatting, so BaseType is compared against a string here,
                // just as it is against "PMX_PLHE" in the second group.
                sb.AppendFormat("\r\n WHERE ( {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_INLD", "BaseType"), SqlCommandHelper.FormatAndEscapeColumnValue(((int)Fensanix.Foundation.Data.Sbo.SboObjectType.OrdersOfSales).ToString(CultureInfo.InvariantCulture), dbCulture));
                sb.AppendFormat(" AND {0} = {1} )", SqlCommandHelper.EscapeTableColumnName("PMX_INLD", "BaseEntry"), SqlCommandHelper.FormatAndEscapeColumnValue(salesOrderDocEntry, dbCulture));
                // Closes the first group and opens the second; the closing parenthesis for this
                // group is written at the end of the subquery below.
                sb.AppendFormat(" OR ( {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_INLD", "BaseType"), SqlCommandHelper.FormatAndEscapeColumnValue("PMX_PLHE", dbCulture));
                sb.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_INLD", "BaseEntry"), SqlCommandHelper.FormatAndEscapeColumnValue(pickListDocEntry, dbCulture));
                // The subquery restricts pick list lines to logistic units found in PMX_INVD for
                // the purchase order. Its two closing parentheses end the IN list and the second
                // group.
                sb.AppendFormat(" AND {0} IN ( SELECT {1} FROM {2} WHERE {3} = {4} AND {5} = {6} ) )", SqlCommandHelper.EscapeTableColumnName("PMX_INLD", "LogUnitIdentKey"),
                                                                                                       SqlCommandHelper.EscapeTableColumnName("PMX_INVD", "LogUnitIdentKey"),
                                                                                                       SqlCommandHelper.EscapeTableName("PMX_INVD"),
                                                                                                       SqlCommandHelper.EscapeTableColumnName("PMX_INVD", "BaseType"), SqlCommandHelper.FormatAndEscapeColumnValue("22", dbCulture),
                                                                                                       SqlCommandHelper.EscapeTableColumnName("PMX_INVD", "BaseEntry"), SqlCommandHelper.FormatAndEscapeColumnValue(purchaseOrderDocEntry, dbCulture));


                return sb.ToString();

            }

            /// <summary>
            /// Builds the query to get the Zonetype Codes assigned to the selected items
            /// </summary>
            /// <param name="itemCodes">A list of item codes</param>
            /// <returns>A query string</returns>
            public static string GetZoneTypesForItems(Collection<string> itemCodes)
            {
                StringBuilder sb = new StringBuilder();

                // DISTINCT collapses duplicates, so a zone type linked to several of the given
                // items comes back once.
                sb.Append("SELECT DISTINCT");
                SqlCommandHelper.AddTableColumnNameWithAs(sb, "PMX_ITZT", "ZoneTypeCode", "ZoneTypeCode");
                sb.Append(" FROM ");
                sb.Append(SqlCommandHelper.EscapeTableName("PMX_ITZT"));

                // The separator is empty before the first value and ", " afterwards, so {"A","B"}
                // yields IN ( a, b) with the formatted values and no leading comma. An empty
                // collection leaves nothing between the parentheses, and a null collection throws
                // in the foreach.
                string separator = "";
                sb.Append(" WHERE ");
                SqlCommandHelper.AddTableColumnName(sb, "PMX_ITZT", "ItemCode");
                sb.Append(" IN ( ");
                foreach (string itemCode in itemCodes)
                {
                    sb.Append(separator);
                    // Item codes are formatted with the invariant culture, not a database culture,
                    // since this method takes none.
                    sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(itemCode, CultureInfo.InvariantCulture));
                    separator = ", ";
                }
                sb.Append(") ");
                return sb.ToString();
            }

            /// <summary>
            /// Builds the query to get the storage locations for zonetypes on items
            /// </summary>
            /// <param name="locationCode">The storage location code to query on</param>
            /// <param name="warehouseCode">The warehouse code to filter on</param>
            /// <param name="zoneTypeCodes">A collection of zone type codes used in the query</param>
            /// <param name="emptyLocations">True if the query must return the storage locations where there is no transaction in the PMX_INVT table</param>
            /// <returns>An SQL query string</returns>
            public static string GetStorageLocationForZoneTypes(string locationCode, string warehouseCode, Collection<string> zoneTypeCodes, bool emptyLocations)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("SELECT ");
                // Output columns are aliased to the LocationDataSet column names, so readers of
                // the result look them up by those aliases rather than by the table columns.
                SqlCommandHelper.AddTableColumnNameWithAs(sb, "PMX_OSSL", "Code", KnownDataSets.LocationDataSet.Columns.CODE.Name);
                sb.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(sb, "PMX_OSSL", "Name", KnownDataSets.LocationDataSet.Columns.DESCRIPTION.Name);
                sb.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(sb, "PMX_OSEL", "PmxWhsCode", KnownDataSets.LocationDataSet.Columns.WAREHOUSECODE.Name);
                sb.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(sb, "PMX_OSWH", "Name", KnownDataSets.LocationDataSet.Columns.WAREHOUSENAME.Name);

                sb.Append(" FROM ");
                sb.Append(SqlCommandHelper.EscapeTableName("PMX_OSSL"));
                sb.Append(" INNER JOIN ");
                sb.Append(SqlCommandHelper.EscapeTableName("PMX_OSEL"));
                sb.Append(" ON ");
                SqlCommandHelper.AddTableColumnName(sb, "PMX_OSEL", "Code");
                sb.Append(" = ");
                SqlCommandHelper.AddTableColumnName(sb, "PMX_OSSL", "Code");

                sb.Append(" INNER JOIN ");
                sb.Append(SqlCommandHelper.EscapeTableName("PMX_OSWH"));
                sb.Append(" ON ");
                SqlCommandHelper.AddTableColumnName(sb, "PMX_OSEL", "PmxWhsCode");
                sb.Append(" = ");
                SqlCommandHelper.AddTableColumnName(sb, "PMX_OSWH", "Code");
                // The OWHS join carries the U_PMX_IMBP = 'Y' test in its ON clause; because the
                // join is INNER, locations in warehouses failing that test drop out just as if it
                // were in the WHERE.
                sb.Append("\r\n INNER JOIN ");
                sb.Append(SqlCommandHelper.EscapeTableName("OWHS"));
                sb.Append(" ON ");
                SqlCommandHelper.AddTableColumnName(sb, "OWHS", "WhsCode");
                sb.Append(" = ");
                SqlCommandHelper.AddTableColumnName(sb, "PMX_OSWH", "SboWhsCode");
                sb.Append("\r\n AND ");
                SqlCommandHelper.AddTableColumnName(sb, "OWHS", "U_PMX_IMBP");
                sb.Append(" = ");
                sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", CultureInfo.InvariantCulture));

                //Apply other filters if needed
                if (emptyLocations)
                {
                    //We must join the storage locations with the inventory table so we can filter based on NULL columns
                    sb.Append(" LEFT JOIN ");
                    sb.Append(SqlCommandHelper.EscapeTableName("PMX_INVT"));
                    sb.Append(" ON ");
                    SqlCommandHelper.AddTableColumnName(sb, "PMX_INVT", "StorLocCode");
                    sb.Append(" = ");
                    SqlCommandHelper.AddTableColumnName(sb, "PMX_OSSL", "Code");
                }

                // The IsActive = 'Y' test is always written first, so every optional filter below
                // can simply start with AND.
                sb.Append(" WHERE ");
                sb.Append(SqlCommandHelper.EscapeColumnName("PMX_OSSL"));
                sb.Append(".");
                sb.Append(SqlCommandHelper.EscapeColumnName("IsActive"));
                sb.Append(" = ");
                sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", CultureInfo.InvariantCulture));

                // A null or empty location code skips the filter; a location code made only of
                // spaces is still applied as given.
                if (!string.IsNullOrEmpty(locationCode))
                {
                    sb.Append(" AND ");
                    sb.Append(SqlCommandHelper.EscapeColumnName("PMX_OSSL"));
                    sb.Append(".");
                    sb.Append(SqlCommandHelper.EscapeColumnName("Code"));
                    sb.Append(" = ");
                    sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(locationCode, CultureInfo.InvariantCulture));
                }

                // Unlike the location code, a warehouse code made only of whitespace is treated as
                // absent because it is trimmed before the check.
                if (warehouseCode != null && warehouseCode.Trim() != "")
                {
                    sb.Append(" AND ");
                    sb.Append(SqlCommandHelper.EscapeColumnName("PMX_OSEL"));
                    sb.Append(".");
                    sb.Append(SqlCommandHelper.EscapeColumnName("PmxWhsCode"));
                    sb.Append(" = ");
                    sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(warehouseCode, CultureInfo.InvariantCulture));
                }

                // Each zone type code adds its own AND ... IN subquery, so a location must pass
                // every one of them. For {"X","Y"} two subqueries are written and only locations
                // in a zone linked to both X and Y remain. A null or empty collection adds no zone
                // type filter.
                if (zoneTypeCodes != null && zoneTypeCodes.Count > 0)
                {
                    foreach (string zoneTypeCode in zoneTypeCodes)
                    {
                        sb.Append(" AND ");
                        sb.Append(SqlCommandHelper.EscapeColumnName("PMX_OSSL"));
                        sb.Append(".");
                        sb.Append(SqlCommandHelper.EscapeColumnName("Code"));
                        sb.Append(" IN ( ");
                        sb.Append("SELECT ");
                        sb.Append(SqlCommandHelper.EscapeColumnName("PMX_OSSL"));
                        sb.Append(".");
                        sb.Append(SqlCommandHelper.EscapeColumnName("Code"));
                        sb.Append(" FROM ");
                        sb.Append(SqlCommandHelper.EscapeTableName("PMX_OSSL"));
                        sb.Append(" INNER JOIN ");
                        sb.Append(SqlCommandHelper.EscapeTableName("PMX_OSEL"));
                        sb.Append(" ON ");
                        SqlCommandHelper.AddTableColumnName(sb, "PMX_OSEL", "Code");
                        sb.Append(" = ");
                        SqlCommandHelper.AddTableColumnName(sb, "PMX_OSSL", "Code");

                        // With the RIGHT OUTER JOIN, PMX_LZZT rows whose ParentCode matches no
                        // location produce a NULL Code in the subquery, which an IN test never
                        // matches, so they do not widen the result.
                        sb.Append(" RIGHT OUTER JOIN ");
                        sb.Append(SqlCommandHelper.EscapeTableName("PMX_LZZT"));
                        sb.Append(" ON ");
                        SqlCommandHelper.AddTableColumnName(sb, "PMX_OSEL", "PmxZoneCode");
                        sb.Append(" = ");
                        SqlCommandHelper.AddTableColumnName(sb, "PMX_LZZT", "ParentCode");

                        sb.Append(" WHERE ");
                        sb.Append(SqlCommandHelper.EscapeColumnName("PMX_LZZT"));
                        sb.Append(".");
                        sb.Append(SqlCommandHelper.EscapeColumnName("ZoneTypeCode"));
                        sb.Append(" = ");
                        sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue(zoneTypeCode, CultureInfo.InvariantCulture));
                        sb.Append(") ");
                    }
                }
                // Placed after all other filters so it joins the same AND chain; it relies on the
                // LEFT JOIN added earlier under the same flag.
                if (emptyLocations)
                {
                    sb.Append(" AND ");
                    SqlCommandHelper.AddTableColumnName(sb, "PMX_INVT", "StorLocCode");
                    sb.Append(" IS NULL ");
                }

                // Results are sorted by location name, not by code.
                sb.Append(" ORDER BY ");
                sb.Append(SqlCommandHelper.EscapeColumnName("PMX_OSSL"));
                sb.Append(".");
                sb.Append(SqlCommandHelper.EscapeColumnName("Name"));

                return sb.ToString();
            }

            public static string GetReasons()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("SELECT  ");
                SqlCommandHelper.AddTableColumnNameWithAs(sb, "PMX_REAS", "Code", KnownDataSets.ReasonDataSet.Columns.REASON_CODE.Name);
                sb.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(sb, "PMX_REAS", "Name", KnownDataSets.ReasonDataSet.Columns.REASON_NAME.Name);
                sb.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(sb, "PMX_REAS", "RequiresFreeText", KnownDataSets.ReasonDataSet.Columns.REASON_REQUIRES_FREE_TEXT.Name); 
                sb.Append(" FROM ");
                sb.Append(SqlCommandHelper.EscapeTableName("PMX_REAS"));
                sb.Append(" WHERE ");
                // The column is not table-qualified, which works because PMX_REAS is the only
                // table in this query.
                sb.Append(SqlCommandHelper.EscapeColumnName("UseForPurchaseReceipt"));
                sb.Append(" = ");
                sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", CultureInfo.InvariantCulture));
                //Order Reasons
                sb.AppendFormat(" ORDER BY CASE WHEN {0} IS NULL THEN 1 ELSE 0 END, {0} ", SqlCommandHelper.EscapeTableColumnName("PMX_REAS", "SequenceNumber"));

                return sb.ToString();
            }

            public static string GetReasonsForZoneTypes()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("SELECT  ");
                SqlCommandHelper.AddTableColumnNameWithAs(sb, "PMX_REAS", "Code", KnownDataSets.ReasonDataSet.Columns.REASON_CODE.Name);
                sb.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(sb, "PMX_REAS", "Name", KnownDataSets.ReasonDataSet.Columns.REASON_NAME.Name);
                sb.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(sb, "PMX_REAS", "RequiresFreeText", KnownDataSets.ReasonDataSet.Columns.REASON_REQUIRES_FREE_TEXT.Name);
                sb.Append(" FROM ");
                sb.Append(SqlCommandHelper.EscapeTableName("PMX_REAS"));
                sb.Append(" WHERE ");
                // Same query as GetReasons apart from this filter, which selects reasons flagged
                // for zone type use instead of purchase receipt.
                sb.Append(SqlCommandHelper.EscapeColumnName("UseForZoneType"));
                sb.Append(" = ");
                sb.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", CultureInfo.InvariantCulture));
                //Order Reasons
                sb.AppendFormat(" ORDER BY CASE WHEN {0} IS NULL THEN 1 ELSE 0 END, {0} ", SqlCommandHelper.EscapeTableColumnName("PMX_REAS", "SequenceNumber"));

                return sb.ToString();
            }

            /// <summary>
            /// Builds the query to get the zonetypes relation per zone type
            /// </summary>
            /// <param name="dbCulture">The culture to check on</param>
            /// <returns>The query in string format</returns>
            public static string GetZoneTypesOnItem(CultureInfo dbCulture)
            {
                // No item filter is applied, so the result holds one row per item and visible zone
                // type pair across all items. Columns have no aliases, and ZoneTypeCode and Code
                // always carry the same value because of the join.
                StringBuilder sb = new StringBuilder();
                sb.Append("SELECT ");
                SqlCommandHelper.AddTableColumnName(sb, "PMX_ITZT", "ItemCode");
                sb.Append(", ");
                SqlCommandHelper.AddTableColumnName(sb, "PMX_ITZT", "ZoneTypeCode");

                sb.Append(", ");
                SqlCommandHelper.AddTableColumnName(sb, "PMX_ZOTY", "Code");
                sb.Append(", ");
                SqlCommandHelper.AddTableColumnName(sb, "PMX_ZOTY", "Name");

                sb.Append(" FROM ");
                sb.Append(SqlCommandHelper.EscapeTableName("PMX_ITZT"));
                sb.Append(" INNER JOIN ");
                sb.Append(SqlCommandHelper.EscapeTableName("PMX_ZOTY"));
                sb.Append(" ON ");
                SqlCommandHelper.AddTableColumnName(sb, "PMX_ITZT", "ZoneTypeCode");
                sb.Append(" = ");
                SqlCommandHelper.AddTableColumnName(sb, "PMX_ZOTY", "Code");

                // dbCulture is used only to format this 'Y' literal.
                sb.AppendFormat(" WHERE {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_ZOTY", "ShowZoneType"), SqlCommandHelper.FormatAndEscapeColumnValue("Y", dbCulture));

                return sb.ToString();
            }

            /// <summary>
            /// Builds the query to select the ZoneTypes having specified item code assigned, including their 'NeedsReason' properties and their respective possible reasons
            /// </summary>
            /// <param name="itemCode">The item code to query on</param>
            /// <param name="mustHaveReasons">True if we need to filter out the cases where reasons are missing (for when 'NeedsReason' is 'Y')</param>
            /// <param name="dbCulture">The culture to check on</param>
            /// <returns>The SQL query string</returns>
            public static string GetZoneTypesOnItemCodeAndPossibleReasons(string itemCode, bool mustHaveReasons, CultureInfo dbCulture)
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("SELECT ");
                SqlCommandHelper.AddTableColumnName(sb, "PMX_ITZT", "ItemCode");
                sb.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(sb, "PMX_ITZT", "ZoneTypeCode", KnownDataSets.ZoneTypeDataSet.Columns.ZONETYPE_CODE.Name);
                sb.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(sb, "PMX_ZOTY", "Name", KnownDataSets.ZoneTypeDataSet.Columns.ZONETYPE_NAME.Name);
                sb.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(sb, "PMX_REAS", "Code", KnownDataSets.ZoneTypeDataSet.Columns.REASON_CODE.Name);
                sb.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(sb, "PMX_REAS", "Name", KnownDataSets.ZoneTypeDataSet.Columns.REASON_NAME.Name);
                sb.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(sb, "PMX_ZOTY", "NeedsReason", KnownDataSets.ZoneTypeDataSet.Columns.NEEDS_REASON.Name);

                sb.Append(" FROM ");
                sb.Append(SqlCommandHelper.EscapeTableName("PMX_ITZT"));
                sb.Append(" INNER JOIN ");
                sb.Append(SqlCommandHelper.EscapeTableName("PMX_ZOTY"));
                sb.Append(" ON ");
                SqlCommandHelper.AddTableColumnName(sb, "PMX_ITZT", "ZoneTypeCode");
                sb.Append(" = ");
                SqlCommandHelper.AddTableColumnName(sb, "PMX_ZOTY", "Code");

                // Being an INNER JOIN, this drops zone types that have no PMX_QLOG row, and a zone
                // type with several such rows appears once per row.
                sb.Append(" INNER JOIN ");
                sb.Append(SqlCommandHelper.EscapeTableName("PMX_QLOG"));
                sb.Append(" ON ");
                SqlCommandHelper.AddTableColumnName(sb, "PMX_QLOG", "QualityLogOperationType");
                sb.Append(" = ");
                SqlCommandHelper.AddTableColumnName(sb, "PMX_ZOTY", "Code");

                // The FULL OUTER JOIN can yield reasons with no PMX_QLOG link, but the WHERE tests
                // on PMX_ZOTY and PMX_ITZT columns remove those rows. What remains behaves like a
                // left join: a PMX_QLOG row whose ReasonCode matches no reason gives NULL reason
                // code and name.
                sb.Append(" FULL OUTER JOIN ");
                sb.Append(SqlCommandHelper.EscapeTableName("PMX_REAS"));
                sb.Append(" ON ");
                SqlCommandHelper.AddTableColumnName(sb, "PMX_REAS", "Code");
                sb.Append(" = ");
                SqlCommandHelper.AddTableColumnName(sb, "PMX_QLOG", "ReasonCode");

                sb.AppendFormat(" WHERE {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_ZOTY", "ShowZoneType"), SqlCommandHelper.FormatAndEscapeColumnValue("Y", dbCulture));
                sb.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_ITZT", "ItemCode"), SqlCommandHelper.FormatAndEscapeColumnValue(itemCode, dbCulture));
                // When true, only zone types with NeedsReason = 'Y' are kept. No test on the
                // reason columns is added, so a row with a NULL reason can still appear.
                if (mustHaveReasons)
                {
                    sb.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_ZOTY", "NeedsReason"), SqlCommandHelper.FormatAndEscapeColumnValue("Y", dbCulture));
                }

                return sb.ToString();
            }


            /// <summary>
            /// Builds the query to select the ZoneTypes having specified item code assigned, including their 'NeedsReason' properties.
            /// </summary>
            /// <param name="itemCode">The item code to query on</param>
            /// <param name="dbCulture">The culture to check on</param>
            /// <returns>The SQL query string</returns>
            public static string GetZoneTypesOnItemCode(string itemCode, CultureInfo dbCulture)
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("SELECT ");
                SqlCommandHelper.AddTableColumnNameWithAs(sb, "PMX_ZOTY", "Code", KnownDataSets.ZoneTypeDataSet.Columns.ZONETYPE_CODE.Name);
                sb.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(sb, "PMX_ZOTY", "Name", KnownDataSets.ZoneTypeDataSet.Columns.ZONETYPE_NAME.Name);
                sb.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(sb, "PMX_ZOTY", "NeedsReason", KnownDataSets.ZoneTypeDataSet.Columns.NEEDS_REASON.Name);
                sb.Append(" FROM ");
                // Starting from OITM means the item must exist there as well as in PMX_ITZT. Only
                // visible zone types linked to the given item are returned.
                sb.Append(SqlCommandHelper.EscapeTableName("OITM"));
                sb.Append(" INNER JOIN ");
                sb.Append(SqlCommandHelper.EscapeTableName("PMX_ITZT"));
                sb.Append(" ON ");
                SqlCommandHelper.AddTableColumnName(sb, "PMX_ITZT", "ItemCode");
                sb.Append(" = ");
                SqlCommandHelper.AddTableColumnName(sb, "OITM", "ItemCode");

                sb.Append(" INNER JOIN ");
                sb.Append(SqlCommandHelper.EscapeTableName("PMX_ZOTY"));
                sb.Append(" ON ");
                SqlCommandHelper.AddTableColumnName(sb, "PMX_ITZT", "ZoneTypeCode");
                sb.Append(" = ");
                SqlCommandHelper.AddTableColumnName(sb, "PMX_ZOTY", "Code");

                sb.AppendFormat(" WHERE {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_ZOTY", "ShowZoneType"), SqlCommandHelper.FormatAndEscapeColumnValue("Y", dbCulture));
                sb.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_ITZT", "ItemCode"), SqlCommandHelper.FormatAndEscapeColumnValue(itemCode, dbCulture));

                return sb.ToString();
            }

            /// <summary>
            /// Returns the DocEntry of each open purchase order line for the item whose header
            /// belongs to the given business partner. There is no DISTINCT, so an order with two
            /// open lines for the item yields its DocEntry twice.
            /// </summary>
            internal static string GetOpenPOLinesForCardCodeAndItemCode(string itemCode, string cardCode, DbTool dbTool)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("SELECT ");
                SqlCommandHelper.AddTableColumnName(sb, "POR1", "DocEntry");
                sb.Append(" FROM ");
                sb.Append(SqlCommandHelper.EscapeTableName("POR1"));
                sb.Append(" INNER JOIN "); 
                sb.Append(SqlCommandHelper.EscapeTableName("OPOR"));
                sb.Append(" ON ");
                SqlCommandHelper.AddTableColumnName(sb, "POR1", "DocEntry");
                sb.Append(" = ");
                SqlCommandHelper.AddTableColumnName(sb, "OPOR", "DocEntry");
                // All three literals are formatted with the culture taken from dbTool.
                sb.AppendFormat(" WHERE {0} = {1}", SqlCommandHelper.EscapeTableColumnName("POR1", "LineStatus"), SqlCommandHelper.FormatAndEscapeColumnValue("O", dbTool.CultureInfo));
                sb.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("POR1", "ItemCode"), SqlCommandHelper.FormatAndEscapeColumnValue(itemCode, dbTool.CultureInfo));
                sb.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("OPOR", "CardCode"), SqlCommandHelper.FormatAndEscapeColumnValue(cardCode, dbTool.CultureInfo));
                return sb.ToString();
            }


            #endregion
        }
    }
}
