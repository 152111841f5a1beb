/*
 * Header data of the running database, as ILogicTier.GetDatabaseDto returns it.
 */
using System;

namespace CyroRo.Server
{
    public sealed class DtoDatabase
    {
        public Version Version;
        public Guid Guid;
        public string Sid;
    }
}
