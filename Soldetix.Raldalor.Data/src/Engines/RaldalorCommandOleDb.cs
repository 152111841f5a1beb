namespace Soldetix.Raldalor.Data.Engines
{
    using System;
    using System.Data.Common;
    using System.Data.OleDb;

    using Soldetix.Raldalor.Types;

    /// <summary>
    /// Abstracts the <see cref="System.Data.OleDb"/> data engine from the rest of the framework.
    /// </summary>
    /// <seealso cref="M:Soldetix.Raldalor.Data.RaldalorDatabase.PrepareMatchDirective(System.String, System.Byte, System.Type, Soldetix.Raldalor.Data.ExecutionAction)"/>
    /// <seealso cref="M:Soldetix.Raldalor.Data.RaldalorDatabase.PrepareMatchDirective(System.String, System.Byte, System.Type, Soldetix.Raldalor.Data.ExecutionAction, System.String[])"/>
    internal sealed class RaldalorCommandOleDb : RaldalorCommand
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RaldalorCommandOleDb"/> class based on 
        /// an existing database command.
        /// </summary>
        /// <param name="nativeCommand">
        /// The command this instance will encapsulate.
        /// </param>
        internal RaldalorCommandOleDb(DbCommand nativeCommand)
            : base(nativeCommand)
        {
        } 
        #endregion

        /// <summary>
        /// Initializes a database parameter using <see cref="Soldetix.Raldalor.Types.RaldalorInt"/> as the value.
        /// </summary>
        /// <param name="dbParameter">
        /// A database parameter to initialize.
        /// </param>
        /// <param name="paramValue">
        /// The value to assign to the database parameter.
        /// </param>
        /// <seealso cref="Soldetix.Raldalor.Types.RaldalorInt"/>
        protected override DbParameter SetParamValue(DbParameter dbParameter, RaldalorInt paramValue)
        {
            // Cannot really avoid exceptions
            if (dbParameter == null)
                throw RaldalorAssert.ParameterIsNull("RaldalorCommandOleDb.SetParamValue", "dbParameter");

            // The value is assigned before the type is set. The cast throws if the parameter is
            // not an OleDbParameter, and by then Value has already been changed.
            dbParameter.Value = paramValue.ValueDatabase;
            // Setting the OLE DB type explicitly means the provider does not infer it from the
            // value, which may be DBNull when ValueDatabase holds a null.
            RaldalorCast.Cast<OleDbParameter>(dbParameter).OleDbType = OleDbType.Integer;
            return dbParameter;
        }

        /// <summary>
        /// Initializes a database parameter using <see cref="Soldetix.Raldalor.Types.RaldalorDate"/> as the value.
        /// </summary>
        /// <param name="dbParameter">
        /// A database parameter to initialize.
        /// </param>
        /// <param name="paramValue">
        /// The value to assign to the database parameter.
        /// </param>
        /// <seealso cref="Soldetix.Raldalor.Types.RaldalorDate"/>
        protected override DbParameter SetParamValue(DbParameter dbParameter, RaldalorDate paramValue)
        {
            // Cannot really avoid exceptions
            if (dbParameter == null)
                throw RaldalorAssert.ParameterIsNull("RaldalorCommandOleDb.SetParamValue", "dbParameter");
            
            dbParameter.Value = paramValue.ValueDatabase;
            // OleDbType.Date is the OLE DB date type, which keeps both the date and the time.
            RaldalorCast.Cast<OleDbParameter>(dbParameter).OleDbType = OleDbType.Date;
            return dbParameter;
        }

        /// <summary>
        /// Initializes a database parameter using <see cref="Soldetix.Raldalor.Types.RaldalorString"/> as the value.
        /// </summary>
        /// <param name="dbParameter">
        /// A database parameter to initialize.
        /// </param>
        /// <param name="paramValue">
        /// The value to assign to the database parameter.
        /// </param>
        /// <seealso cref="Soldetix.Raldalor.Types.RaldalorString"/>
        protected override DbParameter SetParamValue(DbParameter dbParameter, RaldalorString paramValue)
        {
            // Cannot really avoid exceptions
            if (dbParameter == null)
                throw RaldalorAssert.ParameterIsNull("RaldalorCommandOleDb.SetParamValue", "dbParameter");
            
            dbParameter.Value = paramValue.ValueDatabase;
            // VarWChar sends the value as a Unicode string, so characters outside the
            // provider's code page survive the round trip.
            RaldalorCast.Cast<OleDbParameter>(dbParameter).OleDbType = OleDbType.VarWChar;
            return dbParameter;
        }

        /// <summary>
        /// Initializes a database parameter using <see cref="Soldetix.Raldalor.Types.RaldalorBoolean"/> as the value.
        /// </summary>
        /// <param name="dbParameter">
        /// A database parameter to initialize.
        /// </param>
        /// <param name="paramValue">
        /// The value to assign to the database parameter.
        /// </param>
        /// <seealso cref="Soldetix.Raldalor.Types.RaldalorBoolean"/>
        protected override DbParameter SetParamValue(DbParameter dbParameter, RaldalorBoolean paramValue)
        {
            // Cannot really avoid exceptions
            if (dbParameter == null)
                throw RaldalorAssert.ParameterIsNull("RaldalorCommandOleDb.SetParamValue", "dbParameter");

            dbParameter.Value = paramValue.ValueDatabase;
            // OleDbType.Boolean is mapped to the provider's Boolean type.
            RaldalorCast.Cast<OleDbParameter>(dbParameter).OleDbType = OleDbType.Boolean;
            return dbParameter;
        }

        /// <summary>
        /// Core check method private or protected allow compile-time and run-time 
        /// extensibility.
        /// </summary>
        /// <param name="directive">
        /// The execution directive to use when evaluating the exception.
        /// </param>
        /// <param name="exception">
        /// The exception to evaluate.
        /// </param>
        /// <returns>
        /// <c>true</c> if the exception matches the execution directive or <c>false</c> 
        /// otherwise.
        /// </returns>
        /// <remarks>
        /// <para>
        /// Only an <see cref="OleDbException"/> whose first error carries the SQLState 
        /// <c>3022</c> (duplicate value) is considered a match.
        /// </para>
        /// </remarks>
        /// <seealso cref="P:Soldetix.Raldalor.Data.RaldalorDatabase.EngineType"/>
        /// <seealso cref="M:Soldetix.Raldalor.Data.RaldalorDatabase.PrepareMatchDirective(System.String, System.Byte, System.Type, Soldetix.Raldalor.Data.ExecutionAction)"/>
        /// <seealso cref="M:Soldetix.Raldalor.Data.RaldalorDatabase.PrepareMatchDirective(System.String, System.Byte, System.Type, Soldetix.Raldalor.Data.ExecutionAction, System.String[])"/>
        protected override bool MatchesDirectiveEx(ExecutionDirectiveDupValue directive, Exception exception)
        {
            // Cannot avoid exceptions
            if ((object)directive == null)
                throw RaldalorAssert.ParameterIsNull("RaldalorCommandOleDb.MatchesDirectiveEx", "directive");

            if (exception == null)
                throw RaldalorAssert.ParameterIsNull("RaldalorCommandOleDb.MatchesDirectiveEx", "exception");

            // Only OleDbException is examined. Any other exception type is reported as a
            // non-match, not as an error.
            OleDbException oleDbEx = exception as OleDbException;
            if (oleDbEx == null)
            {
                // Not the right exception type
                return false;
            }

            bool result;
            try
            {
                // SQLState is a string, so 3022 is compared as the text "3022". Only the first
                // error is inspected. An empty Errors collection throws here and is wrapped by the
                // catch below.
                result = (oleDbEx.Errors[0].SQLState == 3022.ToString());
            }
            catch (Exception ex)
            {
                // Any failure while inspecting the errors is rethrown with the original failure as
                // the inner exception, and the incoming exception's type name goes into the
                // message.
                throw ExceptionFactory.RaldalorCommandOleDb_MatchDirectiveFailed("RaldalorCommandOleDb.MatchesDirectiveEx", ex, exception.GetType().FullName);
            }

            return result;
        }
    }
}
