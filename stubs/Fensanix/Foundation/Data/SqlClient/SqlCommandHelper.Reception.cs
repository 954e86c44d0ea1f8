// Stand-in for the WMS SQL helpers: a table's column under another name.
namespace Fensanix.Foundation.Data.SqlClient
{
    public static partial class SqlCommandHelper
    {
        public static string EscapeTableColumnNameWithAlias(string table, string column, string alias)
        {
            return EscapeTableColumnName(table, column) + " AS " + EscapeColumnName(alias);
        }
    }
}
