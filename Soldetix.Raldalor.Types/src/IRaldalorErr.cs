using System;

namespace Soldetix.Raldalor
{
    /// <summary>
    /// Contract to Raldalor error.
    /// </summary>
    public interface IRaldalorErr
    {
        /// <summary>
        /// Gets an optional inner exception reference.
        /// </summary>
        /// <value>The inner exception.</value>
        Exception InnerException { get; }

        /// <summary>
        /// Gets the error parameters for use in error messages.
        /// </summary>
        /// <value>The error parameters.</value>
        object[] ErrorParameters { get; }

        /// <summary>
        /// Gets the error message.
        /// </summary>
        /// <value>The error message.</value>
        string ErrorMessage { get; }

        /// <summary>
        /// Determines whether the specified error code is of the specified error code class.
        /// </summary>
        /// <typeparam name="ErrorClass">The type of the error class.</typeparam>
        /// <returns>
        /// 	<c>true</c> if the specified error code matches the code class; otherwise, <c>false</c>.
        /// </returns>
        bool IsErrorCode<ErrorClass>() where ErrorClass : struct;

        /// <summary>
        /// Determines whether the specified error code matches the specified error code class and error code.
        /// </summary>
        /// <typeparam name="ErrorClass">The type of the error class.</typeparam>
        /// <param name="code">The error code to check.</param>
        /// <returns>
        /// 	<c>true</c> if the specified error code matches; otherwise, <c>false</c>.
        /// </returns>
        bool IsErrorCode<ErrorClass>(ErrorClass code) where ErrorClass : struct;

        /// <summary>
        /// Gets the error code of error class <typeparamref name="ErrorClass"/>.
        /// </summary>
        /// <typeparam name="ErrorClass">The type of the error class.</typeparam>
        /// <returns>The error code.</returns>
        /// <exception cref="System.ArgumentException">Thrown when class <typeparamref name="ErrorClass"/> is not derived from a Raldalor error code.</exception>
        ErrorClass GetErrorCode<ErrorClass>() where ErrorClass : struct;
    }
}
