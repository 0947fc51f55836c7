// Stand-in for SQL Server (System.Data.SqlClient) that passes the program's T-SQL to PostgreSQL through Npgsql:
// turns the Npgsql errors the program reacts to into SqlException with SQL Server's error numbers.
using System;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Data.SqlClient;
using Npgsql;

namespace SqlServerStandIn
{
    internal static class SqlErrors
    {
        private const BindingFlags Internal = BindingFlags.NonPublic | BindingFlags.Instance;

        // SQL Server's number for this error, or 0 when it is passed on unchanged.
        public static int Number(Exception e)
        {
            var pg = e as PostgresException;
            if (pg != null)
            {
                switch (pg.SqlState)
                {
                    case "23503": return 547;    // foreign key violation
                    case "23505": return 2627;   // unique violation
                    case "28P01":
                    case "28000": return 18456;  // login failed
                    case "3D000": return 4060;   // database does not exist
                    default: return 0;
                }
            }
            if (e is NpgsqlException)
                for (Exception inner = e.InnerException; inner != null; inner = inner.InnerException)
                    if (inner is SocketException || inner is IOException || inner is TimeoutException)
                        return -2;               // server unreachable
            return 0;
        }

        // SqlException has no public constructor: build it the way SqlClient does.
        public static SqlException Create(Exception e, string server)
        {
            object errors = typeof(SqlErrorCollection).GetConstructor(Internal, null, Type.EmptyTypes, null).Invoke(null);
            object error = typeof(SqlError).GetConstructor(Internal, null,
                new[] { typeof(int), typeof(byte), typeof(byte), typeof(string), typeof(string), typeof(string), typeof(int), typeof(Exception) }, null)
                .Invoke(new object[] { Number(e), (byte)1, (byte)16, server ?? "", e.Message, "", 0, e });
            typeof(SqlErrorCollection).GetMethod("Add", Internal).Invoke(errors, new[] { error });
            return (SqlException)typeof(SqlException).GetMethod("CreateException", BindingFlags.NonPublic | BindingFlags.Static, null,
                new[] { typeof(SqlErrorCollection), typeof(string) }, null).Invoke(null, new[] { errors, "" });
        }
    }
}
