/*
 * Pairs a prefix string with a name, as ILogicTier.GetTaskPrefix returns.
 */
using System;

namespace CyroRo.Server
{
    public sealed class TaskPrefix
    {
        public String Prefix;
        public String Name;
    }
}
