/*
 * Builds the SQL SELECT text for three lookups: containers tied through their lines to order
 * lines, items and order headers; PMX_ITRI records of one item with their PMX_ITPT rows; and OCRD
 * rows filtered on CardType. Each BuildQuery method starts its own StringBuilder and appends the
 * clauses in SQL order: SELECT, FROM and JOIN, WHERE, then ORDER BY. Table names, column names and
 * values go through SqlCommandHelper, and each method returns the string without running it. The
 * methods share no state, so they can be called in any order.
 */
using System;
using System.Globalization;
using System.Linq;
using Fensanix.Foundation.Data;
using Fensanix.Foundation.SlimScreen.Interfaces;
using Fensanix.Foundation.Wwf;
using Fensanix.Foundation.SlimScreen.Interfaces.Definitions;
using Fensanix.Foundation.Workflows;
using Fensanix.Sbo.Logex.Data;

namespace Fensanix.Sbo.Logex.WorkflowScripts
{
  /// <summary>
  /// Workflow %WorkflowName% script.
  /// </summary>
  public partial class WorkflowScript_MelretixExampleScript : WorkflowInstanceScriptBase
  {
		internal static partial class BuildQuery
		{
			/// <summary>
			/// Returns one row per container that meets every filter below. The result columns take
			/// their aliases from the ContainerDataSet column definitions, so callers can read the
			/// row by those dataset names.
			/// </summary>
			public static string GetContainers()
			{
				System.Text.StringBuilder query = new System.Text.StringBuilder();

				// DISTINCT is needed because the joins fan out. A PMX_COHE header is joined to
				// each of its PMX_COLI lines, so a container with three matching lines would
				// otherwise be listed three times. All selected columns come from the header, so
				// those duplicate rows collapse into one.
				query.Append("SELECT DISTINCT ");
				Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.AddTableColumnNameWithAs(query, "PMX_COHE", "DocEntry", Fensanix.Foundation.SlimScreen.Interfaces.Definitions.KnownDataSets.ContainerDataSet.Columns.DOC_ENTRY.Name);
				query.Append(", ");
				Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.AddTableColumnNameWithAs(query, "PMX_COHE", "ContainerCode", Fensanix.Foundation.SlimScreen.Interfaces.Definitions.KnownDataSets.ContainerDataSet.Columns.CONTAINER_CODE.Name);
				query.Append(", ");
				Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.AddTableColumnNameWithAs(query, "PMX_COHE", "ContainerDescription", Fensanix.Foundation.SlimScreen.Interfaces.Definitions.KnownDataSets.ContainerDataSet.Columns.DESCRIPTION.Name);
				query.Append(", ");
				Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.AddTableColumnNameWithAs(query, "PMX_COHE", "EstimatedDateOfArrival", Fensanix.Foundation.SlimScreen.Interfaces.Definitions.KnownDataSets.ContainerDataSet.Columns.ETA.Name);


				query.Append(" FROM ");
				query.Append(Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.EscapeTableName("PMX_COHE"));

				// Inner joins drop a container that has no lines, or whose lines find no match in
				// any later join.
				query.Append(" INNER JOIN ");
				query.Append(Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.EscapeTableName("PMX_COLI"));
				query.Append(" ON ");
				Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.AddTableColumnName(query, "PMX_COLI", "DocEntry");
				query.Append(" = ");
				Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.AddTableColumnName(query, "PMX_COHE", "DocEntry");

				// A container line is matched to one POR1 row on three columns together: entry,
				// line number and object type. If BaseType were dropped, a line could also match a
				// POR1 row that has the same entry and line numbers but a different ObjType.
				query.Append(" INNER JOIN ");
				query.Append(Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.EscapeTableName("POR1"));
				query.Append(" ON ");
				Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.AddTableColumnName(query, "PMX_COLI", "BaseEntry");
				query.Append(" = ");
				Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.AddTableColumnName(query, "POR1", "DocEntry");
				query.Append(" AND ");
				Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.AddTableColumnName(query, "PMX_COLI", "BaseLine");
				query.Append(" = ");
				Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.AddTableColumnName(query, "POR1", "LineNum");
				query.Append(" AND ");
				Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.AddTableColumnName(query, "PMX_COLI", "BaseType");
				query.Append(" = ");
				Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.AddTableColumnName(query, "POR1", "ObjType");

				// OITM and OPOR are joined here only so the WHERE clause can test InvntItem and
				// Confirmed; none of their columns are selected.
				query.Append(" INNER JOIN ");
				query.Append(Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.EscapeTableName("OITM"));
				query.Append(" ON ");
				Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.AddTableColumnName(query, "OITM", "ItemCode");
				query.Append(" = ");
				Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.AddTableColumnName(query, "POR1", "ItemCode");

				query.Append(" INNER JOIN ");
				query.Append(Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.EscapeTableName("OPOR"));
				query.Append(" ON ");
				Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.AddTableColumnName(query, "OPOR", "DocEntry");
				query.Append(" = ");
				Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.AddTableColumnName(query, "POR1", "DocEntry");

				// All five conditions are joined with AND, so a row must pass every one. The
				// compared values are fixed literals, not parameters, so changing a filter means
				// editing this method. A container is still listed if at least one of its lines
				// passes.
				query.Append(" WHERE ");
				query.Append(Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.EscapeTableName("OITM"));
				query.Append(".");
				query.Append(Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.EscapeColumnName("InvntItem"));
				query.Append(" = ");
				query.Append(Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.FormatAndEscapeColumnValue("Y", System.Globalization.CultureInfo.InvariantCulture));
				query.Append(" AND ");
				Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.AddTableColumnName(query, "PMX_COHE", "ContainerType");
				query.Append(" = ");
				query.Append(Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.FormatAndEscapeColumnValue("22", System.Globalization.CultureInfo.InvariantCulture));
				query.Append(" AND ");
				Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.AddTableColumnName(query, "PMX_COHE", "ContainerStatus");
				query.Append(" = ");
				query.Append(Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.FormatAndEscapeColumnValue("T", System.Globalization.CultureInfo.InvariantCulture));
				query.Append(" AND ");
				query.Append(Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.EscapeTableName("POR1"));
				query.Append(".");
				query.Append(Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.EscapeColumnName("LineStatus"));
				query.Append(" = ");
				query.Append(Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.FormatAndEscapeColumnValue("O", System.Globalization.CultureInfo.InvariantCulture));
				query.Append(" AND ");
				query.Append(Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.EscapeTableName("OPOR"));
				query.Append(".");
				query.Append(Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.EscapeColumnName("Confirmed"));
				query.Append(" = ");
				query.Append(Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.FormatAndEscapeColumnValue("Y", System.Globalization.CultureInfo.InvariantCulture));

				// Sorts by estimated arrival first, then by container code, so containers that
				// share an arrival date come out in a fixed order.
				query.Append(" ORDER BY ");
				query.Append(Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.EscapeColumnName("EstimatedDateOfArrival"));
				query.Append(", ");
				query.Append(Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.EscapeColumnName("ContainerCode"));

				return query.ToString();
			}


			/// <summary>
			/// Lists existing PMX_ITRI records for itemCode, one row per PMX_ITPT packaging row.
			/// Each row has the record's InternalKey with a packaging type code and quantity. Only
			/// the item code filter is always applied; the other three are added only when they are
			/// given.
			/// </summary>
			public static string GetExistingITRI(string itemCode, string batchNumber, string batchNumber2, DateTime? bestBeforeDate)
			{
				System.Text.StringBuilder query = new System.Text.StringBuilder();

				query.Append("SELECT ");
				query.Append(Foundation.Data.SqlClient.SqlCommandHelper.EscapeTableName("PMX_ITRI"));
				query.Append(".");
				query.Append(Foundation.Data.SqlClient.SqlCommandHelper.EscapeColumnName("InternalKey"));

				query.Append(", ");
				query.Append(Foundation.Data.SqlClient.SqlCommandHelper.EscapeTableName("PMX_ITPT"));
				query.Append(".");
				query.Append(Foundation.Data.SqlClient.SqlCommandHelper.EscapeColumnName("PackagingTypeCode"));

				query.Append(", ");
				query.Append(Foundation.Data.SqlClient.SqlCommandHelper.EscapeTableName("PMX_ITPT"));
				query.Append(".");
				query.Append(Foundation.Data.SqlClient.SqlCommandHelper.EscapeColumnName("Quantity"));

				query.Append(" FROM ");
				query.Append(Foundation.Data.SqlClient.SqlCommandHelper.EscapeTableName("PMX_ITRI"));
				// Because this is an inner join, a PMX_ITRI record with no PMX_ITPT row is not
				// returned. A record with two packaging rows appears twice, and there is no
				// DISTINCT here.
				query.Append(" INNER JOIN ");
				query.Append(Foundation.Data.SqlClient.SqlCommandHelper.EscapeTableName("PMX_ITPT"));
				query.Append(" ON ");
				query.Append(Foundation.Data.SqlClient.SqlCommandHelper.EscapeTableName("PMX_ITPT"));
				query.Append(".");
				query.Append(Foundation.Data.SqlClient.SqlCommandHelper.EscapeColumnName("ItriKey"));
				query.Append(" = ");
				query.Append(Foundation.Data.SqlClient.SqlCommandHelper.EscapeTableName("PMX_ITRI"));
				query.Append(".");
				query.Append(Foundation.Data.SqlClient.SqlCommandHelper.EscapeColumnName("InternalKey"));
				query.Append(" WHERE ");
				query.Append(Foundation.Data.SqlClient.SqlCommandHelper.EscapeTableName("PMX_ITRI"));
				query.Append(".");
				query.Append(Foundation.Data.SqlClient.SqlCommandHelper.EscapeColumnName("ItemCode"));
				query.Append(" = ");
				query.Append(Foundation.Data.SqlClient.SqlCommandHelper.FormatAndEscapeColumnValue(itemCode, System.Globalization.CultureInfo.InvariantCulture));
				// Null and empty strings both skip this filter; they do not match blank batch
				// numbers. For example, GetExistingITRI("A", null, "", null) ends its WHERE clause
				// after the ItemCode test and so returns every record of item A.
				if (!string.IsNullOrEmpty(batchNumber))
				{
					query.Append(" AND ");
					query.Append(Foundation.Data.SqlClient.SqlCommandHelper.EscapeTableName("PMX_ITRI"));
					query.Append(".");
					query.Append(Foundation.Data.SqlClient.SqlCommandHelper.EscapeColumnName("BatchNumber"));
					query.Append(" = ");
					query.Append(Foundation.Data.SqlClient.SqlCommandHelper.FormatAndEscapeColumnValue(batchNumber, System.Globalization.CultureInfo.InvariantCulture));
				}
				// batchNumber2 is compared against the InternalBatchNumber column, not a second
				// BatchNumber column.
				if (!string.IsNullOrEmpty(batchNumber2))
				{
					query.Append(" AND ");
					query.Append(Foundation.Data.SqlClient.SqlCommandHelper.EscapeTableName("PMX_ITRI"));
					query.Append(".");
					query.Append(Foundation.Data.SqlClient.SqlCommandHelper.EscapeColumnName("InternalBatchNumber"));
					query.Append(" = ");
					query.Append(Foundation.Data.SqlClient.SqlCommandHelper.FormatAndEscapeColumnValue(batchNumber2, System.Globalization.CultureInfo.InvariantCulture));
				}
				// This tests equality on the whole DateTime passed in, formatted with the
				// invariant culture. A null date leaves the best-before date unfiltered.
				if (bestBeforeDate != null)
				{
					query.Append(" AND ");
					query.Append(Foundation.Data.SqlClient.SqlCommandHelper.EscapeTableName("PMX_ITRI"));
					query.Append(".");
					query.Append(Foundation.Data.SqlClient.SqlCommandHelper.EscapeColumnName("BestBeforeDate"));
					query.Append(" = ");
					query.Append(Foundation.Data.SqlClient.SqlCommandHelper.FormatAndEscapeColumnValue(bestBeforeDate.Value, System.Globalization.CultureInfo.InvariantCulture));
				}


				// Sorts ascending by packaging quantity, so the smallest packaging comes first for
				// each returned record.
				query.Append(" ORDER BY ");
				query.Append(Foundation.Data.SqlClient.SqlCommandHelper.EscapeTableName("PMX_ITPT"));
				query.Append(".");
				query.Append(Foundation.Data.SqlClient.SqlCommandHelper.EscapeColumnName("Quantity"));

				return query.ToString();
			}



			/// <summary>
			/// Returns code and name pairs from OCRD, aliased to the SupplierDataSet column names
			/// and sorted by name.
			/// </summary>
			public static string GetSuppliersOrderByName()
			{
				System.Text.StringBuilder query = new System.Text.StringBuilder();

				query.Append("SELECT ");
				Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.AddColumnNameWithAs(query, "CardCode", Fensanix.Foundation.SlimScreen.Interfaces.Definitions.KnownDataSets.SupplierDataSet.Columns.SUPPLIER_CODE.Name);

				query.Append(", ");
				Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.AddColumnNameWithAs(query, "CardName", Fensanix.Foundation.SlimScreen.Interfaces.Definitions.KnownDataSets.SupplierDataSet.Columns.SUPPLIER_NAME.Name);

				query.Append(" FROM ");
				query.Append(Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.EscapeTableName("OCRD"));

				// Only one table is queried, so column names here are escaped but not prefixed
				// with a table name. Rows whose CardType is not the fixed literal are left out.
				query.Append(" WHERE ");
				query.Append(Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.EscapeColumnName("CardType"));
				query.Append(" = ");
				query.Append(Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.FormatAndEscapeColumnValue("S", System.Globalization.CultureInfo.InvariantCulture));

				query.Append(" ORDER BY ");
				query.Append(Fensanix.Foundation.Data.SqlClient.SqlCommandHelper.EscapeColumnName("CardName"));

				return query.ToString();
			}
		}
	}
}
