// Stand-in for the WMS SQL helpers: names as [name], values as 'value' or NULL.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Fensanix.Foundation.Data.SqlClient
{
    public static partial class SqlCommandHelper
    {
        public static string EscapeTableName(string table)
        {
            return "[" + table + "]";
        }

        public static string EscapeColumnName(string column)
        {
            return "[" + column + "]";
        }

        public static string EscapeTableColumnName(string table, string column)
        {
            return EscapeTableName(table) + "." + EscapeColumnName(column);
        }

        public static string EscapeTableNameWithAlias(string table, string alias)
        {
            return EscapeTableName(table) + " AS " + EscapeTableName(alias);
        }

        public static void AddTableColumnName(this StringBuilder builder, string table, string column)
        {
            builder.Append(EscapeTableColumnName(table, column));
        }

        public static void AddTableColumnNameWithAs(this StringBuilder builder, string table, string column, string alias)
        {
            builder.Append(EscapeTableColumnName(table, column)).Append(" AS ").Append(EscapeColumnName(alias));
        }

        public static void AddColumnNameWithAs(StringBuilder builder, string column, string alias)
        {
            builder.Append(EscapeColumnName(column)).Append(" AS ").Append(EscapeColumnName(alias));
        }

        public static void AddNullColumnWithName(StringBuilder builder, string name)
        {
            builder.Append("NULL AS ").Append(EscapeColumnName(name));
        }

        public static void AddDoubleZeroColumnWithName(StringBuilder builder, string name)
        {
            builder.Append("0.0 AS ").Append(EscapeColumnName(name));
        }

        /// <summary>The value as SQL: NULL, a quoted text, a number, a date, or a list of these separated by commas.</summary>
        public static string FormatAndEscapeColumnValue(object value, IFormatProvider formatProvider)
        {
            if (value == null)
            {
                return "NULL";
            }
            if (value is string || value is char)
            {
                return "'" + value.ToString().Replace("'", "''") + "'";
            }
            if (value is DateTime)
            {
                var date = (DateTime)value;
                return "'" + date.ToString(date.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
            }
            if (value is IEnumerable)
            {
                return string.Join(", ", ((IEnumerable)value).Cast<object>().Select(v => FormatAndEscapeColumnValue(v, formatProvider)));
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
