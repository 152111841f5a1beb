#region ns
#endregion

namespace Soldetix.Raldalor
{
    /// <summary>
    /// Formatter for error strings.
    /// </summary>
    public interface IStringFormatter
    {
        /// <summary>
        /// Formats a string using the given format string as template.
        /// </summary>
        /// <param name="formatter">The format string.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>The formatted string.</returns>
        string Format(string formatter, params object[] parameters);
    }
}
