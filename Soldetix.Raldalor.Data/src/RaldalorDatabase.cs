using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Soldetix.Raldalor.Types;

namespace Soldetix.Raldalor.Data
{
	/// <summary>
	/// Provides a literally generic interface to database-related actions.
	/// This abstract class can be individually extended for different types
	/// of database engines (such as OleDb, Oracle, ...). The abstract
	/// methods need to be implemented accordingly.
	/// </summary>
	public abstract class RaldalorDatabase : RaldalorQuasiDisposable, IRaldalorDatabase
	{
		#region miembros públicos y protegidos

		/// <summary>
		/// Specification of the properties that er require
		/// for a database connection.
		/// </summary>
		public abstract class Specification
		{
            public DatabaseEngineType EngineType { get;private set; }

            protected Specification(DatabaseEngineType engineType)
            {
                EngineType = engineType;
            }
		}

		/// <summary>
		/// The type of database engine this instance works with.
		/// </summary>
		public DatabaseEngineType EngineType { get; private set; }
		#endregion

		#region private stuff
		/// <summary>
		/// Base for each engine wrapper. It holds at most one connection and at most one open
		/// transaction; both start empty and are created later.
		/// </summary>
		protected RaldalorDatabase(DatabaseEngineType dbEngineType)
		{
			EngineType = dbEngineType;
			dbConnection = null;
			dbTransaction = null;
		}

		/// <summary>
		/// Returns the last identity value generated on this connection. GetIdentity runs it inside
		/// any open transaction.
		/// </summary>
		private const string IdentityCommandText = "SELECT @@IDENTITY";

		private DbConnection dbConnection;
		private DbTransaction dbTransaction;

		#endregion

		#region RaldalorDatabase abstract members

		/// <summary>
		/// Wraps a native command created by this instance's connection in the engine-specific
		/// RaldalorCommand.
		/// </summary>
		protected abstract RaldalorCommand MakeRaldalorCommand(DbCommand nativeCommand);

		/// <summary>
		/// Called once per instance at the first OpenConnection. The object is reused after
		/// CloseConnection and is only disposed when an open fails or the database is disposed.
		/// </summary>
		protected abstract DbConnection MakeRaldalorConnection();

		/// <summary>
		/// Receives the specification passed to OpenConnection, which must be the engine's own
		/// Specification subtype.
		/// </summary>
		protected abstract string MakeConnectionString(Specification openSpecification);

		#endregion

		#region connection

		/// <summary>
		/// Property indicates if connection open to
		/// database.
		/// </summary>
		/// <returns>True if connection is established, False otherwise.</returns>
		public bool IsOpen()
		{
			// dbConnection is given when connection is open or connection
			// was open helper object for connection exists then 
			// true value returned.
			return dbConnection != null && CheckConnectionState();
		}

		/// <summary>
		/// Gets the name of the database file.
		/// </summary>
		public string Name
		{
			get
			{
				// With no connection, or a closed one, the name is an empty string rather than an
				// exception.
				if (!IsOpen())
				{
					return string.Empty;
				}
				return dbConnection.DataSource;
			}
		}

        /// <summary>
        /// Opens a connection to the data source described by the
        /// given specification.
        /// </summary>
        /// <exception cref="RaldalorDatabaseException">
        /// If a connection is already open.
        /// </exception>
        /// <returns>NoError if the connection is established, an error if SQL Compact is not installed.</returns>
        public IRaldalorErr OpenConnection(Specification specification)
        {
            // Reopening after CloseConnection is allowed, because the check is on state and not on
            // whether the object exists.
            if (IsOpen())
            {
                throw ExceptionFactory.RaldalorDatabase_AlreadyOpen();
            }

            try
            {
                // The SQL Compact assembly may be loaded the first time the connection type is
                // touched, so the version-redirect resolver must already be attached at that
                // point.
                if (specification.EngineType == DatabaseEngineType.EngineSqlCompact)
                {
                    DatabaseFactory.EnableSqlDatabaseLoader();
                }

                // A closed connection left over from an earlier open is reused instead of being
                // replaced.
                if (dbConnection == null)
                {
                    dbConnection = MakeRaldalorConnection();
                }
            }
            catch (System.IO.FileNotFoundException fileNotFoundEx)
            {
                // A missing SQL Compact assembly is reported as an error value. Any other missing
                // file is rethrown.
                if (DatabaseFactory.IsSqlCompactAssemblyFile(fileNotFoundEx.FileName))
                {
                    return ErrorFactory.MsSqlCompactNotInstalled(fileNotFoundEx);
                }
                throw;
            }
            finally
            {
                // The resolver is detached on every path so that it does not stay hooked into the
                // AppDomain.
                if (specification.EngineType == DatabaseEngineType.EngineSqlCompact)
                {
                    DatabaseFactory.DisableSqlDatabaseLoader();
                }
            }

           
            try
            {
                // The connection string is set on each open, so a closed instance can be reopened
                // with a different specification.
                dbConnection.ConnectionString = MakeConnectionString(specification);
                dbConnection.Open();
            }
            catch
            {
                // If the connection string or the open fails, the connection object is dropped.
                // The next OpenConnection then creates a fresh one.
                Disposer.Dispose(ref dbConnection);
                throw;
            }
            return RaldalorErr.NoError;
        }

		/// <summary>
		/// Closes the connection to the database. Any uncommited
		/// transactions are rolled back.
		/// </summary>
		public void CloseConnection()
		{
			// Roll back first, while the connection is still open. A transaction left pending
			// would otherwise be lost without an explicit rollback.
			RollbackTransaction();
			if (IsOpen())
			{
				dbConnection.Close();
			}
		}

		#endregion

		protected override void DisposeManaged()
		{
			// Close before dispose so that a pending transaction is rolled back and not just
			// abandoned.
			CloseConnection();
            Disposer.Dispose(ref dbConnection);
			base.DisposeManaged();
		}

		/// <summary>
		/// Checks the database connection status. This method
		/// throws exceptions if no connection has been established
		/// or if the database is not connected.
		/// </summary>
		private void CheckConnection(bool checkIsConnected)
		{
			// The connection object must exist in every case. Whether it must also be open depends
			// on checkIsConnected.
			if (dbConnection == null)
			{
				throw ExceptionFactory.RaldalorDatabase_NoConnectionObject();
			}
			if (!CheckConnectionState())
			{
				if (checkIsConnected)
				{
					throw ExceptionFactory.RaldalorDatabase_NotConnected();
				}
			}
		}

		/// <summary>
		/// Read the connection state. Check for invalid values.
		/// </summary>
		/// <returns></returns>
		private bool CheckConnectionState()
		{
			// Only Closed and Open are accepted. Connecting, Executing, Fetching and Broken all
			// throw, so IsOpen can raise an exception too.
			ConnectionState connectionState = dbConnection.State;
			if (connectionState != ConnectionState.Closed && connectionState != ConnectionState.Open)
			{
				throw ExceptionFactory.RaldalorDatabase_InvalidConnectionState(connectionState);
			}
			return connectionState == ConnectionState.Open;
		}

		#region transaction handling
		/// <summary>
		/// Creates a command object based on the open connection. If a transaction
		/// has already been started the command is enlisted in that transaction.
		/// Only executable commands can thus be created by this method.
		/// </summary>
		/// <param name="commandText">The command text of the command object.</param>
		/// <exception cref="RaldalorDatabaseException">
		/// In case no database connection is open.</exception>
		/// <returns>A command object.</returns>
		public IRaldalorCommand CreateCommand(string commandText)
		{
			// A closed connection is accepted here, so the command can be built now and fails only
			// when executed.
			CheckConnection(false);

			DbCommand newRaldalorCommand = dbConnection.CreateCommand();
			// A null value is assigned when no transaction is open, so the command runs outside
			// any transaction.
			newRaldalorCommand.Transaction = dbTransaction;
			newRaldalorCommand.CommandType = CommandType.Text;
			newRaldalorCommand.CommandText = commandText;
            // The command owns the native DbCommand and disposes it.
            return MakeRaldalorCommand(newRaldalorCommand);
		}

		/// <summary>
		/// Rollsback any pending transaction to database.
		/// </summary>
		internal void RollbackTransaction()
		{
			// Does nothing when no transaction is open, so CloseConnection and repeated disposal
			// can call it freely.
			if (dbTransaction != null)
			{
				dbTransaction.Rollback();
				// Clearing the field allows a new OpenTransaction afterwards.
				Disposer.Dispose(ref dbTransaction);
			}
		}

		/// <summary>
		/// Commits the database changes pending in the open 
		/// transaction.
		/// </summary>
		/// <exception cref="RaldalorDatabaseException">
		/// If no database connection or no transaction started.
		/// </exception>
		internal void CommitTransaction()
		{
			// Committing twice, or committing after a rollback, throws because the field is
			// already null.
			if (dbTransaction == null)
			{
				throw ExceptionFactory.RaldalorDatabase_NoTransactionToCommit();
			}
			dbTransaction.Commit();
            Disposer.Dispose(ref dbTransaction);
		}

		/// <summary>
		/// Starts a database transaction. Further commands are
		/// going to be enlisted in this transaction as long as
		/// it is open.
		/// </summary>
		/// <exception cref="RaldalorDatabaseException">
		/// In case a nested transaction is attempted and
		/// in case no open database connection exists.
		/// </exception>
		/// <returns></returns>
		public IRaldalorTransaction OpenTransaction()
		{
			// Unlike CreateCommand, a transaction needs a connection that is actually open.
			CheckConnection(true);

			// Only one transaction per database is allowed, and it must be ended by a commit or
			// rollback before another starts.
			if (dbTransaction != null)
			{
				throw ExceptionFactory.RaldalorDatabase_NestedTransaction();
			}
			dbTransaction = dbConnection.BeginTransaction();
			// The returned scope rolls back on dispose unless Commit was called.
			return new RaldalorTransaction(this); 
		}
		#endregion

		#region general database information
		public RaldalorInt GetIdentity()
		{
			using (IRaldalorCommand command = CreateCommand(IdentityCommandText))
			{
				// Throws if the engine returns NULL, for example when no identity has been
				// generated yet on this connection.
				return (RaldalorInt)command.ExecuteScalar<int>();
			}
		}

		/// <summary>
		/// Creates a list of all tables in the database. 
		/// </summary>
		/// <returns>A list of the table names in the database</returns>
		public List<string> SchemaTableList()
		{
			if (!IsOpen())
			{
				throw ExceptionFactory.RaldalorDatabase_NotOpenForSchema();
			}

			DataTable dataTable;
			List<string> tableList;
			
			// The restriction array filters the fourth column (table type) to "TABLE", which
			// excludes views and system tables.
			dataTable = dbConnection.GetSchema ("Tables",new string[]{null,null,null,"TABLE"});
			tableList = new List<string>();
			foreach (DataRow dataRow in dataTable.Rows) 
			{
				// Column index 2 is TABLE_NAME in the standard "Tables" schema collection.
				tableList.Add((string)dataRow[2]);
			}

            return tableList;
        }
        #endregion
	}
}
