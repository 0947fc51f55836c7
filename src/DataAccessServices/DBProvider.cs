using System.Collections.Generic;
using System.Data;

namespace DataAccessServices
{
    /// <summary>
    /// A database behind DBAccess. SqlException must pass through so that DBAccess can retry or
    /// report it. Parameters are named as in the SQL text (@Name).
    /// </summary>
    public abstract class DBProvider
    {
        public abstract string ProviderName { get; }
        public abstract DBProvider CreateInstance();
        public abstract void SetConnectionString(string connectionString);
        public abstract void OpenConnection();
        public abstract void ReOpenConnection();
        public abstract void CloseConnection();

        /// <summary>
        /// Each row of the result as strings in SELECT column order (NULL gives ""). True when a
        /// row came back.
        /// </summary>
        public abstract bool DARetrieve(string sql, out string[][] table, IDictionary<string, object> parameters = null);

        /// <summary>True when a row was changed.</summary>
        public abstract bool DAQuery(string sql, IDictionary<string, object> parameters = null);

        public abstract void BeginTrans();
        public abstract void CommitTrans();
        public abstract void RollbackTrans();
        public abstract void ExcuteQuery(string sql, out DataSet result, IDictionary<string, object> parameters = null);
    }
}
