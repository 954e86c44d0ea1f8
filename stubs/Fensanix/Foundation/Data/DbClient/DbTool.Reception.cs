// Stand-in for the WMS database tool: its culture and server type, and the query builder's column helpers.
using System.Globalization;
using Fensanix.Foundation.Data.SqlClient;

namespace Fensanix.Foundation.Data.DbClient
{
    /// <summary>The database servers that the WMS speaks to.</summary>
    public enum DbServerType
    {
        MsSql,
        HANA,
    }

    public partial class DbTool
    {
        /// <summary>The culture of the database's values.</summary>
        public CultureInfo CultureInfo
        {
            get { return CultureInfo.InvariantCulture; }
        }

        /// <summary>The stand-in's database speaks the SQL Server dialect ([names]).</summary>
        public DbServerType DbServerType
        {
            get { return DbServerType.MsSql; }
        }
    }

    public partial class DbQueryBuilder
    {
        /// <summary>Appends the parts one after the other.</summary>
        public void Append(params string[] parts)
        {
            foreach (string part in parts)
            {
                Append(part);
            }
        }

        public void AddTableColumnName(string table, string column)
        {
            Append(SqlCommandHelper.EscapeTableColumnName(table, column));
        }

        public void AddTableColumnNameWithAs(string table, string column, string alias)
        {
            Append(SqlCommandHelper.EscapeTableColumnNameWithAlias(table, column, alias));
        }
    }
}
