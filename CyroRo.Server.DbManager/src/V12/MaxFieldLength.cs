/*
 * Character limits the V12 record setters check; a value exactly at the limit is accepted.
 */
namespace CyroRo.Server.V12
{
    internal static class MaxFieldLength
    {
        internal const int TaskDescription = 255;
        internal const int TaskName = 64;
        internal const int ActivityDescription = 255;
        internal const int CurrDescription = 255;
        internal const int VersionStr = 20;
    }
}
