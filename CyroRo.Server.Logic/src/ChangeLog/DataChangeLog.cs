using System;
using System.Collections.Generic;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Collections;
using Soldetix.Raldalor.Types;
namespace CyroRo.Server.ChangeLog
{
    /// <summary>SU DataChangeLog</summary>
    internal sealed class DataChangeLog
    {
        /// <summary>
        /// Held only to hand to each operation in Add; this log never disposes it.
        /// </summary>
        private ILogicTier logicLayer;
        /// <summary>
        /// Kept in call order, so readers see operations in the order they were registered;
        /// duplicates are kept as separate entries.
        /// </summary>
        private List<IDataOperation> items;
        #region Private methods
        /// <summary>
        /// Private so every instance goes through MakeInstance and its null check on logicLayer.
        /// </summary>
        private DataChangeLog(ILogicTier logicLayer)
        {
            this.logicLayer = logicLayer;
            this.items = new List<IDataOperation>();
        }
        #endregion // Private methods
        #region Operation Factories
        /// <summary> Factory method to create a new instance class.</summary>
        /// <returns> An initialized object.</returns>
        /// <exception cref="ArgumentNullException"> If one or more parameters is invalid.</exception>
        internal static DataChangeLog MakeInstance(ILogicTier logicLayer)
        {
             // Checked here because every operation added later gets this reference, and a null
             // would only show up when a lazy property is first read.
             if (logicLayer == null)
                throw RaldalorAssert.ParameterIsNull("DataChangeLog.MakeInstance", "logicLayer");
            return new DataChangeLog(logicLayer);
        }
        #endregion // Operation Factories
        #region Internal methods
        /// <summary>
        /// Returns a read-only view over the live list, so operations added after this call may
        /// also appear to the holder.
        /// </summary>
        internal RaldalorReadOnlyCollection<IDataOperation> ReadOnlyItems()
        {
            return RaldalorReadOnlyCollection<IDataOperation>.MakeInstance(items);
        }
        /// <summary> Add a DataOperation instance to the list and set it up.</summary>
        /// <param name="trackerItem"> Instance to add.</param>
        private void Add(OpeBase trackerItem)
        {
            // Must be set before the item is reachable through ReadOnlyItems; otherwise its lazy
            // getters throw from OpeBase.Logic.
            trackerItem.Logic = this.logicLayer;
            this.items.Add(trackerItem);
        }
        /// <summary> Register a task-changed event.</summary>
        /// <param name="taskId"> Unique ID of the changed task.</param>
        internal void OpTaskChanged(RaldalorInt taskId, TaskChangedFields taskChangedFields)
        {
            Add(new OpeTaskChanged(taskId, taskChangedFields));
        }
        /// <summary> Register a tasks-paths-changed event.</summary>
        /// <param name="rootTaskId">Top task of changed tasks.</param>
        internal void OpTasksPathsChanged(RaldalorInt rootTaskId)
        {
            Add(new OpeTasksPathsChanged(rootTaskId));
        }
        /// <summary> Register the job deleted (only job-file happens).</summary>
        internal void OpJobDeleted()
        {
            // Carries no data; readers query the job themselves if they need it.
            Add(new OpeJobDeleted());
        }
        /// <summary> Register the deletion of a task, including its family.</summary>
        /// <param name="deletedTask">New data about the deleted (in DB) task.</param>
        /// <param name="taskFamily">Read only list of the whole family of the deleted task.</param>
        internal void OpTaskDeleted(DtoTask deletedTask, RaldalorReadOnlyCollection<RaldalorInt> taskFamily)
        {
            // Both values are stored as given, because after the delete the logic tier can no
            // longer load the task or its family.
            Add(new OpeTaskDeleted(deletedTask, taskFamily));
        }
        /// <summary> Register task-added event.</summary>
        /// <param name="taskAddedId">ID of the new task.</param>
        internal void OpTaskAdded(RaldalorInt taskAddedId)
        {
            Add(new OpeTaskAdded(taskAddedId));
        }
        /// <summary> Register job-stopped event.</summary>
        /// <param name="taskStoppedId">ID of current task.</param>
        /// <param name="fStartWillFollow">Start op will be executed after this.</param>
        internal void OpJobStopped(RaldalorInt taskStoppedId, bool fStartWillFollow)
        {
            // fStartWillFollow lets readers tell a stop that is part of switching tasks from a
            // plain stop.
            Add(new OpeJobStopped(taskStoppedId, fStartWillFollow));
        }
        /// <summary> Register job-started event.</summary>
        /// <param name="taskId">ID of current task.</param>
        internal void OpJobStarted(RaldalorInt taskId)
        {
            Add(new OpeJobStarted(taskId));
        }
        /// <summary> Register work-item-added event.</summary>
        /// <param name="dtoWorkItem">Work-item that has been added.</param>
        internal void OpWorkItemAdded(DtoWorkItem dtoWorkItem)
        {
            Add(new OpeWorkItemAdded(dtoWorkItem));
        }
        /// <summary> Register work-item-updated event.</summary>
        /// <param name="dtoWorkItemNew">Work-item that has been updated.</param>
        /// <param name="dtoWorkItemOld">The data of the work item before DB shows dtoWorkItemNew.</param>
        internal void OpWorkItemUpdated(DtoWorkItem dtoWorkItemNew, DtoWorkItem dtoWorkItemOld)
        {
            // Both states are stored, because only the old copy shows what the row held before the
            // update.
            Add(new OpeWorkItemUpdated(dtoWorkItemNew, dtoWorkItemOld));
        }
        /// <summary> Register work-item-deleted event.</summary>
        /// <param name="dtoWorkItem">Work-item that has been deleted.(from DB)</param>
        internal void OpWorkItemDeleted(DtoWorkItem dtoWorkItem)
        {
            Add(new OpeWorkItemDeleted(dtoWorkItem));
        }
        #endregion // Internal methods
        #region DataOperation Implementations
        /// <summary> Abstract helper class that DataOperationType items must extend.</summary>
        private abstract class OpeBase : IDataOperation
        {
            /// <summary>
            /// Starts null and is set once by DataChangeLog.Add; the getter refuses to hand out
            /// null.
            /// </summary>
            private ILogicTier logic;
            public DataOperationType OperationType { get; private set; }
            /// <summary>
            /// Logic tier that is used to query data on demand.
            /// This class is not responsible for destructing it.
            /// </summary>
            internal ILogicTier Logic
            {
                get
                {
                    // Reaching this means the operation was built without going through Add, so no
                    // logic tier can be queried.
                    if (this.logic == null)
                        throw RaldalorAssert.VariableIsNull("ChangeTracker.OpeBase.Logic.get", "logic");
                    return this.logic;
                }
                // No null check on set; the check is deferred to the getter.
                set { this.logic = value; }
            }
            /// <summary>Constructor for subclasses.</summary>
            /// <param name="operationType">Actual type of the subclass instance.</param>
            protected OpeBase(DataOperationType operationType)
            {
                this.OperationType = operationType;
                this.logic = null;
            }
        }
        /// <summary> Task changed operation.</summary>
        private sealed class OpeTaskChanged : OpeBase, IOpeTaskChanged
        {
            private DtoTask task;
            public RaldalorInt TaskId { get; private set; }
            public TaskChangedFields ChangedFields { get; private set; }
            internal OpeTaskChanged(RaldalorInt taskId, TaskChangedFields taskChangedFields)
                : base(DataOperationType.TaskChanged)
            {
                this.TaskId = taskId;
                ChangedFields = taskChangedFields;
                this.task = null;
            }
            /// <summary> Get the task item from Logic. First call will query once, later calls just repeat data.</summary>
            public DtoTask Task
            {
                get
                {
                    // Null means not loaded yet; if GetTaskDto returns null, every read queries
                    // again. The task is loaded at first read, not at registration, so it reflects
                    // the state at that time.
                    if (this.task == null) this.task = Logic.GetTaskDto(TaskId);
                    return this.task;
                }
            }
        }
        /// <summary>Tasks path changed operation.</summary>
        private sealed class OpeTasksPathsChanged : OpeBase, IOpeTasksPathsChanged
        {
            private RaldalorReadOnlyCollection<RaldalorInt> taskFamily;
            public RaldalorInt RootTaskId { get; private set; }
            public RaldalorReadOnlyCollection<RaldalorInt> TaskFamily
            {
                get
                {
                    // Loaded once on first read. Both true flags are passed on to GetTaskFamily as
                    // given.
                    if (this.taskFamily == null)
                        this.taskFamily = Logic.GetTaskFamily(RootTaskId, true, true);
                    return this.taskFamily;
                }
            }
            internal OpeTasksPathsChanged(RaldalorInt rootTaskId)
                : base(DataOperationType.TasksPathsChanged)
            {
                this.taskFamily = null;
                this.RootTaskId = rootTaskId;
            }
        }
        /// <summary>Job deleted operation.</summary>
        private sealed class OpeJobDeleted : OpeBase, IOpeJobDeleted
        {
            internal OpeJobDeleted()
                : base(DataOperationType.JobDeleted)
            {
            }
        }
        /// <summary>Task deleted operation.</summary>
        private sealed class OpeTaskDeleted : OpeBase, IOpeTaskDeleted
        {
            public DtoTask DeletedTask { get; private set; }
            /// <summary>
            /// Captured at registration, not loaded lazily, since the deleted tasks cannot be
            /// queried later.
            /// </summary>
            public RaldalorReadOnlyCollection<RaldalorInt> TaskFamily { get; private set; }
            internal OpeTaskDeleted(DtoTask deletedTask, RaldalorReadOnlyCollection<RaldalorInt> taskFamily)
                : base(DataOperationType.TaskDeleted)
            {
                DeletedTask = deletedTask;
                TaskFamily = taskFamily;
            }
        }
        /// <summary>Task added operation.</summary>
        private sealed class OpeTaskAdded : OpeBase, IOpeTaskAdded
        {
            private DtoTask task;
            public RaldalorInt TaskAddedId { get; private set; }
            internal OpeTaskAdded(RaldalorInt taskAddedId)
                : base(DataOperationType.TaskAdded)
            {
                this.TaskAddedId = taskAddedId;
                this.task = null;
            }
            /// <summary> Get the task item from Logic. First call will query once, later calls just repeat data.</summary>
            public DtoTask Task
            {
                get
                {
                    // Same lazy load as OpeTaskChanged.Task: null results are not cached, so each
                    // read queries again.
                    if (this.task == null) this.task = Logic.GetTaskDto(TaskAddedId);
                    return this.task;
                }
            }
        }
        /// <summary> Job stopped operation.</summary>
        private sealed class OpeJobStopped : OpeBase, IOpeJobStopped
        {
            private DtoJob job;
            public RaldalorInt TaskStoppedId { get; private set; }
            public bool StartWillFollow { get; private set; }
            /// <summary> Get the job from Logic. First call will query once, later calls just repeat data.</summary>
            public DtoJob Job
            {
                get
                {
                    // GetJob takes no ID, so this returns the job current at first read, not one
                    // tied to TaskStoppedId.
                    if (this.job == null) this.job = Logic.GetJob();
                    return this.job;
                }
            }
            internal OpeJobStopped(RaldalorInt taskStoppedId, bool startWillFollow)
                : base(DataOperationType.JobStopped)
            {
                this.job = null;
                this.TaskStoppedId = taskStoppedId;
                this.StartWillFollow = startWillFollow;
            }
        }
        /// <summary> Job started operation.</summary>
        private sealed class OpeJobStarted : OpeBase, IOpeJobStarted
        {
            private DtoJob job;
            public RaldalorInt TaskId { get; private set; }
            /// <summary> Get the (task) job from Logic. First call will query once, later calls just repeat data.</summary>
            public DtoJob Job
            {
                get
                {
                    // As in OpeJobStopped, the job is read at first access and is not looked up by
                    // TaskId.
                    if (this.job == null) this.job = Logic.GetJob();
                    return this.job;
                }
            }
            internal OpeJobStarted(RaldalorInt taskId)
                : base(DataOperationType.JobStarted)
            {
                this.job = null;
                this.TaskId = taskId;
            }
        }
        /// <summary>Work-item added operation.</summary>
        private sealed class OpeWorkItemAdded : OpeBase, IOpeWorkItemAdded
        {
            public DtoWorkItem WorkItem { get; private set; }
            internal OpeWorkItemAdded(DtoWorkItem workItem)
                : base(DataOperationType.WorkItemAdded)
            {
                // Stored as passed in; no query is done later.
                WorkItem = workItem;
            }
        }
        /// <summary>Work-item updated operation.</summary>
        private sealed class OpeWorkItemUpdated : OpeBase, IOpeWorkItemUpdated
        {
            /// <summary>
            /// Old comes second in the constructor; keep argument order in mind when calling it.
            /// </summary>
            public DtoWorkItem WorkItemOld { get; private set; }
            public DtoWorkItem WorkItemNew { get; private set; }
            internal OpeWorkItemUpdated(DtoWorkItem workItemNew, DtoWorkItem workItemOld)
                : base(DataOperationType.WorkItemUpdated)
            {
                WorkItemNew = workItemNew;
                WorkItemOld = workItemOld;
            }
        }
        /// <summary>Work-item deleted operation.</summary>
        private sealed class OpeWorkItemDeleted : OpeBase, IOpeWorkItemDeleted
        {
            public DtoWorkItem WorkItem { get; private set; }
            internal OpeWorkItemDeleted(DtoWorkItem workItem)
                : base(DataOperationType.WorkItemDeleted)
            {
                WorkItem = workItem;
            }
        }
        #endregion // DataOperation Implementations
    }
}
