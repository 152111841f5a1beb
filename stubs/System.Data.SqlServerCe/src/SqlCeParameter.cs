// Stand-in for SQL Server Compact 3.5 (System.Data.SqlServerCe) on SQLite, through
// Mono.Data.Sqlite. A parameter's SqlDbType decides the value SQLite gets: Int as Int32,
// DateTime as DateTime, NVarChar/NChar/NText as String, Bit as Boolean; without a type set the
// value is passed as it is. Values are bound by name (@Name).
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeParameter : DbParameter
    {
        private SqlDbType sqlDbType = SqlDbType.NVarChar;
        private bool typeSet;

        public SqlCeParameter()
        {
            ParameterName = string.Empty;
            SourceColumn = string.Empty;
            Direction = ParameterDirection.Input;
            SourceVersion = DataRowVersion.Current;
        }

        public SqlDbType SqlDbType
        {
            get { return sqlDbType; }
            set
            {
                sqlDbType = value;
                typeSet = true;
            }
        }

        #region DbParameter
        public override DbType DbType
        {
            get
            {
                // Any SqlDbType other than Int, DateTime or Bit reads back as DbType.String in
                // this stub, so BigInt, Float and Image all give String, whereas SQL Server
                // Compact gives the matching DbType, such as Int64 for BigInt.
                switch (sqlDbType)
                {
                    case SqlDbType.Int: return DbType.Int32;
                    case SqlDbType.DateTime: return DbType.DateTime;
                    case SqlDbType.Bit: return DbType.Boolean;
                    default: return DbType.String;
                }
            }
            set
            {
                switch (value)
                {
                    case DbType.Int32: SqlDbType = SqlDbType.Int; break;
                    case DbType.DateTime: SqlDbType = SqlDbType.DateTime; break;
                    case DbType.Boolean: SqlDbType = SqlDbType.Bit; break;
                    case DbType.String: SqlDbType = SqlDbType.NVarChar; break;
                    // Only these four DbTypes are taken here and any other throws, whereas SQL
                    // Server Compact's SqlCeParameter also accepts others, such as Int64 (set as
                    // BigInt) or Double (set as Float).
                    default: throw new ArgumentException(string.Format("The DbType {0} is not supported.", value));
                }
            }
        }

        public override ParameterDirection Direction { get; set; }

        public override bool IsNullable { get; set; }

        public override string ParameterName { get; set; }

        public override int Size { get; set; }

        public override string SourceColumn { get; set; }

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion { get; set; }

        public override object Value { get; set; }

        public override void ResetDbType()
        {
            sqlDbType = SqlDbType.NVarChar;
            typeSet = false;
        }
        #endregion

        internal SqliteParameter MakeNativeParameter()
        {
            if (Value == null || Value is DBNull || !typeSet)
            {
                return new SqliteParameter(ParameterName, Value ?? DBNull.Value);
            }
            switch (sqlDbType)
            {
                case SqlDbType.Int:
                    return new SqliteParameter(ParameterName, DbType.Int32) { Value = Convert.ToInt32(Value) };
                case SqlDbType.DateTime:
                    return new SqliteParameter(ParameterName, DbType.DateTime) { Value = Convert.ToDateTime(Value) };
                case SqlDbType.Bit:
                    return new SqliteParameter(ParameterName, DbType.Boolean) { Value = Convert.ToBoolean(Value) };
                case SqlDbType.NVarChar:
                case SqlDbType.NChar:
                case SqlDbType.NText:
                    return new SqliteParameter(ParameterName, DbType.String) { Value = Convert.ToString(Value) };
            }
            throw new NotSupportedException(string.Format("The SqlDbType {0} is not supported.", sqlDbType));
        }
    }

    public sealed class SqlCeParameterCollection : DbParameterCollection
    {
        private readonly List<SqlCeParameter> parameters = new List<SqlCeParameter>();

        internal SqlCeParameterCollection()
        {
        }

        public override int Count
        {
            get { return parameters.Count; }
        }

        public override object SyncRoot
        {
            get { return ((ICollection)parameters).SyncRoot; }
        }

        public override int Add(object value)
        {
            parameters.Add((SqlCeParameter)value);
            return parameters.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
            {
                Add(value);
            }
        }

        public override void Clear()
        {
            parameters.Clear();
        }

        public override bool Contains(object value)
        {
            return IndexOf(value) >= 0;
        }

        public override bool Contains(string value)
        {
            return IndexOf(value) >= 0;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)parameters).CopyTo(array, index);
        }

        public override IEnumerator GetEnumerator()
        {
            return parameters.GetEnumerator();
        }

        public override int IndexOf(object value)
        {
            return parameters.IndexOf(value as SqlCeParameter);
        }

        public override int IndexOf(string parameterName)
        {
            return parameters.FindIndex(parameter => string.Equals(parameter.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value)
        {
            parameters.Insert(index, (SqlCeParameter)value);
        }

        public override void Remove(object value)
        {
            parameters.Remove((SqlCeParameter)value);
        }

        public override void RemoveAt(int index)
        {
            parameters.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            RemoveAt(IndexOf(parameterName));
        }

        protected override DbParameter GetParameter(int index)
        {
            return parameters[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            return parameters[IndexOf(parameterName)];
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            parameters[index] = (SqlCeParameter)value;
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            SetParameter(IndexOf(parameterName), value);
        }
    }
}
