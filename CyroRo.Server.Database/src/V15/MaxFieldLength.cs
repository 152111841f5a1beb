/*
 * Fixes maximum field lengths: the three descriptions allow 255, task names 64, and DatabaseSid 8.
 */
namespace CyroRo.Server.V15
{
    internal static class MaxFieldLength
    {
        public const int DatabaseSid = 8;
        public const int JobDescription = 255;
        public const int TaskDescription = 255;
        public const int TaskName = 64;
        public const int WorkItemDescription = 255;
    }
}
