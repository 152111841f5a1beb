using System;

namespace Soldetix.Raldalor
{
    /// <summary>
    /// Creates exceptions for common stuff.
    /// </summary>
    public sealed class RaldalorAssert
    {
        /// <summary>
        /// Creates an exception for a null object parameter.
        /// </summary>
        /// <param name="procedureName">Name of the procedure.</param>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <returns>An <see cref="Exception"/> configured for the given occurrence.</returns>
        public static Exception ParameterIsNull(string procedureName, string parameterName)
        {
            // All these helpers return the exception instead of throwing it. Callers write "throw
            // RaldalorAssert.X(...)", so the stack trace points at the caller. The message is built
            // from a resource format with the procedure name as argument 0 and the parameter name
            // as argument 1.
            return new ArgumentNullException(string.Format(RaldalorAssertResx.ParameterIsNull, procedureName, parameterName));
        }

        /// <summary>
        /// Creates an exception for a null string parameter.
        /// </summary>
        /// <param name="procedureName">Name of the procedure.</param>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <returns>An <see cref="Exception"/> configured for the given occurrence.</returns>
        public static Exception StringParameterIsNull(string procedureName, string parameterName)
        {
            // This is the same exception type as ParameterIsNull and differs only in message text.
            // Callers catching ArgumentNullException cannot tell the two apart.
            return new ArgumentNullException(string.Format(RaldalorAssertResx.StringParameterIsNull, procedureName, parameterName));
        }

        /// <summary>
        /// Creates an exception for a null <see cref="IRaldalorErr"/> parameter.
        /// </summary>
        /// <param name="procedureName">Name of the procedure.</param>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <returns>An <see cref="Exception"/> configured for the given occurrence.</returns>
        public static Exception RaldalorParameterIsNull(string procedureName, string parameterName)
        {
            // This is the variant used for null IRaldalorErr parameters. It also differs only in the
            // resource message used.
            return new ArgumentNullException(string.Format(RaldalorAssertResx.RaldalorParameterIsNull, procedureName, parameterName));    
        }

        /// <summary>
        /// Creates an exception for reaching a switch branch that does not carry code.
        /// </summary>
        /// <param name="procedureName">Name of the procedure.</param>
        /// <param name="missingCaseName">Name of the case that is missing.</param>
        /// <returns>An <see cref="Exception"/> configured for the given occurrence.</returns>
        public static Exception MissingCaseInSwitch(string procedureName, string missingCaseName)
        {
            // An ApplicationException marks an unhandled branch rather than bad input. Callers
            // catching ArgumentException will not catch it. The text shows the case as argument 0.
            return new ApplicationException(string.Format(RaldalorAssertResx.MissingCaseInSwitch, missingCaseName, procedureName));
        }

        /// <summary>
        /// Creates an exception for reaching a switch branch that does not carry code.
        /// </summary>
        /// <typeparam name="TCase">The type of the value to be switched.</typeparam>
        /// <param name="procedureName">Name of the procedure.</param>
        /// <param name="missingCaseValue">The value of the case that is missing.</param>
        /// <returns>
        /// An <see cref="Exception" /> configured for the given occurrence.
        /// </returns>
        public static Exception MissingCaseInSwitch<TCase>(string procedureName, TCase missingCaseValue)
            where TCase : struct
        {
            // The format receives three arguments: the full type name of TCase, the case value
            // and the procedure name. For an enum value the value appears by name. The struct
            // constraint restricts this overload to value types such as enums.
            return new ApplicationException(string.Format(RaldalorAssertResx.MissingCaseInSwitchTyped, typeof(TCase).FullName, missingCaseValue, procedureName));
        }

        /// <summary>
        /// Creates an exception for variable that is null when it must not be.
        /// </summary>
        /// <param name="procedureName">Name of the procedure.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <returns>An <see cref="Exception"/> configured for the given occurrence.</returns>
        public static Exception VariableIsNull(string procedureName, string fieldName)
        {
            // InvalidOperationException reports a null field or local, meaning the object's state
            // is wrong rather than an argument. The message places the field name as argument 1.
            return new InvalidOperationException(string.Format(RaldalorAssertResx.VariableIsNull, procedureName, fieldName));
        }

        /// <summary>
        /// Creates an exception for an invalid parameter.
        /// </summary>
        /// <param name="procedureName">Name of the procedure.</param>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="issueName">The issue with the parameter.</param>
        /// <returns>An <see cref="Exception"/> configured for the given occurrence.</returns>
        public static Exception InvalidParameter(string procedureName, string parameterName, string issueName)
        {
            // The format receives three arguments, with the issue text as argument 2.
            return new ArgumentException(string.Format(RaldalorAssertResx.InvalidParameter, procedureName, parameterName, issueName));    
        }
    }
}
