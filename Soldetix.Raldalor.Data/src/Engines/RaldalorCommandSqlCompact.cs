/*
 * SQL Compact flavour of RaldalorCommand: each SetParamValue overload fills a parameter that the
 * base class already created and added, then fixes its SqlDbType. MatchesDirectiveEx tells the
 * base ExecuteNonQuery whether a thrown exception is an expected duplicate-value failure.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;

namespace Soldetix.Raldalor.Data.Engines
{
    sealed class RaldalorCommandSqlCompact : RaldalorCommand
    {
        #region construction

        internal RaldalorCommandSqlCompact(DbCommand nativeCommand)
            : base(nativeCommand)
        {

        }
        #endregion

        #region Parameter handling

        protected override DbParameter SetParamValue(DbParameter dbParameter, Types.RaldalorInt paramValue)
        {
            if (dbParameter == null)
            {
                throw RaldalorAssert.ParameterIsNull("RaldalorCommandSqlCompact.SetParamValue", "dbParameter");
            }
            // The cast below expects a SqlCeParameter, which holds when the command came from
            // RaldalorDatabaseSqlCompact.CreateCommand. The same instance that is already in the
            // command's collection is returned.
            dbParameter.Value = paramValue.ValueDatabase;

            SqlCeParameter sqlParameter = RaldalorCast.Cast<SqlCeParameter>(dbParameter);
            // Each overload sets an explicit type instead of leaving it to be inferred from the
            // value: Int here, DateTime, NVarChar and Bit in the others.
            sqlParameter.SqlDbType = SqlDbType.Int;
            return dbParameter;
        }

        protected override DbParameter SetParamValue(DbParameter dbParameter, Types.RaldalorDate paramValue)
        {
            if (dbParameter == null)
            {
                throw RaldalorAssert.ParameterIsNull("RaldalorCommandSqlCompact.SetParamValue", "dbParameter");
            }
            dbParameter.Value = paramValue.ValueDatabase;

            SqlCeParameter sqlParameter = RaldalorCast.Cast<SqlCeParameter>(dbParameter);
            sqlParameter.SqlDbType = SqlDbType.DateTime;
            return dbParameter;
        }

        protected override DbParameter SetParamValue(DbParameter dbParameter, Types.RaldalorString paramValue)
        {
            if (dbParameter == null)
            {
                throw RaldalorAssert.ParameterIsNull("RaldalorCommandSqlCompact.SetParamValue", "dbParameter");
            }
            dbParameter.Value = paramValue.ValueDatabase;

            SqlCeParameter sqlParameter = RaldalorCast.Cast<SqlCeParameter>(dbParameter);
            sqlParameter.SqlDbType = SqlDbType.NVarChar;
            return dbParameter;
        }

        protected override DbParameter SetParamValue(DbParameter dbParameter, Types.RaldalorBoolean paramValue)
        {
            if (dbParameter == null)
            {
                throw RaldalorAssert.ParameterIsNull("RaldalorCommandSqlCompact.SetParamValue", "dbParameter");
            }
            dbParameter.Value = paramValue.ValueDatabase;

            SqlCeParameter sqlParameter = RaldalorCast.Cast<SqlCeParameter>(dbParameter);
            sqlParameter.SqlDbType = SqlDbType.Bit;
            return dbParameter;
        }
        #endregion

        #region Execute methods
        /// <summary>
        /// Called by the base MatchesException for each ExecutionDirectiveDupValue. Returning true
        /// makes ExecuteNonQuery return false and record the directive in FailedDirective.
        /// </summary>
        protected override bool MatchesDirectiveEx(ExecutionDirectiveDupValue directive, Exception exception)
        {
            if (directive == null)
            {
                throw RaldalorAssert.ParameterIsNull("RaldalorCommandSqlCompact.MatchesDirectiveEx", "directive");
            }
            if (exception == null)
            {
                throw RaldalorAssert.ParameterIsNull("RaldalorCommandSqlCompact.MatchesDirectiveEx", "exception");
            }

            SqlCeException sqlCeException = exception as SqlCeException;
            if (null == sqlCeException)
            {
                // Exceptions that are not SqlCeException never match, so the base ExecuteNonQuery
                // rethrows them.
                return false;
            }
            // query cannot be executed because a value already exists in a relationship
            // Constraint, one event, key et.al.
            try
            {
                // Matches only native error 25016 whose second error parameter equals the
                // directive's constraint name, ignoring case. For example, "pk_items" against
                // "PK_Items" compares to 0 and matches.
                return sqlCeException.NativeError == 25016 &&
                    string.Compare(sqlCeException.Errors[0].ErrorParameters[1], directive.ConstraintName, true) == 0;
            }
            catch (Exception ex)
            {
                // Indexing Errors[0] or ErrorParameters[1] can throw when the error carries fewer
                // entries. That failure is wrapped together with the original exception's type
                // name.
                throw ExceptionFactory.RaldalorCommandSqlCe_MatchDirectiveFailed("RaldalorCommandSqlCompact.MatchesDirectiveEx", ex, exception.GetType().FullName);
            }
        }
        #endregion
    }
}
