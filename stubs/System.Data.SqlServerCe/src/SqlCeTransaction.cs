// Stand-in for SQL Server Compact 3.5 (System.Data.SqlServerCe) on SQLite, through
// Mono.Data.Sqlite. A transaction is the SQLite connection's transaction: one at a time.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeTransaction : DbTransaction
    {
        private readonly SqlCeConnection connection;
        private SqliteTransaction nativeTransaction;

        internal SqlCeTransaction(SqlCeConnection connection, SqliteTransaction nativeTransaction)
        {
            this.connection = connection;
            this.nativeTransaction = nativeTransaction;
        }

        protected override DbConnection DbConnection
        {
            get { return nativeTransaction == null ? null : connection; }
        }

        /// <summary>
        /// This stub always reports ReadCommitted, whatever level the transaction was begun with,
        /// while SQL Server Compact reports the level passed to BeginTransaction.
        /// </summary>
        public override IsolationLevel IsolationLevel
        {
            get { return IsolationLevel.ReadCommitted; }
        }

        public override void Commit()
        {
            SqliteTransaction transaction = GetNativeTransaction();
            try
            {
                transaction.Commit();
            }
            catch (SqliteException ex)
            {
                throw SqlCeErrorMap.Translate(ex, connection.GetOpenConnection(), connection.DataSource, string.Empty);
            }
            Release();
        }

        public override void Rollback()
        {
            GetNativeTransaction().Rollback();
            Release();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && nativeTransaction != null)
            {
                Rollback();
            }
            base.Dispose(disposing);
        }

        private SqliteTransaction GetNativeTransaction()
        {
            if (nativeTransaction == null)
            {
                throw new InvalidOperationException("The transaction has already been committed or rolled back.");
            }
            return nativeTransaction;
        }

        private void Release()
        {
            nativeTransaction.Dispose();
            nativeTransaction = null;
        }
    }
}
