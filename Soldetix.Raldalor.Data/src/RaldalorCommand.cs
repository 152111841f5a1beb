using System;
using System.Data;
using System.Data.Common;
using Soldetix.Raldalor.Types;

namespace Soldetix.Raldalor.Data
{
    /// <summary>
    /// Encapsulates database commands. It can be used independent
    /// of the database engine used. It adds basic parameter handling
    /// as well as supplemental execute methods.
    /// </summary>
    public abstract class RaldalorCommand : RaldalorQuasiDisposable, IRaldalorCommand
    {
        /// <summary>
        /// Parameter name for parameters that do not have a name.
        /// </summary>
        private const string AnonymousParameters = "#anonymous";

        #region Parameter handling

        /// <summary>
        /// Adds a parameter to the command.
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="paramValue"></param>
        public DbParameter AddParam(string paramName, RaldalorInt paramValue)
        {
            // Named parameters are added in call order. Whether the name or the position binds
            // depends on the provider.
            return SetParamValue(CreateParameter(paramName), paramValue);
        }


        /// <summary>
        /// Adds a parameter to the command.
        /// </summary>
        /// <param name="paramName">The name of the parameter in the command.</param>
        /// <param name="paramValue"></param>
        public DbParameter AddParam(string paramName, RaldalorDate paramValue)
        {
            return SetParamValue(CreateParameter(paramName), paramValue);
        }

        /// <summary>
        /// Adds a parameter to the command.
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="paramValue"></param>
        public DbParameter AddParam(string paramName, RaldalorString paramValue)
        {
            return SetParamValue(CreateParameter(paramName), paramValue);
        }

        /// <summary>
        /// Adds a parameter to the command.
        /// </summary>
        /// <param name="paramName">The name of the parameter in the command.</param>
        /// <param name="paramValue"></param>
        public DbParameter AddParam(string paramName, RaldalorBoolean paramValue)
        {
            return SetParamValue(CreateParameter(paramName), paramValue);
        }

        /// <summary>
        /// Resets the param values at the given index. If the 
        /// parameter doesn't exist yet, a new parameter
        /// (of db value 'unsiged short') is added.
        /// </summary>
        /// <param name="paramIndex">zero-based index of the parameter</param>
        /// <param name="paramValue"></param>
        public void ResetParam(int paramIndex, RaldalorInt paramValue)
        {
            // Reusing the command for another row: index Count appends a new parameter, and
            // anything beyond that throws.
            SetParamValue(EnsureParameter(paramIndex, null), paramValue);
        }

        /// <summary>
        /// Resets the param values at the given index. If the 
        /// parameter doesn't exist yet, a new parameter
        /// (of db value 'unsiged short') is added.
        /// </summary>
        /// <param name="paramIndex">zero-based index of the parameter</param>
        /// <param name="paramValue"></param>
        public void ResetParam(int paramIndex, RaldalorDate paramValue)
        {
            SetParamValue(EnsureParameter(paramIndex, null), paramValue);
        }

        /// <summary>
        /// Resets the param values at the given index. If the 
        /// parameter doesn't exist yet, a new parameter
        /// (of db value 'unsiged short') is added.
        /// </summary>
        /// <param name="paramIndex">zero-based index of the parameter</param>
        /// <param name="paramValue"></param>
        public void ResetParam(int paramIndex, RaldalorString paramValue)
        {
            SetParamValue(EnsureParameter(paramIndex, null), paramValue);
        }

        /// <summary>
        /// Resets the param values at the given index. If the 
        /// parameter doesn't exist yet, a new parameter
        /// (of db value 'unsiged short') is added.
        /// </summary>
        /// <param name="paramIndex">zero-based index of the parameter</param>
        /// <param name="paramValue"></param>
        public void ResetParam(int paramIndex, RaldalorBoolean paramValue)
        {
            SetParamValue(EnsureParameter(paramIndex, null), paramValue);
        }

        /// <summary>
        /// Adds an anonymous parameter to the command.
        /// </summary>
        /// <param name="value"></param>
        public DbParameter AddParam(RaldalorInt paramValue)
        {
            // Anonymous parameters keep the provider's default name and are matched by position,
            // for example the ? placeholders in OLE DB.
            return SetParamValue(CreateParameter(null), paramValue);
        }

        /// <summary>
        /// Adds an anonymous parameter to the command.
        /// </summary>
        /// <param name="paramValue"></param>
        public DbParameter AddParam(RaldalorDate paramValue)
        {
            return SetParamValue(CreateParameter(null), paramValue);
        }

        /// <summary>
        /// Adds an anonymous parameter to the command.
        /// </summary>
        /// <param name="paramValue"></param>
        public DbParameter AddParam(RaldalorString paramValue)
        {
            return SetParamValue(CreateParameter(null), paramValue);
        }

        /// <summary>
        /// Adds an anonymous parameter to the command.
        /// </summary>
        /// <param name="value"></param>
        public DbParameter AddParam(RaldalorBoolean paramValue)
        {
            return SetParamValue(CreateParameter(null), paramValue);
        }

        /// <summary>
        /// Each engine sets both the value and the native type here.
        /// </summary>
        protected abstract DbParameter SetParamValue(DbParameter dbParameter, RaldalorBoolean paramValue);
        protected abstract DbParameter SetParamValue(DbParameter dbParameter, RaldalorDate paramValue);
        protected abstract DbParameter SetParamValue(DbParameter dbParameter, RaldalorInt paramValue);
        protected abstract DbParameter SetParamValue(DbParameter dbParameter, RaldalorString paramValue);
        #endregion

        /// <summary>
        /// Holds reference to the database command.
        /// </summary>
        private DbCommand dbCommand;

        /// <summary>
        /// Creates a parameter object, sets the  parameter value,
        /// optionally sets the parameter name and adds the parameter
        /// to this command's list of parameters.
        /// </summary>
        /// <param name="paramName">The name of the parameter.</param>
        /// <returns></returns>
        private DbParameter CreateParameter(string paramName)
        {
            // Only the command object is required. Empty command text is allowed while building
            // parameters.
            CheckCommandObject(false);

            // create a native parameter object (through command object)
            DbParameter dbParameter = dbCommand.CreateParameter();
            // The parameter is added before it is named, so the name is set on an object already
            // in the collection.
            dbCommand.Parameters.Add(dbParameter);
            // A null or empty name leaves the provider's default name unchanged.
            if (!string.IsNullOrEmpty(paramName))
            {
                dbParameter.ParameterName = paramName;
            }

			// commands are always executed with input parameters only 
            dbParameter.Direction = ParameterDirection.Input;
            return dbParameter;
        }

        /// <summary>
        /// Gets the parameter at the given index. If the index is 
        /// equal to the number of parameters, a new one gets created.
        /// </summary>
        /// <param name="paramIndex">Parameter index to seek for</param>
        /// <param name="paramName"></param>
        /// <returns></returns>
        private DbParameter EnsureParameter(int paramIndex, string paramName)
        {
            CheckCommandObject(false);

            // Existing parameters are returned unchanged, and the caller overwrites their value.
            // The name argument is ignored in that case.
            if (paramIndex < dbCommand.Parameters.Count)
            {
                return dbCommand.Parameters[paramIndex];
            }

            // Only appending at the end is allowed, so no gaps in positions can arise. With 2
            // parameters, index 2 creates one and index 3 throws.
            if (paramIndex == dbCommand.Parameters.Count)
            {
                return CreateParameter(paramName);
            }

            throw ExceptionFactory.RaldalorCommand_EnsureParam_OutOfIndex(
                paramIndex, paramName ?? AnonymousParameters);
        }

        /// <summary>
        /// Gets/sets the command text of the command..
        /// </summary>
        /// <exception cref="RaldalorDatabaseException">If no open database connection.</exception>
        public string CommandText
        {
            get
            {
                // After disposal, or if the command was never set, the getter returns an empty
                // string instead of throwing.
                if (dbCommand == null)
                {
                    return string.Empty;
                }
                return dbCommand.CommandText;
            }
            set
            {
                CheckCommandObject(false);
                dbCommand.CommandText = value;
            }
        }

        /// <summary>
        /// Verifies that the dbCommand member is correctly filled.
        /// </summary>
        /// <param name="includeCommandText">Indicates that CommandText needs also to be given.</param>
        private void CheckCommandObject(bool includeCommandText)
        {
            if (dbCommand == null)
            {
                throw RaldalorAssert.VariableIsNull("RaldalorCommand.CheckCommandObject", "dbCommand");
            }
            if (includeCommandText && string.IsNullOrEmpty(dbCommand.CommandText))
            {
                throw ExceptionFactory.RaldalorCommand_InvalidCommand_NoCmdText();
            }
        }

        #region ExecuteNonQuery

        /// <summary>
        /// Verifies if the provides num of records processed match
        /// the expected num of records. If that's not the case it fills
        /// out the provided out parameters.
        /// </summary>
        /// <remarks>
        /// ExpectedNumberOfRecords is only applicable in case
        /// no specific ExecutionDirective is given.
        /// </remarks>
        /// <param name="directives"></param>
        /// <param name="recordsProcessed"></param>
        /// <param name="recordsExpected"></param>
        /// <returns></returns>
        private bool MatchesNumberOfRecords(
            ExecutionDirective[] directives,
            int recordsProcessed,
            out int recordsExpected)
        {
            // recordsExpected stays 0 whenever the result is true.
            recordsExpected = 0;
            // With no directives any row count is accepted.
            if (directives == null || directives.Length == 0)
            {
                return true;
            }

            // The first count directive that does not match decides the result. Directives of
            // other types are skipped.
            foreach (ExecutionDirective directive in directives)
            {
                ExecutionDirectiveRecsNum recsNum = directive as ExecutionDirectiveRecsNum;
                if (null != recsNum)
                {
                    if (recordsProcessed != recsNum.ExpectedNumberOfRecords)
                    {
                        recordsExpected = recsNum.ExpectedNumberOfRecords;
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Verifies that the exception that occured matches one of the
        /// directives provided.
        /// </summary>
        /// <remarks>
        /// Optimistic locking.
        /// </remarks>
        /// <param name="directives">Exceptions expected that might match.</param>
        /// <param name="exception">Exceptions occured.</param>
        /// <returns></returns>
        private ExecutionDirective MatchesException(
            ExecutionDirective[] directives,
            Exception exception)
        {
            // With no directives, no exception is treated as expected.
            if (directives == null || directives.Length == 0)
            {
                return null;
            }

            foreach (ExecutionDirective directive in directives)
            {
                // Only duplicate-value directives can absorb an exception, and the first match
                // wins.
                if (directive is ExecutionDirectiveDupValue
                    && MatchesDirectiveEx((ExecutionDirectiveDupValue)directive, exception))
                {
                    return directive;
                }
            }
            return null;
        }

        /// <summary>
        /// Must return true only when the exception belongs to this engine and violates the
        /// directive's constraint.
        /// </summary>
        protected abstract bool MatchesDirectiveEx(ExecutionDirectiveDupValue directive, Exception exception);
        #endregion

        #region Execute methods
        /// <summary>
        /// Counts the number of rows processed by a SQL statement.
        /// </summary>
        public int RecordsProcessed { get; private set; }

        public ExecutionDirective FailedDirective { get; private set; }

        /// <summary>
        /// A null native command is rejected, so dbCommand is set until disposal.
        /// </summary>
        protected RaldalorCommand(DbCommand dbCommand)
        {
            if (dbCommand == null)
            {
                throw RaldalorAssert.ParameterIsNull("RaldalorCommand.RaldalorCommand", "dbCommand");
            }
            this.dbCommand = dbCommand;
        }

        protected override void DisposeManaged()
        {
            Disposer.Dispose(ref dbCommand);
            base.DisposeManaged();
        }

        /// <summary>
        /// Executes a command and returns with a data reader. Only
        /// commands that have only one valid result (correct SQL)
        /// can be passed into this method - execution of the command
        /// must be guaranteed by contract.
        /// </summary>
        /// <param name="navigateToFirstRecord">if set to <c>true</c> [navigate to first record].</param>
        /// <returns>A data reader.</returns>
        /// <exception cref="RaldalorDatabaseException">
        /// <para>If the command doesn't return a single valid result.</para>
        /// </exception>
        public IDataReader ExecuteReader(bool navigateToFirstRecord)
        {
            // Throws before execution if the command text is empty. It also resets
            // RecordsProcessed and FailedDirective.
            InitializeForExecution(true);

            // The reader is returned open, and the caller must dispose it.
            IDataReader dataReader = dbCommand.ExecuteReader();
            // With true, an empty result throws and the reader is left positioned on the first
            // row. That reader is disposed before the exception is thrown.
            if (navigateToFirstRecord && !dataReader.Read())
            {
                dataReader.Dispose();
                throw ExceptionFactory.RaldalorCommand_NoRecordsOnReader();
            }
            return dataReader;
        }

        /// <summary>
        /// Executes the command and expects either that the number of rows affected
        /// matches the given value(s) or that an exceptions defined either by the
        /// Hit or a ValueExists directive occurs.
        /// Unexpected exceptions are thrown up to the caller.
        /// </summary>
        /// <param name="directives">
        /// On or multiple directives that describe the expected results.</param>
        public bool ExecuteNonQuery(params ExecutionDirective[] directives)
        {
            // The reset means a previous FailedDirective never survives into this call.
            InitializeForExecution(true);

            try
            {
                // Errors here are checked against the directives below.
                int recordsProcessed = dbCommand.ExecuteNonQuery();

                int expectedNumberOfRecords;
                if (!MatchesNumberOfRecords(directives, recordsProcessed, out expectedNumberOfRecords))
                {
                    // This throw is inside the try block, so a count mismatch also goes through
                    // MatchesException. It is absorbed only if a duplicate-value directive matches
                    // it.
                    throw ExceptionFactory.RaldalorCommand_InvNumOfRecordsProcessed(
                        recordsProcessed, expectedNumberOfRecords);
                }
                // Set only on success. On failure it stays 0 from the reset.
                RecordsProcessed = recordsProcessed;
                return true;
            }
            catch (Exception ex)
            {
                // A return of false means an expected constraint violation. FailedDirective shows
                // which directive caught it.
                if (null != (FailedDirective = MatchesException(directives, ex)))
                {
                    return false;
                }
                throw;
            }
        }

        /// <summary>
        /// Runs statements separated by backslashes, one at a time. Parameters are shared by every
        /// statement.
        /// </summary>
        public void ExecuteAsBatch()
        {
             InitializeForExecution(true);
            // For example, "A \ B \ \" runs A and then B, and the empty pieces are skipped.
            string[] commandText = dbCommand.CommandText.Split('\\');
            foreach (var singleLine in commandText)
            {
                var singleCommandText = singleLine.Trim();
                if (!string.IsNullOrEmpty(singleCommandText))
                {
					// The command text is overwritten with each statement. Afterwards the command
					// holds only the last statement, so calling this again does not rerun the
					// whole batch.
					dbCommand.CommandText = singleCommandText;
					dbCommand.ExecuteNonQuery();
				}
			}
        }

        /// <summary>
        /// Executes the command and returns with a scalar value that is
        /// extracted from the structure returned (used for things like
        /// SELECT @@IDENTITY queries).
        /// </summary>
        /// <exception cref="RaldalorDatabaseException">
        /// If no result is found (SQLE_NORECORD)
        /// </exception>
        public TScalar ExecuteScalar<TScalar>() where TScalar : struct
        {
            InitializeForExecution(true);

            object result = dbCommand.ExecuteScalar();
            // Both a missing row (null) and an SQL NULL (DBNull) count as no result.
            if (result == null || result is DBNull)
            {
                throw ExceptionFactory.RaldalorCommand_ScalarExec_ResultNull(typeof(TScalar).FullName);
            }
            // A result of a different numeric type, such as decimal or long, is converted when
            // possible.
            return ConvertResult<TScalar>(result);
        }

        public string ExecuteScalarStr()
        {
            InitializeForExecution(true);

            object result = dbCommand.ExecuteScalar();
            if (result == null || result is DBNull)
            {
                // Unlike ExecuteScalar, no row and NULL both return an empty string instead of
                // throwing.
                return string.Empty;
            }
            return result.ToString();
        }

        /// <summary>
        /// Converts the ExecuteScalar result into the expected type. Doesn't handle all
        /// cases, and expects NULLs to filterd out before.
        /// </summary>
        private TScalar ConvertResult<TScalar>(object result)
        {
            // An exact type match is unboxed directly, with no conversion.
            if (result is TScalar)
            {
                return (TScalar)result;
            }

            // Convert.ChangeType can still throw, for example on overflow or a badly formatted
            // string, and those exceptions pass through unwrapped.
            if (result is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(TScalar)))
            {
                return (TScalar)Convert.ChangeType(result, typeof(TScalar));
            }
            throw ExceptionFactory.RaldalorCommand_ScalarExec_CannotConvert(
                result.GetType().FullName, typeof(TScalar).FullName);
        }

        private void InitializeForExecution(bool checkCommandObject)
        {
            if (checkCommandObject)
            {
                CheckCommandObject(true);
            }
            // Reset before running, so stale results from the previous execution are never
            // reported.
            RecordsProcessed = 0;
            FailedDirective = null;
        }
        #endregion
    }
}
