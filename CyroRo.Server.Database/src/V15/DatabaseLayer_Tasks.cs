/*
 * Adds, updates, deletes, reads and lists task rows. Writes first pass the task through
 * TaskVerify, which throws on a null record or a null required field, then bind the record's
 * fields as named parameters to the SQL text loaded for the query. Add and update also pass the
 * duplicate-name directive for the IX_NAME_UQ constraint and report its outcome as a bool.
 * Enumeration hands each row to a callback while the reader stays open.
 */
using System.Collections.Generic;

namespace CyroRo.Server.V15
{
    using System;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;

    using Soldetix.Raldalor;
    using Soldetix.Raldalor.Data;
    using Soldetix.Raldalor.Types;

    using CyroRo.Server.V15.Library;

    public sealed partial class DatabaseLayer : DatabaseLayerCore
    {
        /// <summary>
        /// checkRecordKey is false for inserts, whose TSK_ID comes from the database, and true for
        /// updates, which locate the row by it. Each Raise helper throws, so the first missing
        /// field ends the check.
        /// </summary>
        private void TaskVerify(RecordTask task, bool checkRecordKey)
        {
            if(ReferenceEquals(task, null))
                RaiseExceptionOnNullRecord("TASK IS NULL");

            if(checkRecordKey && task.TSK_ID.IsNull)
                RaiseExceptionOnNullField("TASK.TSK_ID");

            if(task.TSK_ORDER.IsNull)
                RaiseExceptionOnNullField("TASK.TSK_ORDER");
            if(task.TSK_CREATED.IsNull)
                RaiseExceptionOnNullField("TASK.TSK_CREATED");
            if(task.TSK_NAME.IsNull)
                RaiseExceptionOnNullField("TASK.TSK_NAME");
        }

        /// <summary>
        /// TSK_ID is not bound; it is set from the database identity only after a successful
        /// insert. When ExecuteNonQuery returns false under the duplicate-name directive, the
        /// method returns false and leaves TSK_ID as it was.
        /// </summary>
        public bool TaskAdd(RecordTask task)
        {
            TaskVerify(task, false);

            using(IRaldalorCommand command = RaldalorDatabase.CreateCommand(LoadCommand(QueryName.TaskAdd)))
            {
                command.AddParam("@TskParentId", task.TSK_PARENT_ID);
                command.AddParam("@TskOrder", task.TSK_ORDER);
                command.AddParam("@TskName", task.TSK_NAME);
                command.AddParam("@TskDescription", task.TSK_DESCRIPTION);
                command.AddParam("@TskCreated", task.TSK_CREATED);
                command.AddParam("@TskShortcut", task.TSK_SHORTCUT);
                command.AddParam("@TskContainer", task.TSK_CONTAINER);

                bool insertSucceeded = command.ExecuteNonQuery(ExecutionDirectiveRecsNum.One, 
                    ExecutionDirectiveTaskDupName);
                if(!insertSucceeded)
                    return false;
            }
            
            // The identity is read after the command is disposed and only on success, so a
            // rejected insert never overwrites TSK_ID.
            task.TSK_ID = RaldalorDatabase.GetIdentity();
            
            return true;
        }

        /// <summary>
        /// Unlike TaskAdd, TSK_CREATED is checked for null here but not passed to the SQL.
        /// </summary>
        public bool TaskUpdate(RecordTask task)
        {
            TaskVerify(task, true);

            bool rc;
            using(IRaldalorCommand command = RaldalorDatabase.CreateCommand(LoadCommand(QueryName.TaskUpdate)))
            {
                command.AddParam("@TskId", task.TSK_ID);
                command.AddParam("@TskParentId", task.TSK_PARENT_ID);
                command.AddParam("@TskOrder", task.TSK_ORDER);
                command.AddParam("@TskName", task.TSK_NAME);
                command.AddParam("@TskDescription", task.TSK_DESCRIPTION);
                command.AddParam("@TskShortcut", task.TSK_SHORTCUT);
                command.AddParam("@TskContainer", task.TSK_CONTAINER);

                rc = command.ExecuteNonQuery(ExecutionDirectiveRecsNum.One, ExecutionDirectiveTaskDupName);
            }
            return rc;
        }

        /// <summary>
        /// Be sure that all the work item records, pointing to task records which should be
        /// deleted, have already been deleted.
        /// </summary>
        public void TaskDelete(RaldalorInt taskId)
        {
            if(taskId.IsNull)
                RaiseExceptionOnNullRecordId("TASK");

            using(IRaldalorCommand command = RaldalorDatabase.CreateCommand(LoadCommand(QueryName.TaskDelete)))
            {
                command.AddParam("@TskId", taskId);

                command.ExecuteNonQuery(ExecutionDirectiveRecsNum.One);
            }
        }

        [SuppressMessage(
            "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int",
            Justification="Uses RaldalorInt, not Int32.")]
        public RecordTask TaskQuery(RaldalorInt taskId)
        {
            if (taskId.IsNull)
                RaiseExceptionOnNullRecordId("TASK");

            // The factory reads fields straight from the reader without a Read call here, unlike
            // TaskEnumerate, which passes false and advances with Read itself.
            using(IRaldalorCommand command = RaldalorDatabase.CreateCommand(LoadCommand(QueryName.TaskQuery)))
            {
                command.AddParam("@TskId", taskId);

                using(IDataReader dataReader = command.ExecuteReader(true))
                {
                    return RecordFactory.MakeInstanceOfTask(dataReader);
                }
            }
        }

        /// <summary>
        /// The callback runs once per row while the command and reader are still open; an exception
        /// thrown by it ends the loop and disposes both.
        /// </summary>
        public void TaskEnumerate(Action<RecordTask> taskEnumProc)
        {
            if(ReferenceEquals(taskEnumProc, null))
                throw RaldalorAssert.ParameterIsNull("DatabaseLayer.TaskEnumerate", "taskEnumProc");
            
            using(IRaldalorCommand command = RaldalorDatabase.CreateCommand(LoadCommand(QueryName.TaskEnumerate)))
            using(IDataReader dataReader = command.ExecuteReader(false))
                while(dataReader.Read())
                    taskEnumProc(RecordFactory.MakeInstanceOfTask(dataReader));
        }

        /// <summary>
        /// Appends to the caller's list without clearing it, by passing an adding delegate to the
        /// callback overload.
        /// </summary>
        public void TaskEnumerate(IList<RecordTask> taskList)
        {
            if (taskList == null)
                throw RaldalorAssert.ParameterIsNull("DatabaseLayer.TaskEnumerate", "taskList");

            TaskEnumerate(delegate(RecordTask task) { taskList.Add(task); });
        }
    }
}
