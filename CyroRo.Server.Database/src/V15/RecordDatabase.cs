/*
 * Holds a database's version, GUID and SID, and checks the SID's length against
 * MaxFieldLength.DatabaseSid in its setter before storing it.
 */
namespace CyroRo.Server.V15
{
    using System;
    using Soldetix.Raldalor.Types;

    /// <summary>
    /// Database identity. The SID setter throws above 8 characters.
    /// </summary>
    public sealed class RecordDatabase
    {
        private RaldalorString sid;

        public Version  DB_VERSION { get; set; }
        public Guid     DB_GUID    { get; set; }

        public RaldalorString DB_SID
        {
            get
            {
                return sid;
            }
            set
            {
                // The test is strict greater-than, so a value exactly at the limit passes and is
                // stored.
                if (value.Length > MaxFieldLength.DatabaseSid)
                    DatabaseLayerCore.RaiseExceptionOnStringInitExceedsMaxChars(
                        "RecordDatabase", "DB_SID", value.Length, MaxFieldLength.DatabaseSid);
                sid = value;
            }
        }
    }
}
