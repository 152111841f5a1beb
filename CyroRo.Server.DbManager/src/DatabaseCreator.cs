/*
 * Creates a new SQL Compact database file at the given path and seeds it by running the
 * CreateDatabase batch with a new GUID, the SID IMPORTDB and the V151 version string. Errors from
 * creating or opening the database come back as the returned IRaldalorErr, and success returns
 * RaldalorErr.NoError. Any earlier file at the path is removed first, and the new file is removed
 * again unless every step completes.
 */
using Soldetix.Raldalor;
using Soldetix.Raldalor.Data;
using Soldetix.Raldalor.IO;
using Soldetix.Raldalor.Types;
using System;

namespace CyroRo.Server
{
    public static class DatabaseCreator
    {
        public static IRaldalorErr CreateSqlCompact(string databaseLocation)
        {
            FileEx.DeleteFileNoExc(databaseLocation);

            bool errorOccurred = false;
            try
            {
                IRaldalorErr err;

                err = DatabaseFactory.CreateSqlCompact(databaseLocation);
                if (err != null)
                    return err;

                using (RaldalorDatabase db = DatabaseFactory.GetDbInstance(DatabaseEngineType.EngineSqlCompact))
                {
                    err = db.OpenConnection(DatabaseFactory.GetSpecificationSqlCompact(databaseLocation,
                        DatabaseOpenMode.Exclusive));
                    if (err != null)
                        return err;

                    using (IRaldalorCommand cmd = db.CreateCommand(DatabaseLayerCore.LoadCommand(V15.Library.QueryName.CreateDatabase)))
                    {
                        cmd.AddParam("@GUID", RaldalorString.ConvertFromObject(Guid.NewGuid()));
                        cmd.AddParam("@SID", (RaldalorString)"IMPORTDB");
                        cmd.AddParam("@VERSION", (RaldalorString)DatabaseVer.V151.Ver.ToString());
                        cmd.ExecuteAsBatch();
                    }
                }

                // Set only after every step succeeds; an early error return or an exception leaves
                // it false, so the finally block deletes the partial file.
                errorOccurred = true;
            }
            finally
            {
                if (!errorOccurred)
                    FileEx.DeleteFileNoExc(databaseLocation);
            }

            return RaldalorErr.NoError;
        }
    }
}
