/*
 * Implements DBProvider with plain ADO.NET, one connection and at most one transaction per
 * instance. CreateInstance builds a new provider whose factory is looked up from the
 * "DbProviderFactory" app setting. Callers set the connection string and open the connection, then
 * run DARetrieve, DAQuery or ExcuteQuery. Every command is built by CreateCommand, which binds the
 * named parameters and enlists the command in the current transaction. BeginTrans, CommitTrans and
 * RollbackTrans act on that shared connection, and CloseConnection drops both the connection and
 * the transaction reference.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using DataAccessServices;

namespace ADODataProvider
{
    /// <summary>
    /// Plain ADO.NET over the DbProviderFactory named by the App.config setting
    /// "DbProviderFactory" (System.Data.SqlClient on a real site).
    /// </summary>
    public class ADOProvider : DBProvider
    {
        public const string NAME = "ADO.NET";

        private DbProviderFactory _factory;
        /// <summary>
        /// Held between calls so that a transaction begun on it covers the commands that follow;
        /// CloseConnection sets it back to null.
        /// </summary>
        private DbConnection _connection;
        private DbTransaction _transaction;
        private string _connectionString;

        public override string ProviderName
        {
            get { return NAME; }
        }

        public override DBProvider CreateInstance()
        {
            ADOProvider provider = new ADOProvider();
            // A provider made with plain new gets no factory here, so its OpenConnection would
            // throw when it tries to create the connection.
            provider._factory = DbProviderFactories.GetFactory(ConfigurationManager.AppSettings["DbProviderFactory"]);
            return provider;
        }

        public override void SetConnectionString(string connectionString)
        {
            _connectionString = connectionString;
        }

        public override void OpenConnection()
        {
            // Opening an already open connection does nothing, so callers may call this
            // repeatedly.
            if (_connection != null && _connection.State == ConnectionState.Open)
                return;
            // A connection object is made only when none is held, and it takes the connection
            // string set at that moment; a later SetConnectionString reaches it only after
            // CloseConnection has dropped the old object.
            if (_connection == null)
            {
                _connection = _factory.CreateConnection();
                _connection.ConnectionString = _connectionString;
            }
            _connection.Open();
        }

        public override void ReOpenConnection()
        {
            // Closing first discards the connection object and the transaction reference, so the
            // reopened connection is a new object built with the current connection string.
            CloseConnection();
            OpenConnection();
        }

        public override void CloseConnection()
        {
            if (_connection != null)
            {
                _connection.Close();
                _connection = null;
            }
            // The transaction reference is cleared even when no connection was held, so later
            // commands run outside any transaction.
            _transaction = null;
        }

        private DbCommand CreateCommand(string sql, IDictionary<string, object> parameters)
        {
            // OpenConnection must have run first; _connection is used here without a null check.
            DbCommand command = _connection.CreateCommand();
            command.CommandText = sql;
            // This is null when no transaction is open, so the command runs on its own; otherwise
            // it joins the transaction started by BeginTrans.
            command.Transaction = _transaction;
            if (parameters != null)
                foreach (KeyValuePair<string, object> pair in parameters)
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = pair.Key;
                    // A null value is sent as DBNull.Value, so the parameter reaches the database
                    // as SQL NULL.
                    parameter.Value = pair.Value ?? DBNull.Value;
                    command.Parameters.Add(parameter);
                }
            return command;
        }

        public override bool DARetrieve(string sql, out string[][] table, IDictionary<string, object> parameters = null)
        {
            List<string[]> rows = new List<string[]>();
            using (DbCommand command = CreateCommand(sql, parameters))
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    string[] row = new string[reader.FieldCount];
                    for (int i = 0; i < row.Length; i++)
                        row[i] = Convert.ToString(reader.GetValue(i));
                    rows.Add(row);
                }
            }
            table = rows.ToArray();
            // The result only says whether any row came back; when none did, table is an empty
            // array rather than null.
            return table.Length > 0;
        }

        public override bool DAQuery(string sql, IDictionary<string, object> parameters = null)
        {
            // Returns true when at least one row was affected; a statement that changes nothing,
            // or one that reports -1, gives false.
            using (DbCommand command = CreateCommand(sql, parameters))
                return command.ExecuteNonQuery() > 0;
        }

        public override void BeginTrans()
        {
            // Only one transaction is tracked, so a second BeginTrans replaces the reference to
            // the first.
            _transaction = _connection.BeginTransaction();
        }

        public override void CommitTrans()
        {
            // BeginTrans must have run first; clearing the reference afterwards makes later
            // commands run outside the transaction.
            _transaction.Commit();
            _transaction = null;
        }

        public override void RollbackTrans()
        {
            // Same rule as commit: this needs an open transaction and leaves none behind.
            _transaction.Rollback();
            _transaction = null;
        }

        public override void ExcuteQuery(string sql, out DataSet result, IDictionary<string, object> parameters = null)
        {
            result = new DataSet();
            using (DbCommand command = CreateCommand(sql, parameters))
            using (DbDataAdapter adapter = _factory.CreateDataAdapter())
            {
                adapter.SelectCommand = command;
                // Fill puts each result set into its own table, so callers read the first result
                // from Tables[0].
                adapter.Fill(result);
            }
        }
    }
}
