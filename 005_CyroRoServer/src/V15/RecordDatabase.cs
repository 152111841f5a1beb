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
                if (value.Length > 8)
                    DatabaseLayerCore.RaiseExceptionOnStringInitExceedsMaxChars(
                        "RecordDatabase", "DB_SID", value.Length, 8);
                sid = value;
            }
        }
    }
}
