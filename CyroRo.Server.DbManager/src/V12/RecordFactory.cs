/*
 * Turns IDataReader rows into V12 record objects by reading each column by the names in the
 * constants and converting it with the matching Raldalor type's ConvertFromObject. Reading by name
 * makes column order irrelevant, but every named column must exist in the result. Each method
 * reads only the row the reader is on and never calls Read itself, so DatabaseTier advances the
 * reader between calls.
 */
using Soldetix.Raldalor.Types;
using System.Data;

namespace CyroRo.Server.V12
{
    public static class RecordFactory
    {
        // Curr = Current
        // Act = Activity

        // fields
        /*CURR_TSK_ID, CURR_STARTED, CURR_DESCRIPTION*/
        const string CurrTsk_FldName_TskId = "CURR_TSK_ID";
        /// <summary>
        /// Current-job columns, the same names the V10 factory reads.
        /// </summary>
        const string CurrTsk_FldName_Started = "CURR_STARTED";
        const string CurrTsk_FldName_Description = "CURR_DESCRIPTION";

        /*ACT_ID, ACT_TSK_ID, ACT_DT_STARTED, ACT_DT_FINISHED, ACT_DESCRIPTION*/
        const string Act_FldName_ActId = "ACT_ID";
        const string Act_FldName_TaskId = "ACT_TSK_ID";
        const string Act_FldName_Started = "ACT_DT_STARTED";
        const string Act_FldName_Finished = "ACT_DT_FINISHED";
        const string Act_FldName_Description = "ACT_DESCRIPTION";

        /*TSK_ID, TSK_TSK_ID, TSK_NAME, TSK_DESCRIPTION, TSK_CREATED, TSK_QUICK_LINK*/
        const string Task_FldName_TskId = "TSK_ID";
        /// <summary>
        /// Task columns; unlike V10 there is no TSK_PRJ_ID, so no project id is read.
        /// </summary>
        const string Task_FldName_TskTskId = "TSK_TSK_ID";
        const string Task_FldName_Name = "TSK_NAME";
        const string Task_FldName_Description = "TSK_DESCRIPTION";
        const string Task_FldName_Created = "TSK_CREATED";
        const string Task_FldName_QuickLink = "TSK_QUICK_LINK";
        
        // internal helpers
        internal static RecordCurrentTask MakeInstanceOfCurrentTask(IDataReader dataReader)
        {
            // Builds the RecordCurrentTask that DatabaseTier.JobQuery returns for the first row.
            return new RecordCurrentTask
            {
                CURR_TSK_ID = RaldalorInt.ConvertFromObject(dataReader[CurrTsk_FldName_TskId]),
                CURR_STARTED = RaldalorDate.ConvertFromObject(dataReader[CurrTsk_FldName_Started]),
                CURR_DESCRIPTION = RaldalorString.ConvertFromObject(dataReader[CurrTsk_FldName_Description])
            };
        }

        internal static RecordActivity MakeInstanceOfActivity(IDataReader dataReader)
        {
            // Maps one activity row; a description over 255 characters trips RecordActivity's
            // length check during the initializer.
            return new RecordActivity
            {
                ACT_ID = RaldalorInt.ConvertFromObject(dataReader[Act_FldName_ActId]),
                ACT_TSK_ID = RaldalorInt.ConvertFromObject(dataReader[Act_FldName_TaskId]),
                ACT_DT_STARTED = RaldalorDate.ConvertFromObject(dataReader[Act_FldName_Started]),
                ACT_DT_FINISHED = RaldalorDate.ConvertFromObject(dataReader[Act_FldName_Finished]),
                ACT_DESCRIPTION = RaldalorString.ConvertFromObject(dataReader[Act_FldName_Description])
            };
        }

        internal static RecordTask MakeInstanceOfTask(IDataReader dataReader)
        {
            // Maps one task row; the quick-link flag goes through RaldalorBoolean and the creation
            // date through RaldalorDate.
            return new RecordTask
            {
                TSK_ID = RaldalorInt.ConvertFromObject(dataReader[Task_FldName_TskId]),
                TSK_TSK_ID = RaldalorInt.ConvertFromObject(dataReader[Task_FldName_TskTskId]),
                TSK_NAME = RaldalorString.ConvertFromObject(dataReader[Task_FldName_Name]),
                TSK_DESCRIPTION = RaldalorString.ConvertFromObject(dataReader[Task_FldName_Description]),
                TSK_QUICK_LINK = RaldalorBoolean.ConvertFromObject(dataReader[Task_FldName_QuickLink]),
                TSK_CREATED = RaldalorDate.ConvertFromObject(dataReader[Task_FldName_Created])
            };
        }
    }
}
