namespace CyroRo.Server
{
    using Soldetix.Raldalor.Data;
    using Soldetix.Raldalor.IO;

    /// <summary>
    /// Base for database layers: holds the Raldalor database handle, loads SQL text from embedded
    /// resources, and provides helpers that always throw the layer's exceptions.
    /// </summary>
    public abstract class DatabaseLayerCore
    {
        protected IRaldalorDatabase RaldalorDatabase { get; private set; }

        protected DatabaseLayerCore(IRaldalorDatabase raldalorDatabase)
        {
            RaldalorDatabase = raldalorDatabase;
        }

        /// <remarks>
        /// SQL command texts are stored as embedded resources. Since the resources are loaded
        /// upon every invocation of the methods returning records, make sure that those methods
        /// are not called in an inner loop.
        /// </remarks>
        public static string LoadCommand<TQueryName>(TQueryName queryName)
        {
            const string sqlExtension = ".sql";

            // The resource name is the enum value's name plus ".sql", looked up next to the
            // query-name type, so renaming an enum member requires renaming its resource.
            return ResourceLoader.LoadString(typeof(TQueryName), queryName.ToString() + sqlExtension);
        }

        public IRaldalorTransaction OpenTransaction()
        {
            return RaldalorDatabase.OpenTransaction();
        }

        /// <summary>
        /// These RaiseException helpers never return; callers rely on that to stop execution after
        /// a failed check.
        /// </summary>
        public static void RaiseExceptionOnNullRecord(string tableName)
        {
            throw ExceptionFactory.DatabaseLayer_NullRecord(tableName);
        }

        public static void RaiseExceptionOnNullField(string fieldName)
        {
            throw ExceptionFactory.DatabaseLayer_NullField(fieldName);
        }

        public static void RaiseExceptionOnBusinessRule(string businessRule)
        {
            throw ExceptionFactory.DatabaseLayer_BusinessRule(businessRule);
        }

        public static void RaiseExceptionOnNullRecordId(string tableName)
        {
            throw ExceptionFactory.DatabaseLayer_NullRecordId(tableName);
        }

        public static void RaiseExceptionOnStringInitExceedsMaxChars(string record, string field, int actualLength, int maxLength)
        {
            throw ExceptionFactory.StringInitExceedsMaxChars(record, field, actualLength, maxLength);
        }
    }
}
