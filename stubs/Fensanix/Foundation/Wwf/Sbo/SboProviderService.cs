// Stand-in for the WMS's SAP Business One service that workflows reach as "<WwfService>ISboService": the current user and the company database.
using System;
using System.Data;
using Fensanix.Foundation.Data.DbClient;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Wwf.Sbo.DataObjects;

namespace Fensanix.Foundation.Data.Sbo
{
    /// <summary>A method that runs with a database connection.</summary>
    public delegate T DelegateWithPmxDbConnection<T>(PmxDbConnection conn, object[] parameters);
}

namespace Fensanix.Foundation.Wwf.Sbo.DataObjects
{
    /// <summary>A user of the company (SAP Business One's OUSR).</summary>
    public class SboUserInfo
    {
        public int InternalKey { get; set; }
        public string Username { get; set; }
    }
}

namespace Fensanix.Foundation.Wwf.Sbo.LocalServices
{
    public interface ISboProviderService
    {
        SboUserInfo GetCurrentUser();
        T InvokeMethodWithDbConnection<T>(DelegateWithPmxDbConnection<T> method, params object[] parameters);
        T InvokeMethodWithDbConnection<T>(bool inTransaction, bool lockCompany, string lockName, string lockKey, DelegateWithPmxDbConnection<T> method, params object[] parameters);
        DataSet RunView(bool inTransaction, string lockName, string lockKey, string sql);
        DbTool GetDbTool();
    }

    /// <summary>
    /// The service over one company database, for one logged-on user. The lock arguments name WMS locks that the stand-in does not hold.
    /// </summary>
    public class SboProviderService : ISboProviderService
    {
        private readonly SboConnection m_connection;
        private readonly string m_userCode;

        public SboProviderService(SboConnection connection, string userCode)
        {
            m_connection = connection;
            m_userCode = userCode;
        }

        public SboUserInfo GetCurrentUser()
        {
            DataTable users = m_connection.ExecuteDataSet("SELECT INTERNAL_K, USER_CODE FROM OUSR WHERE USER_CODE = @p0", m_userCode).Tables[0];
            if (users.Rows.Count == 0)
            {
                throw new FensanixException("Unknown user: " + m_userCode);
            }
            return new SboUserInfo { InternalKey = Convert.ToInt32(users.Rows[0][0]), Username = (string)users.Rows[0][1] };
        }

        public T InvokeMethodWithDbConnection<T>(DelegateWithPmxDbConnection<T> method, params object[] parameters)
        {
            return InvokeMethodWithDbConnection(false, false, null, null, method, parameters);
        }

        /// <summary>Runs the method with the connection; in a transaction that a failure rolls back, when asked.</summary>
        public T InvokeMethodWithDbConnection<T>(bool inTransaction, bool lockCompany, string lockName, string lockKey, DelegateWithPmxDbConnection<T> method, params object[] parameters)
        {
            if (!inTransaction)
            {
                return method(m_connection, parameters);
            }
            m_connection.ExecuteNonQuery("BEGIN");
            try
            {
                T result = method(m_connection, parameters);
                m_connection.ExecuteNonQuery("COMMIT");
                return result;
            }
            catch
            {
                m_connection.ExecuteNonQuery("ROLLBACK");
                throw;
            }
        }

        public DataSet RunView(bool inTransaction, string lockName, string lockKey, string sql)
        {
            return m_connection.ExecuteDataSet(sql);
        }

        public DbTool GetDbTool()
        {
            return new DbTool();
        }
    }
}
