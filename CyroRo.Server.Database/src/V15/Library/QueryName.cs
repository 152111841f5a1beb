/*
 * Names the queries for work items, jobs, tasks and the database, grouped by entity; work items
 * alone have count, task-scoped delete and existence variants.
 */
namespace CyroRo.Server.V15.Library
{
    internal enum QueryName
    {
        WorkItemAdd,
        WorkItemUpdate,
        WorkItemQuery,
        WorkItemEnumerate,
        WorkItemEnumerateIter,
        WorkItemDelete,
        WorkItemDeleteByTask,
        WorkItemCount,
        WorkItemCountByTask,
        WorkItemExistsInTask,
        JobAdd,
        JobUpdate,
        JobQuery,
        JobDelete,
        DatabaseQuery,
        TaskAdd,
        TaskUpdate,
        TaskQuery,
        TaskEnumerate,
        TaskDelete,
    }
}
