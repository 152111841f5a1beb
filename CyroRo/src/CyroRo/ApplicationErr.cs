/*
 * Provides factory methods for application errors, each passing a caught exception and a resource
 * message to RaldalorErr.Mk, with the file name added for export saves.
 */
namespace CyroRo {

    using System;

    using Soldetix.Raldalor;

    internal static class ApplicationErr {

        internal static IRaldalorErr NewVersionCheckFailed(Exception innerExc)
        {
            return RaldalorErr.Mk(innerExc, ApplicationResx.NewVersionCheckFailed);
        }
        internal static IRaldalorErr CannotSaveExportFile(string exportFileName, Exception innerExc)
        {
            return RaldalorErr.Mk(innerExc, ApplicationResx.CannotSaveExportFile, exportFileName);
        }
    }
}
