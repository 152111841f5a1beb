/*
 * Kinds of version and conversion errors, such as a database whose version is unsupported, newer
 * or the same.
 */
using Soldetix.Raldalor;
using Soldetix.Raldalor.Data;

namespace CyroRo.Server
{
    public enum ErrorFactoryId
    {
        CannotConvertFromVersion,
        UnknownDatabaseFileExtension,
        VersionUndetermined,
        VersionUnsupported,
        VersionNewer,
        VersionSame
    }
}
