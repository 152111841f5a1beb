namespace Soldetix.Raldalor.Data
{
    using System;
    using System.Data;

    /// <summary>
    /// Every member here builds and returns an exception rather than throwing it, so callers write
    /// "throw ExceptionFactory.X()" and the throw site stays in the calling method's stack trace.
    /// Message text comes from the resource class, so wording changes belong in the .resx file and
    /// follow the UI culture.
    /// </summary>
    internal static class ExceptionFactory
    {
        #region Data Layer

        #region RaldalorDatabase

        /// <summary>
        /// An internal instance of the underlying connection object is required. This should 
        /// be created when initialising a derived class. The base class should not attempt 
        /// to create the instance.
        /// </summary>
        /// <returns>
        /// Initialised ApplicationException instance when this method is called.
        /// </returns>
        internal static Exception RaldalorDatabase_NoConnectionObject()
        {
            // The message carries no arguments, so it reads the same for every derived class that
            // failed to supply its connection.
            return new ApplicationException(ExceptionFactoryResx.RaldalorDatabase_NoConnectionObject);
        }

        /// <summary>
        /// Thrown when an attempt is made to perform an operation that requires an open 
        /// connection.
        /// </summary>
        /// <returns>
        /// Initialised ApplicationException instance when this method is called.
        /// </returns>
        internal static Exception RaldalorDatabase_NotConnected()
        {
            // This covers the case where no connection is open at all; a connection that exists
            // but is in the wrong state is reported through RaldalorDatabase_InvalidConnectionState
            // instead.
            return new ApplicationException(ExceptionFactoryResx.RaldalorDatabase_NotConnected);
        }

        /// <summary>
        /// Occurs when an operation cannot be performed due to the current connection state.
        /// </summary>
        /// <returns>
        /// Initialised ApplicationException instance when this method is called.
        /// </returns>
        internal static Exception RaldalorDatabase_InvalidConnectionState(ConnectionState state)
        {
            // The state enum is formatted by name into placeholder {0}, so a closed connection
            // reads as 'Closed' in the message.
            return new ApplicationException(String.Format(ExceptionFactoryResx.RaldalorDatabase_InvalidConnectionState, state));
        }

        /// <summary>
        /// Thrown when changes are to be committed although there is no open transaction.
        /// </summary>
        /// <returns>
        /// Initialised ApplicationException instance when this method is called.
        /// </returns>
        internal static Exception RaldalorDatabase_NoTransactionToCommit()
        {
            // Raised on commit when no transaction is open, so a commit is only valid between
            // opening a transaction and ending it.
            return new ApplicationException(ExceptionFactoryResx.RaldalorDatabase_NoTransactionToCommit);
        }

        /// <summary>
        /// Occurs when a transaction is to be opened while a transaction is currently open. 
        /// Nested transactions are not supported.
        /// </summary>
        /// <returns>
        /// Initialised ApplicationException instance when this method is called.
        /// </returns>
        internal static Exception RaldalorDatabase_NestedTransaction()
        {
            // Only one transaction may be open at a time; a second open request is rejected with
            // this exception and not nested.
            return new ApplicationException(ExceptionFactoryResx.RaldalorDatabase_NestedTransaction);
        }

        #endregion

        #region RaldalorCommandSqlCompact

        /// <summary>
        /// Occurs when the incoming exception does not match the criteria for this 
        /// ExecutionDirective. The inner exception contains the original exception.
        /// </summary>
        /// <returns>
        /// Initialised ApplicationException instance when this method is called.
        /// </returns>
        internal static Exception RaldalorCommandSqlCe_MatchDirectiveFailed(string procedureName, Exception innerEx, string exceptionType)
        {
            // The resource places procedureName at {0} and exceptionType at {1}, so the argument
            // order here must match those placeholders. The original failure is kept as the inner
            // exception.
            return new ApplicationException(String.Format(ExceptionFactoryResx.RaldalorCommandSqlCompact_MatchDirectiveFailed, procedureName, exceptionType), innerEx);
        }

        #endregion

        #region RaldalorCommandOleDb

        /// <summary>
        /// Occurs when the incoming exception does not match the criteria for this 
        /// ExecutionDirective. The inner exception contains the original exception.
        /// </summary>
        /// <returns>
        /// Initialised ApplicationException instance when this method is called.
        /// </returns>
        internal static Exception RaldalorCommandOleDb_MatchDirectiveFailed(string procedureName, Exception innerEx, string exceptionType)
        {
            // This matches the SQL Compact variant except for the resource key; both resource
            // strings read the same and expect the same argument order.
            return new ApplicationException(String.Format(ExceptionFactoryResx.RaldalorCommandOleDb_MatchDirectiveFailed, procedureName, exceptionType), innerEx);
        }

        #endregion

        #region RaldalorCommand

        /// <summary>
        /// Occurs when the specified parameter index is greater than or equal to the 
        /// number of parameters contained in the collection.
        /// </summary>
        /// <param name="paramIndex">
        /// The parameter index that caused the exception, where <c>0 ≤ 
        /// <paramref name="paramIndex"/> &lt; num-of-params</c>.
        /// </param>
        /// <returns>
        /// Initialised ApplicationException instance when this method is called.
        /// </returns>
        internal static Exception RaldalorCommand_EnsureParam_OutOfIndex(int paramIndex, string p)
        {
            // Neither paramIndex nor p is formatted into the message, so the text does not say
            // which index or parameter caused the failure.
            return new ApplicationException(ExceptionFactoryResx.RaldalorCommand_EnsureParam_OutOfIndex);
        }

        /// <summary>
        /// Occurs when the current <c>CommandType</c> does not match the command or 
        /// procedure name.
        /// </summary>
        /// <returns>
        /// Initialised ApplicationException instance when this method is called.
        /// </returns>
        internal static Exception RaldalorCommand_InvalidCommand_NoCmdText()
        {
            // Raised when CommandType is Text or StoredProcedure but no command text has been
            // supplied.
            return new ApplicationException(ExceptionFactoryResx.RaldalorCommand_InvalidCommand_NoCmdText);
        }

        /// <summary>
        /// Can be thrown when executing non-query commands such as INSERT, UPDATE and 
        /// DELETE. Occurs when the actual number of records processed does not match the 
        /// expected value.
        /// </summary>
        /// <returns>
        /// Initialised ApplicationException instance when this method is called.
        /// </returns>
        internal static Exception RaldalorCommand_InvNumOfRecordsProcessed(int recordsProcessed, int recordsExpected)
        {
            // The actual count fills {0} and the expected count fills {1}. The current resource
            // text has no placeholders, so the numbers are dropped until the string gains them.
            return new ApplicationException(String.Format(ExceptionFactoryResx.RaldalorCommand_InvNumOfRecordsProcessed, recordsProcessed, recordsExpected));
        }

        /// <summary>
        /// Generated when executing a scalar query expression. Occurs when the scalar 
        /// query result equals null.
        /// </summary>
        /// <returns>
        /// Initialised ApplicationException instance when this method is called.
        /// </returns>
        internal static Exception RaldalorCommand_ScalarExec_ResultNull(string scalarType)
        {
            // scalarType fills {0}, the RaldalorData type that the null result could not be converted
            // to.
            return new ApplicationException(String.Format(ExceptionFactoryResx.RaldalorCommand_ScalarExec_ResultNull, scalarType));
        }

        /// <summary>
        /// Generated when executing a scalar query expression. Occurs when scalar 
        /// query result cannot be converted to the expected type.
        /// </summary>
        /// <returns>
        /// Initialised ApplicationException instance when this method is called.
        /// </returns>
        internal static Exception RaldalorCommand_ScalarExec_CannotConvert(string resultType, string expectedType)
        {
            // resultType fills {0} and expectedType fills {1}. The resource wording calls {0} the
            // target type and {1} the last type attempted, so check the call sites before swapping
            // the arguments.
            return new ApplicationException(String.Format(ExceptionFactoryResx.RaldalorCommand_ScalarExec_CannotConvert, resultType, expectedType));
        }

        /// <summary>
        /// Thrown when a reader is requested but no records are returned from the database.
        /// </summary>
        /// <returns>
        /// Initialised ApplicationException instance when this method is called.
        /// </returns>
        internal static Exception RaldalorCommand_NoRecordsOnReader()
        {
            // Raised when a reader is requested and the query returns no rows, so an empty result
            // counts as an error for callers of the reader.
            return new ApplicationException(ExceptionFactoryResx.RaldalorCommand_NoRecordsOnReader);
        }


        #endregion

        #region RaldalorDatabase

        /// <summary>
        /// Occurs when attempting to open a connection that has already been opened.
        /// </summary>
        /// <returns>
        /// Initialised ApplicationException instance when this method is called.
        /// </returns>
        internal static Exception RaldalorDatabase_AlreadyOpen()
        {
            // Opening twice is rejected, not ignored, so callers must check the connection state
            // before calling open.
            return new ApplicationException(ExceptionFactoryResx.RaldalorDatabase_AlreadyOpen);
        }

        /// <summary>
        /// Occurs when attempting to retrieve schema information from a database that is 
        /// opened exclusively.
        /// </summary>
        /// <returns>
        /// Initialised ApplicationException instance when this method is called.
        /// </returns>
        internal static Exception RaldalorDatabase_NotOpenForSchema()
        {
            // Schema queries are refused while the database is opened in Exclusive mode.
            return new ApplicationException(ExceptionFactoryResx.RaldalorDatabase_NotOpenForSchema);
        }
        #endregion

        #endregion
    }
}
