/*
 * Builds the text of one SQL SELECT that lists OITM items, optionally restricted to the open lines
 * of a single purchase document or of a container record, and returns it without running it. The
 * parameters decide which tables are joined and which columns are selected. They also decide which
 * WHERE conditions are added and whether rows are DISTINCT. Two rules tie the parts together: the
 * line table is joined only when a document or container is given, and the flags that add line
 * columns are narrowed to match, so the select list, joins, WHERE chain and ORDER BY stay
 * consistent.
 */
using System;
using Fensanix.Foundation.Data;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.DbClient.Definitions;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.SlimScreen;
using Fensanix.Foundation.SlimScreen.Interfaces;
using Fensanix.Foundation.SlimScreen.Interfaces.Definitions;
using Fensanix.Foundation.Workflows;
using Fensanix.Sbo.Logex.Data;
using static Fensanix.Foundation.Data.Sbo.Utilities.SboCommands;

namespace Fensanix.Sbo.Logex.WorkflowScripts
{
    #pragma warning disable 1591

    public partial class WorkflowScript_MelretixReceptionScript : WorkflowInstanceScriptBase
    {
        #region Private methods
        internal static partial class BuildQuery
        {
            /// <summary>
            /// Get Item dataTable For ReceivePurchaseGoods screen
            /// </summary>
            public static string GetCodeNameItemsOrderByName(string vendorCode, string gtin, DocumentRef purchaseDocRef, string cardCode, PackagingUnit packagingUnit, bool filterOutFrozenItems, bool distinct, bool crossDocking, int? containerDocEntry, bool addLineNumberBatchAndSerialNumberColumns, DbTool dbTool)
            {
                // These defaults matter when purchaseDocRef is null but containerDocEntry is set:
                // the joins, line columns and container filter then use OPOR/POR1.
                var purDocTable = "OPOR";
                var purLinesTable = "POR1";
                if (purchaseDocRef != null)
                {
                    // DocType "22" keeps the order tables and "18" switches to OPCH/PCH1. Any
                    // other value throws ArgumentException before any SQL is built.
                    switch (purchaseDocRef.DocType)
                    {
                        case "22":
                            purDocTable = "OPOR";
                            purLinesTable = "POR1";
                            break;
                        case "18":
                            purDocTable = "OPCH";
                            purLinesTable = "PCH1";
                            break;
                        default:
                            throw new ArgumentException("Only PurchaseOrder or Purchase(Reserve)Invoice supported", "purDocEntry.DocType");
                    }
                }
                // The line, batch and serial columns read from the line table, which is joined
                // only when a document or container is given. The flag is therefore forced to
                // false otherwise; for example, passing true with both values null yields false.
                addLineNumberBatchAndSerialNumberColumns &= purchaseDocRef != null || containerDocEntry != null;
                var builder = dbTool.GetQueryBuilder();
                builder.Append("SELECT ");

                // With DISTINCT the line-number column is left out, because a per-line value in
                // the select list would give one row per document line instead of one per item.
                if (distinct)
                {
                    builder.Append(" DISTINCT ");
                }
                else if (addLineNumberBatchAndSerialNumberColumns)
                {
                    builder.AddTableColumnNameWithAs(purLinesTable, "LineNum", KnownDataSets.ProductDataSet.Columns.LINE_NUMBER.Name);
                    builder.Append(", ");
                }

                builder.AddTableColumnNameWithAs("OITM", "ItemCode", KnownDataSets.ProductDataSet.Columns.PRODUCT_CODE.Name);
                builder.Append(", CASE");
                // The APC_UPPER flag is active only while the WHEN branches are written. It is
                // reset to APC_NONE before the ELSE branch.
                builder.Flags(QBF.APC_UPPER);
                // The CASE yields the first non-empty choice: OSCN side, item CUDE and substitute
                // joined by ' - '; else item VIDE and CUDE; else CUDE alone. The OSCN branch is
                // written only under conditions where OSCN is also joined below. When no OSCN row
                // matches, its NULL side value fails the <> '' test, and the CASE falls through.
                if (purchaseDocRef != null || !string.IsNullOrEmpty(cardCode))
                {
                    builder.AppendFormat(
                    " WHEN {0} <> '' THEN {0} || ' - ' || {1} || ' - ' || {2} ",
                    SqlCommandHelper.EscapeTableColumnName("OSCN", "U_TORDENIA_SIDE"),
                    SqlCommandHelper.EscapeTableColumnName("OITM", "U_TORDENIA_CUDE"),
                    SqlCommandHelper.EscapeTableColumnName("OSCN", "Substitute"));
                }
                // Example: VIDE 'A' and CUDE 'B' with no usable substitute side give 'A - B'. An
                // empty VIDE gives just 'B'.
                builder.AppendFormat(
                " WHEN {0} <> '' THEN {0} || ' - ' || {1} ",
                SqlCommandHelper.EscapeTableColumnName("OITM", "U_TORDENIA_VIDE"),
                SqlCommandHelper.EscapeTableColumnName("OITM", "U_TORDENIA_CUDE"));
                builder.Flags(QBF.APC_NONE);
                builder.AppendFormat(
                " ELSE {0} END",
                SqlCommandHelper.EscapeTableColumnName("OITM", "U_TORDENIA_CUDE"));
                // The expression is aliased as the PRODUCT_DESCRIPTION column, which the ORDER BY
                // at the end sorts on.
                builder.Append(" AS ", SqlCommandHelper.EscapeColumnName(KnownDataSets.ProductDataSet.Columns.PRODUCT_DESCRIPTION.Name));
                builder.Append(", ");

                // The barcode expression depends on packagingUnit. The same expression is emitted
                // again further down under the CodeBars alias, so the result has both names.
                builder.AddBarcodeUsingPackagingUnit(packagingUnit, KnownDataSets.ProductDataSet.Columns.GTIN.Name);
                builder.Append(", ");

                builder.Append(SqlCommandHelper.EscapeColumnName("OITM") + "." + SqlCommandHelper.EscapeColumnName("U_TORDENIA_HBBD"));
                builder.Append(", ");

                builder.Append(SqlCommandHelper.EscapeColumnName("OITM") + "." + SqlCommandHelper.EscapeColumnName("U_TORDENIA_PILR"));
                builder.Append(", ");

                builder.Append(SqlCommandHelper.EscapeColumnName("OITM") + "." + SqlCommandHelper.EscapeColumnName("ManBtchNum"));
                builder.Append(", ");

                builder.Append(SqlCommandHelper.EscapeColumnName("OITM") + "." + SqlCommandHelper.EscapeColumnName("U_TORDENIA_LOUN"));
                // Purchase-unit quantity and unit names are selected so a caller can relate
                // purchase units to inventory units.
                builder.Append(", ", builder.AsIdentifier("OITM", "NumInBuy"), ", ", builder.AsIdentifier("OITM", "BuyUnitMsr"), ", ", builder.AsIdentifier("OITM", "InvntryUom"));
                builder.Append(", ");
                builder.AddBarcodeUsingPackagingUnit(packagingUnit, "CodeBars");
                // Open quantities and unit columns come from the line table, so they need the join
                // and are skipped under DISTINCT. When both this block and the line-number column
                // are active, LineNum appears twice: once aliased at the start and once raw here.
                if ((purchaseDocRef != null || containerDocEntry != null) && !distinct)
                {
                    builder.Append(", ");
                    builder.Append(SqlCommandHelper.EscapeColumnName(purLinesTable) + "." + SqlCommandHelper.EscapeColumnName("OpenCreQty"));
                    builder.Append(", ");
                    builder.Append(SqlCommandHelper.EscapeColumnName(purLinesTable) + "." + SqlCommandHelper.EscapeColumnName("LineNum"));
                    builder.Append(", ");
                    builder.Append(SqlCommandHelper.EscapeColumnName(purLinesTable) + "." + SqlCommandHelper.EscapeColumnName("NumPerMsr"));
                    builder.Append(", ");
                    builder.Append(SqlCommandHelper.EscapeColumnName(purLinesTable) + "." + SqlCommandHelper.EscapeColumnName("OpenInvQty"));
                    // UomCode is resolved as follows. If the line's UomEntry is -1, it uses the
                    // line unitMsr, falling back to the item's InvntryUom. Otherwise it uses the
                    // line UomCode, falling back to unitMsr. Example: UomEntry -1, unitMsr NULL,
                    // InvntryUom 'kg' gives 'kg'.
                    builder.AppendFormat(
                        ", CASE WHEN {0} = -1 THEN " + builder.IFNULL + "({2}, {3}) ELSE  " + builder.IFNULL + "({1}, {2}) END AS {4} ",
                        SqlCommandHelper.EscapeTableColumnName(purLinesTable, "UomEntry"),
                        SqlCommandHelper.EscapeTableColumnName(purLinesTable, "UomCode"),
                        SqlCommandHelper.EscapeTableColumnName(purLinesTable, "unitMsr"),
                        SqlCommandHelper.EscapeTableColumnName("OITM", "InvntryUom"),
                        SqlCommandHelper.EscapeColumnName("UomCode"));
                }
                builder.Append(", ");
                builder.Append(SqlCommandHelper.EscapeColumnName("OITM") + "." + SqlCommandHelper.EscapeColumnName("ItemName"));
                // Batch, best-before and serial data come from user fields on the document line
                // and are aliased to the dataset's column names. The flag is already false here
                // when no line table is joined.
                if (!distinct && addLineNumberBatchAndSerialNumberColumns)
                {
                    builder.Append(", ");
                    builder.AddTableColumnNameWithAs(purLinesTable, "U_TORDENIA_BATC", KnownDataSets.ProductDataSet.Columns.BATCH1.Name);
                    builder.Append(", ");
                    builder.AddTableColumnNameWithAs(purLinesTable, "U_TORDENIA_BAT2", KnownDataSets.ProductDataSet.Columns.BATCH2.Name);
                    builder.Append(", ");

                    builder.AddTableColumnNameWithAs(purLinesTable, "U_TORDENIA_BBDT", KnownDataSets.ProductDataSet.Columns.BEST_BEFORE_DATE.Name);
                    builder.Append(", ");
                    builder.AddTableColumnNameWithAs(purLinesTable, "U_TORDENIA_SENU", KnownDataSets.ProductDataSet.Columns.SERIAL_NUMBER_INFO.Name);
                }

                builder.Append("\r\n FROM ");
                builder.Append(SqlCommandHelper.EscapeTableName("OITM"));

                // The line table is inner-joined, so only items that appear on a line are
                // returned. The header is joined to reach its CardCode, which links to the
                // substitute rows.
                if (purchaseDocRef != null || containerDocEntry != null)
                {
                    builder.Append("\r\n INNER JOIN ");
                    builder.Append(SqlCommandHelper.EscapeTableName(purLinesTable));
                    builder.Append(" ON ");
                    builder.Append(SqlCommandHelper.EscapeTableName(purLinesTable));
                    builder.Append(".");
                    builder.Append(SqlCommandHelper.EscapeTableName("ItemCode"));
                    builder.Append(" = ");
                    builder.Append(SqlCommandHelper.EscapeTableName("OITM"));
                    builder.Append(".");
                    builder.Append(SqlCommandHelper.EscapeTableName("ItemCode"));

                    builder.Append("\r\n INNER JOIN ");
                    builder.Append(SqlCommandHelper.EscapeTableName(purDocTable));
                    builder.Append(" ON ");
                    builder.Append(SqlCommandHelper.EscapeTableName(purDocTable));
                    builder.Append(".");
                    builder.Append(SqlCommandHelper.EscapeTableName("DocEntry"));
                    builder.Append(" = ");
                    builder.Append(SqlCommandHelper.EscapeTableName(purLinesTable));
                    builder.Append(".");
                    builder.Append(SqlCommandHelper.EscapeTableName("DocEntry"));

                    // OSCN is left-joined so items without a substitute row for the document's
                    // business partner still appear, with NULL OSCN columns.
                    builder.Append("\r\n LEFT JOIN ");
                    builder.Append(SqlCommandHelper.EscapeTableName("OSCN"));
                    builder.AppendFormat(
                     " ON {0} = {1}",
                     SqlCommandHelper.EscapeTableColumnName("OSCN", "CardCode"),
                     SqlCommandHelper.EscapeTableColumnName(purDocTable, "CardCode")
                    );
                    builder.AppendFormat(
                     " AND {0} = {1}",
                     SqlCommandHelper.EscapeTableColumnName("OSCN", "ItemCode"),
                     SqlCommandHelper.EscapeTableColumnName("OITM", "ItemCode")
                    );

                    // UomEntry -1 never matches a unit row here, so such lines keep NULL OUOM
                    // columns instead of being dropped.
                    builder.Append("\r\n LEFT JOIN ");
                    builder.Append(SqlCommandHelper.EscapeTableName("OUOM"));
                    builder.Append(" ON ");
                    builder.AddTableColumnName("OUOM", "UomEntry");
                    builder.Append(" = ");
                    builder.AddTableColumnName(purLinesTable, "UomEntry");
                    builder.Append(" AND ");
                    builder.AddTableColumnName("OUOM", "UomEntry");
                    builder.Append(" <> -1 ");

                    // The container table is inner-joined on base entry, base line and base type
                    // against the line's DocEntry, LineNum and ObjType. Only lines referenced by a
                    // container row survive. A line referenced by several container rows appears
                    // once per row unless DISTINCT is used.
                    if (containerDocEntry != null)
                    {
                        builder.Append("\r\n INNER JOIN ");
                        builder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_COLI"));
                        builder.Append(" ON ");
                        builder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_COLI"));
                        builder.Append(".");
                        builder.Append(SqlCommandHelper.EscapeTableName("BaseEntry"));
                        builder.Append(" = ");
                        builder.Append(SqlCommandHelper.EscapeTableName(purLinesTable));
                        builder.Append(".");
                        builder.Append(SqlCommandHelper.EscapeTableName("DocEntry"));
                        builder.Append(" AND ");
                        builder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_COLI"));
                        builder.Append(".");
                        builder.Append(SqlCommandHelper.EscapeTableName("BaseLine"));
                        builder.Append(" = ");
                        builder.Append(SqlCommandHelper.EscapeTableName(purLinesTable));
                        builder.Append(".");
                        builder.Append(SqlCommandHelper.EscapeTableName("LineNum"));
                        builder.Append(" AND ");
                        builder.Append(SqlCommandHelper.EscapeTableName("TORDENIA_COLI"));
                        builder.Append(".");
                        builder.Append(SqlCommandHelper.EscapeTableName("BaseType"));
                        builder.Append(" = ");
                        builder.Append(SqlCommandHelper.EscapeTableName(purLinesTable));
                        builder.Append(".");
                        builder.Append(SqlCommandHelper.EscapeTableName("ObjType"));
                    }
                }
                else if (!String.IsNullOrEmpty(cardCode))
                {
                    builder.Append("\r\n LEFT JOIN ");
                    builder.Append(SqlCommandHelper.EscapeTableName("OSCN"));
                    builder.AppendFormat(
                     " ON {0} = {1}",
                     SqlCommandHelper.EscapeTableColumnName("OSCN", "CardCode"),
                     SqlCommandHelper.FormatAndEscapeColumnValue(cardCode, System.Globalization.CultureInfo.InvariantCulture)
                    );
                    builder.AppendFormat(
                     " AND {0} = {1}",
                     SqlCommandHelper.EscapeTableColumnName("OSCN", "ItemCode"),
                     SqlCommandHelper.EscapeTableColumnName("OITM", "ItemCode")
                    );
                }

                // The separator starts as WHERE and becomes AND after the first condition, so any
                // optional filter can come first. The InvntItem condition is always appended
                // later, so the WHERE clause is never empty.
                var queryConcatenator = "\r\n WHERE ";

                if (!String.IsNullOrEmpty(vendorCode))
                {
                    builder.Append(queryConcatenator);
                    builder.Append(SqlCommandHelper.EscapeColumnName("OITM") + "." + SqlCommandHelper.EscapeColumnName("CardCode"));
                    builder.Append(" = ");
                    builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(vendorCode, System.Globalization.CultureInfo.InvariantCulture));
                    queryConcatenator = "\r\n AND ";
                }

                if (!String.IsNullOrEmpty(gtin))
                {
                    builder.Append(queryConcatenator);
                    builder.AddWhereClauseSearchForBarcodePackagingType(gtin);
                    queryConcatenator = "\r\n AND ";
                }

                // A document restricts the rows to that DocEntry and to lines with status 'O'. For
                // DocType "18", the lines' inventory status must also be 'O'.
                if (purchaseDocRef != null)
                {
                    builder.Append(queryConcatenator);
                    builder.Append(SqlCommandHelper.EscapeColumnName(purDocTable) + "." + SqlCommandHelper.EscapeColumnName("DocEntry"));
                    builder.Append(" = ");
                    builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(purchaseDocRef.DocEntry, System.Globalization.CultureInfo.InvariantCulture));
                    queryConcatenator = "\r\n AND ";

                    builder.Append(queryConcatenator);
                    builder.Append(SqlCommandHelper.EscapeColumnName(purLinesTable) + "." + SqlCommandHelper.EscapeColumnName("LineStatus"));
                    builder.Append(" = ");
                    builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue("O", System.Globalization.CultureInfo.InvariantCulture));
                    queryConcatenator = "\r\n AND ";

                    if (purchaseDocRef.DocType == "18")
                    {
                        builder.Append(queryConcatenator);
                        builder.Append(SqlCommandHelper.EscapeColumnName(purLinesTable) + "." + SqlCommandHelper.EscapeColumnName("InvntSttus"));
                        builder.Append(" = ");
                        builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue("O", System.Globalization.CultureInfo.InvariantCulture));
                        queryConcatenator = "\r\n AND ";
                    }
                }

                // When both a document and a container are given, the LineStatus condition appears
                // twice. This does not change the result.
                if (containerDocEntry != null)
                {
                    builder.Append(queryConcatenator);
                    builder.Append(SqlCommandHelper.EscapeColumnName(purLinesTable) + "." + SqlCommandHelper.EscapeColumnName("LineStatus"));
                    builder.Append(" = ");
                    builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue("O", System.Globalization.CultureInfo.InvariantCulture));
                    queryConcatenator = "\r\n AND ";


                    builder.Append(queryConcatenator);
                    builder.Append(SqlCommandHelper.EscapeColumnName("TORDENIA_COLI") + "."
                        + SqlCommandHelper.EscapeColumnName("DocEntry"));
                    builder.Append(" = ");
                    builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(containerDocEntry.Value, System.Globalization.CultureInfo.InvariantCulture));
                    queryConcatenator = "\r\n AND ";
                }

                // This condition is unconditional, and later fragments depend on it: the
                // frozen-item filter adds its own " AND " and needs a WHERE to already exist.
                builder.Append(queryConcatenator);
                builder.Append(SqlCommandHelper.EscapeColumnName("OITM") + "." + SqlCommandHelper.EscapeColumnName("InvntItem"));
                builder.Append(" = ");
                builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", System.Globalization.CultureInfo.InvariantCulture));
                queryConcatenator = "\r\n AND ";

                // ReceiveOrPurchase requires PrchseItem and Sell requires SellItem. Every other
                // value repeats the InvntItem condition, so it adds no further restriction.
                switch (packagingUnit)
                {
                    case PackagingUnit.ReceiveOrPurchase:
                        builder.Append(queryConcatenator);
                        builder.Append(builder.AsIdentifier("OITM", "PrchseItem"));
                        builder.Append(" = ");
                        builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", System.Globalization.CultureInfo.InvariantCulture));
                        queryConcatenator = "\r\n AND ";
                        break;
                    case PackagingUnit.Sell:
                        builder.Append(queryConcatenator);
                        builder.Append(builder.AsIdentifier("OITM", "SellItem"));
                        builder.Append(" = ");
                        builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", System.Globalization.CultureInfo.InvariantCulture));
                        queryConcatenator = "\r\n AND ";
                        break;
                    default:
                        builder.Append(queryConcatenator);
                        builder.Append(builder.AsIdentifier("OITM", "InvntItem"));
                        builder.Append(" = ");
                        builder.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", System.Globalization.CultureInfo.InvariantCulture));
                        queryConcatenator = "\r\n AND ";
                        break;
                }

                // The separator variable is not used here, because the helper is given its own "
                // AND " prefix.
                if (filterOutFrozenItems)
                {
                    builder.GetFrozenItemFilterSQLWherePart(" AND ");
                }

                // POR1 is named directly, which holds only because this branch runs just when the
                // line table is POR1. That happens when DocType is "22", or when there is no
                // document but a container is given and the defaults stay. With DocType "18", or
                // with neither value, cross-docking adds no filter.
                if (crossDocking && (purchaseDocRef != null ? purchaseDocRef.DocType == "22" : containerDocEntry != null))
                {
                    // Lines must be based on a sales-order object type, whose numeric value is
                    // written as an invariant-culture literal.
                    builder.AppendFormat(
                        "\r\n AND {0} = {1}",
                        SqlCommandHelper.EscapeTableColumnName("POR1", "BaseType"),
                        SqlCommandHelper.FormatAndEscapeColumnValue(((int)SboObjectType.OrdersOfSales).ToString(System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture)
                    );
                }
                builder.Append("\r\n ORDER BY ");
                // LINE_NUMBER is sorted on only under the same condition that added it to the
                // select list, so the alias always exists. PRODUCT_DESCRIPTION is always selected,
                // which keeps the ORDER BY valid with DISTINCT.
                if (addLineNumberBatchAndSerialNumberColumns && !distinct)
                {
                    builder.Append(SqlCommandHelper.EscapeColumnName(KnownDataSets.ProductDataSet.Columns.LINE_NUMBER.Name));
                    builder.Append(",");
                }

                builder.Append(SqlCommandHelper.EscapeColumnName(KnownDataSets.ProductDataSet.Columns.PRODUCT_DESCRIPTION.Name));

                // Only SQL text is returned. The caller runs it through the matching database
                // tool.
                return builder.ToString();
            }
        }
        #endregion
    }

    #pragma warning restore 1591
}
