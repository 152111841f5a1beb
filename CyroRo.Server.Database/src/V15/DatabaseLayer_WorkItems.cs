/*
 * Holds the shared setup of DatabaseLayer and its work item operations. MakeInstance is the only
 * way to build a layer, rejecting a null database handle before the private constructor runs. Work
 * items are added, updated, read, deleted singly or by task, counted and listed; writes first pass
 * WorkItemVerify, which throws on missing fields or a start later than the finish, and single-row
 * commands run with the One directive. Listing comes as a callback form with task and date filters
 * and as a lazy iterator.
 */
using System;
using System.Collections.Generic;

namespace CyroRo.Server.V15
{
    using System.Data;
    using System.Diagnostics.CodeAnalysis;

    using CyroRo.Server.V15.Library;
    using Soldetix.Raldalor;
    using Soldetix.Raldalor.Data;
    using Soldetix.Raldalor.Types;

    public sealed partial class DatabaseLayer : DatabaseLayerCore
    {
        private const string Task_UniqueIxName = "IX_NAME_UQ";

        /// <summary>
        /// Built once and shared by TaskAdd and TaskUpdate, it names the IX_NAME_UQ constraint so
        /// that a clash on it comes back as a false return from ExecuteNonQuery.
        /// </summary>
        private static readonly ExecutionDirective ExecutionDirectiveTaskDupName =
            ExecutionDirectiveDupValue.ForConstraint(Task_UniqueIxName);

        private DatabaseLayer(IRaldalorDatabase RaldalorDatabase)
            : base(RaldalorDatabase)
        {
        }

        public static DatabaseLayer MakeInstance(IRaldalorDatabase RaldalorDatabase)
        {
            if(ReferenceEquals(RaldalorDatabase, null))
                throw RaldalorAssert.ParameterIsNull("DatabaseLayer.MakeInstance", "RaldalorDatabase");

            return new DatabaseLayer(RaldalorDatabase);
        }

        /// <summary>
        /// checkRecordKey is false for inserts and true for updates, which locate the row by
        /// ACT_ID. The time-order check runs only after the three null checks, each of which
        /// throws, so it never sees a null date; equal start and finish pass.
        /// </summary>
        private void WorkItemVerify(RecordWorkItem workitem, bool checkRecordKey)
        {
            if(ReferenceEquals(workitem, null))
                RaiseExceptionOnNullRecord("WORKITEM");
            if(checkRecordKey && workitem.ACT_ID.IsNull)
                RaiseExceptionOnNullField("WORKITEM.ACT_ID");

            if(workitem.ACT_TSK_ID.IsNull)
                RaiseExceptionOnNullField("WORKITEM.ACT_TSK_ID");
            if(workitem.ACT_STARTED.IsNull)
                RaiseExceptionOnNullField("WORKITEM.ACT_STARTED");
            if(workitem.ACT_FINISHED.IsNull)
                RaiseExceptionOnNullField("WORKITEM.ACT_FINISHED");

            if(workitem.ACT_STARTED.ValueNative > workitem.ACT_FINISHED.ValueNative)
                RaiseExceptionOnBusinessRule("WORKITEM.ACT_STARTED > WORKITEM.ACT_FINISHED");
        }

        public void WorkItemAdd(RecordWorkItem workitem)
        {
            WorkItemVerify(workitem, false);

            using(IRaldalorCommand command = RaldalorDatabase.CreateCommand(LoadCommand(QueryName.WorkItemAdd)))
            {
                command.AddParam("@ActTskId", workitem.ACT_TSK_ID);
                command.AddParam("@ActStarted", workitem.ACT_STARTED);
                command.AddParam("@ActFinished", workitem.ACT_FINISHED);
                command.AddParam("@ActDescription", workitem.ACT_DESCRIPTION);

                command.ExecuteNonQuery(ExecutionDirectiveRecsNum.One);
            }

            // ACT_ID is filled from the database identity after the insert command has run and
            // been disposed.
            workitem.ACT_ID = RaldalorDatabase.GetIdentity();
        }

        public void WorkItemUpdate(RecordWorkItem workitem)
        {
            WorkItemVerify(workitem, true);

            using(IRaldalorCommand command = RaldalorDatabase.CreateCommand(LoadCommand(QueryName.WorkItemUpdate)))
            {
                command.AddParam("@ActId", workitem.ACT_ID);
                command.AddParam("@ActTskId", workitem.ACT_TSK_ID);
                command.AddParam("@ActStarted", workitem.ACT_STARTED);
                command.AddParam("@ActFinished", workitem.ACT_FINISHED);
                command.AddParam("@ActDescription", workitem.ACT_DESCRIPTION);

                command.ExecuteNonQuery(ExecutionDirectiveRecsNum.One);
            }
        }

        [SuppressMessage(
            "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int",
            Justification="Uses RaldalorInt, not Int32.")]
        public RecordWorkItem WorkItemQuery(RaldalorInt workItemRecordId)
        {
            if(workItemRecordId.IsNull)
                RaiseExceptionOnNullRecordId("WORKITEM");

            using(IRaldalorCommand command = RaldalorDatabase.CreateCommand(LoadCommand(QueryName.WorkItemQuery)))
            {
                command.AddParam("@ActId", workItemRecordId);

                using(IDataReader dataReader = command.ExecuteReader(true))
                {
                    return RecordFactory.MakeInstanceOfWorkItem(dataReader);
                }
            }
        }

        /// <summary>
        /// The task id filter is passed through unchanged, so a null filterTaskId reaches the SQL
        /// as a database null.
        /// </summary>
        public void WorkItemEnumerate(Action<RecordWorkItem> workItemEnumProc,
            RaldalorInt filterTaskId, RaldalorDate filterDateFrom, RaldalorDate filterDateTo)
        {
            if(ReferenceEquals(workItemEnumProc, null))
                throw RaldalorAssert.ParameterIsNull("DatabaseLayer.WorkItemEnumerate", "workItemEnumProc");

            using(IRaldalorCommand command = RaldalorDatabase.CreateCommand(LoadCommand(QueryName.WorkItemEnumerate)))
            {
                command.AddParam("@TskId", filterTaskId);
                command.AddParam("@DateFrom", filterDateFrom.Date);
                // The end bound moves to midnight of the following day, so an end of day D becomes
                // the start of D+1 and times late on D stay inside the range; a null end stays
                // null.
                command.AddParam("@DateTo",
                    filterDateTo.IsNotNull ? filterDateTo.ValueNative.Date.AddDays(1) : RaldalorDate.Null);

                using(IDataReader dataReader = command.ExecuteReader(false))
                    while(dataReader.Read())
                        workItemEnumProc(RecordFactory.MakeInstanceOfWorkItem(dataReader));
            }
        }

        /// <summary>
        /// Runs lazily: the command and reader open on the first MoveNext and close when
        /// enumeration finishes or the enumerator is disposed, so callers should complete or
        /// dispose the loop to release them.
        /// </summary>
        public IEnumerable<RecordWorkItem> WorkItemEnumerateIter()
        {
            using (IRaldalorCommand raldalorCommand = RaldalorDatabase.CreateCommand(
                LoadCommand(QueryName.WorkItemEnumerateIter)))
            using (IDataReader dataReader = raldalorCommand.ExecuteReader(false))
                while (dataReader.Read())
                    yield return RecordFactory.MakeInstanceOfWorkItem(dataReader);
        }

        public void WorkItemDelete(RaldalorInt workItemId)
        {
            if(workItemId.IsNull)
                RaiseExceptionOnNullRecordId("WORKITEM");

            using(IRaldalorCommand command = RaldalorDatabase.CreateCommand(LoadCommand(QueryName.WorkItemDelete)))
            {
                command.AddParam("@ActId", workItemId);

                command.ExecuteNonQuery(ExecutionDirectiveRecsNum.One);
            }
        }

        /// <summary>
        /// Runs without a row-count directive, unlike the single-row deletes, since a task may own
        /// any number of work items, including none; TaskDelete expects these to be gone first.
        /// </summary>
        public void WorkItemDeleteByTask(RaldalorInt taskId)
        {
            if(taskId.IsNull)
                RaiseExceptionOnNullRecordId("TASK");

            using(IRaldalorCommand command = RaldalorDatabase.CreateCommand(LoadCommand(QueryName.WorkItemDeleteByTask)))
            {
                command.AddParam("@ActTskId", taskId);

                command.ExecuteNonQuery();
            }
        }

        public int WorkItemCountByTask(RaldalorInt taskId)
        {
            if(taskId.IsNull)
                RaiseExceptionOnNullRecordId("TASK");

            using(IRaldalorCommand command = RaldalorDatabase.CreateCommand(LoadCommand(QueryName.WorkItemCountByTask)))
            {
                command.AddParam("@ActTskId", taskId);

                return command.ExecuteScalar<int>();
            }
        }

        public int WorkItemCount()
        {
            using(IRaldalorCommand command = RaldalorDatabase.CreateCommand(LoadCommand(QueryName.WorkItemCount)))
            {
                return command.ExecuteScalar<int>();
            }
        }

        /// <summary>
        /// ExecuteScalar converts the single value returned by the WorkItemExistsInTask SQL text to
        /// bool.
        /// </summary>
        public bool WorkItemExistsInTask(RaldalorInt taskId)
        {
            if(taskId.IsNull)
                RaiseExceptionOnNullRecordId("TASK");

            using(IRaldalorCommand command = RaldalorDatabase.CreateCommand(LoadCommand(QueryName.WorkItemExistsInTask)))
            {
                command.AddParam("@ActTskId", taskId);

                return command.ExecuteScalar<bool>();
            }
        }
    }
}
