// Stand-in for SQL Server Compact 3.5 (System.Data.SqlServerCe) on SQLite, through
// Mono.Data.Sqlite. The connection string is SQL Server Compact's: "Data Source=file;Mode=m;"
// with Mode one of
//   Read Write  (the default) the file must exist; others may open it too
//   Read Only   SQLite opens the file read-only, so every write fails (25039)
//   Exclusive   the file stays locked until Close: other connections fail to open (25035)
// Foreign keys are enforced, as in SQL Server Compact. On Linux the backslashes of a Windows
// path are read as directory separators.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        private const string ModeReadWrite = "Read Write";
        private const string ModeReadOnly = "Read Only";
        private const string ModeExclusive = "Exclusive";

        private string connectionString = string.Empty;
        private SqliteConnection nativeConnection;

        public SqlCeConnection()
        {
        }

        #region DbConnection
        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                if (State != ConnectionState.Closed)
                {
                    throw new InvalidOperationException("The connection string cannot be changed while the connection is open.");
                }
                connectionString = value ?? string.Empty;
            }
        }

        public override string Database
        {
            get { return DataSource; }
        }

        public override string DataSource
        {
            get { return ReadDataSource(connectionString); }
        }

        public override string ServerVersion
        {
            get { return typeof(SqlCeConnection).Assembly.GetName().Version.ToString(); }
        }

        public override ConnectionState State
        {
            get { return nativeConnection == null ? ConnectionState.Closed : ConnectionState.Open; }
        }

        public override void Open()
        {
            if (nativeConnection != null)
            {
                throw new InvalidOperationException("The connection is already open.");
            }
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            string fileName = GetDataSource(connectionString);
            object modeValue;
            string mode = builder.TryGetValue("Mode", out modeValue) ? Convert.ToString(modeValue) : ModeReadWrite;
            if (!string.Equals(mode, ModeReadWrite, StringComparison.OrdinalIgnoreCase)
                && !string.Equals(mode, ModeReadOnly, StringComparison.OrdinalIgnoreCase)
                && !string.Equals(mode, ModeExclusive, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException(string.Format("Unknown connection option. [ Mode = {0} ]", mode));
            }

            string path = MapPath(fileName);
            if (!File.Exists(path))
            {
                throw SqlCeErrorMap.Make(SqlCeErrorMap.FileNotFound,
                    string.Format("The database file cannot be found. Check the path to the database. [ File name = {0} ]", fileName), fileName);
            }

            SqliteConnectionStringBuilder nativeBuilder = new SqliteConnectionStringBuilder();
            nativeBuilder.DataSource = path;
            nativeBuilder.ReadOnly = string.Equals(mode, ModeReadOnly, StringComparison.OrdinalIgnoreCase);
            // No waiting inside SQLite for a lock; each command waits its own CommandTimeout.
            nativeBuilder.DefaultTimeout = 0;
            SqliteConnection connection = new SqliteConnection(nativeBuilder.ConnectionString);
            try
            {
                connection.Open();
                // The first read takes the file lock: in Exclusive mode it is then kept, in the
                // other modes it tells at once if another connection holds the file exclusively.
                string openText = string.Equals(mode, ModeExclusive, StringComparison.OrdinalIgnoreCase)
                    ? "PRAGMA foreign_keys = ON; PRAGMA locking_mode = EXCLUSIVE; BEGIN EXCLUSIVE; COMMIT;"
                    : "PRAGMA foreign_keys = ON; SELECT COUNT(*) FROM sqlite_master;";
                using (SqliteCommand command = new SqliteCommand(openText, connection))
                {
                    command.CommandTimeout = 0;
                    command.ExecuteNonQuery();
                }
            }
            catch (SqliteException ex)
            {
                SqlCeException translated = SqlCeErrorMap.Translate(ex, connection, fileName, null);
                connection.Dispose();
                throw translated;
            }
            nativeConnection = connection;
            IsReadOnly = nativeBuilder.ReadOnly;
            OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
        }

        public override void Close()
        {
            if (nativeConnection != null)
            {
                nativeConnection.Dispose();
                nativeConnection = null;
                OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
            }
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("ChangeDatabase");
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            SqliteConnection connection = GetOpenConnection();
            try
            {
                // A read-only connection takes its lock when it first reads; a writer reserves the
                // file at once, so two writers do not deadlock halfway.
                return new SqlCeTransaction(this, connection.BeginTransaction(IsReadOnly));
            }
            catch (SqliteException ex)
            {
                throw SqlCeErrorMap.Translate(ex, connection, DataSource, string.Empty);
            }
        }

        protected override DbCommand CreateDbCommand()
        {
            SqlCeCommand command = new SqlCeCommand();
            command.Connection = this;
            return command;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }
        #endregion

        internal bool IsReadOnly { get; private set; }

        internal SqliteConnection GetOpenConnection()
        {
            if (nativeConnection == null)
            {
                throw new InvalidOperationException("The connection is not open.");
            }
            return nativeConnection;
        }

        /// <summary>
        /// The Data Source of a connection string, empty if it has none.
        /// </summary>
        internal static string ReadDataSource(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString ?? string.Empty;
            object dataSource;
            return builder.TryGetValue("Data Source", out dataSource) ? Convert.ToString(dataSource) : string.Empty;
        }

        internal static string GetDataSource(string connectionString)
        {
            string dataSource = ReadDataSource(connectionString);
            if (dataSource.Length == 0)
            {
                throw new ArgumentException("The connection string has no Data Source.");
            }
            return dataSource;
        }

        internal static string MapPath(string fileName)
        {
            return Path.DirectorySeparatorChar == '\\' ? fileName : fileName.Replace('\\', Path.DirectorySeparatorChar);
        }
    }
}
