/*
 * Builds the Raldalor error values for database version checks and for file extensions. Each
 * method pairs one ErrorFactoryId with its ErrorFactoryResx text through RaldalorErr.Mk and
 * returns the error without throwing it.
 */
using Soldetix.Raldalor;

namespace CyroRo.Server
{
    static class ErrorFactory
    {
        internal static IRaldalorErr UndeterminedVersion() 
        { return RaldalorErr.Mk(ErrorFactoryId.VersionUndetermined, ErrorFactoryResx.VersionUndetermined); }

        internal static IRaldalorErr NoConversionRequired() 
        { return RaldalorErr.Mk(ErrorFactoryId.VersionSame, ErrorFactoryResx.VersionSame); }

        internal static IRaldalorErr SourceIsNewer() 
        { return RaldalorErr.Mk(ErrorFactoryId.VersionNewer, ErrorFactoryResx.VersionNewer); }

        internal static IRaldalorErr UnknownVersion() 
        { return RaldalorErr.Mk(ErrorFactoryId.VersionUnsupported, ErrorFactoryResx.VersionUnsupported); }

        /// <summary>
        /// Unlike the fixed-text errors above, this one and the next also hand the offending value
        /// to RaldalorErr.Mk.
        /// </summary>
        internal static IRaldalorErr CannotConvertFromVersion(DatabaseVer databaseVer) 
        { return RaldalorErr.Mk(ErrorFactoryId.CannotConvertFromVersion, ErrorFactoryResx.CannotConvertFromVersion, databaseVer); }

        internal static IRaldalorErr UnknownDatabaseFileExtension(string extension) 
        { return RaldalorErr.Mk(ErrorFactoryId.UnknownDatabaseFileExtension, ErrorFactoryResx.UnknownDatabaseFileExtension, extension); } 
    }
}
