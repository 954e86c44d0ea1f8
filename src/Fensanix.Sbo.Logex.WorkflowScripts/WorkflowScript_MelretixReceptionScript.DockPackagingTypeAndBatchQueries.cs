/*
 * Builds SQL command text for the reception workflow and gives two static helpers that run
 * provider lookups on a given connection. The helpers each create a provider over the connection
 * and pass it the first parameter as a string. The nested query builder returns plain SQL strings:
 * active docks filtered by warehouse, device and loading or unloading role; all units of measure;
 * and the distinct batch or internal batch numbers of an item that has inventory rows. Values are
 * embedded through the escaping helper, not bound as parameters. Boolean filter values go through
 * one convertor, created on first use and cached in a static field.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Linq;
using Fensanix.Foundation;
using Fensanix.Foundation.Barcode;
using Fensanix.Foundation.Data;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Foundation.GS1;
using Fensanix.Foundation.SlimScreen;
using Fensanix.Foundation.SlimScreen.Interfaces.Definitions;
using static Fensanix.Foundation.SlimScreen.Interfaces.Definitions.KnownDataSets;
using Fensanix.Foundation.Utilities;
using Fensanix.Foundation.Workflows;
using Fensanix.Foundation.Wwf.Sbo;
using Fensanix.Sbo.Logex.Data;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.WorkflowScripts
{
    public partial class WorkflowScript_MelretixReceptionScript : WorkflowInstanceScriptBase
    {
        /// <summary>
        /// Names the logger after the declaring type, found by reflection on the current method, so
        /// log output is tagged with this script class.
        /// </summary>
        private static readonly ILog s_log = LogProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Reads parameters[0] as the reception identifier. A non-string element throws
        /// InvalidCastException and an empty array throws IndexOutOfRangeException. A null element
        /// passes through as a null string.
        /// </summary>
        static Fensanix.Sbo.Logex.Data.DataObjects.GeneratedBestBeforeDateReception ExecuteGenerateBBDForReception(Fensanix.Foundation.Data.Sbo.PmxDbConnection conn, object[] parameters)
        {
            Fensanix.Sbo.Logex.Data.Providers.PmxGeneralProvider provider = new Fensanix.Sbo.Logex.Data.Providers.PmxGeneralProvider(conn);
            return provider.GenerateBestBeforeDateForReception((string)parameters[0]);
        }
        
        /// <summary>
        /// The connection must also be an SboConnection, because the cast throws
        /// InvalidCastException for any other PmxDbConnection. The first parameter is the business
        /// partner key.
        /// </summary>
        static Fensanix.Sbo.Logex.Data.DataObjects.PmxBusinessPartnerInfo ExecuteGetBusinessPartnerInfo(Fensanix.Foundation.Data.Sbo.PmxDbConnection conn, object[] parameters)
        {
            Fensanix.Sbo.Logex.Data.Providers.PmxBusinessPartnerProvider provider = new Fensanix.Sbo.Logex.Data.Providers.PmxBusinessPartnerProvider((Fensanix.Foundation.Data.Sbo.SboConnection)conn);
            return provider.GetBusinessPartnerInfo((string)parameters[0]);
        }
        
        internal static partial class BuildQuery
        {
            /// <summary>
            /// Gets the boolean convertor.
            /// </summary>
            /// <value>The boolean convertor.</value>
            private static Fensanix.Foundation.Data.Sbo.BusinessObjects.Convertors.SboBooleanConvertor BooleanConvertor
            {
                get
                {
                    // The convertor is built on the first read and the same instance is returned
                    // on every later read.
                    if (m_sboBooleanConvertor == null)
                    {
                        m_sboBooleanConvertor = new Fensanix.Foundation.Data.Sbo.BusinessObjects.Convertors.SboBooleanConvertor();
                    }

                    return m_sboBooleanConvertor;
                }
            }

            /// <summary>
            /// Returns a SELECT of dock code, dock name, warehouse code and warehouse name. The
            /// columns are aliased to LocationDataSet column names so the rows fit that data set. A
            /// null or empty warehouse code and device ID add no location filter. A null role flag
            /// adds no role condition.
            /// </summary>
            public static String GetCodeNameDockOrderByName(
                Boolean? isLoading,
                Boolean? isUnloading,
                Boolean useAnd,
                string pmxWarehouseCode,
                string deviceID)
            {
                StringBuilder cmdTxt = new StringBuilder();

                cmdTxt.Append("SELECT ");
                // Each alias uses the data set's column name rather than the database column name,
                // so callers read columns by the data set names.
                SqlCommandHelper.AddTableColumnNameWithAs(cmdTxt, Globals.Tables.PMX_OSDO, Globals.Columns.Code, LocationDataSet.Columns.CODE.Name);
                cmdTxt.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(cmdTxt, Globals.Tables.PMX_OSDO, Globals.Columns.Name, LocationDataSet.Columns.DESCRIPTION.Name);
                cmdTxt.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(cmdTxt, Globals.Tables.PMX_OSEL, Globals.Columns.PmxWhsCode, LocationDataSet.Columns.WAREHOUSECODE.Name);
                cmdTxt.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(cmdTxt, Globals.Tables.PMX_OSWH, Globals.Columns.Name, LocationDataSet.Columns.WAREHOUSENAME.Name);

                cmdTxt.Append("\r\n FROM ");
                cmdTxt.Append(SqlCommandHelper.EscapeTableName(Globals.Tables.PMX_OSDO));
                // The dock table and the storage location table are joined on the same code, so
                // only docks that also exist as locations are returned.
                cmdTxt.Append("\r\n INNER JOIN ");
                cmdTxt.Append(SqlCommandHelper.EscapeTableName(Globals.Tables.PMX_OSEL));
                cmdTxt.Append(" ON ");
                SqlCommandHelper.AddTableColumnName(cmdTxt, Globals.Tables.PMX_OSEL, Globals.Columns.Code);
                cmdTxt.Append(" = ");
                SqlCommandHelper.AddTableColumnName(cmdTxt, Globals.Tables.PMX_OSDO, Globals.Columns.Code);

                // This join also shares the dock code. Its IsActive flag is the one tested in the
                // WHERE clause.
                cmdTxt.Append("\r\n INNER JOIN ");
                cmdTxt.Append(SqlCommandHelper.EscapeTableName(Globals.Tables.PMX_OSSL));
                cmdTxt.Append(" ON ");
                SqlCommandHelper.AddTableColumnName(cmdTxt, Globals.Tables.PMX_OSSL, Globals.Columns.Code);
                cmdTxt.Append(" = ");
                SqlCommandHelper.AddTableColumnName(cmdTxt, Globals.Tables.PMX_OSDO, Globals.Columns.Code);

                cmdTxt.Append("\r\n INNER JOIN ");
                cmdTxt.Append(SqlCommandHelper.EscapeTableName(Globals.Tables.PMX_OSWH));
                cmdTxt.Append(" ON ");
                SqlCommandHelper.AddTableColumnName(cmdTxt, Globals.Tables.PMX_OSEL, Globals.Columns.PmxWhsCode);
                cmdTxt.Append(" = ");
                SqlCommandHelper.AddTableColumnName(cmdTxt, Globals.Tables.PMX_OSWH, Globals.Columns.Code);

                // Because this is an inner join, a warehouse is dropped unless its linked
                // warehouse row has U_PMX_IMBP set to "Y".
                cmdTxt.Append("\r\n INNER JOIN ");
                cmdTxt.Append(SqlCommandHelper.EscapeTableName(Globals.Tables.OWHS));
                cmdTxt.Append(" ON ");
                SqlCommandHelper.AddTableColumnName(cmdTxt, Globals.Tables.OWHS, Globals.Columns.WhsCode);
                cmdTxt.Append(" = ");
                SqlCommandHelper.AddTableColumnName(cmdTxt, Globals.Tables.PMX_OSWH, Globals.Columns.SboWhsCode);
                cmdTxt.Append("\r\n AND ");
                SqlCommandHelper.AddTableColumnName(cmdTxt, Globals.Tables.OWHS, Globals.Columns.U_PMX_IMBP);
                cmdTxt.Append(" = ");
                cmdTxt.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", CultureInfo.InvariantCulture));

                cmdTxt.Append("\r\n WHERE ");
                SqlCommandHelper.AddTableColumnName(cmdTxt, Globals.Tables.PMX_OSSL, Globals.Columns.IsActive);
                cmdTxt.Append(" = ");
                cmdTxt.Append(SqlCommandHelper.FormatAndEscapeColumnValue("Y", CultureInfo.InvariantCulture));

                //Filter DocksId
                if (!string.IsNullOrEmpty(pmxWarehouseCode) || !string.IsNullOrEmpty(deviceID))
                {
                    cmdTxt.Append(" AND ( ");
                    if (!string.IsNullOrEmpty(pmxWarehouseCode))
                    {
                        SqlCommandHelper.AddTableColumnName(cmdTxt, Globals.Tables.PMX_OSEL, Globals.Columns.PmxWhsCode);
                        cmdTxt.Append(" = ");
                        cmdTxt.Append(SqlCommandHelper.FormatAndEscapeColumnValue(pmxWarehouseCode, CultureInfo.InvariantCulture));
                    }
                    if (!string.IsNullOrEmpty(deviceID))
                    {
                        // The OR is written only when a warehouse condition came before it, so a
                        // device-only filter starts directly with the IN clause.
                        if (!string.IsNullOrEmpty(pmxWarehouseCode))
                            cmdTxt.Append(" OR ");

                        //Sub query
                        cmdTxt.AppendFormat("{0} IN ( SELECT {1} FROM {2} WHERE {3} = {4} )",
                            SqlCommandHelper.EscapeTableColumnName(Globals.Tables.PMX_OSEL, Globals.Columns.PmxWhsCode),
                            SqlCommandHelper.EscapeTableColumnName(Globals.Tables.PMX_TCWH, Globals.Columns.PmxWarehouseCode),
                            SqlCommandHelper.EscapeTableName(Globals.Tables.PMX_TCWH),
                            SqlCommandHelper.EscapeTableColumnName(Globals.Tables.PMX_TCWH, Globals.Columns.ParentCode),
                            SqlCommandHelper.FormatAndEscapeColumnValue(deviceID, CultureInfo.InvariantCulture));
                    }
                    // The closing parenthesis keeps the OR inside the group, so it cannot override
                    // the IsActive condition before it.
                    cmdTxt.Append(" )");
                }

                //A megadott paraméter alapján lekérdezzük a dokkokat
                if (isUnloading.HasValue || isLoading.HasValue)
                {
                    // For example, isUnloading = true, isLoading = true and useAnd = false give
                    // "AND ( IsUnloadingDock = v OR IsLoadingDock = v )". Here v is the
                    // convertor's column value for true. useAnd matters only when both flags have
                    // values.
                    cmdTxt.Append(" AND (");

                    if (isUnloading.HasValue)
                    {
                        SqlCommandHelper.AddTableColumnName(cmdTxt, Globals.Tables.PMX_OSDO, Globals.Columns.IsUnloadingDock);
                        cmdTxt.Append(" = ");
                        // The nullable is unwrapped with Value only after HasValue has been
                        // checked. The convertor maps the bool to the stored column form before it
                        // is escaped.
                        cmdTxt.Append(SqlCommandHelper.FormatAndEscapeColumnValue(BooleanConvertor.ConvertBOPropertyToColumn(isUnloading.Value), CultureInfo.InvariantCulture));
                    }
                    if (isLoading.HasValue)
                    {
                        if (isUnloading.HasValue)
                        {
                            cmdTxt.Append(useAnd ? " AND " : " OR ");
                        }

                        SqlCommandHelper.AddTableColumnName(cmdTxt, Globals.Tables.PMX_OSDO, Globals.Columns.IsLoadingDock);
                        cmdTxt.Append(" = ");
                        cmdTxt.Append(SqlCommandHelper.FormatAndEscapeColumnValue(BooleanConvertor.ConvertBOPropertyToColumn(isLoading.Value), CultureInfo.InvariantCulture));
                    }

                    cmdTxt.Append(" )");
                }

                // Rows are sorted by the dock's name, which is the column aliased as DESCRIPTION.
                cmdTxt.Append("\r\n ORDER BY ");
                SqlCommandHelper.AddTableColumnName(cmdTxt, Globals.Tables.PMX_OSDO, Globals.Columns.Name);

                return cmdTxt.ToString();
            }

            /// <summary>
            /// This method returns a list of the available packaging types.
            /// </summary>
            public static String GetAllPackagingTypes()
            {
                // No WHERE clause is added, so every unit of measure row is returned. Each alias
                // equals its column name, so results are read by the database column names.
                StringBuilder cmdTxt = new StringBuilder();

                cmdTxt.Append("SELECT ");
                SqlCommandHelper.AddTableColumnNameWithAs(cmdTxt, Globals.Tables.OUOM, Globals.Columns.UomCode, Globals.Columns.UomCode);
                cmdTxt.Append(", ");
                SqlCommandHelper.AddTableColumnNameWithAs(cmdTxt, Globals.Tables.OUOM, Globals.Columns.UomName, Globals.Columns.UomName);
                cmdTxt.Append(" FROM ");
                cmdTxt.Append(SqlCommandHelper.EscapeTableName(Globals.Tables.OUOM));

                return cmdTxt.ToString();
            }
            /// <summary>
            /// Gets the get all batches in stock.
            /// </summary>
            /// <param name="itemCode">The item code.</param>
            /// <returns></returns>
            public static String GetAllBatchesInStock(String itemCode)
            {
                // DISTINCT collapses duplicates, because the join produces one row per matching
                // inventory row and many of those can share one batch number. Batch numbers appear
                // under the TextDataSet TEXT alias.
                StringBuilder cmdTxt = new StringBuilder();
                cmdTxt.Append("SELECT DISTINCT ");
                SqlCommandHelper.AddTableColumnNameWithAs(
                    cmdTxt,
                    Globals.Tables.PMX_ITRI,
                    Globals.Columns.BatchNumber,
                    TextDataSet.Columns.TEXT.Name);
                cmdTxt.Append(" FROM ");
                cmdTxt.Append(SqlCommandHelper.EscapeTableName(Globals.Tables.PMX_ITRI));
                // The inner join keeps only transactional info rows that are referenced by at
                // least one inventory row.
                cmdTxt.Append(" INNER JOIN ");
                cmdTxt.Append(SqlCommandHelper.EscapeTableName(Globals.Tables.PMX_INVT));
                cmdTxt.Append(" ON ");
                SqlCommandHelper.AddTableColumnName(cmdTxt, Globals.Tables.PMX_INVT, Globals.Columns.ItemTransactionalInfoKey);
                cmdTxt.Append(" = ");
                // The key column is given as a literal name instead of a Globals constant.
                SqlCommandHelper.AddTableColumnName(cmdTxt, Globals.Tables.PMX_ITRI, "InternalKey");
                cmdTxt.Append(" WHERE ");
                SqlCommandHelper.AddTableColumnName(cmdTxt, Globals.Tables.PMX_ITRI, Globals.Columns.ItemCode);
                cmdTxt.Append(" = ");
                // The item code is embedded as an escaped literal. An item with no inventory gives
                // an empty result set.
                cmdTxt.Append(SqlCommandHelper.FormatAndEscapeColumnValue(itemCode, CultureInfo.InvariantCulture));

                return cmdTxt.ToString();
            }

            /// <summary>
            /// Works like GetAllBatchesInStock but also matches the batch number and returns the
            /// distinct internal batch numbers of that item and batch, under the same TEXT alias.
            /// </summary>
            public static String GetAllInternalBatchesInStock(String itemCode, String batchNumber)
            {
                StringBuilder cmdTxt = new StringBuilder();
                cmdTxt.Append("SELECT DISTINCT ");
                SqlCommandHelper.AddTableColumnNameWithAs(
                    cmdTxt,
                    Globals.Tables.PMX_ITRI,
                    Globals.Columns.InternalBatchNumber,
                    TextDataSet.Columns.TEXT.Name);
                cmdTxt.Append(" FROM ");
                cmdTxt.Append(SqlCommandHelper.EscapeTableName(Globals.Tables.PMX_ITRI));
                cmdTxt.Append(" INNER JOIN ");
                cmdTxt.Append(SqlCommandHelper.EscapeTableName(Globals.Tables.PMX_INVT));
                cmdTxt.Append(" ON ");
                SqlCommandHelper.AddTableColumnName(cmdTxt, Globals.Tables.PMX_INVT, Globals.Columns.ItemTransactionalInfoKey);
                cmdTxt.Append(" = ");
                SqlCommandHelper.AddTableColumnName(cmdTxt, Globals.Tables.PMX_ITRI, "InternalKey");
                cmdTxt.Append(" WHERE ");
                SqlCommandHelper.AddTableColumnName(cmdTxt, Globals.Tables.PMX_ITRI, Globals.Columns.ItemCode);
                cmdTxt.Append(" = ");
                cmdTxt.Append(SqlCommandHelper.FormatAndEscapeColumnValue(itemCode, CultureInfo.InvariantCulture));
                cmdTxt.Append(" AND ");
                SqlCommandHelper.AddTableColumnName(cmdTxt, Globals.Tables.PMX_ITRI, Globals.Columns.BatchNumber);
                cmdTxt.Append(" = ");
                // Both item and batch must match because the two conditions are joined with AND. A
                // batch number that is not stored for the item gives no rows.
                cmdTxt.Append(SqlCommandHelper.FormatAndEscapeColumnValue(batchNumber, CultureInfo.InvariantCulture));

                return cmdTxt.ToString();
            }
        }
    }
}
