/*
 * Turns rows from an IDataReader into V10 record objects. Each method reads columns by the names
 * held in the constants and converts every value through the matching Raldalor type's
 * ConvertFromObject. Column order in the query therefore does not matter, but each named column
 * must be present. String properties are assigned through the record setters, so their length
 * checks run while a row is being read.
 */
using Soldetix.Raldalor.Types;
using System.Data;

namespace CyroRo.Server.V10
{
    public static class RecordFactory
    {
        // Curr = Current
        // Act = Activity

        // fields
        /*CURR_TSK_ID, CURR_STARTED, CURR_DESCRIPTION*/
        const string Curr_FldName_TskId = "CURR_TSK_ID";
        /// <summary>
        /// The current-job columns; the V12 factory reads the same three names.
        /// </summary>
        const string Curr_FldName_Started = "CURR_STARTED";
        const string Curr_FldName_Description = "CURR_DESCRIPTION";

        /*ACT_ID, ACT_TSK_ID, ACT_DT_STARTED, ACT_DT_FINISHED, ACT_DESCRIPTION*/
        const string Act_FldName_ActId = "ACT_ID";
        const string Act_FldName_TaskId = "ACT_TSK_ID";
        const string Act_FldName_Started = "ACT_DT_STARTED";
        const string Act_FldName_Finished = "ACT_DT_FINISHED";
        const string Act_FldName_Description = "ACT_DESCRIPTION";

        /*TSK_ID, TSK_TSK_ID, TSK_PRJ_ID, TSK_NAME, TSK_DESCRIPTION, TSK_CREATED, TSK_QUICK_LINK*/
        const string Task_FldName_TskId = "TSK_ID";
        /// <summary>
        /// TSK_PRJ_ID appears only in this V10 task layout; the V12 factory reads no project column
        /// for tasks.
        /// </summary>
        const string Task_FldName_TskTskId = "TSK_TSK_ID";
        const string Task_FldName_TskPrjId = "TSK_PRJ_ID";
        const string Task_FldName_Name = "TSK_NAME";
        const string Task_FldName_Description = "TSK_DESCRIPTION";
        const string Task_FldName_Created = "TSK_CREATED";
        const string Task_FldName_QuickLink = "TSK_QUICK_LINK";

        /*PRJ_ID, PRJ_NAME, PRJ_DESCRIPTION, PRJ_CREATED, PRJ_ARCHIVAL */
        const string Prj_FldName_Id = "PRJ_ID";
        /// <summary>
        /// Project columns exist only for V10; the V12 factory builds no project records.
        /// </summary>
        const string Prj_FldName_Name = "PRJ_NAME";
        const string Prj_FldName_Description = "PRJ_DESCRIPTION";
        const string Prj_FldName_Created = "PRJ_CREATED";
        const string Prj_FldName_Archival = "PRJ_ARCHIVAL";

        // internal helpers
        internal static RecordCurrent MakeInstanceOfCurrent(IDataReader dataReader)
        {
            // Reads the row the reader is already on and never advances it, so the caller must
            // have called Read first. A description over 50 characters trips RecordCurrent's check
            // here.
            return new RecordCurrent
            {
                CURR_TSK_ID = RaldalorInt.ConvertFromObject(dataReader[Curr_FldName_TskId]),
                CURR_STARTED = RaldalorDate.ConvertFromObject(dataReader[Curr_FldName_Started]),
                CURR_DESCRIPTION = RaldalorString.ConvertFromObject(dataReader[Curr_FldName_Description])
            };
        }

        /// <summary>
        /// Maps one activity row; both dates go through RaldalorDate.ConvertFromObject, and a
        /// description over 255 characters trips RecordActivity's check.
        /// </summary>
        internal static RecordActivity MakeInstanceOfActivity(IDataReader dataReader)
        {
            return new RecordActivity
            {
                ACT_ID = RaldalorInt.ConvertFromObject(dataReader[Act_FldName_ActId]),
                ACT_TSK_ID = RaldalorInt.ConvertFromObject(dataReader[Act_FldName_TaskId]),
                ACT_DT_STARTED = RaldalorDate.ConvertFromObject(dataReader[Act_FldName_Started]),
                ACT_DT_FINISHED = RaldalorDate.ConvertFromObject(dataReader[Act_FldName_Finished]),
                ACT_DESCRIPTION = RaldalorString.ConvertFromObject(dataReader[Act_FldName_Description])
            };
        }

        /// <summary>
        /// Maps one task row, reading TSK_TSK_ID and TSK_PRJ_ID as well as the task's own id, name,
        /// description, quick-link flag and creation date.
        /// </summary>
        internal static RecordTask MakeInstanceOfTask(IDataReader dataReader)
        {
            return new RecordTask
            {
                TSK_ID = RaldalorInt.ConvertFromObject(dataReader[Task_FldName_TskId]),
                TSK_TSK_ID = RaldalorInt.ConvertFromObject(dataReader[Task_FldName_TskTskId]),
                TSK_PRJ_ID = RaldalorInt.ConvertFromObject(dataReader[Task_FldName_TskPrjId]),
                TSK_NAME = RaldalorString.ConvertFromObject(dataReader[Task_FldName_Name]),
                TSK_DESCRIPTION = RaldalorString.ConvertFromObject(dataReader[Task_FldName_Description]),
                TSK_QUICK_LINK = RaldalorBoolean.ConvertFromObject(dataReader[Task_FldName_QuickLink]),
                TSK_CREATED = RaldalorDate.ConvertFromObject(dataReader[Task_FldName_Created])
            };
        }
        
        /// <summary>
        /// Maps one project row; a name over 32 characters or a description over 255 trips
        /// RecordProject's checks.
        /// </summary>
        internal static RecordProject MakeInstanceOfProject(IDataReader dataReader)
        {
            return new RecordProject
            {
                PRJ_ID = RaldalorInt.ConvertFromObject(dataReader[Prj_FldName_Id]),
                PRJ_NAME = RaldalorString.ConvertFromObject(dataReader[Prj_FldName_Name]),
                PRJ_DESCRIPTION = RaldalorString.ConvertFromObject(dataReader[Prj_FldName_Description]),
                PRJ_ARCHIVAL = RaldalorBoolean.ConvertFromObject(dataReader[Prj_FldName_Archival]),
                PRJ_CREATED = RaldalorDate.ConvertFromObject(dataReader[Prj_FldName_Created])
            };
        }
    }
}
