/*
 * Builds ApplicationException objects whose messages come from ExceptionFactoryResx formatted with
 * one argument; callers throw them.
 */
using System;

namespace CyroRo.App {
  /// <summary>
  /// Creates an instance of an exception for thrown cases.
  /// </summary>
  internal static class ExceptionFactory {
    internal static Exception Lic_FileTooLong(Int64 maxLength) {
      return new ApplicationException(String.Format(ExceptionFactoryResx.Lic_FileTooLong, maxLength));
    }

    /// <summary>
    /// Formats the character's numeric code rather than the character, so 'A' appears as 65.
    /// </summary>
    internal static Exception Lic_InvalidChar(Char ch) {
      return new ApplicationException(String.Format(ExceptionFactoryResx.Lic_InvalidChar, Convert.ToInt32(ch)));
    }

    internal static Exception Lic_ClipboardTooLong(Int32 maxLength) {
      return new ApplicationException(String.Format(ExceptionFactoryResx.Lic_ClipboardTooLong, maxLength));
    }
  }
}
