// Stand-in for SQL Server (System.Data.SqlClient) that passes the program's T-SQL to PostgreSQL through Npgsql:
// a data adapter whose filled tables look as SQL Server would give them.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace SqlServerStandIn
{
    public sealed class TSqlDataAdapter : DbDataAdapter
    {
        public TSqlDataAdapter() { }

        public TSqlDataAdapter(DbCommand selectCommand) { SelectCommand = selectCommand; }

        // Fill(DataSet) and Fill(DataSet, string) end here; the tables filled are srcTable, srcTable1, …
        protected override int Fill(DataSet dataSet, int startRecord, int maxRecords, string srcTable, IDbCommand command, CommandBehavior behavior)
        {
            int rows;
            try { rows = base.Fill(dataSet, startRecord, maxRecords, srcTable, command, behavior); }
            catch (NpgsqlException e) when (SqlErrors.Number(e) != 0)
            {
                var connection = command.Connection as DbConnection;
                throw SqlErrors.Create(e, connection == null ? null : connection.DataSource);
            }
            var spelling = TSqlTranslator.ColumnSpelling(command.CommandText);
            foreach (DataTable table in dataSet.Tables)
            {
                string rest = table.TableName.StartsWith(srcTable, StringComparison.Ordinal) ? table.TableName.Substring(srcTable.Length) : null;
                int n;
                if (rest == "" || (rest != null && int.TryParse(rest, out n)))
                    Reshape(table, spelling);
            }
            return rows;
        }

        private static void Reshape(DataTable table, Func<string, string> spelling)
        {
            // Int64 columns become Int32 (a new column, since a filled column can't change type).
            for (int i = 0; i < table.Columns.Count; i++)
            {
                DataColumn old = table.Columns[i];
                if (old.DataType != typeof(long)) continue;
                var col = new DataColumn("\u0001" + old.ColumnName, typeof(int));
                table.Columns.Add(col);
                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState == DataRowState.Deleted) continue;
                    bool unchanged = row.RowState == DataRowState.Unchanged;
                    object v = row[old];
                    row[col] = v is DBNull ? v : Convert.ToInt32(v);
                    if (unchanged) row.AcceptChanges();
                }
                string name = old.ColumnName;
                table.Columns.Remove(old);
                col.ColumnName = name;
                col.SetOrdinal(i);
            }
            // Names take the spelling of the query text (PostgreSQL folds unquoted names to lower case).
            foreach (DataColumn col in table.Columns)
            {
                string target = spelling(col.ColumnName);
                if (target == null) continue;
                bool taken = false;
                foreach (DataColumn other in table.Columns)
                    if (other != col && other.ColumnName == target) taken = true;
                if (!taken) col.ColumnName = target;
            }
        }
    }
}
