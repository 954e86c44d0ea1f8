/*
 * Builds SQL text for a reception workflow's lookups of carrier items, stock locked for a purchase
 * document, stock with a later best-before date, and purchase orders received on a dock but not
 * yet finished. Each static method in the nested BuildQuery class writes one SELECT statement
 * clause by clause and returns it as a string without running it. Table and column names go
 * through SqlCommandHelper escaping, and literal values go through FormatAndEscapeColumnValue.
 * Most result columns are aliased with dataset column names so callers can read rows by those
 * names. The methods share no state and can be called in any order.
 */
using System;
using System.Xml.Serialization;
using System.Text;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Linq;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Workflows;
using Fensanix.Foundation.Barcode;
using Fensanix.Foundation.SlimScreen;
using Fensanix.Foundation.SlimScreen.WinGui;
using Fensanix.Foundation.SlimScreen.Interfaces;
using Fensanix.Foundation.SlimScreen.Interfaces.Definitions;
using static Fensanix.Foundation.SlimScreen.Interfaces.Definitions.KnownDataSets;
using Fensanix.Sbo.Logex.Data;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.Wwf.Sbo;
using Fensanix.Foundation.Data.Sbo.Utilities;

namespace Fensanix.Sbo.Logex.WorkflowScripts
{
	public partial class WorkflowScript_MelretixReceptionScript : Fensanix.Foundation.Workflows.WorkflowInstanceScriptBase
	{
		internal static partial class BuildQuery
		{
			
			/// <summary>
			/// Lists inventory items whose U_PMX_LOCA flag is 'Y', optionally only those with stock
			/// and optionally without frozen items, sorted by U_PMX_CUDE. It uses the query builder
			/// from dbTool instead of a plain StringBuilder, because the frozen-item helper appends
			/// to that builder.
			/// </summary>
			public static string GetLogisticCarriersOrderByName(bool onlyInStock, bool filterOutFrozenItems, DbTool dbTool)
			{
				var dbCommandBuilder = dbTool.GetQueryBuilder();
                dbCommandBuilder.Append("SELECT DISTINCT ");
                dbCommandBuilder.AddTableColumnNameWithAs("OITM", "ItemCode", ProductDataSet.Columns.PRODUCT_CODE.Name);
                dbCommandBuilder.Append(", ");
                dbCommandBuilder.AddTableColumnNameWithAs("OITM", "U_PMX_CUDE", ProductDataSet.Columns.PRODUCT_DESCRIPTION.Name);
                dbCommandBuilder.Append(", ");
                dbCommandBuilder.AddTableColumnNameWithAs("OITM", "CodeBars", ProductDataSet.Columns.GTIN.Name);
                dbCommandBuilder.Append(", ");
				// U_PMX_LOCA is selected without an alias, so the column keeps its own name in the
				// result.
				dbCommandBuilder.Append(SqlCommandHelper.EscapeColumnName("OITM"));
				dbCommandBuilder.Append(".");
				dbCommandBuilder.Append(SqlCommandHelper.EscapeColumnName("U_PMX_LOCA"));
				dbCommandBuilder.Append(" FROM ");
				dbCommandBuilder.Append(SqlCommandHelper.EscapeTableName("OITM"));
				// The inner join keeps only items that have at least one PMX_INVT row whose
				// LogUnitIdentKey is NULL. An item with several such rows would appear once per
				// row, but DISTINCT collapses them.
				if (onlyInStock)
				{
					dbCommandBuilder.Append(" INNER JOIN ");
					dbCommandBuilder.Append(SqlCommandHelper.EscapeTableName("PMX_INVT"));
					dbCommandBuilder.Append(" ON ");
					dbCommandBuilder.Append(dbCommandBuilder.AsIdentifier("PMX_INVT", "ItemCode"));
					dbCommandBuilder.Append(" = ");
					dbCommandBuilder.Append(dbCommandBuilder.AsIdentifier("OITM", "ItemCode"));
					dbCommandBuilder.Append(" AND ");
					dbCommandBuilder.Append(dbCommandBuilder.AsIdentifier("PMX_INVT", "LogUnitIdentKey"));
					dbCommandBuilder.Append(" IS NULL ");
				}
				
				// The WHERE clause is always written because two fixed conditions follow. This
				// lets the optional frozen-item filter start with " AND ".
				dbCommandBuilder.Append(" WHERE ");
                dbCommandBuilder.Append(SqlCommandHelper.EscapeColumnName("OITM"));
                dbCommandBuilder.Append(".");
				dbCommandBuilder.Append(SqlCommandHelper.EscapeColumnName("InvntItem"));
				dbCommandBuilder.Append(" = ");
				dbCommandBuilder.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", CultureInfo.InvariantCulture));
				dbCommandBuilder.Append(" AND ");
				dbCommandBuilder.Append(SqlCommandHelper.EscapeColumnName("OITM"));
				dbCommandBuilder.Append(".");
				dbCommandBuilder.Append(SqlCommandHelper.EscapeColumnName("U_PMX_LOCA"));
				dbCommandBuilder.Append(" = ");
				dbCommandBuilder.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", CultureInfo.InvariantCulture));
				if (filterOutFrozenItems)
				{
					// The helper receives the builder and the " AND " connector so its condition
					// lands after the fixed conditions and before ORDER BY.
					SboCommands.GetFrozenItemFilterSQLWherePart(dbCommandBuilder, " AND ");
				}
				// The sort column U_PMX_CUDE is also in the select list, which SELECT DISTINCT
				// requires of ORDER BY columns.
				dbCommandBuilder.Append(" ORDER BY ");
				dbCommandBuilder.Append(SqlCommandHelper.EscapeColumnName("OITM"));
				dbCommandBuilder.Append(".");
                dbCommandBuilder.Append(SqlCommandHelper.EscapeColumnName("U_PMX_CUDE"));
				return dbCommandBuilder.ToString();
			}

            /// <summary>
            /// Finds the SSCC, LogUnitIdentKey, storage location and warehouse of stock tied
            /// through PMX_INLD to the base document of the purchase lines. DocType "22" reads POR1
            /// lines directly. DocType "18" starts from PCH1 lines and reaches their POR1 base line
            /// through ObjType, DocEntry and LineNum.
            /// </summary>
            public static string GetLockedStockForBaseOrder(Collection<string> itemCodes, Fensanix.Foundation.Data.Sbo.DataObjects.DocumentRef purchaseDocRef)
            {
                StringBuilder sql = new StringBuilder();
                sql.Append("SELECT DISTINCT ");
                sql.AddTableColumnNameWithAs("PMX_INVT", "SSCC", SSCCDataSet.Columns.SSCC.Name);
                sql.Append(", ");
                sql.AddTableColumnNameWithAs("PMX_INVT", "LogUnitIdentKey", SSCCDataSet.Columns.LUID.Name);
                sql.Append(", ");
                sql.AddTableColumnNameWithAs("PMX_INVT", "StorLocCode", SSCCDataSet.Columns.STORAGE_LOCATION_CODE.Name);
                sql.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnNameWithAlias("PMX_OSEL", "PmxWhsCode", SSCCDataSet.Columns.PMX_WAREHOUSE_CODE.Name));
                sql.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnNameWithAlias("PMX_OSWH", "Name", SSCCDataSet.Columns.PMX_WAREHOUSE_NAME.Name));

                // The FROM clause and, further down, the WHERE clause are chosen by the same
                // DocType test, so both branches must be kept in step.
                if (purchaseDocRef.DocType == "22")
                {
                    sql.AppendFormat("\r\n FROM {0}", SqlCommandHelper.EscapeTableName("POR1"));
                }
                else if (purchaseDocRef.DocType == "18")
                {
                    sql.AppendFormat("\r\n FROM {0}", SqlCommandHelper.EscapeTableName("PCH1"));
                    sql.AppendFormat("\r\n INNER JOIN {0}", SqlCommandHelper.EscapeTableName("POR1"));
                    sql.AppendFormat(" ON {0} = {1}", SqlCommandHelper.EscapeTableColumnName("POR1", "ObjType"), SqlCommandHelper.EscapeTableColumnName("PCH1", "BaseType"));
                    sql.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("POR1", "DocEntry"), SqlCommandHelper.EscapeTableColumnName("PCH1", "BaseEntry"));
                    sql.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("POR1", "LineNum"), SqlCommandHelper.EscapeTableColumnName("PCH1", "BaseLine"));
                }
                
                // PMX_INLD is matched on POR1's own BaseType and BaseEntry, meaning the document
                // the purchase line was based on. The purchase line itself is not the match key.
                // The CAST turns POR1.BaseType into nvarchar(20) before comparing it with
                // PMX_INLD.BaseType.
                sql.Append(" INNER JOIN ");
                sql.Append(SqlCommandHelper.EscapeTableName("PMX_INLD"));
                sql.Append(" ON ");
                sql.AddTableColumnName("PMX_INLD", "BaseType");
                sql.Append(" = CAST(");
                sql.AddTableColumnName("POR1", "BaseType");
                sql.Append(" AS nvarchar(20)) AND ");
                sql.AddTableColumnName("PMX_INLD", "BaseEntry");
                sql.Append(" = ");
                sql.AddTableColumnName("POR1", "BaseEntry");
                // Only stock rows whose LogUnitIdentKey appears in the matching PMX_INLD rows
                // survive this join.
                sql.Append(" INNER JOIN ");
                sql.Append(SqlCommandHelper.EscapeTableName("PMX_INVT"));
                sql.Append(" ON ");
                sql.AddTableColumnName("PMX_INVT", "LogUnitIdentKey");
                sql.Append(" = ");
                sql.AddTableColumnName("PMX_INLD", "LogUnitIdentKey");

                // The storage location leads to its PMX_OSWH warehouse, which supplies the
                // warehouse code and name columns.
                sql.AppendFormat("\r\n INNER JOIN {0}", SqlCommandHelper.EscapeTableName("PMX_OSEL"));
                sql.AppendFormat(" ON {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_OSEL", "Code"), SqlCommandHelper.EscapeTableColumnName("PMX_INVT", "StorLocCode"));
                sql.AppendFormat("\r\n INNER JOIN {0}", SqlCommandHelper.EscapeTableName("PMX_OSWH"));
                sql.AppendFormat(" ON {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_OSEL", "PmxWhsCode"), SqlCommandHelper.EscapeTableColumnName("PMX_OSWH", "Code"));

                // The filter targets the line table named in FROM. For DocType "18" the text
                // becomes WHERE PCH1.DocEntry = the escaped DocEntry AND PCH1.ItemCode IN ( the
                // escaped item codes ).
                if (purchaseDocRef.DocType == "22")
                {
                    sql.AppendFormat("\r\n WHERE {0} = {1}", SqlCommandHelper.EscapeTableColumnName("POR1", "DocEntry"), SqlCommandHelper.FormatAndEscapeColumnValue(purchaseDocRef.DocEntry, CultureInfo.InvariantCulture));
                    sql.AppendFormat(" AND {0} IN ( {1} )", SqlCommandHelper.EscapeTableColumnName("POR1", "ItemCode"), SqlCommandHelper.FormatAndEscapeColumnValue(itemCodes, CultureInfo.InvariantCulture));
                }
                else if (purchaseDocRef.DocType == "18")
                {
                    sql.AppendFormat("\r\n WHERE {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PCH1", "DocEntry"), SqlCommandHelper.FormatAndEscapeColumnValue(purchaseDocRef.DocEntry, CultureInfo.InvariantCulture));
                    sql.AppendFormat(" AND {0} IN ( {1} )", SqlCommandHelper.EscapeTableColumnName("PCH1", "ItemCode"), SqlCommandHelper.FormatAndEscapeColumnValue(itemCodes, CultureInfo.InvariantCulture));
                }

                // StorLocCode is also selected, so ordering by it is allowed together with
                // DISTINCT.
                sql.Append(" ORDER BY ");
                sql.AddTableColumnName("PMX_INVT", "StorLocCode");

                return sql.ToString();
            }

            /// <summary>
            /// Returns the best-before dates of stock rows for itemCode that are strictly later
            /// than bbd, latest first. Stock without a matching PMX_ITRI row drops out through the
            /// inner join. There is no DISTINCT, so a date repeats once per stock row.
            /// </summary>
            public static string GetStockWithLaterBBD(string itemCode, DateTime bbd)
            {
                StringBuilder sql = new StringBuilder();

                sql.Append("SELECT ");
                sql.AddTableColumnNameWithAs("PMX_ITRI", "BestBeforeDate", "BestBeforeDate");
                sql.Append(" FROM ");
                sql.Append(SqlCommandHelper.EscapeTableName("PMX_INVT"));
                sql.Append(" INNER JOIN ");
                sql.Append(SqlCommandHelper.EscapeTableName("PMX_ITRI"));
                sql.Append(" ON ");
                sql.AddTableColumnName("PMX_INVT", "ItemTransactionalInfoKey");
                sql.Append(" = ");
                sql.AddTableColumnName("PMX_ITRI", "InternalKey");
                sql.Append(" WHERE ");
                sql.AddTableColumnName("PMX_INVT", "ItemCode");
                sql.Append(" = ");
                sql.Append(SqlCommandHelper.FormatAndEscapeColumnValue(itemCode, CultureInfo.InvariantCulture));
                sql.Append(" AND ");
                sql.AddTableColumnName("PMX_ITRI", "BestBeforeDate");
                sql.Append(" > ");
                // bbd passes through SboHelper.ConvertDateToSboDate before escaping. The
                // comparison is strict, so stock dated day D is excluded for bbd D, while stock
                // dated D+2 is returned.
                sql.Append(SqlCommandHelper.FormatAndEscapeColumnValue(SboHelper.ConvertDateToSboDate(bbd), CultureInfo.InvariantCulture));
                sql.Append(" ORDER BY ");
                sql.AddTableColumnName("PMX_ITRI", "BestBeforeDate");
                sql.Append(" DESC ");

                return sql.ToString();
            }

            /// <summary>
            /// Lists purchase orders whose delivered stock still lies on currentDockCode, whose
            /// lines are based on an open sales order, and for which no open PMX_PLPL line exists.
            /// Literals here are escaped with dbCulture, not with the invariant culture used by the
            /// other methods.
            /// </summary>
            internal static string GetReceivedButUnfinishedOrders(string currentDockCode, CultureInfo dbCulture)
            {
                StringBuilder sql = new StringBuilder();

                sql.AppendFormat("SELECT DISTINCT {0}", SqlCommandHelper.EscapeTableColumnNameWithAlias("OPOR", "DocEntry", PurchaseOrderDataSet.Columns.PO_ID.Name));
                sql.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnNameWithAlias("OPOR", "DocNum", PurchaseOrderDataSet.Columns.PO_NUMBER.Name));
                // DocNum is selected a second time, cast to NVARCHAR, to fill a text-typed column
                // alias.
                sql.AppendFormat(", CAST( {0} AS NVARCHAR ) AS {1}", SqlCommandHelper.EscapeTableColumnName("OPOR", "DocNum"), SqlCommandHelper.EscapeColumnName(PurchaseOrderDataSet.Columns.PO_NUMBER_ASSTRING.Name));
                sql.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnNameWithAlias("OPOR", "CardCode", PurchaseOrderDataSet.Columns.SUPPLIER_CODE.Name));
                sql.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnNameWithAlias("OPOR", "CardName", PurchaseOrderDataSet.Columns.SUPPLIER_NAME.Name));
                sql.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnNameWithAlias("OPOR", "NumAtCard", PurchaseOrderDataSet.Columns.SUPPLIER_REFERENCE.Name));
                // Because DISTINCT also covers this sales order entry, a purchase order whose
                // lines are based on two sales orders yields two rows.
                sql.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnNameWithAlias("POR1", "BaseEntry", "ORDR_DocEntry"));
                sql.AppendFormat(", {0}", SqlCommandHelper.EscapeTableColumnNameWithAlias("OPOR", "ObjType", PurchaseOrderDataSet.Columns.DOC_OBJ_TYPE.Name));

                sql.AppendFormat("\r\n FROM {0}", SqlCommandHelper.EscapeTableName("PMX_INVT"));
                // Stock is matched to inventory detail rows on item, transactional info key,
                // storage location and LogUnitIdentKey. The transactional key test treats two
                // NULLs as equal, because = alone is never true for NULL. LogUnitIdentKey uses
                // plain equality, so rows where it is NULL find no partner.
                sql.AppendFormat("\r\n INNER JOIN {0}", SqlCommandHelper.EscapeTableName("PMX_INVD"));
                sql.AppendFormat(" ON {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_INVD", "ItemCode"), SqlCommandHelper.EscapeTableColumnName("PMX_INVT", "ItemCode"));
                sql.AppendFormat(" AND ( {0} = {1} OR ( {0} IS NULL AND {1} IS NULL ) )", SqlCommandHelper.EscapeTableColumnName("PMX_INVD", "ItemTransactionalInfoKey"), SqlCommandHelper.EscapeTableColumnName("PMX_INVT", "ItemTransactionalInfoKey"));
                sql.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_INVD", "StorLocCode"), SqlCommandHelper.EscapeTableColumnName("PMX_INVT", "StorLocCode"));
                sql.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_INVD", "LogUnitIdentKey"), SqlCommandHelper.EscapeTableColumnName("PMX_INVT", "LogUnitIdentKey"));

                // Together with the PMX_INVD BaseType "22" filter below, BaseEntry is read as a
                // purchase order DocEntry.
                sql.AppendFormat("\r\n INNER JOIN {0}", SqlCommandHelper.EscapeTableName("POR1"));
                sql.AppendFormat(" ON {0} = {1}", SqlCommandHelper.EscapeTableColumnName("POR1", "DocEntry"), SqlCommandHelper.EscapeTableColumnName("PMX_INVD", "BaseEntry"));

                sql.AppendFormat("\r\n INNER JOIN {0}", SqlCommandHelper.EscapeTableName("OPOR"));
            	sql.AppendFormat(" ON {0} = {1}", SqlCommandHelper.EscapeTableColumnName("OPOR", "DocEntry"), SqlCommandHelper.EscapeTableColumnName("POR1", "DocEntry"));

                // The POR1 BaseType filter below makes POR1.BaseEntry a sales order DocEntry for
                // this join.
                sql.AppendFormat("\r\n INNER JOIN {0}", SqlCommandHelper.EscapeTableName("ORDR"));
                sql.AppendFormat(" ON {0} = {1}", SqlCommandHelper.EscapeTableColumnName("ORDR", "DocEntry"), SqlCommandHelper.EscapeTableColumnName("POR1", "BaseEntry"));

                // The LineStatus 'O' test sits in the ON clause, and the IS NULL test sits in
                // WHERE, so rows survive only when no open PMX_PLPL line exists for that base
                // line. Moving the status test into WHERE would instead drop every row.
                sql.AppendFormat("\r\n LEFT JOIN {0}", SqlCommandHelper.EscapeTableName("PMX_PLPL"));
                sql.AppendFormat(" ON {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_PLPL", "BaseType"), SqlCommandHelper.EscapeTableColumnName("POR1", "BaseType"));
                sql.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_PLPL", "BaseEntry"), SqlCommandHelper.EscapeTableColumnName("POR1", "BaseEntry"));
                sql.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_PLPL", "BaseLine"), SqlCommandHelper.EscapeTableColumnName("POR1", "BaseLine"));
                sql.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_PLPL", "LineStatus"), SqlCommandHelper.FormatAndEscapeColumnValue("O", dbCulture));

                // Only stock currently stored at the given dock location is considered.
                sql.AppendFormat("\r\n WHERE {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_INVT", "StorLocCode"), SqlCommandHelper.FormatAndEscapeColumnValue(currentDockCode, dbCulture));

                // TransType is compared with the text of the purchase delivery note object type,
                // and BaseType with the literal "22". POR1.BaseType is compared with the numeric
                // sales order type without first converting it to a string.
                sql.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_INVD", "TransType"), SqlCommandHelper.FormatAndEscapeColumnValue(((int)SboObjectType.PurchaseDeliveryNotes).ToString(CultureInfo.InvariantCulture), dbCulture));
                sql.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("PMX_INVD", "BaseType"), SqlCommandHelper.FormatAndEscapeColumnValue("22", dbCulture));
                sql.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("POR1", "BaseType"), SqlCommandHelper.FormatAndEscapeColumnValue((int)SboObjectType.OrdersOfSales, dbCulture));

                // Sales orders that are no longer open are excluded.
                sql.AppendFormat(" AND {0} = {1}", SqlCommandHelper.EscapeTableColumnName("ORDR", "DocStatus"), SqlCommandHelper.FormatAndEscapeColumnValue("O", dbCulture));
                // This is the second half of the anti-join set up by the PMX_PLPL LEFT JOIN above.
                sql.AppendFormat(" AND {0} IS NULL", SqlCommandHelper.EscapeTableColumnName("PMX_PLPL", "DocEntry"));
                
                return sql.ToString();
            }
		}
	}
}
