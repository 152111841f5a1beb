using System;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Data;
using CyroRo.Server.V15;

namespace CyroRo.Server
{
    /// <summary>
    /// Access to logic tier.
    /// </summary>
    public sealed class LogicTierHost : RaldalorQuasiDisposable, ILogicTierHost
    {
        private LogicTierHost()
        {
            raldalorDatabase  = null;
            databaseTier  = null;
            logicTier     = null;
        }

        /// <summary>
        /// Factory method for creating 'LogicTierHost' instances.
        /// </summary>
        /// <returns>A new instance.</returns>
        public static LogicTierHost MakeInstance()
        {
            return new LogicTierHost();
        }

        #region IDisposable Members

        protected override void DisposeManaged()
        {
            // Raise the closed event and release the logic tier while the connection is still
            // open, before detaching subscribers, so listeners still hear that access is ending.
            CloseCore();
            DetachEvents();

            // Database tier and this tier.
            Disposer.Dispose(ref logicTier);
            Disposer.Dispose(ref raldalorDatabase);
            databaseTier   = null;

            // Runs after this class releases its own members, so the base cleanup sees them
            // already released.
            base.DisposeManaged();
        }

        protected override void SignalDisposedState()
        {
            // Any public call on a disposed host ends here through EnsureNotDisposed instead of
            // reaching a released database.
            throw ExceptionFactory.Business_Disposed();
        }

        #endregion // IDisposable Members

        #region ILogicTierHost Members

        /// <summary>
        ///  When the database has been opened, the logic tier is accessible and calls to
        /// 'Logic' are possible.
        /// </summary>
        public event EventHandler LogicTierOpened;

        /// <summary>
        /// When the database has been closed, the logic tier is no longer accessible and
        /// calls to 'Logic' no longer valid.
        /// </summary>
        public event EventHandler LogicTierClosed;

        /// <summary>
        /// Called when the database tier (and logic tier) should have been opened and
        /// ready to use.
        /// </summary>
        private void OnLogicTierOpened()
        {
            if (LogicTierOpened != null) {
                LogicTierOpened(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when the database tier (and logic tier) should have been closed.
        /// </summary>
        private void OnLogicTierClosed()
        {
            if (LogicTierClosed != null) {
                LogicTierClosed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Detach any subscribers of logic tier events.
        /// </summary>
        private void DetachEvents()
        {
            LogicTierOpened = null;
            LogicTierClosed = null;
        }

        /// <summary>
        /// Test if level between logic and database are established.
        /// </summary>
        public bool IsOpen
        {
            get {
                // Counts as open only when a database object exists and reports an open
                // connection; a database object that failed to open or was closed gives false.
                return ((raldalorDatabase != null) && raldalorDatabase.IsOpen());
            }
        }

        /// <summary>
        /// Retrieve database connection name (if open).
        /// </summary>
        public string Name {
            get {
                if (raldalorDatabase == null) {
                    // Gives an empty string, never null, when no database object exists; after
                    // Close the database object is kept, so its name is still returned.
                    return string.Empty;
                } else {
                    return raldalorDatabase.Name;
                }
            }
        }

        /// <summary>
        /// Access to logic tier.
        /// </summary>
        public ILogicTier Logic
        {
            get {
                if (logicTier == null) {
                    // Throws rather than returning null, so callers must check IsOpen or handle
                    // this error before Close or after a failed open.
                    throw ExceptionFactory.Business_NoLogicLayer();
                }
                return logicTier;
            }
        }

        /// <summary>
        /// Attempt to open the database tier and logic tier.
        /// </summary>
        /// <param name="sqlCeDatabasePath">Path to SQL Server Compact Edition database file.</param>
        /// <returns>Error information (or NoError).</returns>
        public IRaldalorErr Open(string sqlCeDatabasePath)
        {
            EnsureNotDisposed();

            //
            // If the levels are already open,
            // refuse to open again ...
            //
            if (IsOpen) {
                // A second open without Close is a caller error and throws, unlike open failures,
                // which come back as an error value.
                throw ExceptionFactory.Business_AlreadyOpen(Name);
            }

            return OpenCore(sqlCeDatabasePath);
        }

        /// <summary>
        /// Close access to database.
        /// </summary>
        public void Close()
        {
            EnsureNotDisposed();

            CloseCore();
        }

        /// <summary>
        /// Close the database tier and the logic tier.
        /// </summary>
        private void CloseCore()
        {
            // Closing twice, or closing something never opened, does nothing and raises no event.
            if (IsOpen) {
                //
                // Notify interested parties of
                // closing.
                //
                OnLogicTierClosed();

                Disposer.Dispose(ref logicTier);
                databaseTier = null;
                // The connection is closed but the database object is kept, so a later OpenCore
                // reuses it rather than asking the factory again.
                raldalorDatabase.CloseConnection();
            }
        }

        #endregion // ILogicTierHost Members

        /// <summary>
        /// Implementation of 'Open(...)' provided to simplify 'Open(...)' function.
        /// </summary>
        /// <param name="databasePath">Path and connection information to database.</param>
        /// <returns>Error information (or NoError).</returns>
        private IRaldalorErr OpenCore(string databasePath)
        {
            IRaldalorErr       resultError = null;

            try {
                if (raldalorDatabase == null) {
                    // Created only on first use; later opens reuse the instance kept by CloseCore.
                    raldalorDatabase = DatabaseFactory.GetDbInstance(
                        DatabaseEngineType.EngineSqlCompact);
                }

                if ((resultError = raldalorDatabase.OpenConnection(
                        DatabaseFactory.GetSpecificationSqlCompact(databasePath,
                                                                   DatabaseOpenMode.ReadWrite))) != null) {
                    // Leaving here still runs the finally block, which releases the database
                    // object because the error is not null.
                    return resultError;
                }

                databaseTier  = DatabaseLayer.MakeInstance(raldalorDatabase);
                logicTier     = LogicTier.MakeInstance(databaseTier);

                //
                // Handle any initial logic tier registration
                // and queries like tasks and preferences
                // in the method below.
                //
                if ((resultError = CheckDatabaseVersion()) == null) {
                    logicTier.Initialize();
                    // Subscribers hear of the open only after the logic tier is initialised.
                    OnLogicTierOpened();
                }
            } catch (Exception ex) {
                // Any exception, including one from Initialize or a subscriber to the opened
                // event, becomes an error value naming the path, and the finally block then tears
                // down.
                resultError  = ErrorFactory.Host_GeneralOpenError(ex, databasePath);
            } finally {
                // On any failure the tiers and the database object are all released, so IsOpen is
                // false and the next Open starts again from nothing.
                if (resultError != null) {
                    Disposer.Dispose(ref logicTier);
                    Disposer.Dispose(ref raldalorDatabase);
                    databaseTier = null;
                }
            }

            return resultError;
        }

        /// <summary>
        /// Check that this logic tier can work with the
        /// given database.
        /// </summary>
        /// <returns>Error information (or NoError).</returns>
        private IRaldalorErr CheckDatabaseVersion()
        {
            Version databaseVersion = null;

            try {
                // A database without readable version data, or one that throws, is reported as an
                // unknown format rather than as a general open error.
                DtoDatabase databaseDto    = Logic.GetDatabaseDto();
                databaseVersion            = databaseDto.Version;
            } catch (Exception ex) {
                return ErrorFactory.Host_FormatUnknown(ex);
            }

            if (databaseVersion < RequiredDatabaseVersion) {
                return ErrorFactory.Host_FormatDatabaseOlder(databaseVersion);
            } else if (databaseVersion > RequiredDatabaseVersion) {
                return ErrorFactory.Host_FormatDatabaseNewer(databaseVersion);
            } else {
                return RaldalorErr.NoError;
            }
        }

        /// <summary>
        /// The database version this logic tier works with.
        /// </summary>
        private static readonly Version RequiredDatabaseVersion = new Version(1,5,1,0);

        /// <summary>
        /// Access to low-level database connection.
        /// </summary>
        private RaldalorDatabase raldalorDatabase;

        /// <summary>
        /// The database tier, if open.
        /// </summary>
        private DatabaseLayer databaseTier;

        /// <summary>
        /// Access to the logic tier (if any).
        /// </summary>
        private LogicTier logicTier;
    }
}
