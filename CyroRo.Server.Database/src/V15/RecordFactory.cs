namespace CyroRo.Server.V15
{
    using System;
    using System.Data;

    using Soldetix.Raldalor.Types;

    /// <summary>
    /// Maps reader columns to records and copies records. Column names here must match the SQL
    /// resources' result columns exactly.
    /// </summary>
    public static class RecordFactory
    {
        private const string Database_FldName_DbVersion = "DB_VERSION";
        private const string Database_FldName_DbSid = "DB_SID";
        private const string Database_FldName_DbGuid = "DB_GUID";
        
        private const string Job_FldName_TskId = "RUN_TSK_ID";
        private const string Job_FldName_Started = "RUN_STARTED";
        private const string Job_FldName_Description = "RUN_DESCRIPTION";

        private const string WorkItem_FldName_ActId = "ACT_ID";
        private const string WorkItem_FldName_TaskId = "ACT_TSK_ID";
        private const string WorkItem_FldName_Started = "ACT_STARTED";
        private const string WorkItem_FldName_Finished = "ACT_FINISHED";
        private const string WorkItem_FldName_Description = "ACT_DESCRIPTION";

        private const string Task_FldName_TskId = "TSK_ID";
        private const string Task_FldName_TskParentId = "TSK_PARENT_ID";
        private const string Task_FldName_Order = "TSK_ORDER";
        private const string Task_FldName_Name = "TSK_NAME";
        private const string Task_FldName_Description = "TSK_DESCRIPTION";
        private const string Task_FldName_Created = "TSK_CREATED";
        /// <summary>
        /// The shortcut flag is read from the TSK_VISIBLE column, so the property and column names
        /// differ on purpose.
        /// </summary>
        private const string Task_FldName_Shortcut = "TSK_VISIBLE";
        private const string Task_FldName_Container = "TSK_CONTAINER";

        internal static RecordDatabase MakeInstanceOfDatabase(IDataReader dataReader)
        {
            // GUID and version are parsed from the column's string form; a null or badly formatted
            // value throws during parsing.
            return new RecordDatabase
                       {
                           DB_SID = RaldalorString.ConvertFromObject(dataReader[Database_FldName_DbSid]),
                           DB_GUID = new Guid(dataReader[Database_FldName_DbGuid].ToString()),
                           DB_VERSION = new Version(dataReader[Database_FldName_DbVersion].ToString())
                       };
        }

        internal static RecordJob MakeInstanceOfJob(IDataReader dataReader)
        {
            return new RecordJob
            {
                JOB_TSK_ID = RaldalorInt.ConvertFromObject(dataReader[Job_FldName_TskId]),
                JOB_STARTED = RaldalorDate.ConvertFromObject(dataReader[Job_FldName_Started]),
                JOB_DESCRIPTION = RaldalorString.ConvertFromObject(dataReader[Job_FldName_Description])
            };
        }

        /// <remarks>
        /// <para>This method is needed because we don't want
        ///   facade method to give out direct references to database layer records.
        ///   Boundary objects (the objects that are passed back and forth between the
        ///   application code and library code) are intentionally kept in a poor design
        ///   state (one class per table, all fields public) as a part of an usability
        ///   compromise with respect to community allergy to heavy designs.</para>
        /// </remarks>
        public static RecordJob MakeInstanceOfJob(RecordJob other)
        {
            // A null input gives a null copy, matching JobQuery's null result for no job.
            RecordJob job = null;
            
            if(!ReferenceEquals(other, null))
            {
                job = new RecordJob();
                job.JOB_TSK_ID = other.JOB_TSK_ID;
                job.JOB_STARTED = other.JOB_STARTED;
                job.JOB_DESCRIPTION = other.JOB_DESCRIPTION;
            }

            return job;
        }

        internal static RecordWorkItem MakeInstanceOfWorkItem(IDataReader dataReader)
        {
            return new RecordWorkItem
            {
                ACT_ID = RaldalorInt.ConvertFromObject(dataReader[WorkItem_FldName_ActId]),
                ACT_TSK_ID = RaldalorInt.ConvertFromObject(dataReader[WorkItem_FldName_TaskId]),
                ACT_STARTED = RaldalorDate.ConvertFromObject(dataReader[WorkItem_FldName_Started]),
                ACT_FINISHED = RaldalorDate.ConvertFromObject(dataReader[WorkItem_FldName_Finished]),
                ACT_DESCRIPTION = RaldalorString.ConvertFromObject(dataReader[WorkItem_FldName_Description])
            };
        }

        internal static RecordTask MakeInstanceOfTask(IDataReader dataReader)
        {
            return new RecordTask
            {
                TSK_ID = RaldalorInt.ConvertFromObject(dataReader[Task_FldName_TskId]),
                TSK_PARENT_ID = RaldalorInt.ConvertFromObject(dataReader[Task_FldName_TskParentId]),
                TSK_SHORTCUT = RaldalorBoolean.ConvertFromObject(dataReader[Task_FldName_Shortcut]),
                TSK_CONTAINER = RaldalorBoolean.ConvertFromObject(dataReader[Task_FldName_Container]),
                TSK_NAME = RaldalorString.ConvertFromObject(dataReader[Task_FldName_Name]),
                TSK_DESCRIPTION = RaldalorString.ConvertFromObject(dataReader[Task_FldName_Description]),
                TSK_CREATED = RaldalorDate.ConvertFromObject(dataReader[Task_FldName_Created]),
                TSK_ORDER = RaldalorInt.ConvertFromObject(dataReader[Task_FldName_Order])
            };
        }

        /// <remarks>
        /// <para>This method is needed because we don't want
        ///   facade method to give out direct references to database layer records.
        ///   Boundary objects (the objects that are passed back and forth between the
        ///   application code and library code) are intentionally kept in a poor design
        ///   state (one class per table, all fields public) as a part of an usability
        ///   compromise with respect to community allergy to heavy designs.</para>
        /// </remarks>
        public static RecordTask MakeInstanceOfTask(RecordTask other)
        {
            // Unlike the job copy, a null input is not checked and throws when its fields are
            // read.
            return new RecordTask
            {
                TSK_CONTAINER = other.TSK_CONTAINER,
                TSK_CREATED = other.TSK_CREATED,
                TSK_DESCRIPTION = other.TSK_DESCRIPTION,
                TSK_ID = other.TSK_ID,
                TSK_NAME = other.TSK_NAME,
                TSK_ORDER = other.TSK_ORDER,
                TSK_PARENT_ID = other.TSK_PARENT_ID,
                TSK_SHORTCUT = other.TSK_SHORTCUT
            };
        }
    }
}
