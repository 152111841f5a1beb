// Stand-in for SQL Server Compact 3.5 (System.Data.SqlServerCe) on SQLite, through
// Mono.Data.Sqlite. SQL Server Compact's SQL is run as SQLite SQL; SQLite already takes
// [bracketed] names, nvarchar(n)/bit/datetime/int columns, FOREIGN KEY / REFERENCES, and
// INSERT/UPDATE/DELETE/SELECT with @Name parameters. Only this is translated:
//   @@IDENTITY                  -> NULLIF(last_insert_rowid(), 0): the identity of the last insert
//                                  on the connection, NULL before any
//   int IDENTITY [(1,1)] [NOT NULL] [PRIMARY KEY]
//                               -> INTEGER PRIMARY KEY AUTOINCREMENT (only seed 1, increment 1; the
//                                  identity column is the table's primary key)
//   nvarchar(n), nchar(n), ntext in CREATE/ALTER TABLE
//                               -> the same with COLLATE NOCASE: text compares with case ignored
//   CREATE UNIQUE INDEX i ON t (c1, c2 DESC)
//                               -> ... (IFNULL(c1, X'') COLLATE NOCASE, IFNULL(c2, X'') COLLATE NOCASE DESC):
//                                  as in SQL Server Compact, NULLs count as equal and case is ignored
// Not translated (SQLite lacks them; write plain SQL instead): TOP, DATEADD, CONVERT, GETDATE,
// ALTER TABLE ... ADD CONSTRAINT (declare keys inside CREATE TABLE). Text lengths are not enforced.
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : DbCommand
    {
        /// <summary>
        /// Seconds a statement waits for a lock held by another connection, SQL Server Compact's
        /// default lock timeout (2000 ms).
        /// </summary>
        private const int LockTimeoutSeconds = 2;

        private static readonly Regex Identity = new Regex(@"@@IDENTITY\b", RegexOptions.IgnoreCase);
        private static readonly Regex IdentityColumn = new Regex(
            @"\bint(\s+NOT\s+NULL)?\s+IDENTITY\b(\s*\(\s*(?<seed>\d+)\s*,\s*(?<step>\d+)\s*\))?(\s+NOT\s+NULL)?(\s+PRIMARY\s+KEY)?",
            RegexOptions.IgnoreCase);
        private static readonly Regex TableStatement = new Regex(@"^\s*(CREATE|ALTER)\s+TABLE\b", RegexOptions.IgnoreCase);
        private static readonly Regex TextColumn = new Regex(@"\b(nvarchar|nchar)\s*\(\s*\d+\s*\)|\bntext\b", RegexOptions.IgnoreCase);
        private static readonly Regex UniqueIndex = new Regex(
            @"^(?<head>\s*CREATE\s+UNIQUE\s+INDEX\s+.+?\s+ON\s+\S+?\s*)\((?<columns>[^()]*)\)(?<tail>\s*;?\s*)$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex IndexColumn = new Regex(@"^\s*(?<name>\[[^\]]+\]|[\w]+)(?<order>\s+(ASC|DESC))?\s*$", RegexOptions.IgnoreCase);

        private readonly SqlCeParameterCollection parameters = new SqlCeParameterCollection();

        public SqlCeCommand()
        {
            CommandText = string.Empty;
            CommandType = CommandType.Text;
        }

        #region DbCommand
        public override string CommandText { get; set; }

        public override int CommandTimeout
        {
            get { return 0; }
            set { }
        }

        public override CommandType CommandType { get; set; }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new SqlCeConnection Connection { get; set; }

        public new SqlCeTransaction Transaction { get; set; }

        public new SqlCeParameterCollection Parameters
        {
            get { return parameters; }
        }

        protected override DbConnection DbConnection
        {
            get { return Connection; }
            set { Connection = (SqlCeConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return Transaction; }
            set { Transaction = (SqlCeTransaction)value; }
        }

        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return new SqlCeParameter();
        }

        public override int ExecuteNonQuery()
        {
            using (SqliteCommand command = MakeNativeCommand())
            {
                try
                {
                    return command.ExecuteNonQuery();
                }
                catch (SqliteException ex)
                {
                    throw SqlCeErrorMap.Translate(ex, command.Connection, Connection.DataSource, command.CommandText);
                }
            }
        }

        public override object ExecuteScalar()
        {
            using (SqliteCommand command = MakeNativeCommand())
            {
                try
                {
                    return SqlCeDataReader.ToSqlCeValue(command.ExecuteScalar());
                }
                catch (SqliteException ex)
                {
                    throw SqlCeErrorMap.Translate(ex, command.Connection, Connection.DataSource, command.CommandText);
                }
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            SqliteCommand command = MakeNativeCommand();
            try
            {
                return new SqlCeDataReader(command.ExecuteReader(behavior), command);
            }
            catch (SqliteException ex)
            {
                SqlCeException translated = SqlCeErrorMap.Translate(ex, command.Connection, Connection.DataSource, command.CommandText);
                command.Dispose();
                throw translated;
            }
        }
        #endregion

        private SqliteCommand MakeNativeCommand()
        {
            if (Connection == null)
            {
                throw new InvalidOperationException("The command has no connection.");
            }
            if (CommandType != CommandType.Text)
            {
                throw new NotSupportedException("Only CommandType.Text is supported.");
            }
            SqliteCommand command = new SqliteCommand(Translate(CommandText), Connection.GetOpenConnection());
            command.CommandTimeout = LockTimeoutSeconds;
            foreach (SqlCeParameter parameter in parameters)
            {
                command.Parameters.Add(parameter.MakeNativeParameter());
            }
            return command;
        }

        /// <summary>
        /// Turns SQL Server Compact SQL into SQLite SQL, as listed at the top of this file.
        /// </summary>
        internal static string Translate(string commandText)
        {
            string text = Identity.Replace(commandText, "NULLIF(last_insert_rowid(), 0)");
            if (TableStatement.IsMatch(text))
            {
                text = IdentityColumn.Replace(text, match =>
                {
                    if ((match.Groups["seed"].Success && match.Groups["seed"].Value != "1")
                        || (match.Groups["step"].Success && match.Groups["step"].Value != "1"))
                    {
                        throw new NotSupportedException("Only IDENTITY(1,1) is supported.");
                    }
                    return "INTEGER PRIMARY KEY AUTOINCREMENT";
                });
                text = TextColumn.Replace(text, "$0 COLLATE NOCASE");
            }
            Match uniqueIndex = UniqueIndex.Match(text);
            if (uniqueIndex.Success)
            {
                string[] columns = uniqueIndex.Groups["columns"].Value.Split(',');
                for (int i = 0; i < columns.Length; i++)
                {
                    Match column = IndexColumn.Match(columns[i]);
                    if (!column.Success)
                    {
                        throw new NotSupportedException("A unique index lists plain column names only.");
                    }
                    columns[i] = string.Format("IFNULL({0}, X'') COLLATE NOCASE{1}", column.Groups["name"].Value, column.Groups["order"].Value);
                }
                text = uniqueIndex.Groups["head"].Value + "(" + string.Join(", ", columns) + ")" + uniqueIndex.Groups["tail"].Value;
            }
            return text;
        }
    }
}
