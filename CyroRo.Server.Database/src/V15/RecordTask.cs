/*
 * Holds one task row as typed fields. Only the name and the description are validated: their
 * setters compare the new value's length with a MaxFieldLength limit and call DatabaseLayerCore to
 * report an overlong value before storing it.
 */
namespace CyroRo.Server.V15
{
    using Soldetix.Raldalor.Types;

    /// <summary>
    /// Task record. The name is limited to 64 characters (0x40) and the description to 255 (0xff);
    /// longer values throw in the setter.
    /// </summary>
    public sealed class RecordTask
    {
        /// <summary>
        /// Backing fields are needed only for the two validated string properties; the remaining
        /// fields are plain auto-properties.
        /// </summary>
        private RaldalorString tskName;
        private RaldalorString tskDescription;

        public RaldalorInt       TSK_ID                 { get; set; }
        public RaldalorInt       TSK_PARENT_ID          { get; set; }
        public RaldalorInt       TSK_ORDER              { get; set; }
        public RaldalorDate      TSK_CREATED            { get; set; }
        public RaldalorBoolean   TSK_SHORTCUT           { get; set; }
        public RaldalorBoolean   TSK_CONTAINER          { get; set; }

        public RaldalorString TSK_NAME
        {
            get
            {
                return tskName;
            }
            set
            {
                // The comparison is strict, so a name exactly at the limit is stored and one
                // character more is reported.
                if(value.Length > MaxFieldLength.TaskName)
                    DatabaseLayerCore.RaiseExceptionOnStringInitExceedsMaxChars(
                        "RecordTask", "TSK_NAME", value.Length, MaxFieldLength.TaskName);
                tskName = value;
            }
        }

        public RaldalorString TSK_DESCRIPTION
        {
            get
            {
                return tskDescription;
            }
            set
            {
                // The same strict rule applies to the description, using its own limit.
                if(value.Length > MaxFieldLength.TaskDescription)
                    DatabaseLayerCore.RaiseExceptionOnStringInitExceedsMaxChars(
                        "RecordTask", "TSK_DESCRIPTION", value.Length, MaxFieldLength.TaskDescription);
                tskDescription = value;
            }
        }
    }
}
