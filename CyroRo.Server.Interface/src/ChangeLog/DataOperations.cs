using Soldetix.Raldalor;
using Soldetix.Raldalor.Collections;
using Soldetix.Raldalor.Types;
using System;

namespace CyroRo.Server.ChangeLog
{
    /// <summary>
    /// Utility enumeration to distinguish operations of different kind (jobs,
    /// tasks and work items).
    /// </summary>
    public enum DataOperationType
    {
        JobDeleted,
        JobStarted,
        JobStopped,
        TaskAdded,
        TaskChanged,
        TaskDeleted,
        TasksPathsChanged,
        WorkItemAdded,
        WorkItemUpdated,
        WorkItemDeleted
    }

    /// <summary>
    /// Each IDataOperation object represents a clear operation on the database which has actually 
    /// been done by logic tier. There are ten kinds of IDataOperation objects defined: 
    /// <list type="bullet">
    /// <item>one for just deleted(cancelled) job, which originally put UP a job by logic tier's StartJob;</item>
    /// <item>one for just started task, which originally put DOWN the job by logic tier's StartJob;</item>
    /// <item>one for just stopped task, which just put UP the job by logic tier's StopJob when NOT related to starting a
    /// new job (<b>true</b> in IOpeJobStopped.StartWillFollow if related);</item>
    /// <item>three for just created/deleted/updated task, which original put UP a task by logic tier's CreateTask, 
    /// DeleteTask UpdateTask;</item>
    /// <item>one for 'paths changed' which essentially collects all descendants of the task and announces the changed task path.</item>
    /// <item>three for just created/deleted/updated work item which original put UP a work item by logic
    /// tier's CreateWorkItem, DeleteWorkItem, or UpdateWorkItem.</item>
    /// </list>
    /// </summary>
    public interface IDataOperation
    {
        DataOperationType OperationType { get; }
    }
 
    /// <summary>
    /// Each interface below is returned with the matching DataOperationType in OperationType;
    /// handlers switch on that value before casting.
    /// </summary>
    public interface IOpeJobDeleted : IDataOperation
    {
    }

    public interface IOpeJobStarted : IDataOperation
    {
        RaldalorInt TaskId { get; }
        DtoJob Job { get; }
    }

    public interface IOpeJobStopped : IDataOperation
    {
        RaldalorInt TaskStoppedId { get; }
        /// <summary>
        /// True when this stop is part of starting another job, so handlers can expect a JobStarted
        /// to follow.
        /// </summary>
        Boolean StartWillFollow { get; }
        DtoJob Job { get; }
    }

    public interface IOpeTaskAdded : IDataOperation
    {
        RaldalorInt TaskAddedId { get; }
        DtoTask Task { get; }
    }

    public interface IOpeTaskChanged : IDataOperation
    {
        RaldalorInt TaskId { get; }
        DtoTask Task { get; }
        TaskChangedFields ChangedFields { get; }
    }

    public interface IOpeTaskDeleted : IDataOperation
    {
        DtoTask DeletedTask { get; }
        /// <summary>
        /// Ids of the deleted task and its descendants, since every one of them is gone.
        /// </summary>
        RaldalorReadOnlyCollection<RaldalorInt> TaskFamily { get; }
    }

    public interface IOpeTasksPathsChanged : IDataOperation
    {
        RaldalorInt RootTaskId { get; }
        /// <summary>
        /// Every task whose path was recalculated after the root task's name or parent changed.
        /// </summary>
        RaldalorReadOnlyCollection<RaldalorInt> TaskFamily { get; }
    }

    public interface IOpeWorkItemAdded : IDataOperation
    {
        DtoWorkItem WorkItem { get; }
    }

    public interface IOpeWorkItemDeleted : IDataOperation
    {
        DtoWorkItem WorkItem { get; }
    }

    public interface IOpeWorkItemUpdated : IDataOperation
    {
        /// <summary>
        /// Both the old and new states are given, so listeners can undo an earlier effect, such as
        /// a different task or period.
        /// </summary>
        DtoWorkItem WorkItemOld { get; }
        DtoWorkItem WorkItemNew { get; }
    }
}
