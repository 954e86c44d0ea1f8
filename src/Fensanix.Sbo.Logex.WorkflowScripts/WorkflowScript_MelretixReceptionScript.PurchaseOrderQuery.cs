/*
 * Builds, but does not run, the SQL text that lists purchase-order rows a goods-reception screen
 * can start from, returning it as a string for the caller to execute. One SELECT joins OPOR, POR1
 * and OITM and filters on fixed status flags plus optional supplier, barcode and warehouse
 * filters. Cross docking narrows that SELECT to lines based on confirmed sales orders. Otherwise,
 * when reserve invoices are requested, a second SELECT over OPCH and PCH1 with the same eight
 * columns is added with UNION ALL. Both parts share one ORDER BY on the output aliases.
 */
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.GS1;
using Fensanix.Foundation.SlimScreen.Interfaces;
using Fensanix.Foundation.SlimScreen.Interfaces.Definitions;
using static Fensanix.Foundation.SlimScreen.Interfaces.Definitions.KnownDataSets;
using Fensanix.Foundation.Workflows;
using Fensanix.Sbo.Logex.Data;
using System;
using System.CodeDom.Compiler;
using System.Globalization;
using System.Linq;

namespace Fensanix.Sbo.Logex.WorkflowScripts {
    /// <summary>
    /// Logex Workflow - Goods Reception.
    /// </summary>
    public partial class WorkflowScript_MelretixReceptionScript : WorkflowInstanceScriptBase {
        /// <summary>
        ///     Build database queries for "Contract" start document options.
        /// </summary>
        internal static partial class BuildQuery {
            /// <summary>
            ///     Gets query for PO ordered by PONumber.
            /// </summary>
            /// <param name="cardCode">Screen Field CardCode</param>
            /// <param name="gtin">Product barcode </param>
            /// <param name="crossDocking">Filter from cross docking option</param>
            /// <param name="includeReserveInvoices">Include reserve invoice for lines without quantity</param>
            /// <param name="sboWarehouseCode">The data structure Warehouse SBO Code</param>
            /// <param name="dbTool">The database tool.</param>
            public static string GetPOsOrderByPONumber(string cardCode, string gtin, bool crossDocking, bool includeReserveInvoices, string sboWarehouseCode, DbTool dbTool) {
                // Every later step appends to this one builder, so the SQL clauses must be written
                // in order: columns, FROM and joins, WHERE conditions, then ORDER BY.
                var query = dbTool.GetQueryBuilder();
                // DISTINCT collapses the one-row-per-line output of the POR1 join, but the
                // line-level SUPPLIER_LINE_REF column keeps rows apart. For example, a PO with
                // three lines whose U_PMX_SULR values are X, X and Y yields two rows.
                query.AppendFormat("SELECT DISTINCT {0}",
                    SqlCommandHelper.EscapeTableColumnNameWithAlias("OPOR", "ObjType", PurchaseOrderDataSet.Columns.DOC_OBJ_TYPE.Name));
                query.AppendFormat(", {0}",
                    SqlCommandHelper.EscapeTableColumnNameWithAlias("OPOR", "DocNum", PurchaseOrderDataSet.Columns.PO_NUMBER.Name));
                // DocNum is selected a second time as text under its own alias, so callers get
                // both a numeric and a string PO number.
                query.AppendFormat(", CAST( {0} AS NVARCHAR ) AS {1}",
                    SqlCommandHelper.EscapeTableColumnName("OPOR", "DocNum"),
                    SqlCommandHelper.EscapeColumnName(PurchaseOrderDataSet.Columns.PO_NUMBER_ASSTRING.Name));
                query.AppendFormat(", {0}",
                    SqlCommandHelper.EscapeTableColumnNameWithAlias("OPOR", "DocEntry", PurchaseOrderDataSet.Columns.PO_ID.Name));
                query.AppendFormat(", {0}",
                    SqlCommandHelper.EscapeTableColumnNameWithAlias("OPOR", "CardCode", PurchaseOrderDataSet.Columns.SUPPLIER_CODE.Name));
                query.AppendFormat(", {0}",
                    SqlCommandHelper.EscapeTableColumnNameWithAlias("OPOR", "CardName", PurchaseOrderDataSet.Columns.SUPPLIER_NAME.Name));
                query.AppendFormat(", {0}",
                    SqlCommandHelper.EscapeTableColumnNameWithAlias("OPOR", "NumAtCard", PurchaseOrderDataSet.Columns.SUPPLIER_REFERENCE.Name));
                // Because of the UNION ALL further down, these eight columns set the result's
                // column names. The reserve-invoice SELECT must list the same number of columns in
                // the same order with compatible types.
                query.AppendFormat(", {0}",
                    SqlCommandHelper.EscapeTableColumnNameWithAlias("POR1","U_PMX_SULR",PurchaseOrderDataSet.Columns.SUPPLIER_LINE_REF.Name));

                query.AppendFormat("\r\n FROM {0}", SqlCommandHelper.EscapeTableName("OPOR"));
                query.AppendFormat("\r\n INNER JOIN {0}", SqlCommandHelper.EscapeTableName("POR1"));
                query.AppendFormat(" ON {0} = {1}",
                    SqlCommandHelper.EscapeTableColumnName("POR1", "DocEntry"),
                    SqlCommandHelper.EscapeTableColumnName("OPOR", "DocEntry"));
                // OITM is joined only so the InvntItem condition can be applied. An inner join
                // also drops any line whose ItemCode has no OITM row.
                query.AppendFormat("\r\n INNER JOIN {0}", SqlCommandHelper.EscapeTableName("OITM"));
                query.AppendFormat(" ON {0} = {1}",
                    SqlCommandHelper.EscapeTableColumnName("OITM", "ItemCode"),
                    SqlCommandHelper.EscapeTableColumnName("POR1", "ItemCode"));

                // With cross docking, the inner join keeps only PO lines whose BaseType and
                // BaseEntry point at an ORDR row with Confirmed = 'Y'. Lines without such a base
                // document disappear.
                if (crossDocking) {
                    query.AppendFormat("\r\n INNER JOIN {0}", SqlCommandHelper.EscapeTableName("ORDR"));
                    query.AppendFormat(" ON {0} = {1}",
                        SqlCommandHelper.EscapeTableColumnName("ORDR", "ObjType"),
                        SqlCommandHelper.EscapeTableColumnName("POR1", "BaseType"));
                    query.AppendFormat(" AND {0} = {1}",
                        SqlCommandHelper.EscapeTableColumnName("ORDR", "DocEntry"),
                        SqlCommandHelper.EscapeTableColumnName("POR1", "BaseEntry"));
                    query.AppendFormat(" AND {0} = {1}",
                        SqlCommandHelper.EscapeTableColumnName("ORDR", "Confirmed"),
                        SqlCommandHelper.FormatAndEscapeColumnValue("Y", CultureInfo.InvariantCulture));
                }

                // The WHERE starts after all joins, including the optional ORDR join, so every
                // later condition is added with a leading " AND ".
                query.AppendFormat("\r\n WHERE {0} = {1}",
                    SqlCommandHelper.EscapeTableColumnName("OPOR", "DocStatus"),
                    SqlCommandHelper.FormatAndEscapeColumnValue("O", CultureInfo.InvariantCulture));
                // These Append calls build the same "table.column = value" form that
                // EscapeTableColumnName produces in the other conditions. Literal values go
                // through FormatAndEscapeColumnValue with the invariant culture.
                query.Append(" AND ");
                query.Append(SqlCommandHelper.EscapeTableName("OPOR"));
                query.Append(".");
                query.Append(SqlCommandHelper.EscapeColumnName("CANCELED"));
                query.Append(" = ");
                query.Append(SqlCommandHelper.FormatAndEscapeColumnValue("N", CultureInfo.InvariantCulture));
                query.Append(" AND ");
                query.Append(SqlCommandHelper.EscapeTableName("OPOR"));
                query.Append(".");
                query.Append(SqlCommandHelper.EscapeColumnName("Confirmed"));
                query.Append(" = ");
                query.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", CultureInfo.InvariantCulture));
                query.Append(" AND ");
                query.Append(SqlCommandHelper.EscapeTableName("POR1"));
                query.Append(".");
                query.Append(SqlCommandHelper.EscapeColumnName("LineStatus"));
                query.Append(" = ");
                query.Append(SqlCommandHelper.FormatAndEscapeColumnValue("O", CultureInfo.InvariantCulture));
                query.Append(" AND ");
                query.Append(SqlCommandHelper.EscapeTableName("OITM"));
                query.Append(".");
                query.Append(SqlCommandHelper.EscapeColumnName("InvntItem"));
                query.Append(" = ");
                query.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", CultureInfo.InvariantCulture));

                // A null, empty or whitespace-only card code adds no supplier filter. Otherwise
                // the comparison uses cardCode as passed, without trimming.
                if (cardCode != null && cardCode.Trim() != "") {
                    query.Append(" AND ");
                    query.Append(SqlCommandHelper.EscapeTableName("OPOR"));
                    query.Append(".");
                    query.Append(SqlCommandHelper.EscapeColumnName("CardCode"));
                    query.Append(" = ");
                    query.Append(SqlCommandHelper.FormatAndEscapeColumnValue(cardCode, CultureInfo.InvariantCulture));
                }

                // The " AND " is written here, so whatever the helper appends is joined to the
                // conditions before it. The barcode filter is skipped under the same null or blank
                // test as cardCode.
                if (gtin != null && gtin.Trim() != "") {
                    query.Append(" AND ");
                    SboCommands.AddWhereClauseSearchForBarcodePackagingType(query, gtin);
                }
                // Unlike cardCode and gtin, this uses IsNullOrEmpty, so a whitespace-only
                // warehouse code still adds a POR1.WhsCode condition.
                if (!String.IsNullOrEmpty(sboWarehouseCode)) {
                    query.Append(" AND ");
                    query.Append(SqlCommandHelper.EscapeTableName("POR1"));
                    query.Append(".");
                    query.Append(SqlCommandHelper.EscapeColumnName("WhsCode"));
                    query.Append(" = ");
                    query.Append(SqlCommandHelper.FormatAndEscapeColumnValue(sboWarehouseCode, CultureInfo.InvariantCulture));
                }

                // On top of the ORDR join, the line's BaseType must equal the sales-order object
                // type, written as an invariant-culture string. Because this branch comes first,
                // cross docking never adds the reserve-invoice part, even when
                // includeReserveInvoices is true.
                if (crossDocking) {
                    query.AppendFormat(" AND {0} = {1}",
                        SqlCommandHelper.EscapeTableColumnName("POR1", "BaseType"),
                        SqlCommandHelper.FormatAndEscapeColumnValue(((int)Fensanix.Foundation.Data.Sbo.SboObjectType.OrdersOfSales).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
                } else if (includeReserveInvoices) {
                    // UNION ALL keeps rows from both SELECTs without removing duplicates between
                    // them, while each SELECT still applies its own DISTINCT. The column aliases
                    // written here are ignored, because the first SELECT names the result columns.
                    query.AppendFormat("\r\n UNION ALL SELECT DISTINCT {0}",
                        SqlCommandHelper.EscapeTableColumnNameWithAlias("OPCH", "ObjType", PurchaseOrderDataSet.Columns.DOC_OBJ_TYPE.Name));
                    query.AppendFormat(", {0}",
                        SqlCommandHelper.EscapeTableColumnNameWithAlias("OPCH", "DocNum", PurchaseOrderDataSet.Columns.PO_NUMBER.Name));
                    query.AppendFormat(", CAST( {0} AS NVARCHAR ) AS {1}",
                        SqlCommandHelper.EscapeTableColumnName("OPCH", "DocNum"),
                        SqlCommandHelper.EscapeColumnName(PurchaseOrderDataSet.Columns.PO_NUMBER_ASSTRING.Name));
                    query.AppendFormat(", {0}",
                        SqlCommandHelper.EscapeTableColumnNameWithAlias("OPCH", "DocEntry", PurchaseOrderDataSet.Columns.PO_ID.Name));
                    query.AppendFormat(", {0}",
                        SqlCommandHelper.EscapeTableColumnNameWithAlias("OPCH", "CardCode", PurchaseOrderDataSet.Columns.SUPPLIER_CODE.Name));
                    query.AppendFormat(", {0}",
                        SqlCommandHelper.EscapeTableColumnNameWithAlias("OPCH", "CardName", PurchaseOrderDataSet.Columns.SUPPLIER_NAME.Name));
                    query.AppendFormat(", {0}",
                        SqlCommandHelper.EscapeTableColumnNameWithAlias("OPCH", "NumAtCard", PurchaseOrderDataSet.Columns.SUPPLIER_REFERENCE.Name));
                    query.AppendFormat(", {0}",
                        SqlCommandHelper.EscapeTableColumnNameWithAlias("PCH1", "U_PMX_SULR", PurchaseOrderDataSet.Columns.SUPPLIER_LINE_REF.Name));
                    
                    // The invoice part has its own FROM and joins. Its OITM join serves the
                    // InvntItem filter, just as in the first part.
                    query.AppendFormat("\r\n FROM {0}", SqlCommandHelper.EscapeTableName("OPCH"));
                    query.AppendFormat("\r\n INNER JOIN {0}", SqlCommandHelper.EscapeTableName("PCH1"));
                    query.AppendFormat(" ON {0} = {1}",
                        SqlCommandHelper.EscapeTableColumnName("PCH1", "DocEntry"),
                        SqlCommandHelper.EscapeTableColumnName("OPCH", "DocEntry"));
                    query.AppendFormat("\r\n INNER JOIN {0}", SqlCommandHelper.EscapeTableName("OITM"));
                    query.AppendFormat(" ON {0} = {1}",
                        SqlCommandHelper.EscapeTableColumnName("OITM", "ItemCode"),
                        SqlCommandHelper.EscapeTableColumnName("PCH1", "ItemCode"));
                    // The invoice header must have DocStatus and InvntSttus both 'O', CANCELED 'N'
                    // and isIns 'Y'. Unlike the PO part, no Confirmed flag is checked here.
                    query.AppendFormat("\r\n WHERE {0} = {1}",
                        SqlCommandHelper.EscapeTableColumnName("OPCH", "DocStatus"),
                        SqlCommandHelper.FormatAndEscapeColumnValue("O", CultureInfo.InvariantCulture));
                    query.AppendFormat(" AND {0} = {1}",
                        SqlCommandHelper.EscapeTableColumnName("OPCH", "InvntSttus"),
                        SqlCommandHelper.FormatAndEscapeColumnValue("O", CultureInfo.InvariantCulture));
                    query.AppendFormat(" AND {0} = {1}",
                        SqlCommandHelper.EscapeTableColumnName("OPCH", "CANCELED"),
                        SqlCommandHelper.FormatAndEscapeColumnValue("N", CultureInfo.InvariantCulture));
                    query.AppendFormat(" AND {0} = {1}",
                        SqlCommandHelper.EscapeTableColumnName("OPCH", "isIns"),
                        SqlCommandHelper.FormatAndEscapeColumnValue("Y", CultureInfo.InvariantCulture));
                    // The line-level checks require both LineStatus and InvntSttus to be 'O' on
                    // PCH1, plus an inventory item in OITM.
                    query.AppendFormat(" AND {0} = {1}",
                        SqlCommandHelper.EscapeTableColumnName("PCH1", "LineStatus"),
                        SqlCommandHelper.FormatAndEscapeColumnValue("O", CultureInfo.InvariantCulture));
                    query.AppendFormat(" AND {0} = {1}",
                        SqlCommandHelper.EscapeTableColumnName("PCH1", "InvntSttus"),
                        SqlCommandHelper.FormatAndEscapeColumnValue("O", CultureInfo.InvariantCulture));
                    query.AppendFormat(" AND {0} = {1}",
                        SqlCommandHelper.EscapeTableColumnName("OITM", "InvntItem"),
                        SqlCommandHelper.FormatAndEscapeColumnValue("Y", CultureInfo.InvariantCulture));

                    // A WHERE clause applies only to its own SELECT, so the supplier, warehouse
                    // and barcode filters are repeated here with the same null and blank tests as
                    // above.
                    if (cardCode != null && cardCode.Trim() != "") {
                        query.AppendFormat(" AND {0} = {1}",
                            SqlCommandHelper.EscapeTableColumnName("OPCH", "CardCode"),
                            SqlCommandHelper.FormatAndEscapeColumnValue(cardCode, CultureInfo.InvariantCulture));
                    }

                    if (!String.IsNullOrEmpty(sboWarehouseCode)) {
                        query.AppendFormat(" AND {0} = {1}",
                            SqlCommandHelper.EscapeTableColumnName("PCH1", "WhsCode"),
                            SqlCommandHelper.FormatAndEscapeColumnValue(sboWarehouseCode, CultureInfo.InvariantCulture));
                    }

                    // The barcode condition comes after the warehouse here, unlike in the first
                    // part. Since every condition is joined with AND, the order does not change
                    // the result.
                    if (gtin != null && gtin.Trim() != "") {
                        query.Append(" AND ");
                        SboCommands.AddWhereClauseSearchForBarcodePackagingType(query, gtin);
                    }
                }
                // ORDER BY uses the output aliases, so it sorts the whole combined result rather
                // than one SELECT. Rows are grouped by document object type and then sorted by
                // document number, which puts POs and reserve invoices in separate blocks.
                query.AppendFormat("\r\n ORDER BY {0}",
                    SqlCommandHelper.EscapeColumnName(PurchaseOrderDataSet.Columns.DOC_OBJ_TYPE.Name));
                query.AppendFormat(", {0}",
                    SqlCommandHelper.EscapeColumnName(PurchaseOrderDataSet.Columns.PO_NUMBER.Name));
                // Only the text is returned. Executing it and mapping the aliased columns into
                // PurchaseOrderDataSet is left to the caller.
                return query.ToString();
            }
        }
    }
}
