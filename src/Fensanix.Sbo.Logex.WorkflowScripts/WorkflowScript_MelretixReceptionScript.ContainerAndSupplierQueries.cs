/*
 * Builds SQL text for a goods reception workflow: a list of containers still to be received into a
 * warehouse, a lookup of existing item records with their packaging rows, and a list of suppliers.
 * Each method only returns a string, and the caller must run it. GetContainers writes through a
 * DbQueryBuilder taken from the given DbTool. The other two methods append to a plain
 * StringBuilder using SqlCommandHelper's escaping helpers. Fixed values and arguments are placed
 * into the text as escaped literals, not as command parameters, and the methods share no state.
 */
namespace Fensanix.Sbo.Logex.WorkflowScripts
{
    #region using directives

	using System;
	using System.Data.SqlClient;
	using System.Globalization;
	using System.Linq;
	using System.Text;
	using System.Windows.Forms;
	using System.Workflow.Activities;
	using System.Workflow.ComponentModel;
	using System.Workflow.ComponentModel.Compiler;
	using Fensanix.Foundation;
	using Fensanix.Foundation.Barcode;
	using Fensanix.Foundation.Data;
	using Fensanix.Foundation.GS1;
	using Fensanix.Foundation.Wwf;
	using Fensanix.Foundation.Wwf.Sbo;
	using Fensanix.Foundation.Data.DbClient;
	using Fensanix.Foundation.Data.SqlClient;
	using Fensanix.Foundation.SlimScreen.Interfaces;
	using Fensanix.Foundation.SlimScreen.Interfaces.Definitions;
	using Fensanix.Foundation.Workflows;
	
    #endregion
	
    /// <summary>
    /// Workflow script file
    ///
    /// This script defines a script WorkFlowScript_MelretixReceptionScript_V52
    /// </summary>
	public partial class WorkflowScript_MelretixReceptionScript : Fensanix.Foundation.Workflows.WorkflowInstanceScriptBase
    {    
        internal static partial class BuildQuery
        {
            /// <summary>
            /// Joins each container header to its lines, each line to the purchase order line it is
            /// based on, and that line to its item and its order header, then filters on all four.
            /// DISTINCT is needed because every matching container line would otherwise repeat the
            /// same header row. Columns are aliased to the ContainerDataSet column names so the
            /// result can be read by those names.
            /// </summary>
            public static string GetContainers(string sboWarehouseCode, DbTool dbTool)
            {
                DbQueryBuilder query = dbTool.GetQueryBuilder();
                query.Append("SELECT DISTINCT ");
                query.AddTableColumnNameWithAs("PMX_COHE", "DocEntry", KnownDataSets.ContainerDataSet.Columns.DOC_ENTRY.Name);
                // Adds DocEntry a second time, cast to NVARCHAR, under the DOC_ENTRY_AS_STRING
                // alias, so the row carries both a numeric and a text form of the same key.
                query.Append(", CAST(");
                query.Append(SqlCommandHelper.EscapeTableName("PMX_COHE"));
                query.Append(".");
                query.Append(SqlCommandHelper.EscapeColumnName("DocEntry"));
                query.Append(" AS NVARCHAR) AS ");
                query.Append(query.AsIdentifier(KnownDataSets.ContainerDataSet.Columns.DOC_ENTRY_AS_STRING.Name));
                query.Append(", ");
                query.AddTableColumnNameWithAs("PMX_COHE", "ContainerCode", KnownDataSets.ContainerDataSet.Columns.CONTAINER_CODE.Name);
                query.Append(", ");
                query.AddTableColumnNameWithAs("PMX_COHE", "ContainerDescription", KnownDataSets.ContainerDataSet.Columns.DESCRIPTION.Name);
                query.Append(", ");
                query.AddTableColumnNameWithAs("PMX_COHE", "EstimatedDateOfArrival", KnownDataSets.ContainerDataSet.Columns.ETA.Name);
                query.Append(" FROM ");
                query.Append(SqlCommandHelper.EscapeTableName("PMX_COHE"));
                query.Append(" INNER JOIN ");
                query.Append(SqlCommandHelper.EscapeTableName("PMX_COLI"));
                query.Append(" ON ");
                query.AddTableColumnName("PMX_COLI", "DocEntry");
                query.Append(" = ");
                query.AddTableColumnName("PMX_COHE", "DocEntry");

                // All three pairs must match: BaseEntry and BaseLine pick one order line by
                // document and line number, and BaseType must equal that line's ObjType, so a
                // container line based on another document type with the same numbers is not
                // joined.
                query.Append(" INNER JOIN ");
                query.Append(SqlCommandHelper.EscapeTableName("POR1"));
                query.Append(" ON ");
                query.AddTableColumnName("PMX_COLI", "BaseEntry");
                query.Append(" = ");
                query.AddTableColumnName("POR1", "DocEntry");
                query.Append(" AND ");
                query.AddTableColumnName("PMX_COLI", "BaseLine");
                query.Append(" = ");
                query.AddTableColumnName("POR1", "LineNum");
                query.Append(" AND ");
                query.AddTableColumnName("PMX_COLI", "BaseType");
                query.Append(" = ");
                query.AddTableColumnName("POR1", "ObjType");
          

                // OITM is joined only so that the WHERE clause can test the item's InvntItem flag.
                query.Append(" INNER JOIN ");
                query.Append(SqlCommandHelper.EscapeTableName("OITM"));
                query.Append(" ON ");
                query.AddTableColumnName("OITM", "ItemCode");
                query.Append(" = ");
                query.AddTableColumnName("POR1", "ItemCode");

                // OPOR is joined only so that the WHERE clause can test the order's Confirmed
                // flag.
                query.Append(" INNER JOIN ");
                query.Append(SqlCommandHelper.EscapeTableName("OPOR"));
                query.Append(" ON ");
                query.AddTableColumnName("OPOR", "DocEntry");
                query.Append(" = ");
                query.AddTableColumnName("POR1", "DocEntry");

                // InvntItem must be 'Y', so a container whose only lines are for items with any
                // other value of that flag drops out of the result.
                query.Append(" WHERE ");
                query.Append(SqlCommandHelper.EscapeTableName("OITM"));
                query.Append(".");
                query.Append(SqlCommandHelper.EscapeColumnName("InvntItem"));
                query.Append(" = ");
                query.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", CultureInfo.InvariantCulture));
                query.Append(" AND ");
            
                // ContainerType and ContainerStatus are matched against fixed literals, so any
                // container with a different type or status is excluded whatever its lines hold.
                query.AddTableColumnName("PMX_COHE", "ContainerType");
                query.Append(" = ");
                query.Append(SqlCommandHelper.FormatAndEscapeColumnValue("22", CultureInfo.InvariantCulture));
                query.Append(" AND ");
                query.AddTableColumnName("PMX_COHE", "ContainerStatus");
                query.Append(" = ");
                query.Append(SqlCommandHelper.FormatAndEscapeColumnValue("T", CultureInfo.InvariantCulture));

                // Only order lines whose LineStatus is 'O' count. A container stays in the list
                // while at least one of its lines still meets every condition.
                query.Append(" AND ");
                query.Append(SqlCommandHelper.EscapeTableName("POR1"));
                query.Append(".");
                query.Append(SqlCommandHelper.EscapeColumnName("LineStatus"));
                query.Append(" = ");
                query.Append(SqlCommandHelper.FormatAndEscapeColumnValue("O", CultureInfo.InvariantCulture));

                query.Append(" AND ");
                query.Append(SqlCommandHelper.EscapeTableName("OPOR"));
                query.Append(".");
                query.Append(SqlCommandHelper.EscapeColumnName("Confirmed"));
                query.Append(" = ");
                query.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", CultureInfo.InvariantCulture));

                // Restricts to order lines for the given warehouse, so a container whose lines
                // point to several warehouses appears in the list for each of them.
                query.Append(" AND ");
                query.Append(SqlCommandHelper.EscapeTableName("POR1"));
                query.Append(".");
                query.Append(SqlCommandHelper.EscapeColumnName("WhsCode"));
                query.Append(" = ");
                query.Append(SqlCommandHelper.FormatAndEscapeColumnValue(sboWarehouseCode, CultureInfo.InvariantCulture));

                // Sorts by estimated arrival, then by container code, so containers expected
                // sooner come first and ties keep a stable order by code.
                query.Append(" ORDER BY ");
                query.Append(SqlCommandHelper.EscapeColumnName("EstimatedDateOfArrival"));
                query.Append(", ");
                query.Append(SqlCommandHelper.EscapeColumnName("ContainerCode"));

                return query.ToString();
            }

            /// <summary>
            /// Returns InternalKey, PackagingTypeCode and Quantity for the item's PMX_ITRI rows
            /// joined to their PMX_ITPT rows. An ITRI row with three packaging types yields three
            /// result rows, and one with none yields no row because of the inner join. Each
            /// optional filter is added only when its argument is given. For itemCode "A",
            /// batchNumber "B1", batchNumber2 null and no date, the WHERE clause tests ItemCode and
            /// BatchNumber only, so rows with any internal batch number and any best-before date
            /// match.
            /// </summary>
            public static string GetExistingITRI(string itemCode, string batchNumber, string batchNumber2, DateTime? bestBeforeDate)
            {
                StringBuilder queryBuilder = new StringBuilder();
                queryBuilder.Append("SELECT ");
                queryBuilder.Append(SqlCommandHelper.EscapeTableName("PMX_ITRI"));
                queryBuilder.Append(".");
                queryBuilder.Append(SqlCommandHelper.EscapeColumnName("InternalKey"));
                queryBuilder.Append(", ");
                queryBuilder.Append(SqlCommandHelper.EscapeTableName("PMX_ITPT"));
                queryBuilder.Append(".");
                queryBuilder.Append(SqlCommandHelper.EscapeColumnName("PackagingTypeCode"));
                queryBuilder.Append(", ");
                queryBuilder.Append(SqlCommandHelper.EscapeTableName("PMX_ITPT"));
                queryBuilder.Append(".");
                queryBuilder.Append(SqlCommandHelper.EscapeColumnName("Quantity"));
                // The separate " " keeps a space between the last selected column and FROM.
                queryBuilder.Append(" " + "FROM ");
                queryBuilder.Append(SqlCommandHelper.EscapeTableName("PMX_ITRI"));
                queryBuilder.Append(" INNER JOIN ");
                queryBuilder.Append(SqlCommandHelper.EscapeTableName("PMX_ITPT"));
                queryBuilder.Append(" ON ");
                queryBuilder.Append(SqlCommandHelper.EscapeTableName("PMX_ITPT"));
                queryBuilder.Append(".");
                queryBuilder.Append(SqlCommandHelper.EscapeColumnName("ItriKey"));
                queryBuilder.Append(" = ");
                queryBuilder.Append(SqlCommandHelper.EscapeTableName("PMX_ITRI"));
                queryBuilder.Append(".");
                queryBuilder.Append(SqlCommandHelper.EscapeColumnName("InternalKey"));
                queryBuilder.Append(" " + "WHERE ");
                queryBuilder.Append(SqlCommandHelper.EscapeTableName("PMX_ITRI"));
                queryBuilder.Append(".");
                queryBuilder.Append(SqlCommandHelper.EscapeColumnName("ItemCode"));
                queryBuilder.Append(" = ");
                queryBuilder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(itemCode, CultureInfo.InvariantCulture));

                // A null or empty batchNumber adds no condition at all. It does not mean the
                // stored batch number must be empty.
                if (!string.IsNullOrEmpty(batchNumber))
                {
                    queryBuilder.Append(" AND ");
                    queryBuilder.Append(SqlCommandHelper.EscapeTableName("PMX_ITRI"));
                    queryBuilder.Append(".");
                    queryBuilder.Append(SqlCommandHelper.EscapeColumnName("BatchNumber"));
                    queryBuilder.Append(" = ");
                    queryBuilder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(batchNumber, CultureInfo.InvariantCulture));
                }

                // batchNumber2 is matched against InternalBatchNumber, with the same rule: null or
                // empty leaves that column unfiltered.
                if (!string.IsNullOrEmpty(batchNumber2))
                {
                    queryBuilder.Append(" AND ");
                    queryBuilder.Append(SqlCommandHelper.EscapeTableName("PMX_ITRI"));
                    queryBuilder.Append(".");
                    queryBuilder.Append(SqlCommandHelper.EscapeColumnName("InternalBatchNumber"));
                    queryBuilder.Append(" = ");
                    queryBuilder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(batchNumber2, CultureInfo.InvariantCulture));
                }

                // The date is written with the invariant culture, so the literal does not depend
                // on the regional settings of the running machine.
                if (bestBeforeDate.HasValue)
                {
                    queryBuilder.Append(" AND ");
                    queryBuilder.Append(SqlCommandHelper.EscapeTableName("PMX_ITRI"));
                    queryBuilder.Append(".");
                    queryBuilder.Append(SqlCommandHelper.EscapeColumnName("BestBeforeDate"));
                    queryBuilder.Append(" = ");
                    queryBuilder.Append(SqlCommandHelper.FormatAndEscapeColumnValue(bestBeforeDate.Value, CultureInfo.InvariantCulture));
                }
                // Sorting is by packaging quantity ascending across all matched rows. Rows from
                // different ITRI keys can interleave, so callers cannot rely on rows being grouped
                // by InternalKey.
                queryBuilder.Append(" " + "ORDER BY ");
                queryBuilder.Append(SqlCommandHelper.EscapeTableName("PMX_ITPT"));
                queryBuilder.Append(".");
                queryBuilder.Append(SqlCommandHelper.EscapeColumnName("Quantity"));

                return queryBuilder.ToString();
            }

            /// <summary>
            /// Lists business partners whose CardType is 'S', with CardCode and CardName aliased to
            /// the SupplierDataSet column names. The query reads a single table, so column names
            /// are not qualified with the table name.
            /// </summary>
            public static string GetSuppliersOrderByName()
            {
                StringBuilder queryBuilder = new StringBuilder();
                queryBuilder.Append("SELECT ");
                SqlCommandHelper.AddColumnNameWithAs(queryBuilder, "CardCode", KnownDataSets.SupplierDataSet.Columns.SUPPLIER_CODE.Name);
                queryBuilder.Append(", ");
                SqlCommandHelper.AddColumnNameWithAs(queryBuilder, "CardName", KnownDataSets.SupplierDataSet.Columns.SUPPLIER_NAME.Name);
                queryBuilder.Append(" FROM ");
                queryBuilder.Append(SqlCommandHelper.EscapeTableName("OCRD"));
                queryBuilder.Append(" WHERE ");
                queryBuilder.Append(SqlCommandHelper.EscapeColumnName("CardType"));
                queryBuilder.Append(" = ");
                queryBuilder.Append(SqlCommandHelper.FormatAndEscapeColumnValue("S", CultureInfo.InvariantCulture));
                queryBuilder.Append(" ORDER BY ");
                // Sorts on the source column CardName rather than its alias, which gives the same
                // order because the alias is only a renaming of that column.
                queryBuilder.Append(SqlCommandHelper.EscapeColumnName("CardName"));

                return queryBuilder.ToString();
            }      
        }
    }
}
