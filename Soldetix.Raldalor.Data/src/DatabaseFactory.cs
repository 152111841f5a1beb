/*
 * Static entry points for creating a SQL Compact database file, picking an engine wrapper by enum,
 * and building the engine-specific specification that RaldalorDatabase.OpenConnection consumes.
 * The state they share is the AppDomain-wide AssemblyResolve event. CreateSqlCompact attaches a
 * resolver before touching SQL Compact and detaches it in a finally block, and OpenConnection does
 * the same. A FileNotFoundException for the SqlServerCe assembly is turned into an IRaldalorErr
 * value instead of propagating.
 */
using System;
using System.IO;
using System.Reflection;
using Soldetix.Raldalor.Data.Engines;

namespace Soldetix.Raldalor.Data
{
    /// <summary>
    /// Provides a factory class for Raldalor
    /// database wrappers.
    /// </summary>
    public static class DatabaseFactory
    {
        /// <summary>
        /// Matched as a case-insensitive prefix against simple assembly names and against
        /// FileNotFoundException file names.
        /// </summary>
        private const string SqlCompactName = "System.Data.SqlServerCe";
        /// <summary>
        /// A request for exactly this version is redirected to AlternateSqlVersion. Any other
        /// version is left to the normal load failure.
        /// </summary>
        private static readonly Version LinkedSqlVersion = new Version(3, 5, 1, 0);
        private static readonly Version AlternateSqlVersion = new Version(3, 5, 0, 0);

        /// <summary>
        /// Creates a SqlCompact database at the given location.
        /// </summary>
        /// <param name="databaseLocation"></param>
        /// <returns></returns>
        public static IRaldalorErr CreateSqlCompact(string databaseLocation)
        {
            if (StringCex.IsStringEmpty(databaseLocation))
            {
                throw RaldalorAssert.StringParameterIsNull("DbFactory.CreateSqlCompact",
                                                       "databaseLocation");
            }
            try
            {
                // The resolver is attached before the call that needs the SqlCe assembly, so a
                // failed load inside it is either redirected or caught below.
                EnableSqlDatabaseLoader();
                RaldalorDatabaseSqlCompact.CreateDatabase(databaseLocation);
                return RaldalorErr.NoError;
            }
            catch (FileNotFoundException fileNotFoundEx)
            {
                // Only a missing SqlCe assembly becomes an error value. Any other missing file is
                // rethrown unchanged.
                if (IsSqlCompactAssemblyFile(fileNotFoundEx.FileName))
                {
                    return ErrorFactory.MsSqlCompactNotInstalled(fileNotFoundEx);
                }
                throw;
            }
            finally
            {
                // Detached on every exit path, including the returned error and the rethrow, so
                // the handler does not stay on the AppDomain event.
                DisableSqlDatabaseLoader();
            }
        }

        /// <summary>
        /// Returns an instance of the required database helper
        /// type.
        /// </summary>
        /// <returns></returns>
        public static RaldalorDatabase GetDbInstance(DatabaseEngineType databaseEngineType)
        {
            // An enum value without a case here falls through to the assertion and throws.
            switch (databaseEngineType)
            {
                case DatabaseEngineType.EngineOleDb:
                    return RaldalorDatabaseOleDb.MakeInstance();
                case DatabaseEngineType.EngineSqlCompact:
                    return RaldalorDatabaseSqlCompact.MakeInstance();
            }
            throw RaldalorAssert.MissingCaseInSwitch("DatabaseFactory.GetDbInstance", databaseEngineType);
        }

        /// <summary>
        /// Parameters to use for OleDb database.
        /// </summary>
        /// <param name="databaseLocation">Database file name.</param>
        /// <param name="openMode">Read / Write / Exclusive mode.</param>
        /// <returns>Parameters to specify the RaldalorDatabase</returns>
        public static RaldalorDatabase.Specification GetSpecificationOleDb(
            string databaseLocation,
            DatabaseOpenMode openMode)
        {
            if (StringCex.IsStringEmpty(databaseLocation))
            {
                throw RaldalorAssert.StringParameterIsNull("DatabaseFactory.GetSpecificationOleDb", "databaseLocation");
            }

            // The result is returned as the base type. The matching engine's MakeConnectionString
            // casts it back to this nested type, so pair it with
            // GetDbInstance(DatabaseEngineType.EngineOleDb).
            RaldalorDatabaseOleDb.Specification nativeSpecification = new RaldalorDatabaseOleDb.Specification();
            nativeSpecification.DatabaseFile = databaseLocation;
            nativeSpecification.OpenMode = openMode;

            return nativeSpecification;
        }

        /// <summary>
        /// Parameters to use for SqlCompact database.
        /// </summary>
        /// <param name="databaseLocation">Database file name.</param>
        /// <param name="openMode">Read / Write / Exclusive mode.</param>
        /// <returns>Parameters to specify the RaldalorDatabase</returns>
        public static RaldalorDatabase.Specification GetSpecificationSqlCompact(
            string databaseLocation,
            DatabaseOpenMode openMode)
        {
            if (StringCex.IsStringEmpty(databaseLocation))
            {
                throw RaldalorAssert.StringParameterIsNull("DatabaseFactory.GetSpecificationSqlCompact", "databaseLocation");
            }

            // This nested type's EngineType is EngineSqlCompact, which is what makes
            // OpenConnection attach the assembly resolver.
            RaldalorDatabaseSqlCompact.Specification nativeSpecification = new RaldalorDatabaseSqlCompact.Specification();
            nativeSpecification.DatabaseFile = databaseLocation;
            nativeSpecification.OpenMode = openMode;

            return nativeSpecification;
        }

        internal static bool IsSqlCompactAssemblyFile(string assemblyFileName)
        {
            return assemblyFileName.StartsWith(SqlCompactName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Every Enable must be balanced by one Disable. Both callers pair them in try/finally.
        /// </summary>
        internal static void EnableSqlDatabaseLoader()
        {
#pragma warning disable 0618
            AppDomain.CurrentDomain.AssemblyResolve += AssemblyResolve;
#pragma warning restore 0618
        }

        internal static void DisableSqlDatabaseLoader()
        {
#pragma warning disable 0618
            AppDomain.CurrentDomain.AssemblyResolve -= AssemblyResolve;
#pragma warning restore 0618
        }


        private static Assembly AssemblyResolve(object sender, ResolveEventArgs args)
        {
            AssemblyName assemblyName = new AssemblyName(args.Name);
            if (!IsSqlCompactAssemblyFile(assemblyName.Name) || assemblyName.Version != LinkedSqlVersion)
            {
                return null;
            }
            assemblyName.Version = AlternateSqlVersion;
            return Assembly.Load(assemblyName);
        }
    }
}
