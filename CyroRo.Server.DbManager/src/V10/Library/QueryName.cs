/*
 * Queries that read V10 work items, their count, the current job, tasks and projects.
 */
namespace CyroRo.Server.V10.Library
{
    internal enum QueryName
    {
        WorkItemEnumerate,
        WorkItemCount,
        JobQuery,
        TaskEnumerate,
        ProjectEnumerate
    }
}
