using System;
using System.Collections.Generic;

using Soldetix.Raldalor;
using Soldetix.Raldalor.Collections;
using Soldetix.Raldalor.Data;
using Soldetix.Raldalor.Types;

using CyroRo.Server.V15;


namespace CyroRo.Server
    {
    internal sealed class LogicTier : RaldalorQuasiDisposable, ILogicTier
        {
        // ****************
        // *    Fields    *
        // ****************

        DatabaseLayer
            databaseLayer;

        /// <summary>
        /// Null until Initialize succeeds and again after disposal. EnsureInitialized needs both
        /// caches to be set.
        /// </summary>
        TaskCache
            taskCache;

        /// <summary>
        /// Holds the single job record, which names the present task and is "running" only while
        /// its start time is non-null.
        /// </summary>
        JobCache
            jobCache;

        // *****************
        // *    Methods    *
        // *****************

        private LogicTier(DatabaseLayer databaseLayer)
            {
            // Both caches stay null here, so every query or change throws until Initialize has run
            // once.
            this.databaseLayer = databaseLayer;
            DeleteCaches();
            }


        /// <summary>
        /// Nulling both caches together is what makes EnsureInitialized report the tier as
        /// uninitialized.
        /// </summary>
        private void DeleteCaches()
            {
            taskCache = null;
            jobCache = null;
            }


        /// <summary>
        /// Returns an instance with no caches loaded. The caller must call Initialize before any
        /// query or change.
        /// </summary>
        internal static LogicTier MakeInstance(DatabaseLayer databaseTier)
            {
            if (databaseTier == null)
                throw RaldalorAssert.ParameterIsNull("LogicTier.MakeInstance", "databaseTier");
            return new LogicTier(databaseTier);
            }


        /// <summary>
        /// Handlers are dropped first so nothing can be notified while the caches and database
        /// reference are being released.
        /// </summary>
        protected override void DisposeManaged()
            {
            UnregisterEvents();
            DeleteCaches();
            databaseLayer = null;
            base.DisposeManaged();
            }

        protected override void SignalDisposedState(String procedureName)
            {
            throw ExceptionFactory.LogicLayer_Disposed(procedureName);
            }

        protected override void SignalDisposedState()
            {
            throw ExceptionFactory.LogicLayer_Disposed();
            }


        /// <summary>
        /// Checks both caches, because a failed Initialize could otherwise leave one set and the
        /// other null.
        /// </summary>
        private void EnsureInitialized(String procedureName)
            {
            if (taskCache == null || jobCache == null)
                throw ExceptionFactory.LogicLayer_Uninitialized(procedureName);
            }


        /// <summary>
        /// May succeed only once. A second call throws even if the first one loaded the same data.
        /// </summary>
        internal void Initialize()
            {
            // Check that the caches have not already been initialized.
            if (taskCache != null || jobCache != null)
                throw ExceptionFactory.LogicLayer_AlreadyInitialized();

            // Do the initialization.
            try
                {
                // Both database reads finish before either cache is assigned. A read failure
                // therefore leaves no half-built cache.
                var tasks = new List<RecordTask>();
                databaseLayer.TaskEnumerate(tasks);
                var job = databaseLayer.JobQuery();
                // If JobCache.MakeInstance throws, taskCache is already set. The catch below
                // clears it so the tier is not left half-initialized.
                taskCache = TaskCache.MakeInstance(tasks);
                jobCache = JobCache.MakeInstance(job);
                }
            catch
                {
                // The initialization attempt has failed.
                // Clean up object references by deleting the caches which may
                // contain a combination of null references and references to
                // live objects.
                DeleteCaches();

                // Re-throw the exception.
                throw;
                }
            }


        // ================================
        // =====  Events and dealers  =====
        // ================================

        private EventHandler<ChangeLog.DataChangedEventArgs> DataChangedEventHandler;
        /// <summary>
        /// Both accessors are synchronized on this instance, so handlers added or removed from
        /// other threads do not lose updates to the delegate.
        /// </summary>
        public event EventHandler<ChangeLog.DataChangedEventArgs> DataChanged
            {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { DataChangedEventHandler += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { DataChangedEventHandler -= value; }
            }

        private void UnregisterEvents()
            {
            DataChangedEventHandler = null;
            }

        /// <summary>
        /// Lets each change method skip building a change log when no one is listening.
        /// </summary>
        private Boolean DataChangedEventRequired
            {
            get { return DataChangedEventHandler != null; }
            }

        private ChangeLog.DataChangeLog MakeDataChangeLog()
            {
            return ChangeLog.DataChangeLog.MakeInstance(this);
            }

        /// <summary>
        /// Hands listeners a read-only view of the logged items, so a handler cannot alter what
        /// later handlers see.
        /// </summary>
        private void OnDataChange(ChangeLog.DataChangeLog changeLog)
            {
            if (DataChangedEventHandler != null)
                DataChangedEventHandler(this, new ChangeLog.DataChangedEventArgs(changeLog.ReadOnlyItems()));
            }


        /// <summary>
        /// Exports a copy of the entire database as a hierarchical DTO graph.
        /// </summary>
        /// <returns>
        /// An instance of <see cref="DtoDatabase"/> that is a hierarchical
        /// DTO graph of the entire database.
        /// </returns>
        public DtoDatabase GetDatabaseDto()
            {
            // Reads straight from the database. It does not require Initialize, only that the tier
            // is not disposed.
            EnsureNotDisposed("LogicTier.GetDatabaseDto");
            return RecordWrapper.Wrap(databaseLayer.DatabaseQuery());
            }


        // =====================
        // =====  Queries  =====
        // =====================
        
        /// <summary>
        /// Gets the Task Tree.
        /// </summary>
        /// <returns>
        /// TaskTree
        /// </returns>
        public TaskTree GetTaskTree()
            {
            // The disposed check runs first. After disposal the caches are null, and the caller
            // should get the disposed error rather than the uninitialized one.
            EnsureNotDisposed("LogicTier.GetTaskTree");
            EnsureInitialized("LogicTier.GetTaskTree");
            return taskCache.GetTaskTree();
            }

        /// <summary>
        /// Gets the Task Tree Ids.
        /// </summary>
        /// <returns>
        /// TaskTreeIds
        /// </returns>
        public TaskTreeIds GetTaskTreeIds()
            {
            EnsureNotDisposed("LogicTier.GetTaskTreeIds");
            EnsureInitialized("LogicTier.GetTaskTreeIds");
            return taskCache.GetTaskTreeIds();
            }


        /// <summary>
        /// Gets a copy of the specified task record.
        /// </summary>
        /// <param name="taskId">
        /// The ID of the task whose record is to be retrieved.
        /// </param>
        /// <returns>
        /// An instance of <see cref="DtoTask"/> containing the field values;
        /// otherwise, <b>null</b> to indicate that the specified task does not
        /// exist.
        /// </returns>
        public DtoTask GetTaskDto(RaldalorInt taskId)
            {
            // Validate parameters.
            if (taskId.IsNull)
                throw RaldalorAssert.RaldalorParameterIsNull("LogicTier.GetTaskDto", "taskId");

            EnsureNotDisposed("LogicTier.GetTaskDto");
            EnsureInitialized("LogicTier.GetTaskDto");

            return taskCache.GetTaskDto(taskId);
            }


        /// <summary>
        /// Gets a backslash-delimited string containing the hierarchical names
        /// of tasks that lead from the root node to the node identified by 
        /// <paramref name="taskId"/>.
        /// </summary>
        /// <param name="taskId">
        /// The ID of the task whose path is to be constructed.
        /// </param>
        /// <returns>
        /// A backslash-delimited string containing the task path; otherwise, an
        /// empty string if the specified task could not be found.
        /// </returns>
        public String GetTaskPath(RaldalorInt taskId)
            {
            // Validate parameters.
            if (taskId.IsNull)
                throw RaldalorAssert.RaldalorParameterIsNull("LogicTier.GetTaskPath", "taskId");

            EnsureNotDisposed("LogicTier.GetTaskPath");
            EnsureInitialized("LogicTier.GetTaskPath");
            return taskCache.GetTaskPath(taskId);
            }


        /// <summary>
        /// Determines if the specified task ID is a descendant of the
        /// specified parent node.
        /// </summary>
        /// <param name="taskId">
        /// The ID of the task to check.
        /// </param>
        /// <param name="parentTaskId">
        /// The ID of the hypothetical parent node of the task identified by
        /// <paramref name="taskId"/>.
        /// </param>
        /// <returns>
        /// <b>true</b> if task <paramref name="taskId"/> is in fact a strict
        /// descendant of node <paramref name="parentTaskId"/>; otherwise,
        /// <b>false</b> to indicate that task <paramref name="taskId"/> is not
        /// a strict descendant of the specified parent node.
        /// </returns>
        public Boolean IsTaskDescendantOf(RaldalorInt taskId, RaldalorInt parentTaskId)
            {
            // Validate parameters.
            if (taskId.IsNull)
                throw RaldalorAssert.RaldalorParameterIsNull("LogicTier.IsTaskDescendantOf", "taskId");
            // Both IDs must be non-null. The call passes false as the cache's third argument.
            if (parentTaskId.IsNull)
                throw RaldalorAssert.RaldalorParameterIsNull("LogicTier.IsTaskDescendantOf", "parentTaskId");
        
            EnsureNotDisposed("LogicTier.IsTaskDescendantOf");
            EnsureInitialized("LogicTier.IsTaskDescendantOf");
            return taskCache.IsTaskDescendantOf(taskId, parentTaskId, false);
            }


        /// <summary>
        /// Determines if the task specified by <paramref name="taskId"/>
        /// contains sub-tasks or associated work items.
        /// </summary>
        /// <param name="taskId">
        /// The ID of the task to check.
        /// </param>
        /// <returns>
        /// <b>true</b> if any sub-tasks or associated work items were found
        /// within task <paramref name="taskId"/>; otherwise, <b>false</b> to
        /// indicate that task <paramref name="taskId"/> does not have any
        /// sub-item who might prevent any task deletion.
        /// </returns>
        public Boolean HasTaskAnySubItems(RaldalorInt taskId)
            {
            // Validate parameters.
            if (taskId.IsNull)
                throw RaldalorAssert.RaldalorParameterIsNull("LogicTier.HasTaskAnySubItems", "taskId");

            // The cache answers the sub-task question without touching the database. The work-item
            // check needs a database query and runs only if there are no sub-tasks.
            EnsureNotDisposed("LogicTier.HasTaskAnySubItems");
            EnsureInitialized("LogicTier.HasTaskAnySubItems");

            // Check task cache for sub-tasks.
            if (taskCache.HasTaskSubTasks(taskId))
                return true;   // node has sub-tasks.

            // Check database for work items in the specified task container.
            if (databaseLayer.WorkItemExistsInTask(taskId))
                return true;   // node has associated work items.

            // Reached only when the task has neither children in the cache nor work items in the
            // database.
            return false;
            }


        /// <summary>
        /// Enumerates all current pinned tasks.
        /// </summary>
        /// <returns>
        /// An instance of <see cref="IEnumerable{RaldalorInt}"/> containing the
        /// hierarchical ordering of all current pinned tasks.
        /// </returns>
        public IEnumerable<RaldalorInt> EnumeratePinnedTasks()
            {
            EnsureNotDisposed("LogicTier.EnumeratePinnedTasks");
            EnsureInitialized("LogicTier.EnumeratePinnedTasks");
            return taskCache.EnumeratePinnedTasks();
            }


        /// <summary>
        /// Enumerates the pinned tasks beneath the specified task.
        /// </summary>
        /// <param name="rootTaskId">
        /// The ID of the task at which to start enumeration.
        /// </param>
        /// <param name="includeRoot">
        /// True to include the root node in enumeration; otherwise <see langword="false"/>.
        /// </param>
        /// <returns>
        /// An instance of <see cref="IEnumerable{RaldalorInt}"/> containing the
        /// hierarchical ordering of the pinned tasks.
        /// </returns>
        public IEnumerable<RaldalorInt> EnumeratePinnedTasks(RaldalorInt rootTaskId, Boolean includeRoot)
            {
            // Validate parameters.
            if (rootTaskId.IsNull)
                throw RaldalorAssert.RaldalorParameterIsNull("LogicTier.EnumeratePinnedTasks", "rootTaskId");

            EnsureNotDisposed("LogicTier.EnumeratePinnedTasks");
            EnsureInitialized("LogicTier.EnumeratePinnedTasks");
            return taskCache.EnumeratePinnedTasks(rootTaskId, includeRoot);
            }


    /// <summary>
    /// Gets the specified task's ancestry path composed of Task IDs.
    /// </summary>
    /// <param name="rootTaskId">
    /// The specified task's Task ID.
    /// </param>
    /// <param name="includeRoot">
    /// Indicates if the specified task's Task ID should be included in the result.
    /// </param>
    /// <param name="topDownOrder">
    ///  When true, the path is in chronological order from root to task; otherwise from task to root.
    /// </param>
    /// <returns>
    /// A read-only collection of Task IDs that identify all the task nodes that represent the specified task's ancestry path.
    /// </returns>
    public RaldalorReadOnlyCollection<RaldalorInt> GetTaskFamily(RaldalorInt rootTaskId, Boolean includeRoot, Boolean topDownOrder)
        {
        // Validate parameters.
        if (rootTaskId.IsNull)
            throw RaldalorAssert.RaldalorParameterIsNull("LogicTier.GetTaskFamily", "rootTaskId");
        // The cache builds the ID path. The direction comes from topDownOrder, and includeRoot
        // controls whether the task's own ID is included.
        EnsureNotDisposed("LogicTier.GetTaskFamily");
        EnsureInitialized("LogicTier.GetTaskFamily");
        return taskCache.GetTaskFamily(rootTaskId, includeRoot, topDownOrder);
        }

        /// <summary>
        /// Gets the name of the specified task.
        /// </summary>
        /// <param name="taskId">
        /// Id of the task whose name is sought.
        /// </param>
        /// <returns>
        /// The name of the task.
        /// </returns>
        public String GetTaskName(RaldalorInt taskId)
            {
            // Validate parameters.
            if (taskId.IsNull)
                throw RaldalorAssert.RaldalorParameterIsNull("LogicTier.GetTaskName", "taskId");

            EnsureNotDisposed("LogicTier.GetTaskName");
            EnsureInitialized("LogicTier.GetTaskName");
            return taskCache.GetTaskName(taskId);
            }


        /// <summary>
        /// Gets the type-prefix of the specified task.
        /// </summary>
        /// <param name="taskId">
        /// Id of the task whose prefix is sought.
        /// </param>
        /// <returns>
        /// The prefix of the task.
        /// </returns>
        public TaskPrefix GetTaskPrefix(RaldalorInt taskId)
            {
            // Validate parameters.
            if (taskId.IsNull)
                throw RaldalorAssert.RaldalorParameterIsNull("LogicTier.GetTaskPrefix", "taskId");

            EnsureNotDisposed("LogicTier.GetTaskPrefix");
            EnsureInitialized("LogicTier.GetTaskPrefix");
            return taskCache.GetTaskPrefix(taskId);
            }


        // =========================
        // ===== Modifications =====
        // =========================
        
        /// <summary>
        /// Adds a task to the database.
        /// </summary>
        /// <param name="parentTaskId">
        /// the id of the parent task that will contain the new task
        /// </param>
        /// <param name="taskName">
        /// the new task name
        /// </param>
        /// <param name="taskDescription">
        /// a description of the new task
        /// </param>
        /// <param name="isContainer">
        /// the flag indicating if the task is a container for work items
        /// </param>
        /// <param name="isPinned">
        /// a flag indicating if the task is pinned. Pinned tasks show up on the
        /// Timing Window. Only leaf tasks can be pinned. Containers cannot be
        /// pinned.
        /// </param>
        /// <returns>A <see cref="RaldalorErr"/> indicating the success or failureInfo of the operation.</returns>
        public IRaldalorErr CreateTask(RaldalorInt parentTaskId, RaldalorString taskName, RaldalorString taskDescription, RaldalorBoolean isContainer, RaldalorBoolean isPinned)
            {
            // Validate input parameters.
            if (isContainer.IsNull)
                throw RaldalorAssert.ParameterIsNull("LogicTier.CreateTask", "isContainer");
            // Both flags must be non-null because the container/pinned rule below reads their
            // native values.
            if (isPinned.IsNull)
                throw RaldalorAssert.ParameterIsNull("LogicTier.CreateTask", "isPinned");

            EnsureNotDisposed("LogicTier.CreateTask");
            EnsureInitialized("LogicTier.CreateTask");

            // Create the database record.
            var record = new RecordTask();
            // The creation time is taken to whole seconds.
            record.TSK_CREATED = RaldalorDate.NowSec;
            record.TSK_NAME = taskName;
            record.TSK_PARENT_ID = parentTaskId;
            record.TSK_DESCRIPTION = taskDescription;
            record.TSK_CONTAINER = isContainer;
            record.TSK_SHORTCUT = isPinned;
            // The next sibling order under the parent is computed before the rule check below. If
            // that check fails, the value is simply discarded.
            record.TSK_ORDER = taskCache.GetNextOrderForTask(parentTaskId);


            // Enforce the following business rules: 
            // 1) The new task cannot be container and pinned
            if (isContainer.ValueNative && isPinned.ValueNative)
                return ErrorFactory.Logic_PinnedCannotBeContainers();


            // The new record is ready for insertion into the database.
            // Note that the creation of a new task could fail due to a name
            // conflict due to the fact that another sibling task node has the
            // same name. The taskname must be unique in this context. However,
            // if this insert method fails because of this particular reason,
            // it is not an exceptional condition since the error is due to a
            // data consistency error that can be easily corrected by the
            // end-user. We will not treat this consistency error as an
            // exception, we will simply return appropriate error information
            // back to the user interface.
            var addSucceeded = databaseLayer.TaskAdd(record);
            
            // The method may now return a failureInfo code if the
            // insert operation failed because another task has the
            // same name (same parent).
            if (!addSucceeded)
                return ErrorFactory.Logic_DuplicateTaskName(taskName.ValueNative);

            // Update the cache to reflect the new record.
            taskCache.OpTaskAdded(record);

            // Now if an event was requested, the client is probably the UI
            // which wants to add the new task to the tree. we should submit
            // the DTO objects here, not the record object.
            if (DataChangedEventRequired)
                {
                // The log carries only the new task ID. Listeners look up the rest through the
                // query methods.
                var log = MakeDataChangeLog();
                log.OpTaskAdded(record.TSK_ID);
                OnDataChange(log);
                }

            // Reached only after both the database insert and the cache update have happened.
            return RaldalorErr.NoError;
            }


        /// <summary>
        /// Sets the Pin state of a Task.
        /// </summary>
        /// <param name="taskId">
        /// the task ID
        /// </param>
        /// <param name="fPinned">
        /// the new pin state requested for the task. Containers cannot be
        /// pinned. Only leaf tasks can be pinned.
        /// </param>
        /// <returns>A <see cref="RaldalorErr"/> indicating the success or failureInfo of the operation.</returns>
        public IRaldalorErr SetTaskPinnedFlag(RaldalorInt taskId, RaldalorBoolean fPinned)
            {
            // Validate parameters.
            if (taskId.IsNull)
                throw RaldalorAssert.RaldalorParameterIsNull("LogicTier.SetTaskPinnedFlag", "taskId");
            // A null flag would make the pinned state undefined, so it is rejected before any
            // record is fetched.
            if (fPinned.IsNull)
                throw RaldalorAssert.ParameterIsNull("LogicTier.SetTaskPinnedFlag", "fPinned");

            EnsureNotDisposed("LogicTier.SetTaskPinnedFlag");
            EnsureInitialized("LogicTier.SetTaskPinnedFlag");

            // Update the record with the new pinned flag.
            var record = taskCache.GetTaskRecord(taskId);
            // Goes through the shared UpdateTask, so pinning a container is refused there with
            // Logic_PinnedCannotBeContainers.
            record.TSK_SHORTCUT = fPinned;

            // Update record and return error if name conflict is detected.
            return UpdateTask(record);
            }




        /// <summary>
        /// Sets the Container state of a Task.
        /// </summary>
        /// <param name="taskId">
        /// the task ID
        /// </param>
        /// <param name="fContainer">
        /// the new container state requested for the task
        /// </param>
        /// <returns>A <see cref="RaldalorErr"/> indicating the success or failureInfo of the operation.</returns>
        public IRaldalorErr SetTaskContainerFlag(RaldalorInt taskId, RaldalorBoolean fContainer)
            {
            // Validate parameters.
            if (taskId.IsNull)
                throw RaldalorAssert.RaldalorParameterIsNull("LogicTier.SetTaskContainerFlag", "taskId");
            if (fContainer.IsNull)
                throw RaldalorAssert.ParameterIsNull("LogicTier.SetTaskContainerFlag", "fContainer");
            
            EnsureNotDisposed("LogicTier.SetTaskContainerFlag");
            EnsureInitialized("LogicTier.SetTaskContainerFlag");

            // Update the record with the new container flag.
            var record = taskCache.GetTaskRecord(taskId);
            // The pinned flag is always cleared with a container change. Turning a pinned task
            // into a container would otherwise break the rule that containers cannot be pinned.
            record.TSK_CONTAINER = fContainer;
            // This also unpins a task that is being made a leaf, so the caller must re-pin it
            // explicitly if needed.
            record.TSK_SHORTCUT = false;

            // Update record and return error if name conflict is detected.
            return UpdateTask(record);
            }


        /// <summary>
        /// Updates an existing task.
        /// </summary>
        /// <param name="taskId">
        /// the id of the task to update
        /// </param>
        /// <param name="taskName">
        /// the new name of the task
        /// </param>
        /// <param name="taskDescription">
        /// the new description of the task
        /// </param>
        /// <param name="isContainer">
        /// the new flag indicating if the task is a container for work items
        /// </param>
        /// <param name="isPinned">
        /// the new pinned state of the task. Pinned tasks show up on the Timing Window.
        /// </param>
        /// <returns>A <see cref="RaldalorErr"/> indicating the success or failureInfo of the operation.</returns>
        public IRaldalorErr UpdateTask(RaldalorInt taskId, RaldalorString taskName, RaldalorString taskDescription, RaldalorBoolean isContainer,
            RaldalorBoolean isPinned)
            {
            // validae method parameters
            if (taskId.IsNull)
                throw RaldalorAssert.RaldalorParameterIsNull("LogicTier.UpdateTask", "taskId");
            
            // Name and description are taken as given, while the two flags pass through the shared
            // rule checks. Parent, order, ID and creation time keep their cached values.
            EnsureNotDisposed("LogicTier.UpdateTask");
            EnsureInitialized("LogicTier.UpdateTask");

            // obtain a copy of the existing task record from the cache
            var record = taskCache.GetTaskRecord(taskId);
            
            // update the mutable fields (ID and hierarchical properties cannot
            // be changed through method parameters).
            record.TSK_NAME = taskName;
            // Only the four fields that UpdateTask(RecordTask) allows to change are assigned here.
            // Setting any other field would make it throw LogicLayer_ProhibitedTaskFieldChange.
            record.TSK_DESCRIPTION = taskDescription;
            record.TSK_CONTAINER = isContainer;
            record.TSK_SHORTCUT = isPinned;

            // save changes to the database and return error if name conflict is detected.
            return UpdateTask(record);
            }


        /// <summary>
        /// Deletes the specified task from the database and removes any
        /// children tasks and work items.
        /// </summary>
        /// <param name="taskId">
		/// The ID of the task to delete.
		/// </param>
		/// <returns>A <see cref="RaldalorErr"/> indicating the success or failureInfo of the operation.</returns>
        public IRaldalorErr DeleteTask(RaldalorInt taskId)
            {
            // Deletes the task and everything returned by GetTaskFamily for it, including the task
            // itself, together with their work items.
            if (taskId.IsNull)
                throw RaldalorAssert.RaldalorParameterIsNull("LogicTier.DeleteTask", "taskId");

            EnsureNotDisposed("LogicTier.DeleteTask");
            EnsureInitialized("LogicTier.DeleteTask");

            // Get all task IDs in the "DELETED" list (tasks pending deletion).
            var deletedIds = taskCache.GetTaskFamily(taskId, true, false);

            // Check if a job needs to be cancelled
            Boolean needCancelJob = false;
            // The job record is touched only if its task is among those being deleted. A job on
            // another task is left alone.
            if (jobCache.HasPresentTask &&
                deletedIds.Contains(jobCache.PresentTaskId))
                {
                // A running job on a doomed task blocks the whole deletion, and nothing is
                // changed. A stopped job on such a task is deleted with it.
                if (jobCache.IsRunning)
                    return ErrorFactory.Logic_CannotDeleteTaskWhileRunning();
                // Set only when the present job belongs to a deleted task and is not running.
                needCancelJob = true;
                }

            // Prepare cache info needed by the logger. *Need to do this work
            // prior to cache deletion.
            var taskDto = taskCache.GetTaskDto(taskId);

            // Invalidate both the database and the cache. The work items must
            // be deleted prior to tasks to respect foreign key constraints.
            // No exception should be thrown here.
            using (var transaction = databaseLayer.OpenTransaction())
                {
                // Delete the job record if it belongs to one of the tasks
                // being deleted.
                if (needCancelJob)
                    DeleteJobInternal();
                // For each ID, its work items are deleted before the task row itself, keeping the
                // work-item references valid at every step.
                foreach (var deletedId in deletedIds)
                    {
                    // A job record on a deleted task has already been removed above in this same
                    // transaction.
                    databaseLayer.WorkItemDeleteByTask(deletedId);
                    databaseLayer.TaskDelete(deletedId);
                    }
                // Until this commit nothing is visible. If it is not reached, the using block
                // disposes the transaction without committing.
                transaction.Commit();
                }

            // Update both task cache and job cache.
            taskCache.OpTaskDelete(taskId);
            // The caches are updated only after the commit, so they never show a deletion the
            // database rejected.
            if (needCancelJob)
                jobCache.OpJobDelete();

            // Post changes.
            if (DataChangedEventRequired)
                {
                var log = MakeDataChangeLog();
                if (needCancelJob)
                    log.OpJobDeleted();
                // Sends the DTO captured before the cache deletion, because the task can no longer
                // be looked up in the cache.
                log.OpTaskDeleted(taskDto, deletedIds);
                OnDataChange(log);
                }
            return RaldalorErr.NoError;
            }



        // ================================
        // ===== Get Job and Job Mgmt =====
        // ================================

        /// <summary>
        /// Gets a DTO copy of the {TaskID, Running-Flag, Starttime, Description}
        /// record.
        /// </summary>
        /// <returns>A <see cref="DtoJob"/> that is marked read-only.</returns>
        public DtoJob GetJob()
            {
            // Returns a wrapped copy of the cached job, not a fresh database read.
            EnsureNotDisposed("LogicTier.GetJob");
            EnsureInitialized("LogicTier.GetJob");

            return RecordWrapper.Wrap(jobCache.GetJob());
            }


        /// <summary>
        /// Cancels the the job Task without recording a work item.
        /// </summary>
        public void CancelJob()
            {
            // Throws LogicLayer_JobNotRunning if no job is timing. The job record itself is kept.
            EnsureNotDisposed("LogicTier.CancelJob");
            EnsureInitialized("LogicTier.CancelJob");

            CancelJobInternal();
            }


        /// <summary>
        /// Cancels the job Task without recording a work item.
        /// Does not delete the job record but marks the job stopped by
        /// by setting its Started column to NULL.
        /// </summary>
        public void CancelJobFast()
            {
            // Runs the same path as CancelJob: the record is kept and only its start time is
            // cleared.
            EnsureNotDisposed("LogicTier.CancelJobFast");
            EnsureInitialized("LogicTier.CancelJobFast");

            CancelJobInternal();
            }


        /// <summary>
        /// Stops the present job and record a work item.
        /// </summary>
        public void StopPresentJob(RxWorkItem rxWorkItem)
            {
            // Validate parameters.
            if (rxWorkItem == null)
                throw RaldalorAssert.ParameterIsNull("LogicTier.StopPresentJob", "rxWorkItem");

            // The current time to whole seconds becomes the work item's finish time.
            EnsureNotDisposed("LogicTier.StopPresentJob");
            EnsureInitialized("LogicTier.StopPresentJob");

            // Validate state
            if (!jobCache.IsRunning)
                throw ExceptionFactory.LogicLayer_JobNotRunning("LogicTier.StopPresentJob");

            // Invalidate database.
            RaldalorInt idTaskStopped;
            // StopJobInternal goes through CancelJobInternal. That already marks the cache stopped
            // and, if anyone is listening, posts its own job-stopped log before the one below.
            StopJobInternal(RaldalorDate.NowSec, rxWorkItem, out idTaskStopped);

            // Update cache.
            jobCache.OpJobStopped();

            // Post changes.
            if (DataChangedEventRequired)
                {
                var log = MakeDataChangeLog();
                // StopJobInternal leaves idTaskStopped null only when nothing was running, which
                // the check above has ruled out.
                if (idTaskStopped.IsNotNull)
                    log.OpJobStopped(idTaskStopped, false);
                // Null when the short-job policy kept the item out of the database.
                if (rxWorkItem.outAddedWorkItem != null)
                    log.OpWorkItemAdded(rxWorkItem.outAddedWorkItem);
                OnDataChange(log);
                }
            }


        /// <summary>
        /// Start timing the project which the user has specified to be the next planned task.
        /// </summary>
        /// <param name="jobDescription">
        /// Text description of the job.
        /// </param>
        /// <returns>A <see cref="RaldalorErr"/> indicating the success or failureInfo of the operation.</returns>
        public IRaldalorErr StartPresentJob(RaldalorString jobDescription)
            {
            // Restarts the task named by the existing job record. It needs a stopped job record
            // and fails if one is already running.
            EnsureNotDisposed("LogicTier.StartPresentJob");
            EnsureInitialized("LogicTier.StartPresentJob");

            // Validate state.
            if (!jobCache.HasPresentTask)
                throw ExceptionFactory.LogicLayer_NoJobRecord("LogicTier.StartPresentJob");
            // A running job must be stopped, with its work item recorded, through StopPresentJob
            // or StartJob. It is not restarted here.
            if (jobCache.IsRunning)
                throw ExceptionFactory.LogicLayer_JobAlreadyRunning("LogicTier.StartPresentJob");

            // Check for disallowed container task.
            var errMsg = VerifyTaskIsNotContainer(jobCache.PresentTaskId, VerifyTaskIsNotContainerMode.StartJob);
            // The container check returns an error rather than throwing, because the user can fix
            // it by choosing another task.
            if (errMsg != null)
                return errMsg;

            // Invalidate database.
            var jobStart = RaldalorDate.NowSec;
            // The same timestamp goes to both the database and the cache, so they agree on the
            // start time.
            StartJobInternal(jobCache.PresentTaskId, jobDescription, jobStart);
            
            // Update cache.
            jobCache.OpJobStarted(jobStart, jobDescription);

            // Post changes.
            if (DataChangedEventRequired)
                {
                var log = MakeDataChangeLog();
                // The cache has just been updated, so PresentTaskId is still the task that was
                // started.
                log.OpJobStarted(jobCache.PresentTaskId);
                OnDataChange(log);
                }
            return RaldalorErr.NoError;
            }


        /// <summary>
        /// A null task ID skips the check entirely. Only an existing container task produces an
        /// error, and its full path is included for display.
        /// </summary>
        private IRaldalorErr VerifyTaskIsNotContainer(RaldalorInt taskId, VerifyTaskIsNotContainerMode mode)
            {
            // Work items and jobs with no task are not checked here.
            if (taskId.IsNotNull)
                {
                // Uses the cached record by reference only to read the flag.
                var record = taskCache.GetTaskRecordRef(taskId);
                if (record.TSK_CONTAINER.ValueNative)
                    {
                    switch (mode)
                        {
                        case VerifyTaskIsNotContainerMode.AddModifyWorkItem:
                            return ErrorFactory.Logic_CannotAddWorkItem_ContainerTask(taskCache.GetTaskPath(taskId));
                        case VerifyTaskIsNotContainerMode.StartJob:
                            return ErrorFactory.Logic_CannotStart_ContainerTask(taskCache.GetTaskPath(taskId));
                        default:
                            // Adding a mode without a case here makes every container task throw
                            // instead of returning a message.
                            throw RaldalorAssert.MissingCaseInSwitch("LogicTier.VerifyTaskIsNotContainer", mode);
                        }
                    }
                }
            return RaldalorErr.NoError;
            }


        /// <summary>
        /// Start a specified job for a specified task.
        /// </summary>
        /// <param name="taskId">
        /// The task for which to start the job.
        /// </param>
        /// <param name="jobDescription">
        /// Text description of the job.
        /// </param>
        /// <param name="rxWorkItem">
        /// Additional input and output parameters related to the timing operation. This instance of <see cref="RxWorkItem"/> can be considered as an extensible argument list. Inbound properties communicate policies and preferences for the present operation. Outbound properties communicate change-log and feedback data to the caller.
        /// </param>
        /// <returns>A <see cref="RaldalorErr"/> indicating the success or failureInfo of the operation.</returns>
        public IRaldalorErr StartJob(RaldalorInt taskId, RaldalorString jobDescription, RxWorkItem rxWorkItem)
            {
            // Validate method parameter.
            if (taskId.IsNull)
                throw RaldalorAssert.RaldalorParameterIsNull("LogicTier.StartJob", "taskId");
            // Required because StopJobInternal reads the short-job policy from it and writes the
            // recorded item back into it.
            if (rxWorkItem == null)
                throw RaldalorAssert.ParameterIsNull("LogicTier.StartJob", "rxWorkItem");

            EnsureNotDisposed("LogicTier.StartJob");
            EnsureInitialized("LogicTier.StartJob");

            // Check for disallowed container task.
            var errMsg = VerifyTaskIsNotContainer(taskId, VerifyTaskIsNotContainerMode.StartJob);
            if (errMsg != null)
                return errMsg;

            // Stays null when no job was running, so no stop is logged.
            var idTaskStopped = RaldalorInt.Null;

            // Invalidate the database.
            var jobStart = RaldalorDate.NowSec;
            // The stop and the new start share jobStart. The old work item therefore ends exactly
            // when the new job begins, and both happen or neither does.
            using (var transaction = databaseLayer.OpenTransaction())
                {
                // If something is running, this records its work item subject to the short-job
                // policy and clears its start time. It runs before the start so the single job
                // record is overwritten afterwards.
                StopJobInternal(jobStart, rxWorkItem, out idTaskStopped);
                // Because StopJobInternal never deletes the record, HasPresentTask still picks
                // JobUpdate over JobAdd whenever a job record existed.
                StartJobInternal(taskId, jobDescription, jobStart);
                transaction.Commit();
                }

            // Update cache.
            JobCacheUpdate();

            // Post changes.
            if (DataChangedEventRequired)
                {
                var log = MakeDataChangeLog();
                if (idTaskStopped.IsNotNull)
                    log.OpJobStopped(idTaskStopped, true);
                // Logged after the stop, so listeners see the old task stop before the new one
                // starts.
                log.OpJobStarted(taskId);
                if (rxWorkItem.outAddedWorkItem != null)
                    log.OpWorkItemAdded(rxWorkItem.outAddedWorkItem);
                OnDataChange(log);
                }
            return RaldalorErr.NoError;
            }




        /// <summary>
        /// Gets all the work items in the specified time period. Work items are
        /// given to the 'enumerateProc' parameter.
        /// </summary>
        /// <param name="filterPeriodBegin">
        /// The inclusive begin date range for work items.
        /// </param>
        /// <param name="filterPeriodEnd">
        /// The inclusive end date range for work items.
        /// </param>
        /// <param name="enumerateProc">
        /// The delegate that will be invoked for each <see cref="DtoWorkItem"/>
        /// that is retrieved from the database.
        /// </param>
        public void EnumerateWorkItems(
            RaldalorDate filterPeriodBegin, RaldalorDate filterPeriodEnd,
            Action<DtoWorkItem> enumerateProc)
            {
            // Validate parameters.
            if (enumerateProc == null)
                throw RaldalorAssert.ParameterIsNull("LogicTier.EnumerateWorkItems", "enumerateProc");

            // Both bounds are whole days and inclusive: the database layer cuts the begin to
            // midnight and moves the end to the midnight after it, so day 1 to day 1 is one day.
            EnsureNotDisposed("LogicTier.EnumerateWorkItems");
            EnsureInitialized("LogicTier.EnumerateWorkItems");

            // Each database record is wrapped into a DTO before the caller sees it, so callers
            // never get RecordWorkItem instances.
            Action<RecordWorkItem>
                action =
                    (workitem) =>
                        {
                        enumerateProc(RecordWrapper.Wrap(workitem));
                        };
            // RaldalorInt.Null as the task filter means work items from all tasks.
            databaseLayer.WorkItemEnumerate(action, RaldalorInt.Null, filterPeriodBegin, filterPeriodEnd);
            }


        /// <summary>
        /// Gets all the work items in the specified time period, or optionally, for
        /// a specified task. Work items are given to the 'enumerateProc' parameter.
        /// </summary>
        /// <param name="filterTaskId">
        /// Optional task to search for (may be <see cref="RaldalorInt.Null"/> to search
        /// all tasks).
        /// </param>
        /// <param name="filterPeriodBegin">
        /// The inclusive begin date range for work items.
        /// </param>
        /// <param name="filterPeriodEnd">
        /// The inclusive end date range for work items.
        /// </param>
        /// <param name="enumerateProc">
        /// The delegate that will be invoked for each <see cref="DtoWorkItem"/>
        /// that is retrieved from the database.
        /// </param>
        public void EnumerateWorkItems(
            RaldalorInt filterTaskId,
            RaldalorDate filterPeriodBegin, RaldalorDate filterPeriodEnd,
            Action<DtoWorkItem> enumerateProc)
            {
            // Validate parameters.
            if (enumerateProc == null)
                throw RaldalorAssert.ParameterIsNull("LogicTier.EnumerateWorkItems", "enumerateProc");

            EnsureNotDisposed("LogicTier.EnumerateWorkItems");
            EnsureInitialized("LogicTier.EnumerateWorkItems");

            Action<RecordWorkItem>
                action =
                    (workitem) =>
                        {
                        enumerateProc(RecordWrapper.Wrap(workitem));
                        };
            // filterTaskId may be RaldalorInt.Null, which behaves like the overload without a task
            // filter.
            databaseLayer.WorkItemEnumerate(action, filterTaskId, filterPeriodBegin, filterPeriodEnd);
            }


        /// <summary>
        /// Retrieves the work item identified by <paramref name="workItemId"/> and packages the raw field data
        /// in a DTO that divides up the values into more abstract entities such as dates and strings.
        /// </summary>
        /// <param name="workItemId">
        /// The work item ID.
        /// </param>
        /// <returns>
        /// An instance of <see cref="DtoWorkItem"/>.
        /// </returns>
        public DtoWorkItem GetWorkItemDto(RaldalorInt workItemId)
            {
            // Validate parameters.
            if (workItemId.IsNull)
                throw RaldalorAssert.RaldalorParameterIsNull("LogicTier.GetWorkItem", "workItemId");

            // Reads the database directly. The caches hold no work items.
            EnsureNotDisposed("LogicTier.GetWorkItem");
            EnsureInitialized("LogicTier.GetWorkItem");

            return RecordWrapper.Wrap(databaseLayer.WorkItemQuery(workItemId));
            }


        /// <summary>
        /// Creates a work item with the supplied attributes and adds that record to the
        /// database. This method will not allow adding a work item to a container task.
        /// </summary>
        /// <param name="taskId">
        /// The task ID to which to add the work item.
        /// </param>
        /// <param name="startedOn">
        /// The date-time the task was started.
        /// </param>
        /// <param name="finishedOn">
        /// The date-time the task was finished.
        /// </param>
        /// <param name="description">
        /// A description of the work item.
        /// </param>
        /// <returns>A <see cref="RaldalorErr"/> indicating the success or failureInfo of the operation.</returns>
        public IRaldalorErr CreateWorkItem(
            RaldalorInt taskId, RaldalorDate startedOn, RaldalorDate finishedOn, String description)
            {
            // A null taskId is not rejected here, and VerifyTaskIsNotContainer skips its check for
            // it.
            EnsureNotDisposed("LogicTier.CreateWorkItem");
            EnsureInitialized("LogicTier.CreateWorkItem");

            // Check for disallowed container task.
            var errMsg = VerifyTaskIsNotContainer(taskId, VerifyTaskIsNotContainerMode.AddModifyWorkItem);
            if (errMsg != null)
                return errMsg;

            // Create the database record.
            var record = new RecordWorkItem();
            // The start and finish are stored exactly as given, with no ordering check here.
            record.ACT_TSK_ID = taskId;
            record.ACT_STARTED = startedOn;
            record.ACT_FINISHED = finishedOn;
            record.ACT_DESCRIPTION = description;

            // The new record is ready for insertion into the database.
            databaseLayer.WorkItemAdd(record);

            // Now if an event was requested, the client is probably the UI
            // which wants to add the new work item to the tree. We should
            // submit the DTO objects here, not the record object.
            if (DataChangedEventRequired)
                {
                var log = MakeDataChangeLog();
                // The log gets a DTO wrapped from the record after WorkItemAdd has run.
                log.OpWorkItemAdded(RecordWrapper.Wrap(record));
                OnDataChange(log);
                }
            return RaldalorErr.NoError;
            }

        /// <summary>
        /// Updates an existing WorkItem.
        /// </summary>
        /// <param name="workItemId">Primary key of the WorkItem to be updated.</param>
        /// <param name="taskId">The task ID to which the work item belongs.</param>
        /// <param name="startedOn">The date-time the work item was started.</param>
        /// <param name="finishedOn">The date-time the work item was finished.</param>
        /// <param name="description">A description of the work item.</param>
        /// <returns>A <see cref="RaldalorErr"/> indicating the success or failureInfo of the operation.</returns>
        public IRaldalorErr UpdateWorkItem(RaldalorInt workItemId, RaldalorInt taskId, RaldalorDate startedOn,
            RaldalorDate finishedOn, String description)
            {
            // Like CreateWorkItem, this refuses to move a work item into a container task.
            EnsureNotDisposed("LogicTier.UpdateWorkItem");
            EnsureInitialized("LogicTier.UpdateWorkItem");

            // Check for disallowed container task.
            var errMsg = VerifyTaskIsNotContainer(taskId, VerifyTaskIsNotContainerMode.AddModifyWorkItem);
            if (errMsg != null)
                return errMsg;

            // Obtain a DTO of the current field values so that we know what
            // changed.
            var oldDto = GetWorkItemDto(workItemId);

            // Create the database record.
            var record = new RecordWorkItem();
            // Every field is rebuilt from the parameters, so any field a caller passes as null is
            // written as null.
            record.ACT_ID = workItemId;
            record.ACT_TSK_ID = taskId;
            record.ACT_STARTED = startedOn;
            record.ACT_FINISHED = finishedOn;
            record.ACT_DESCRIPTION = description;

            // The new record is ready for insertion into the database.
            databaseLayer.WorkItemUpdate(record);

            // Don't update the caches; they are not involved with work items.

            // Now if an event was requested, the client is probably the UI
            // which wants to update its display. we should submit the DTO
            // objects here, not the record object.
            if (DataChangedEventRequired)
                {
                var log = MakeDataChangeLog();
                log.OpWorkItemUpdated(RecordWrapper.Wrap(record), oldDto);
                OnDataChange(log);
                }
            return RaldalorErr.NoError;
            }

        /// <summary>
        /// Deletes a WorkItem.
        /// </summary>
        /// <param name="workItemId">Primary key of the WorkItem to be deleted.</param>
        public void DeleteWorkItem(RaldalorInt workItemId)
            {
            // Validate parameters.
            if (workItemId.IsNull)
                throw RaldalorAssert.RaldalorParameterIsNull("LogicTier.DeleteWorkItem", "workItemId");

            EnsureNotDisposed("LogicTier.DeleteWorkItem");
            EnsureInitialized("LogicTier.DeleteWorkItem");

            // Captured before the row is deleted, since it cannot be read afterwards. The listener
            // receives it as the deleted item's contents.
            var workItemDto = GetWorkItemDto(workItemId);
            databaseLayer.WorkItemDelete(workItemId);

            // Don't update the cache; it isn't involved with work items.

            // Now if an event was requested, the client is probably the UI
            // which wants to remove the task from its display. We should
            // submit the DTO objects here, not the record object.
            if (DataChangedEventRequired)
                {
                var log = MakeDataChangeLog();
                log.OpWorkItemDeleted(workItemDto);
                OnDataChange(log);
                }
            }


        // ************************
        // *    Implementation    *
        // ************************

        /// <summary>
        /// Updates a Task.
        /// </summary>
        /// <param name="taskRecord">The new TaskTable record.</param>
        /// <returns>A <see cref="RaldalorErr"/> indicating the success or failureInfo of the operation.</returns>
        private IRaldalorErr UpdateTask(RecordTask taskRecord)
            {
            // Retrieve the cached version of the old task.
            var cachedRecord = taskCache.GetTaskRecordRef(taskRecord.TSK_ID);

            // Compare the incoming record with the cached record to determine
            // which fields have changed.
            var dirtyFlags = CompareRecords(cachedRecord, taskRecord);
            // Used later to tell a real name clash apart from an update failure on an unchanged
            // name.
            var taskNameChanged = (dirtyFlags & TaskChangedFields.Name) != 0;

            // Check if task being modified is the present job task.
            var needCancelJob = taskRecord.TSK_CONTAINER.ValueNative && taskRecord.TSK_ID == jobCache.PresentTaskId;

            // If the record was not modified, don't bother updating it.
            if (dirtyFlags == TaskChangedFields.None)
                return RaldalorErr.NoError;

            // Only the following fields may be modified thru this method:
            // Description, Container, Shortcut and Name.
            if ((dirtyFlags & ~(
                TaskChangedFields.Description | 
                TaskChangedFields.IsContainer | TaskChangedFields.IsPinned |
                TaskChangedFields.Name)) != 0)
                {
                // Changing the parent, order, ID or creation time here is a programming error, not
                // a user error, so it throws. The message lists only the forbidden flags.
                throw ExceptionFactory.LogicLayer_ProhibitedTaskFieldChange
                    (dirtyFlags & ~(
                    TaskChangedFields.Description | 
                    TaskChangedFields.IsContainer |TaskChangedFields.IsPinned |
                    TaskChangedFields.Name));
                }

            // Pinned tasks cannot be associated with any sub-tasks because
            // containers cannot be pinned. A side-effect of allowing this
            // operation to proceed would be incorrectly updating the contents
            // of the TASKORDER database table.
            if (taskRecord.TSK_CONTAINER.ValueNative && taskRecord.TSK_SHORTCUT.ValueNative)
                return ErrorFactory.Logic_PinnedCannotBeContainers();

            // If making the selected task a container then we must also verify
            // that there are no pre-existing work items(the restriction being
            // that containers of tasks cannot have any work items).
            // This condition does not apply if we are making the selected task
            // a leaf.
            if (taskRecord.TSK_CONTAINER.ValueNative)
                {
                // Only check this condition if a conversion is occurring.
                // Re-application of container status cannot violate the
                // check done below.
                if (!cachedRecord.TSK_CONTAINER.ValueNative)
                    {
                    // Check if task being modified is present job task.
                    if (taskRecord.TSK_ID == jobCache.PresentTaskId && jobCache.IsRunning)
                        return ErrorFactory.Logic_CannotMakeContainer_IsRunning();

                    // Check for existence of work items.
                    //   Note this call also validates the "taskRecord.TSK_ID"
                    // parameter.
                    if (databaseLayer.WorkItemExistsInTask(taskRecord.TSK_ID))
                        return ErrorFactory.Logic_CannotMakeContainer_WorkItems();
                    }
                }

            // Modify the database. 
            // Updating could fail due to a name conflict (we don't keep tasks with the
            // same name, siblings) Check error value.
            using (var transaction = databaseLayer.OpenTransaction())
                {
                // A false result means TaskUpdate did not write the row. Returning inside the
                // using block disposes the transaction without committing.
                if (!databaseLayer.TaskUpdate(taskRecord))
                    {
                    // The Task.Update call failed due to an existing task having the same name.
                    if (taskNameChanged)
                        {
                        return ErrorFactory.Logic_DuplicateTaskName(taskRecord.TSK_NAME.ValueNative);
						}

                    // A sibling clash on a name that did not change means the database and cache
                    // disagree, so it is treated as an exception.
                    throw ExceptionFactory.LogicLayer_UnexpectedDuplicateNameExc();
                    }

                // No errors so far, go ahead and delete the job record
                // (there can only be one job record).
                if (needCancelJob)
                    DeleteJobInternal();

                transaction.Commit();
                }
            // Modify the cache.
            taskCache.OpTaskUpdate(taskRecord);
            // The cache changes follow the commit, so an exception thrown before it leaves the
            // caches unchanged.
            if (needCancelJob)
                jobCache.OpJobDelete();

            // Now if an event was requested, the client is probably the UI
            // which wants to update its tree display. We should submit the DTO
            // objects here, not the record object.
            if (DataChangedEventRequired)
                {
                var log = MakeDataChangeLog();
                log.OpTaskChanged(taskRecord.TSK_ID, dirtyFlags);
                // Renaming a task changes the path string of the task and of every task below it,
                // so listeners are told to refresh paths.
                if (taskNameChanged)
                    log.OpTasksPathsChanged(taskRecord.TSK_ID);
                if (needCancelJob)
                    log.OpJobDeleted();
                OnDataChange(log);
                }
            return RaldalorErr.NoError;
            }




        // =================================
        // ===== Task Record Comparisons =====
        // =================================

        /// <summary>
        /// Performs a fieldwise comparison of records and returns a flag indicating
        /// which fields are different.
        /// </summary>
        /// <param name="record1">record1</param>
        /// <param name="record2">record2</param>
        /// <returns>
        /// A value indicating which fields in the two records are different.
        /// </returns>
        internal static TaskChangedFields CompareRecords(RecordTask record1, RecordTask record2)
            {
            // Each differing field sets its own flag. For example, a rename plus a new description
            // gives Name | Description, and identical records give None.
            var result = TaskChangedFields.None;
            if (record1.TSK_CREATED != record2.TSK_CREATED)
                result |= TaskChangedFields.DateCreated;
            if (record1.TSK_DESCRIPTION != record2.TSK_DESCRIPTION)
                result |= TaskChangedFields.Description;
            if (record1.TSK_ID != record2.TSK_ID)
                result |= TaskChangedFields.Id;
            if (record1.TSK_CONTAINER != record2.TSK_CONTAINER)
                result |= TaskChangedFields.IsContainer;
            if (record1.TSK_SHORTCUT != record2.TSK_SHORTCUT)
                result |= TaskChangedFields.IsPinned;
            if (record1.TSK_ORDER != record2.TSK_ORDER)
                result |= TaskChangedFields.Order;
            if (record1.TSK_PARENT_ID != record2.TSK_PARENT_ID)
                result |= TaskChangedFields.ParentId;
            if (record1.TSK_NAME != record2.TSK_NAME)
                result |= TaskChangedFields.Name;
            return result;
            }


        // ============================
        // ===== Get Job Management =====
        // ============================

        /// <summary>
        /// Deletes any existing job record.
        /// </summary>
        private void DeleteJobInternal()
            {
            //
            // Do not update the job cache here; the caller is responsible for it.
            //
            databaseLayer.JobDelete();
            }


        /// <summary>
        /// Force a unconditional update of the job cache.
        /// </summary>
        private void JobCacheUpdate()
            {
            // The job is re-read from the database, so the cache reflects whatever the transaction
            // left, including the new start.
            jobCache.OpJobSet(databaseLayer.JobQuery());
            }







        /// <summary>Cancels the specified job Task.
        /// Marks the job stopped by
		/// setting its Started column to NULL.
        /// </summary>
        private void CancelJobInternal()
            {
            // Throws if nothing is running. Both public cancel methods rely on this instead of
            // checking the state themselves.
            if (!jobCache.IsRunning)
                throw ExceptionFactory.LogicLayer_JobNotRunning("LogicTier.CancelJobInternal");

            // Update the underlying job record only if its Started date value is non-null
            // (meaning that it is actually "running").
            if (jobCache.IsRunning)
                {
                // Obtain a mutable copy of the read-only cached job.
                var jobCopy = jobCache.GetJobCopy();
                // A running state with no job record would mean the cache is inconsistent, so it
                // throws.
                if (jobCopy == null)
                    throw ExceptionFactory.LogicLayer_NoJobRecord("LogicTier.CancelJobInternal");

                // Modify the job copy so it stops the running job.
                jobCopy.JOB_STARTED = RaldalorDate.Null;
                // The record stays with its task ID and description. Only the start time is
                // cleared, which is what marks the job as stopped.
                databaseLayer.JobUpdate(jobCopy);
                }

            // Update the cache.
            jobCache.OpJobStopped();

            // Post changes.
            if (DataChangedEventRequired)
                {
                var log = MakeDataChangeLog();
                // PresentTaskId still names the task, because only the start time was cleared.
                log.OpJobStopped(jobCache.PresentTaskId, false);
                OnDataChange(log);
                }
            }




        /// <summary>
        /// Starts the specified task as timed at the specified start time. Updates
        /// the database only. Assumes that no job is currently running. If a job
        /// is running, then it will be overwritten.
        /// </summary>
        /// <param name="jobTaskId">The ID of the job task to create.</param>
        /// <param name="jobDescription">A text description of the job.</param>
        /// <param name="jobStartTime">The date-time at which the job was started.</param>
        private void StartJobInternal(RaldalorInt jobTaskId, RaldalorString jobDescription, RaldalorDate jobStartTime)
            {
            // Validate parameters.
            if (jobTaskId.IsNull)
                throw RaldalorAssert.RaldalorParameterIsNull("LogicTier.StartJobInternal", "jobTaskId");
            // A null start would store a job that is not running, so it is rejected.
            if (jobStartTime.IsNull)
                throw RaldalorAssert.RaldalorParameterIsNull("LogicTier.StartJobInternal", "jobStartTime");
            
            // Create the job record to be stored in the database.
            var record = new RecordJob();
            // All three fields are written, replacing any description a previous job had.
            record.JOB_TSK_ID = jobTaskId;
            record.JOB_STARTED = jobStartTime;
            record.JOB_DESCRIPTION = jobDescription;

            // Update the database.
            if (jobCache.HasPresentTask)
                databaseLayer.JobUpdate(record);
            else
                databaseLayer.JobAdd(record);
            }


        /// <summary>
        /// Stops the job.
        /// </summary>
        /// <param name="timeJobStopped">The date-time that the job was stopped.</param>
        /// <param name="rxWorkItem">
        /// Additional inbound and outbound operand and parameters related to the work item created by
        /// the timing operation.
        /// </param>
        /// <param name="idTaskStopped">
        /// The task ID of the task whose job was just stopped. Use this to update the UI display if
        /// work items were recorded.
        /// </param>
        private void StopJobInternal(RaldalorDate timeJobStopped, RxWorkItem rxWorkItem, out RaldalorInt idTaskStopped)
            {
            // Stays null when nothing was running, which tells callers not to log a stop.
            idTaskStopped = RaldalorInt.Null;

            // Only sore the time if a job is actually running.
            if (jobCache.IsRunning)
                {
                // Get the job from the cache.
                var record = new RecordWorkItem();
                // The work item runs from the cached start to the given stop time and takes the
                // job's task and description.
                var cachedJob = jobCache.GetJob();
                record.ACT_TSK_ID = cachedJob.JOB_TSK_ID;
                record.ACT_STARTED = cachedJob.JOB_STARTED;
                record.ACT_FINISHED = timeJobStopped;
                record.ACT_DESCRIPTION = cachedJob.JOB_DESCRIPTION;

                // Decide whether the work item is to be saved by applying the
                // short jobs policy.
                if (ApplyShortJobPolicy(record, rxWorkItem))
                    {
                    // Save to database.
                    databaseLayer.WorkItemAdd(record);
                    // The DTO reaches the caller through rxWorkItem, so the caller can log the new
                    // item.
                    rxWorkItem.outAddedWorkItem = RecordWrapper.Wrap(record);
                    }

                // Update the database by cancelling timing. Then
                // store the ID of the associated task for the UI.
                idTaskStopped = jobCache.PresentTaskId;
                // The running state is cleared even when the short-job policy discarded the item.
                CancelJobInternal();
                }
            }


        /// <summary>
        /// Applies the short jobs policy to the specified work item. A work item whose
        /// elapsed time is less than the threshold time is either discarded or handed
        /// back to the caller instead of being recorded.
        /// </summary>
        /// <param name="workItem">The work item to check.</param>
        /// <param name="rxWorkItem">
        /// Additional inbound and outbound operand and parameters related to the work item created by
        /// the timing operation.
        /// </param>
        /// <returns>
        /// <b>true</b> if the work item is to be recorded; otherwise <b>false</b>
        /// to indicate that it is too short to be recorded.
        /// </returns>
        private Boolean ApplyShortJobPolicy(RecordWorkItem workItem, RxWorkItem rxWorkItem)
            {
            if (workItem == null)
                throw RaldalorAssert.ParameterIsNull("LogicTier.ApplyShortJobPolicy", "workItem");

            // Both times must be set, because the elapsed time is computed from their native
            // values.
            if (workItem.ACT_STARTED.IsNull)
                throw RaldalorAssert.RaldalorParameterIsNull("LogicTier.ApplyShortJobPolicy", "workItem.ACT_STARTED");
            if (workItem.ACT_FINISHED.IsNull)
                throw RaldalorAssert.RaldalorParameterIsNull("LogicTier.ApplyShortJobPolicy", "workItem.ACT_FINISHED");

            // With the policy off, every item is recorded however short it is, including zero
            // length.
            if (rxWorkItem.inPolicyShortJob == PolicyShortJob.RegisterAll)
                return true;

            // Determine the elapsed time between the job start and the job stop.
            var interval = workItem.ACT_FINISHED.ValueNative - workItem.ACT_STARTED.ValueNative;

            // Determine if the elapsed time is at least the threshold time.
            // if so then let the work item stay as is.
            if (interval.TotalSeconds >= rxWorkItem.inShortJobThreshold)
                return true;
            // A SilentAbandon policy drops the short item with no trace.
            if (rxWorkItem.inPolicyShortJob == PolicyShortJob.SilentAbandon)
                return false;
            // With any other policy the short item is handed back unsaved in outShortWorkItem, so
            // the caller can decide what to do with it.
            rxWorkItem.outShortWorkItem = RecordWrapper.Wrap(workItem);
            return false;
            }


        // **********************
        // *    Declarations    *
        // **********************

        private enum VerifyTaskIsNotContainerMode
            {
            /// <summary>
            /// Start timing for the task.
            /// </summary>
            StartJob,

            /// <summary>
            /// Add or modify a work item in the task.
            /// </summary>
            AddModifyWorkItem
            }
        }
    }
