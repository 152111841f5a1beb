/*
 * Builds the error values for the server's host checks and task-logic checks. Every method hands
 * RaldalorErr.Mk an ErrorFactoryId entry and an ErrorFactoryResx text, plus a caught exception, a
 * single detail value, or both, where the method takes them. The class keeps no state, so the
 * methods can be called in any order. The id and the text come from separately declared names, and
 * for the Host_ methods the text keys use a different prefix, so renaming one does not rename the
 * other.
 */
using System;
using Soldetix.Raldalor;

namespace CyroRo.Server
{
    /// <summary>
    /// Create complete error information for specific errors.
    /// </summary>
    internal static class ErrorFactory
    {
        /// <summary>
        /// The database version is passed after the resource text, and no exception is attached.
        /// </summary>
        internal static IRaldalorErr Host_FormatDatabaseNewer(Version thisDatabaseVersion)
        {
            return RaldalorErr.Mk(ErrorFactoryId.Host_FormatDatabaseNewer,
                              ErrorFactoryResx.Business_FormatDatabaseNewer,
                              thisDatabaseVersion);
        }

        internal static IRaldalorErr Host_FormatDatabaseOlder(Version thisDatabaseVersion)
        {
            return RaldalorErr.Mk(ErrorFactoryId.Host_FormatDatabaseOlder,
                              ErrorFactoryResx.Business_FormatDatabaseOlder,
                              thisDatabaseVersion);
        }

        /// <summary>
        /// Used when the database format could not be read at all: only the exception travels with
        /// the error, with no version or path.
        /// </summary>
        internal static IRaldalorErr Host_FormatUnknown(Exception ex)
        {
            return RaldalorErr.Mk(ErrorFactoryId.Host_FormatUnknown, ex,
                              ErrorFactoryResx.Business_FormatUnknown);
        }

        /// <summary>
        /// Both the exception and the database path go to Mk: the exception comes before the
        /// resource text and the path after it.
        /// </summary>
        internal static IRaldalorErr Host_GeneralOpenError(Exception ex, string databasePath)
        {
            return RaldalorErr.Mk(ErrorFactoryId.Host_GeneralOpenError, ex,
                              ErrorFactoryResx.Business_GeneralOpenError,
                              databasePath);
        }

        /// <summary>
        /// Carries the path of the task that refused the work item. The start check below takes its
        /// path the same way.
        /// </summary>
        internal static IRaldalorErr Logic_CannotAddWorkItem_ContainerTask(string taskPath)
        {
            return RaldalorErr.Mk(ErrorFactoryId.Logic_CannotAddWorkItem_ContainerTask,
                              ErrorFactoryResx.Logic_CannotAddWorkItem_ContainerTask,
                              taskPath);
        }

        /// <summary>
        /// Takes no arguments, so the error holds only its id and fixed text. The same holds for
        /// the other parameterless methods here.
        /// </summary>
        internal static IRaldalorErr Logic_CannotDeleteTaskWhileRunning()
        {
            return RaldalorErr.Mk(ErrorFactoryId.Logic_CannotDeleteTaskWhileRunning,
                              ErrorFactoryResx.Logic_CannotDeleteTaskWhileRunning);
        }

        internal static IRaldalorErr Logic_CannotMakeContainer_IsRunning()
        {
            return RaldalorErr.Mk(ErrorFactoryId.Logic_CannotMakeContainer_IsRunning,
                              ErrorFactoryResx.Logic_CannotMakeContainer_IsRunning);

        }

        internal static IRaldalorErr Logic_CannotMakeContainer_WorkItems()
        {
            return RaldalorErr.Mk(ErrorFactoryId.Logic_CannotMakeContainer_WorkItems,
                              ErrorFactoryResx.Logic_CannotMakeContainer_WorkItems);
        }

        internal static IRaldalorErr Logic_CannotStart_ContainerTask(string taskPath)
        {
            return RaldalorErr.Mk(ErrorFactoryId.Logic_CannotStart_ContainerTask,
                              ErrorFactoryResx.Logic_CannotStart_ContainerTask,
                              taskPath);
        }

        /// <summary>
        /// Carries the offending task name rather than a path.
        /// </summary>
        internal static IRaldalorErr Logic_DuplicateTaskName(string taskName)
        {
            return RaldalorErr.Mk(ErrorFactoryId.Logic_DuplicateTaskName,
                              ErrorFactoryResx.Logic_DuplicateTaskName,
                              taskName);
        }

        internal static IRaldalorErr Logic_PinnedCannotBeContainers()
        {
            return RaldalorErr.Mk(ErrorFactoryId.Logic_PinnedCannotBeContainers,
                              ErrorFactoryResx.Logic_PinnedCannotBeContainers);
        }
    }
}
