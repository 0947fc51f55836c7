// Stand-in for SQL Server (System.Data.SqlClient) that passes the program's T-SQL to PostgreSQL through Npgsql:
// a connection that takes a SQL Server-shaped connection string and opens an NpgsqlConnection.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace SqlServerStandIn
{
    /// <summary>
    /// Keeps an NpgsqlConnection and forwards opening, closing, state and transactions to it, so
    /// ServerVersion reports the PostgreSQL server's version rather than a SQL Server one.
    /// </summary>
    public sealed class TSqlConnection : DbConnection
    {
        private string _connectionString = "";
        private string _server = "";

        public TSqlConnection() { Inner = new NpgsqlConnection(); }

        public TSqlConnection(string connectionString) : this() { ConnectionString = connectionString; }

        internal NpgsqlConnection Inner { get; private set; }

        // Data Source (host or "host,port"), Initial Catalog, User ID, Password; other keys are ignored.
        public override string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                _connectionString = value ?? "";
                var sql = new DbConnectionStringBuilder { ConnectionString = _connectionString };
                var pg = new NpgsqlConnectionStringBuilder { SearchPath = "dbo,pg_catalog,public" };
                object v;
                if (sql.TryGetValue("Data Source", out v))
                {
                    _server = Convert.ToString(v).Trim();
                    string[] hostPort = _server.Split(',');
                    pg.Host = hostPort[0].Trim();
                    if (hostPort.Length > 1) pg.Port = int.Parse(hostPort[1].Trim());
                }
                if (sql.TryGetValue("Initial Catalog", out v)) pg.Database = Convert.ToString(v);
                if (sql.TryGetValue("User ID", out v)) pg.Username = Convert.ToString(v);
                if (sql.TryGetValue("Password", out v)) pg.Password = Convert.ToString(v);
                Inner.ConnectionString = pg.ConnectionString;
            }
        }

        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return _server; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }

        public override void Open()
        {
            // Unlike SqlConnection, which reports server errors as SqlException, only Npgsql
            // errors with a mapped SQL Server number are converted here; any other error
            // propagates as NpgsqlException.
            try { Inner.Open(); }
            catch (NpgsqlException e) when (SqlErrors.Number(e) != 0) { throw SqlErrors.Create(e, _server); }
        }

        public override void Close() { Inner.Close(); }

        public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }

        // The Npgsql transaction as it is; TSqlCommand.Transaction accepts it.
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return Inner.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand() { return new TSqlCommand { Connection = this }; }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
