// Stand-in for the Fensanix WMS database connection: one SQLite file (the SAP Business One database) through Mono.Data.Sqlite.
using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace Fensanix.Foundation.Data.Sbo
{
    /// <summary>
    /// A connection to the company database.
    /// </summary>
    public partial class PmxDbConnection : IDisposable
    {
        private readonly SqliteConnection m_connection;

        /// <summary>
        /// Opens the database file; creates it from the given scripts when it does not exist yet.
        /// </summary>
        public PmxDbConnection(string databaseFile, params string[] createScripts)
        {
            bool isNew = !File.Exists(databaseFile);
            m_connection = new SqliteConnection("Data Source=" + databaseFile);
            m_connection.Open();
            if (isNew)
            {
                foreach (string script in createScripts)
                {
                    ExecuteNonQuery(File.ReadAllText(script));
                }
            }
        }

        protected PmxDbConnection(PmxDbConnection other)
        {
            m_connection = other.m_connection;
        }

        /// <summary>The same database seen as the SAP Business One connection.</summary>
        public SboConnection SboConnection
        {
            get { return this as SboConnection ?? new SboConnection(this); }
        }

        public IDbCommand CreateCommand(string sql, params object[] values)
        {
            var command = m_connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.Add(new SqliteParameter("@p" + i, values[i] ?? DBNull.Value));
            }
            return command;
        }

        public int ExecuteNonQuery(string sql, params object[] values)
        {
            using (var command = CreateCommand(sql, values))
            {
                return command.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar(string sql, params object[] values)
        {
            using (var command = CreateCommand(sql, values))
            {
                object result = command.ExecuteScalar();
                return result is DBNull ? null : result;
            }
        }

        public DataSet ExecuteDataSet(string sql, params object[] values)
        {
            var dataSet = new DataSet();
            using (var command = (SqliteCommand)CreateCommand(sql, values))
            using (var adapter = new SqliteDataAdapter(command))
            {
                adapter.Fill(dataSet);
            }
            return dataSet;
        }

        public void Dispose()
        {
            if (!(this is SboConnection))
            {
                m_connection.Dispose();
            }
        }
    }

    /// <summary>
    /// The SAP Business One connection: the same database.
    /// </summary>
    public class SboConnection : PmxDbConnection
    {
        public SboConnection(PmxDbConnection connection) : base(connection)
        {
        }
    }
}
