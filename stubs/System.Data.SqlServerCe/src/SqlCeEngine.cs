// Stand-in for SQL Server Compact 3.5 (System.Data.SqlServerCe) on SQLite, through
// Mono.Data.Sqlite. SqlCeEngine creates the database file: an SQLite database under the name given.
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeEngine : IDisposable
    {
        public SqlCeEngine()
        {
        }

        /// <summary>
        /// "Data Source=file"; other keywords are ignored.
        /// </summary>
        public string LocalConnectionString { get; set; }

        /// <summary>
        /// Creates an empty database; fails with 25114 if the file exists, as SQL Server Compact does.
        /// </summary>
        public void CreateDatabase()
        {
            string fileName = SqlCeConnection.GetDataSource(LocalConnectionString);
            string path = SqlCeConnection.MapPath(fileName);
            if (File.Exists(path))
            {
                throw SqlCeErrorMap.Make(SqlCeErrorMap.FileAlreadyExists,
                    string.Format("File already exists. Try using a different database name. [ File name = {0} ]", fileName), fileName);
            }
            try
            {
                SqliteConnection.CreateFile(path);
            }
            catch (IOException)
            {
                throw SqlCeErrorMap.Make(SqlCeErrorMap.InvalidPath,
                    string.Format("The path is not valid. Check the directory for the database. [ Path = {0} ]", fileName), fileName);
            }
            catch (UnauthorizedAccessException)
            {
                throw SqlCeErrorMap.Make(SqlCeErrorMap.InvalidPath,
                    string.Format("The path is not valid. Check the directory for the database. [ Path = {0} ]", fileName), fileName);
            }
        }

        public void Dispose()
        {
        }
    }
}
