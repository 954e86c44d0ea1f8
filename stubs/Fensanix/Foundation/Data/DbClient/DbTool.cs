// Stand-in for the WMS database tool and its query builder: SQL text for the stand-in's SQLite database.
using System.Text;

namespace Fensanix.Foundation.Data.DbClient.Definitions
{
    /// <summary>Query builder flags.</summary>
    public enum QBF
    {
        CheckParenthesisOpen = 1,
        CheckParenthesisClose = 2,
        APC_NONE = 4,
        APC_UPPER = 8,
    }
}

namespace Fensanix.Foundation.Data.DbClient
{
    using Fensanix.Foundation.Data.DbClient.Definitions;

    /// <summary>The database's tool: hands out query builders for its SQL dialect.</summary>
    public partial class DbTool
    {
        public DbQueryBuilder GetQueryBuilder()
        {
            return new DbQueryBuilder();
        }
    }

    /// <summary>
    /// Builds one SQL text; the helpers that write into a <see cref="StringBuilder"/> write into its text.
    /// </summary>
    public partial class DbQueryBuilder
    {
        private readonly StringBuilder m_text = new StringBuilder();

        /// <summary>The name of the database's null test function.</summary>
        public string IFNULL
        {
            get { return "IFNULL"; }
        }

        public void Append(string text)
        {
            m_text.Append(text);
        }

        public void AppendFormat(string format, params object[] args)
        {
            m_text.AppendFormat(format, args);
        }

        public string AsIdentifier(string name)
        {
            return "[" + name + "]";
        }

        public string AsIdentifier(string table, string column)
        {
            return AsIdentifier(table) + "." + AsIdentifier(column);
        }

        /// <summary>The flags tell a builder how to translate the text that follows for its server; the SQLite text needs no translation, so they change nothing.</summary>
        public void Flags(QBF flags)
        {
        }

        public override string ToString()
        {
            return m_text.ToString();
        }

        public static implicit operator StringBuilder(DbQueryBuilder builder)
        {
            return builder.m_text;
        }
    }
}
