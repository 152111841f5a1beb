#region ns
using System;
using System.Data.Common;
using System.Data;
using Soldetix.Raldalor.Types;
#endregion

namespace Soldetix.Raldalor.Data
{
    /// <summary>
    /// An interface for database operations that require mainly command handling.
    /// </summary>
    public interface IRaldalorCommand : IDisposable
    {
        /// <summary>
        /// Adds an integer parameter to the command.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        /// <returns>A parameter instance to keep a reference on.</returns>
        DbParameter AddParam(string parameterName, RaldalorInt parameterValue);

        /// <summary>
        /// Adds a date parameter to the command.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        /// <returns>A parameter instance to keep a reference on.</returns>
        DbParameter AddParam(string parameterName, RaldalorDate parameterValue);

        /// <summary>
        /// Adds a string parameter to the command.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        /// <returns>A parameter instance to keep a reference on.</returns>
        DbParameter AddParam(string parameterName, RaldalorString parameterValue);

        /// <summary>
        /// Adds a boolean parameter to the command.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterValue">The parameter value.</param>
        /// <returns>A parameter instance to keep a reference on.</returns>
        DbParameter AddParam(string parameterName, RaldalorBoolean parameterValue);

        /// <summary>
        /// Executes a command that returns a data reader.
        /// </summary>
        /// <param name="prepareFirstRecord">if set to <c>true</c> the reader MoveNext will be executed once before returning.</param>
        /// <returns>A regular data reader.</returns>
        IDataReader ExecuteReader(bool prepareFirstRecord);

        /// <summary>
        /// Executes a command that doesn't return data.
        /// </summary>
        /// <param name="directives">Optional execution directives.</param>
        /// <returns>
        /// True if success.
        /// </returns>
        bool ExecuteNonQuery(params ExecutionDirective[] directives);

        /// <summary>
        /// Executes the data manipulation operation as a batch operation on the underlaying database.
        /// </summary>
        void ExecuteAsBatch();

        /// <summary>
        /// Executes a command that returns a single value.
        /// </summary>
        /// <typeparam name="T1">A return data type.</typeparam>
        /// <returns>Converted return value of generic type.</returns>
        T1 ExecuteScalar<T1>() where T1 : struct;

        /// <summary>
        /// Executes a command that returns a string.
        /// </summary>
        /// <returns>A string value.</returns>
        string ExecuteScalarStr();
    }
}
