using CyroRo.Server.ChangeLog;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Collections;
using Soldetix.Raldalor.Types;
using System;
using System.Collections.Generic;

namespace CyroRo.Server
{
    /// <summary>
    /// Logic tier interface which is designed to operate UPON the
    /// database. No direct access to Data Tier Manager stuff from the world.
    /// </summary>
    public interface ILogicTier
    {
        //////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Notification that a clear operation on the database has actually been done (and
        /// brief data about  the operation).
        /// </summary>
        event EventHandler<DataChangedEventArgs> DataChanged;

        //////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Gets the 'basic header' info about the running database.
        /// </summary>
        DtoDatabase GetDatabaseDto();

        /// <summary>
        /// Convenience method which enumerates id's of tasks that are marked as pinned.
        /// </summary>
        IEnumerable<RaldalorInt> EnumeratePinnedTasks();

        /// <summary>
        /// Convenience method which enumerates id's of tasks that are marked as pinned.
        /// The search process can be confined to a subtree specified by rootTaskId. 
        /// The parameter 'includeRoot' specifies if the root itself has to be included.
        /// </summary>
        /// <param name="rootTaskId">
        /// This parameter can be null indicating that tasks in the whole database
        /// should be enumerated..
        /// </param>
        /// <param name="includeRoot">
        /// Has to be false if no root is specified.
        /// </param>
        IEnumerable<RaldalorInt> EnumeratePinnedTasks(RaldalorInt rootTaskId, Boolean includeRoot);

        // task related:
        //////////////////////////////////////////////////////////////////////////
        DtoTask GetTaskDto(RaldalorInt taskId);
        /// <summary>
        /// Task queries; GetTaskFamily can include the root and return the tasks top-down on
        /// request.
        /// </summary>
        String GetTaskName(RaldalorInt taskId);
        String GetTaskPath(RaldalorInt taskId);
        TaskPrefix GetTaskPrefix(RaldalorInt taskId);
        TaskTree GetTaskTree();
        TaskTreeIds GetTaskTreeIds();
        RaldalorReadOnlyCollection<RaldalorInt> GetTaskFamily(RaldalorInt rootTaskId, Boolean includeRoot, Boolean topDownOrder);
        Boolean IsTaskDescendantOf(RaldalorInt taskId, RaldalorInt parentTaskId);
        Boolean HasTaskAnySubItems(RaldalorInt taskId);

        // task updating:
        //////////////////////////////////////////////////////////////////////////
        IRaldalorErr CreateTask(RaldalorInt parentTaskId, RaldalorString taskName, RaldalorString taskDescription, RaldalorBoolean isContainer, RaldalorBoolean isPinned);
        /// <summary>
        /// Task edits report failure through IRaldalorErr instead of throwing.
        /// </summary>
        IRaldalorErr DeleteTask(RaldalorInt taskId);
        IRaldalorErr UpdateTask(RaldalorInt taskId, RaldalorString taskName, RaldalorString taskDescription, RaldalorBoolean isContainer, RaldalorBoolean isPinned);
        IRaldalorErr SetTaskPinnedFlag(RaldalorInt taskId, RaldalorBoolean fPinned);
        IRaldalorErr SetTaskContainerFlag(RaldalorInt taskId, RaldalorBoolean fContainer);

        // job related:
        //////////////////////////////////////////////////////////////////////////
        DtoJob GetJob();
        /// <summary>
        /// CancelJob discards the running job without recording a work item.
        /// </summary>
        void CancelJob();
        void CancelJobFast();

        /// <summary>
        /// The RxWorkItem carries the short-job policy in and the resulting work items out.
        /// </summary>
        void StopPresentJob(RxWorkItem rxWorkItem);
        /// <summary>
        /// Starts a new job on the task of the present job.
        /// </summary>
        IRaldalorErr StartPresentJob(RaldalorString jobDescription);
        /// <summary>
        /// A job already running is stopped first, so rxWorkItem gets the outcome of that stop.
        /// </summary>
        IRaldalorErr StartJob(RaldalorInt taskId, RaldalorString jobDescription, RxWorkItem rxWorkItem);

        // work item related:
        //////////////////////////////////////////////////////////////////////////
        DtoWorkItem GetWorkItemDto(RaldalorInt workItemId);
        /// <summary>
        /// Calls enumerateProc once for each work item inside the filter period; the overload below
        /// also filters by task.
        /// </summary>
        void EnumerateWorkItems(RaldalorDate filterPeriodBegin, RaldalorDate filterPeriodEnd, Action<DtoWorkItem> enumerateProc);
        void EnumerateWorkItems(RaldalorInt taskId, RaldalorDate filterPeriodBegin, RaldalorDate filterPeriodEnd, Action<DtoWorkItem> enumerateProc);
        IRaldalorErr CreateWorkItem(RaldalorInt taskId, RaldalorDate startedOn, RaldalorDate finishedOn, String description);
        IRaldalorErr UpdateWorkItem(RaldalorInt workItemId, RaldalorInt taskId, RaldalorDate startedOn, RaldalorDate finishedOn, String description);
        void DeleteWorkItem(RaldalorInt workItemId);

        //////////////////////////////////////////////////////////////////////////
    }
}
