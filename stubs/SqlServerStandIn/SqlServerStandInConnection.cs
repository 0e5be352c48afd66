// Stand-in for SQL Server: a connection to a SQLite database file. "Data Source=|DataDirectory|name.db" resolves
// |DataDirectory| to the AppDomain's DataDirectory, else to the application base directory. Like a SQL Server
// session, each opened connection has its own set of open symmetric keys (sys.openkeys, an attached in-memory
// database), emptied when the connection closes.
using Mono.Data.Sqlite;
using System;
using System.Data;
using System.Data.Common;
using System.IO;

namespace SqlServerStandIn
{
    public sealed class SqlServerStandInConnection : DbConnection
    {
        private string connectionString = "";

        static SqlServerStandInConnection()
        {
            SqliteFunction.RegisterFunction(typeof(CharIndexFunction));
            SqliteFunction.RegisterFunction(typeof(DecryptByKeyFunction));
        }

        public SqlServerStandInConnection()
        {
        }

        public SqlServerStandInConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        internal SqliteConnection Inner { get; private set; }

        internal SqlServerStandInTransaction CurrentTransaction { get; set; }

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value ?? ""; }
        }

        public override string Database
        {
            get { return Path.GetFileNameWithoutExtension(DataSource); }
        }

        public override string DataSource
        {
            get
            {
                var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
                object source;
                return builder.TryGetValue("Data Source", out source) ? (string)source : "";
            }
        }

        public override string ServerVersion
        {
            get { return SqliteConnection.SQLiteVersion; }
        }

        public override ConnectionState State
        {
            get { return Inner == null ? ConnectionState.Closed : ConnectionState.Open; }
        }

        protected override DbProviderFactory DbProviderFactory
        {
            get { return SqlServerStandInFactory.Instance; }
        }

        internal string FilePath
        {
            get
            {
                var source = DataSource;
                const string dataDirectory = "|DataDirectory|";
                if (source.StartsWith(dataDirectory, StringComparison.OrdinalIgnoreCase))
                {
                    var folder = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory;
                    source = Path.Combine(folder, source.Substring(dataDirectory.Length).TrimStart('\\', '/'));
                }
                return source;
            }
        }

        public override void Open()
        {
            if (Inner != null)
            {
                throw new InvalidOperationException("The connection is already open.");
            }
            if (!File.Exists(FilePath))
            {
                throw new InvalidOperationException("Cannot open database \"" + FilePath + "\": the file does not exist.");
            }
            // In write-ahead logging, readers do not block writers, as SQL Server's readers do not block them for longer
            // than a read: the repositories keep a transaction open while they read with the symmetric key open.
            var inner = new SqliteConnection("Data Source=" + FilePath + ";Journal Mode=WAL");
            inner.Open();
            using (var command = inner.CreateCommand())
            {
                command.CommandText = "ATTACH DATABASE ':memory:' AS sys; CREATE TABLE sys.openkeys (key_name TEXT NOT NULL, status INTEGER NOT NULL);";
                command.ExecuteNonQuery();
            }
            Inner = inner;
            OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
        }

        public override void Close()
        {
            if (Inner == null)
            {
                return;
            }
            if (CurrentTransaction != null)
            {
                CurrentTransaction.Dispose();
            }
            Inner.Dispose();
            Inner = null;
            OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (Inner == null)
            {
                throw new InvalidOperationException("The connection is not open.");
            }
            if (CurrentTransaction != null)
            {
                throw new InvalidOperationException("The connection already has a transaction.");
            }
            // As with SQL Server's default read committed level, beginning a transaction takes no lock yet (BEGIN, not
            // BEGIN IMMEDIATE).
            CurrentTransaction = new SqlServerStandInTransaction(this, Inner.BeginTransaction(IsolationLevel.ReadCommitted), isolationLevel);
            return CurrentTransaction;
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlServerStandInCommand { Connection = this };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }
    }
}
