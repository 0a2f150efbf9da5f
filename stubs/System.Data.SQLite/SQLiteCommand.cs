// Stand-in for System.Data.SQLite's SQLiteCommand, SQLiteParameter, SQLiteParameterCollection and
// SQLiteDataAdapter: each command is run by a Mono.Data.Sqlite command built from its text and
// parameters. Only the members the tool set calls are here.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
    public sealed class SQLiteCommand : DbCommand
    {
        private SQLiteConnection connection;
        private readonly SQLiteParameterCollection parameters = new SQLiteParameterCollection();

        public SQLiteCommand() { }

        public SQLiteCommand(string commandText) { CommandText = commandText; }

        public SQLiteCommand(string commandText, SQLiteConnection connection)
        {
            CommandText = commandText;
            this.connection = connection;
        }

        public SQLiteCommand(string commandText, SQLiteConnection connection, SQLiteTransaction transaction)
            : this(commandText, connection)
        {
            Transaction = transaction;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new SQLiteConnection Connection
        {
            get { return connection; }
            set { connection = value; }
        }

        public new SQLiteTransaction Transaction { get; set; }

        public new SQLiteParameterCollection Parameters => parameters;

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (SQLiteConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection => parameters;

        protected override DbTransaction DbTransaction
        {
            get { return Transaction; }
            set { Transaction = (SQLiteTransaction)value; }
        }

        /// <summary>
        /// Cancel does nothing in this stub. System.Data.SQLite interrupts a statement that is
        /// running on the connection.
        /// </summary>
        public override void Cancel() { }
        public override void Prepare() { }

        protected override DbParameter CreateDbParameter() => new SQLiteParameter();

        /// <summary>
        /// The Mono.Data.Sqlite command that runs this command's text with its parameters.
        /// </summary>
        private SqliteCommand Build()
        {
            if (connection == null)
                throw new InvalidOperationException("No connection associated with this command.");
            var cmd = new SqliteCommand(CommandText, connection.Inner);
            if (Transaction != null) cmd.Transaction = Transaction.Inner;
            cmd.CommandTimeout = CommandTimeout;
            foreach (SQLiteParameter p in parameters)
            {
                var inner = new SqliteParameter(p.ParameterName, p.DbType);
                inner.Value = p.Value ?? DBNull.Value;
                cmd.Parameters.Add(inner);
            }
            return cmd;
        }

        public override int ExecuteNonQuery()
        {
            using (var cmd = Build()) return cmd.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            using (var cmd = Build()) return cmd.ExecuteScalar();
        }

        public new SQLiteDataReader ExecuteReader() => ExecuteReader(CommandBehavior.Default);

        public new SQLiteDataReader ExecuteReader(CommandBehavior behavior)
            => new SQLiteDataReader(Build().ExecuteReader(behavior));

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => ExecuteReader(behavior);
    }

    public sealed class SQLiteParameter : DbParameter
    {
        private DbType dbType = DbType.String;
        private bool dbTypeSet;
        private object value;

        public SQLiteParameter() { }

        public SQLiteParameter(string parameterName, DbType dbType)
        {
            ParameterName = parameterName;
            DbType = dbType;
        }

        public SQLiteParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        /// <summary>
        /// Follows the value's type until a type is set, as a provider parameter does.
        /// </summary>
        public override DbType DbType
        {
            get { return dbType; }
            set { dbType = value; dbTypeSet = true; }
        }

        public override object Value
        {
            get { return value; }
            set
            {
                this.value = value;
                if (!dbTypeSet && value != null && value != DBNull.Value)
                    dbType = TypeOf(value);
            }
        }

        private static DbType TypeOf(object v)
        {
            switch (Type.GetTypeCode(v.GetType()))
            {
                case TypeCode.Boolean: return DbType.Boolean;
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: return DbType.Int32;
                case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64: return DbType.Int64;
                case TypeCode.Single: case TypeCode.Double: return DbType.Double;
                case TypeCode.Decimal: return DbType.Decimal;
                case TypeCode.DateTime: return DbType.DateTime;
                default: return v is byte[] ? DbType.Binary : DbType.String;
            }
        }

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override void ResetDbType() { dbType = DbType.String; dbTypeSet = false; }
    }

    public sealed class SQLiteParameterCollection : DbParameterCollection
    {
        private readonly List<SQLiteParameter> items = new List<SQLiteParameter>();

        public SQLiteParameter AddWithValue(string parameterName, object value)
        {
            var p = new SQLiteParameter(parameterName, value);
            items.Add(p);
            return p;
        }

        public SQLiteParameter Add(SQLiteParameter parameter)
        {
            items.Add(parameter);
            return parameter;
        }

        public void AddRange(SQLiteParameter[] values)
        {
            items.AddRange(values);
        }

        public override int Add(object value) { items.Add((SQLiteParameter)value); return items.Count - 1; }
        public override void AddRange(Array values) { foreach (var v in values) Add(v); }
        public override void Clear() => items.Clear();
        public override bool Contains(object value) => items.Contains(value as SQLiteParameter);
        public override bool Contains(string value) => IndexOf(value) >= 0;
        public override void CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);
        public override int Count => items.Count;
        public override IEnumerator GetEnumerator() => items.GetEnumerator();
        public override int IndexOf(object value) => items.IndexOf(value as SQLiteParameter);
        public override int IndexOf(string parameterName) => items.FindIndex(p => p.ParameterName == parameterName);
        public override void Insert(int index, object value) => items.Insert(index, (SQLiteParameter)value);
        public override bool IsFixedSize => false;
        public override bool IsReadOnly => false;
        public override bool IsSynchronized => false;
        public override void Remove(object value) => items.Remove(value as SQLiteParameter);
        public override void RemoveAt(int index) => items.RemoveAt(index);
        public override void RemoveAt(string parameterName) => items.RemoveAt(IndexOf(parameterName));
        public override object SyncRoot => items;
        protected override DbParameter GetParameter(int index) => items[index];
        protected override DbParameter GetParameter(string parameterName) => items[IndexOf(parameterName)];
        protected override void SetParameter(int index, DbParameter value) => items[index] = (SQLiteParameter)value;
        protected override void SetParameter(string parameterName, DbParameter value) => items[IndexOf(parameterName)] = (SQLiteParameter)value;
    }

    public sealed class SQLiteDataAdapter : DbDataAdapter
    {
        public SQLiteDataAdapter(SQLiteCommand command)
        {
            SelectCommand = command;
        }
    }
}
