/*
 * OleDb engine for RaldalorDatabase: supplies the native connection and the command wrapper. It
 * turns its own nested Specification into a connection string that carries the file, provider,
 * user and share mode.
 */
using System.Data;
using System.Data.Common;
using System.Data.OleDb;

namespace Soldetix.Raldalor.Data.Engines
{
    sealed class RaldalorDatabaseOleDb : RaldalorDatabase
    {
        /// <summary>
        /// Built by DatabaseFactory.GetSpecificationOleDb and read back through the cast in
        /// MakeConnectionString.
        /// </summary>
        internal sealed class Specification : RaldalorDatabase.Specification
        {
            internal string DatabaseFile { get; set; }
            internal DatabaseOpenMode OpenMode { get; set; }

            internal Specification()
                : base(DatabaseEngineType.EngineOleDb)
            {

            }
        }

        #region construction
        /// <summary>
        /// Private so that instances come only from MakeInstance, which
        /// DatabaseFactory.GetDbInstance calls.
        /// </summary>
        private RaldalorDatabaseOleDb()
            : base(DatabaseEngineType.EngineOleDb)
        {
        }

        internal static RaldalorDatabase MakeInstance()
        {
            return new RaldalorDatabaseOleDb();
        }
        #endregion

        #region RaldalorDatabase interface overrides
        protected override RaldalorCommand MakeRaldalorCommand(DbCommand nativeCommand)
        {
            return new RaldalorCommandOleDb(nativeCommand);
        }

        protected override DbConnection MakeRaldalorConnection()
        {
            return new OleDbConnection();
        }

        protected override string MakeConnectionString(RaldalorDatabase.Specification specification)
        {
            // The base-typed specification must be this engine's nested Specification.
            Specification nativeSpecification = RaldalorCast.Cast<Specification>(specification);
            return BuildConnectionString(nativeSpecification);
        }
        #endregion

        #region private stuff
        private string BuildConnectionString(Specification nativeSpecification)
        {
            OleDbConnectionStringBuilder connectionStringBuilder = new OleDbConnectionStringBuilder();
            // The builder quotes values that contain separators, so a path containing ';' still
            // yields a valid string.
            connectionStringBuilder.DataSource = nativeSpecification.DatabaseFile;
            connectionStringBuilder.Provider = "Microsoft.Jet.OLEDB.4.0";
            connectionStringBuilder.Add("User ID", "Admin");
            connectionStringBuilder.Add("Mode", OpenModeToString(nativeSpecification.OpenMode));
            connectionStringBuilder.Add("Jet OLEDB:Engine Type", 5);
            return connectionStringBuilder.ConnectionString;
        }

        /// <summary>
        /// Maps the enum onto OLE DB Mode keywords, for example ReadOnly to "Read". An unmapped
        /// value throws.
        /// </summary>
        private static string OpenModeToString(DatabaseOpenMode databaseOpenMode)
        {
            switch (databaseOpenMode)
            {
                case DatabaseOpenMode.Exclusive: return "Share Exclusive";
                case DatabaseOpenMode.ReadWrite: return "ReadWrite";
                case DatabaseOpenMode.ReadOnly: return "Read";
            }
            throw RaldalorAssert.MissingCaseInSwitch("RaldalorDatabaseOleDb.OpenModeToString", databaseOpenMode);
        }
        #endregion
    }
}
