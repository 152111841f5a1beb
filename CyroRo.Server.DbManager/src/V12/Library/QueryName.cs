/*
 * Queries that DatabaseTier loads to read a V12 database.
 */
namespace CyroRo.Server.V12.Library
{
    internal enum QueryName
    {
        WorkItemEnumerate,
        WorkItemCount,
        JobQuery,
        TaskEnumerate
    }
}
