/*
 * SQL Compact engine for RaldalorDatabase: supplies SqlCeConnection and command wrappers, and
 * builds connection strings in two forms. The form with Mode opens an existing file. The bare Data
 * Source form is used by CreateDatabase, through SqlCeEngine, to make a new file.
 */
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;

namespace Soldetix.Raldalor.Data.Engines
{
    sealed class RaldalorDatabaseSqlCompact : RaldalorDatabase
    {
        /// <summary>
        /// Its EngineType, EngineSqlCompact, is what OpenConnection checks before attaching the
        /// assembly resolver.
        /// </summary>
        internal sealed class Specification : RaldalorDatabase.Specification
        {
            internal string DatabaseFile { get; set; }

            internal DatabaseOpenMode OpenMode { get; set; }

            internal Specification()
                : base(DatabaseEngineType.EngineSqlCompact)
            {

            }
        }

        #region construction
        private RaldalorDatabaseSqlCompact()
            : base(DatabaseEngineType.EngineSqlCompact)
        {
        }

        internal static RaldalorDatabase MakeInstance()
        {
            return new RaldalorDatabaseSqlCompact();
        }
        #endregion

        protected override RaldalorCommand MakeRaldalorCommand(DbCommand nativeCommand)
        {
            return new RaldalorCommandSqlCompact(nativeCommand);
        }

        protected override DbConnection MakeRaldalorConnection()
        {
            return new SqlCeConnection();
        }

        protected override string MakeConnectionString(RaldalorDatabase.Specification specification)
        {
            Specification nativeSpecification = RaldalorCast.Cast<Specification>(specification);
            return BuildConnectionString(nativeSpecification);
        }

        #region private stuff
        private static string BuildConnectionString(Specification specification)
        {
            string openMode = OpenModeToString(specification.OpenMode);
            // For example, file "C:\data\app.sdf" with ReadOnly yields "Data
            // Source=C:\data\app.sdf;Mode=Read Only;".
            return string.Format("Data Source={0};Mode={1};",
                                  specification.DatabaseFile,
                                  openMode);
        }

        /// <summary>
        /// Used only by CreateDatabase. It carries no Mode because the file does not exist yet.
        /// </summary>
        private static string BuildConnectionString(string databaseLocation)
        {
            return string.Format("Data Source={0}", databaseLocation);
        }


        /// <summary>
        /// The keywords differ from the OleDb engine's for the same enum value ("Read Only" here
        /// versus "Read" there).
        /// </summary>
        private static string OpenModeToString(DatabaseOpenMode databaseOpenMode)
        {
            switch (databaseOpenMode)
            {
                case DatabaseOpenMode.Exclusive: return "Exclusive";
                case DatabaseOpenMode.ReadWrite: return "Read Write";
                case DatabaseOpenMode.ReadOnly: return "Read Only";
            }
            throw RaldalorAssert.MissingCaseInSwitch("RaldalorDatabaseSqlCompact.OpenModeToString", databaseOpenMode);
        }
        #endregion

        /// <summary>
        /// Creates a new SQL Compact database. The extension is not added and
        /// the given databaseLocation is the full file name of the
        /// database.
        /// </summary>
        /// <param name="databaseLocation">Database file name.</param>
        /// <exception cref="ArgumentNullException">
        /// In case databaseLocation is null or empty.
        /// </exception>
        internal static void CreateDatabase(string databaseLocation)
        {
            if (StringCex.IsStringEmpty(databaseLocation))
            {
                throw RaldalorAssert.StringParameterIsNull("RaldalorDatabaseSqlCompact.CreateDatabase", "databaseLocation");
            }
            // The using block disposes the engine even when CreateDatabase throws.
            using (SqlCeEngine engine = new SqlCeEngine())
            {
                engine.LocalConnectionString = BuildConnectionString(databaseLocation);
                engine.CreateDatabase();
            }
        }
    }
}
