/*
 * Names the error kinds as an enum whose members carry explicit, consecutive values from 0 to 10.
 */
namespace CyroRo.Server
{
    internal enum ErrorFactoryId
    {
        /// <summary>
        /// Explicit values keep each member's number fixed if members are added or reordered.
        /// </summary>
        Host_FormatDatabaseNewer   = 0,
        Host_FormatDatabaseOlder   = 1,
        Host_FormatUnknown         = 2,
        Host_GeneralOpenError      = 3,
        Logic_CannotAddWorkItem_ContainerTask = 4,
        Logic_CannotDeleteTaskWhileRunning = 5,
        Logic_CannotMakeContainer_IsRunning = 6,
        Logic_CannotMakeContainer_WorkItems = 7,
        Logic_CannotStart_ContainerTask = 8,
        Logic_DuplicateTaskName = 9,
        Logic_PinnedCannotBeContainers = 10,
   }
}
