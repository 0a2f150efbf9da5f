// Stand-in for System.Data.SQLite's SQLiteConnection and SQLiteTransaction: they hand every call on
// to Mono.Data.Sqlite (Mono's own provider over Debian's libsqlite3). Only the members the tool
// set calls are here.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
    public sealed class SQLiteConnection : DbConnection
    {
        internal readonly SqliteConnection Inner;

        public SQLiteConnection() : this("") { }

        public SQLiteConnection(string connectionString)
        {
            Inner = new SqliteConnection(connectionString);
        }

        public static void CreateFile(string databaseFileName)
        {
            SqliteConnection.CreateFile(databaseFileName);
        }

        public override string ConnectionString
        {
            get { return Inner.ConnectionString; }
            set { Inner.ConnectionString = value; }
        }

        public override string Database => Inner.Database;
        public override string DataSource => Inner.DataSource;
        public override string ServerVersion => Inner.ServerVersion;
        public override ConnectionState State => Inner.State;

        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);
        public override void Close() => Inner.Close();
        public override void Open() => Inner.Open();

        public new SQLiteTransaction BeginTransaction() => new SQLiteTransaction(this, Inner.BeginTransaction());

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
            => new SQLiteTransaction(this, Inner.BeginTransaction(isolationLevel));

        public new SQLiteCommand CreateCommand() => new SQLiteCommand(null, this);

        protected override DbCommand CreateDbCommand() => CreateCommand();

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class SQLiteTransaction : DbTransaction
    {
        private readonly SQLiteConnection connection;
        internal readonly SqliteTransaction Inner;

        internal SQLiteTransaction(SQLiteConnection connection, SqliteTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;
        protected override DbConnection DbConnection => connection;
        public override void Commit() => Inner.Commit();
        public override void Rollback() => Inner.Rollback();

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
