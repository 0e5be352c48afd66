// Stand-in for SQL Server: a transaction on a stand-in connection, carried out by SQLite's.
using Mono.Data.Sqlite;
using System.Data;
using System.Data.Common;

namespace SqlServerStandIn
{
    /// <summary>
    /// Commit and Rollback end the wrapped SQLite transaction and unlink it from the connection.
    /// </summary>
    public sealed class SqlServerStandInTransaction : DbTransaction
    {
        private readonly SqlServerStandInConnection connection;
        private readonly IsolationLevel isolationLevel;

        internal SqlServerStandInTransaction(SqlServerStandInConnection connection, SqliteTransaction inner, IsolationLevel isolationLevel)
        {
            this.connection = connection;
            this.isolationLevel = isolationLevel;
            Inner = inner;
        }

        internal SqliteTransaction Inner { get; private set; }

        protected override DbConnection DbConnection
        {
            get { return Inner == null ? null : connection; }
        }

        public override IsolationLevel IsolationLevel
        {
            get { return isolationLevel; }
        }

        public override void Commit()
        {
            // A repeated call throws NullReferenceException here, unlike SqlTransaction's
            // InvalidOperationException.
            Inner.Commit();
            End();
        }

        public override void Rollback()
        {
            Inner.Rollback();
            End();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Inner != null)
            {
                Rollback();
            }
            base.Dispose(disposing);
        }

        private void End()
        {
            Inner.Dispose();
            Inner = null;
            if (connection.CurrentTransaction == this)
            {
                connection.CurrentTransaction = null;
            }
        }
    }
}
