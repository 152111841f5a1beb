/*
 * Builds the exceptions that the database layer throws. Each method fills a resource format string
 * with its arguments and returns a new ApplicationException, leaving the throw to the caller, as
 * the DatabaseLayerCore helpers do.
 */
namespace CyroRo.Server
{
    using System;

    internal static class ExceptionFactory
    {
        internal static Exception DatabaseLayer_NullRecord(string tableName)
        {
            return new ApplicationException(
                String.Format(ExceptionFactoryResx.DatabaseLayer_NullReord, tableName));
        }

        internal static Exception DatabaseLayer_NullField(string fieldName)
        {
            return new ApplicationException(
                String.Format(ExceptionFactoryResx.DatabaseLayer_NullField, fieldName));
        }

        internal static Exception DatabaseLayer_BusinessRule(string businessRule)
        {
            return new ApplicationException(
                String.Format(ExceptionFactoryResx.DatabaseLayer_BusinessRule, businessRule));
        }

        internal static Exception DatabaseLayer_NullRecordId(string tableName)
        {
            return new ApplicationException(
                String.Format(ExceptionFactoryResx.DatabaseLayer_NullRecordId, tableName));
        }

        /// <summary>
        /// The four arguments go into format placeholders 0 to 3 in the order record, field, actual
        /// length, maximum length.
        /// </summary>
        internal static Exception StringInitExceedsMaxChars(string record, string field, int actualLength, 
            int maxLength)
        {
            return new ApplicationException(
                String.Format(ExceptionFactoryResx.StringInitExceedsMaxChars, record, field, actualLength, maxLength));
        }
    }
}
