// Stand-in for SQL Server Compact 3.5 (System.Data.SqlServerCe) on SQLite, through
// Mono.Data.Sqlite. Values come back as SQL Server Compact gives them: an int column, an identity
// column and COUNT(*) as Int32 (SQLite hands these out as Int64), bit as Boolean, datetime as
// DateTime, nvarchar as String, NULL as DBNull. A column's type comes from its declaration, so a
// datetime worked out in SQL (MAX(...), CASE) comes back as text: select datetime columns as they are.
using System.Collections;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Wraps a SQLite data reader together with the SqliteCommand that produced it and passes most
    /// calls straight through. Values read by GetValue, the indexers, GetValues and the numeric
    /// getters go through ToSqlCeValue first. Closing the reader also disposes the command.
    /// </summary>
    public sealed class SqlCeDataReader : DbDataReader
    {
        private readonly DbDataReader reader;
        private readonly SqliteCommand command;

        internal SqlCeDataReader(DbDataReader reader, SqliteCommand command)
        {
            this.reader = reader;
            this.command = command;
        }

        /// <summary>
        /// The schema holds int columns only (no bigint), so every SQLite integer is an Int32.
        /// </summary>
        internal static object ToSqlCeValue(object value)
        {
            // Unlike SQL Server Compact, which returns a bigint as Int64, this stub narrows every
            // Int64 to Int32; the checked cast throws OverflowException for a value such as
            // 3000000000.
            return value is long ? (object)checked((int)(long)value) : value;
        }

        #region DbDataReader
        public override int Depth
        {
            get { return reader.Depth; }
        }

        public override int FieldCount
        {
            get { return reader.FieldCount; }
        }

        public override bool HasRows
        {
            get { return reader.HasRows; }
        }

        public override bool IsClosed
        {
            get { return reader.IsClosed; }
        }

        public override int RecordsAffected
        {
            get { return reader.RecordsAffected; }
        }

        public override object this[int ordinal]
        {
            get { return GetValue(ordinal); }
        }

        public override object this[string name]
        {
            get { return GetValue(GetOrdinal(name)); }
        }

        public override void Close()
        {
            if (!reader.IsClosed)
            {
                reader.Close();
                command.Dispose();
            }
        }

        public override bool GetBoolean(int ordinal)
        {
            return Convert.ToBoolean(GetValue(ordinal));
        }

        public override byte GetByte(int ordinal)
        {
            return Convert.ToByte(GetValue(ordinal));
        }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            return reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override char GetChar(int ordinal)
        {
            return reader.GetChar(ordinal);
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            return reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override string GetDataTypeName(int ordinal)
        {
            return reader.GetDataTypeName(ordinal);
        }

        public override DateTime GetDateTime(int ordinal)
        {
            return reader.GetDateTime(ordinal);
        }

        public override decimal GetDecimal(int ordinal)
        {
            return Convert.ToDecimal(GetValue(ordinal));
        }

        public override double GetDouble(int ordinal)
        {
            return Convert.ToDouble(GetValue(ordinal));
        }

        public override IEnumerator GetEnumerator()
        {
            return new DbEnumerator(this);
        }

        public override Type GetFieldType(int ordinal)
        {
            Type fieldType = reader.GetFieldType(ordinal);
            // An Int64 column type is reported as Int32 here, even where SQL Server Compact would
            // report Int64 for a bigint column.
            return fieldType == typeof(long) ? typeof(int) : fieldType;
        }

        public override float GetFloat(int ordinal)
        {
            return Convert.ToSingle(GetValue(ordinal));
        }

        public override Guid GetGuid(int ordinal)
        {
            return reader.GetGuid(ordinal);
        }

        public override short GetInt16(int ordinal)
        {
            return Convert.ToInt16(GetValue(ordinal));
        }

        public override int GetInt32(int ordinal)
        {
            return Convert.ToInt32(GetValue(ordinal));
        }

        public override long GetInt64(int ordinal)
        {
            return Convert.ToInt64(GetValue(ordinal));
        }

        public override string GetName(int ordinal)
        {
            return reader.GetName(ordinal);
        }

        public override int GetOrdinal(string name)
        {
            return reader.GetOrdinal(name);
        }

        public override DataTable GetSchemaTable()
        {
            return reader.GetSchemaTable();
        }

        public override string GetString(int ordinal)
        {
            return reader.GetString(ordinal);
        }

        public override object GetValue(int ordinal)
        {
            return ToSqlCeValue(reader.GetValue(ordinal));
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
            {
                values[i] = GetValue(i);
            }
            return count;
        }

        public override bool IsDBNull(int ordinal)
        {
            return reader.IsDBNull(ordinal);
        }

        public override bool NextResult()
        {
            return reader.NextResult();
        }

        public override bool Read()
        {
            try
            {
                return reader.Read();
            }
            catch (SqliteException ex)
            {
                throw SqlCeErrorMap.Translate(ex, command.Connection, command.Connection.DataSource, command.CommandText);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
