// Stand-in for SQL Server (System.Data.SqlClient) that passes the program's T-SQL to PostgreSQL through Npgsql:
// a command whose T-SQL text is rewritten (TSqlTranslator) right before an NpgsqlCommand runs it.
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerStandIn
{
    public sealed class TSqlCommand : DbCommand
    {
        private readonly NpgsqlCommand _inner = new NpgsqlCommand();
        // Holds the caller's parameters; they are copied into _inner at each execution.
        private readonly NpgsqlCommand _holder = new NpgsqlCommand();
        private DbConnection _connection;
        private DbTransaction _transaction;

        public TSqlCommand() { }

        public TSqlCommand(string commandText, DbConnection connection) { CommandText = commandText; Connection = connection; }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get { return _inner.CommandTimeout; } set { _inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return _inner.CommandType; } set { _inner.CommandType = value; } }
        public override UpdateRowSource UpdatedRowSource { get { return _inner.UpdatedRowSource; } set { _inner.UpdatedRowSource = value; } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool DesignTimeVisible { get; set; }

        // A TSqlConnection or an NpgsqlConnection; the NpgsqlCommand gets the Npgsql one.
        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set
            {
                _connection = value;
                var wrapper = value as TSqlConnection;
                _inner.Connection = wrapper != null ? wrapper.Inner : (NpgsqlConnection)value;
            }
        }

        // The transaction BeginTransaction returned (an NpgsqlTransaction).
        protected override DbTransaction DbTransaction
        {
            get { return _transaction; }
            set { _transaction = value; _inner.Transaction = (NpgsqlTransaction)value; }
        }

        protected override DbParameterCollection DbParameterCollection { get { return _holder.Parameters; } }

        protected override DbParameter CreateDbParameter() { return new NpgsqlParameter(); }

        public override void Cancel() { _inner.Cancel(); }
        public override void Prepare() { }

        public override int ExecuteNonQuery()
        {
            try { Bind(); return _inner.ExecuteNonQuery(); }
            catch (NpgsqlException e) when (SqlErrors.Number(e) != 0) { throw SqlErrors.Create(e, _connection == null ? null : _connection.DataSource); }
        }

        // COUNT and SUM come back as bigint; SQL Server gives int.
        public override object ExecuteScalar()
        {
            try
            {
                Bind();
                object result = _inner.ExecuteScalar();
                return result is long ? Convert.ToInt32(result) : result;
            }
            catch (NpgsqlException e) when (SqlErrors.Number(e) != 0) { throw SqlErrors.Create(e, _connection == null ? null : _connection.DataSource); }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            try { Bind(); return _inner.ExecuteReader(behavior); }
            catch (NpgsqlException e) when (SqlErrors.Number(e) != 0) { throw SqlErrors.Create(e, _connection == null ? null : _connection.DataSource); }
        }

        // Translates the text and copies the parameters. Strings go untyped so that the server
        // types them from context (citext stays case-insensitive, uuid and timestamp columns accept
        // them); bool goes as smallint 0/1, the type of the bit columns.
        private void Bind()
        {
            _inner.CommandText = CommandType == CommandType.Text ? TSqlTranslator.Translate(CommandText) : CommandText;
            _inner.Parameters.Clear();
            foreach (DbParameter p in _holder.Parameters)
            {
                object value = p.Value ?? DBNull.Value;
                var copy = new NpgsqlParameter { ParameterName = p.ParameterName, Direction = p.Direction };
                if (value is string) { copy.NpgsqlDbType = NpgsqlDbType.Unknown; copy.Value = value; }
                else if (value is bool) { copy.NpgsqlDbType = NpgsqlDbType.Smallint; copy.Value = (short)((bool)value ? 1 : 0); }
                else copy.Value = value;
                _inner.Parameters.Add(copy);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { _inner.Dispose(); _holder.Dispose(); }
            base.Dispose(disposing);
        }
    }
}
