// Stand-in for SQL Server (System.Data.SqlClient) that passes the program's T-SQL to PostgreSQL through Npgsql:
// the provider factory App.config registers under the invariant name "SqlServerStandIn".
using System.Data.Common;
using Npgsql;

namespace SqlServerStandIn
{
    public sealed class TSqlClientFactory : DbProviderFactory
    {
        // DbProviderFactories.GetFactory reads this field.
        public static readonly TSqlClientFactory Instance = new TSqlClientFactory();

        private TSqlClientFactory() { }

        public override bool CanCreateDataSourceEnumerator { get { return false; } }
        public override DbConnection CreateConnection() { return new TSqlConnection(); }
        public override DbCommand CreateCommand() { return new TSqlCommand(); }
        public override DbDataAdapter CreateDataAdapter() { return new TSqlDataAdapter(); }
        public override DbParameter CreateParameter() { return new NpgsqlParameter(); }
    }
}
