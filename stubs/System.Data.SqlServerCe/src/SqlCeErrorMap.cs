// Stand-in for SQL Server Compact 3.5 (System.Data.SqlServerCe) on SQLite, through
// Mono.Data.Sqlite. Maps SQLite errors to the native error numbers SQL Server Compact reports:
//   unique index / key violated      25016, ErrorParameters { table, index name, "" }
//   foreign key, insert or update    25025;  on delete 25026
//   NOT NULL column given NULL       25005, ErrorParameters { column, table, "" }
//   write on a Read Only connection  25039
//   file locked (Exclusive) on open  25035;  lock wait ran out 25090
//   not a database / corrupt         25011 / 25017
//   SQL that does not compile        25501, ErrorParameters { SQLite's message, "", "" }
//   anything else                    0, with SQLite's message
// A unique rule declared inside CREATE TABLE (UNIQUE, PRIMARY KEY) has no name in SQLite and is
// reported with its table only; rules the program matches by name are made with CREATE UNIQUE INDEX.
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    internal static class SqlCeErrorMap
    {
        internal const int FileNotFound = 25046;
        internal const int FileAlreadyExists = 25114;
        internal const int InvalidPath = 25009;

        private static readonly Regex UniqueIndex = new Regex(@"UNIQUE constraint failed: index '([^']+)'");
        private static readonly Regex UniqueColumns = new Regex(@"(?:UNIQUE|PRIMARY KEY) constraint failed: ([^.\s]+)\.");
        private static readonly Regex NotNull = new Regex(@"NOT NULL constraint failed: ([^.\s]+)\.(\S+)");

        internal static SqlCeException Make(int nativeError, string message, params string[] errorParameters)
        {
            return new SqlCeException(new SqlCeError(nativeError, message, errorParameters), null);
        }

        /// <summary>
        /// Translates an error of the SQLite connection; commandText is the translated statement
        /// that failed, or null while the connection opens.
        /// </summary>
        internal static SqlCeException Translate(SqliteException ex, SqliteConnection connection, string fileName, string commandText)
        {
            string detail = LastLine(ex.Message);
            SqlCeError error;
            Match match;
            switch (ex.ErrorCode)
            {
                case SQLiteErrorCode.Constraint:
                    if ((match = UniqueIndex.Match(detail)).Success)
                    {
                        string indexName = match.Groups[1].Value;
                        string tableName = IndexTable(connection, indexName);
                        error = new SqlCeError(25016, string.Format("A duplicate value cannot be inserted into a unique index. [ Table name = {0},Constraint name = {1} ]", tableName, indexName), tableName, indexName);
                    }
                    else if ((match = UniqueColumns.Match(detail)).Success)
                    {
                        error = new SqlCeError(25016, string.Format("A duplicate value cannot be inserted into a unique index. [ Table name = {0},Constraint name = ]", match.Groups[1].Value), match.Groups[1].Value);
                    }
                    else if ((match = NotNull.Match(detail)).Success)
                    {
                        error = new SqlCeError(25005, string.Format("The column cannot contain null values. [ Column name = {0},Table name = {1} ]", match.Groups[2].Value, match.Groups[1].Value), match.Groups[2].Value, match.Groups[1].Value);
                    }
                    else if (detail.Contains("FOREIGN KEY") && IsDelete(commandText))
                    {
                        error = new SqlCeError(25026, "The primary key value cannot be deleted because references to this key still exist.");
                    }
                    else if (detail.Contains("FOREIGN KEY"))
                    {
                        error = new SqlCeError(25025, "A foreign key value cannot be inserted because a corresponding primary key value does not exist.");
                    }
                    else
                    {
                        error = new SqlCeError(0, detail);
                    }
                    break;
                case SQLiteErrorCode.ReadOnly:
                    error = new SqlCeError(25039, string.Format("The database is opened read-only and cannot be changed. [ File name = {0} ]", fileName), fileName);
                    break;
                case SQLiteErrorCode.Busy:
                case SQLiteErrorCode.Locked:
                    error = commandText == null
                        ? new SqlCeError(25035, string.Format("There is a file sharing violation. A different process might be using the file. [ File name = {0} ]", fileName), fileName)
                        : new SqlCeError(25090, "SQL Server Compact timed out waiting for a lock.");
                    break;
                case SQLiteErrorCode.NotADatabase:
                    error = new SqlCeError(25011, string.Format("The file is not a valid database file. [ File name = {0} ]", fileName), fileName);
                    break;
                case SQLiteErrorCode.Corrupt:
                    error = new SqlCeError(25017, string.Format("The database file is corrupt. [ File name = {0} ]", fileName), fileName);
                    break;
                case SQLiteErrorCode.Error:
                    error = new SqlCeError(25501, string.Format("There was an error parsing the query. [ {0} ]", detail), detail);
                    break;
                default:
                    error = new SqlCeError(0, detail);
                    break;
            }
            return new SqlCeException(error, ex);
        }

        private static string LastLine(string message)
        {
            string[] lines = message.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            return lines.Length == 0 ? string.Empty : lines[lines.Length - 1];
        }

        private static bool IsDelete(string commandText)
        {
            return commandText != null && commandText.TrimStart().StartsWith("DELETE", StringComparison.OrdinalIgnoreCase);
        }

        private static string IndexTable(SqliteConnection connection, string indexName)
        {
            using (SqliteCommand command = new SqliteCommand("SELECT tbl_name FROM sqlite_master WHERE type = 'index' AND name = @name", connection))
            {
                command.Parameters.Add(new SqliteParameter("@name", indexName));
                return Convert.ToString(command.ExecuteScalar());
            }
        }
    }
}
