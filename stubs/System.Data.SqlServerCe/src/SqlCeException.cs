// Stand-in for SQL Server Compact 3.5 (System.Data.SqlServerCe) on SQLite, through
// Mono.Data.Sqlite. SQLite errors are reported as SqlCeException with SQL Server Compact's native
// error numbers and error parameters (see SqlCeErrorMap).
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// An error reported by the engine. Like SQL Server Compact, the first error's native number
    /// is the exception's NativeError.
    /// </summary>
    public sealed class SqlCeException : DbException
    {
        private readonly SqlCeErrorCollection errors;

        internal SqlCeException(SqlCeError error, Exception innerException)
            : base(error.Message, innerException)
        {
            errors = new SqlCeErrorCollection(error);
        }

        public int NativeError
        {
            get { return errors[0].NativeError; }
        }

        public SqlCeErrorCollection Errors
        {
            get { return errors; }
        }
    }

    /// <summary>
    /// One engine error. ErrorParameters always holds three strings, as in SQL Server Compact
    /// (for a duplicate key: table name, constraint name, empty).
    /// </summary>
    public sealed class SqlCeError
    {
        internal SqlCeError(int nativeError, string message, params string[] errorParameters)
        {
            NativeError = nativeError;
            Message = message;
            ErrorParameters = new string[3];
            for (int i = 0; i < errorParameters.Length && i < ErrorParameters.Length; i++)
            {
                ErrorParameters[i] = errorParameters[i] ?? string.Empty;
            }
            for (int i = errorParameters.Length; i < ErrorParameters.Length; i++)
            {
                ErrorParameters[i] = string.Empty;
            }
        }

        public int NativeError { get; private set; }

        public string Message { get; private set; }

        public string[] ErrorParameters { get; private set; }
    }

    public sealed class SqlCeErrorCollection : IEnumerable
    {
        private readonly List<SqlCeError> errors = new List<SqlCeError>();

        internal SqlCeErrorCollection(SqlCeError error)
        {
            errors.Add(error);
        }

        public SqlCeError this[int index]
        {
            get { return errors[index]; }
        }

        public int Count
        {
            get { return errors.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return errors.GetEnumerator();
        }
    }
}
