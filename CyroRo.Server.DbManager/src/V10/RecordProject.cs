/*
 * One V10 project row. The id, creation date and archival flag are plain properties. Name and
 * description go through setters that compare the length against MaxFieldLength.PrjName (32) and
 * PrjDescription (255) and call the shared helper when the limit is exceeded.
 */
using Soldetix.Raldalor.Types;

namespace CyroRo.Server.V10
{
    public sealed class RecordProject
    {
        // variables
        RaldalorString prjName;
        RaldalorString prjDescription;

        // public properties
        public RaldalorInt PRJ_ID { get; set; }
        public RaldalorDate PRJ_CREATED { get; set; }
        public RaldalorBoolean PRJ_ARCHIVAL { get; set; }
        public RaldalorString PRJ_NAME
        {
            get { return this.prjName; }
            set
            {
                // Example: a 33-character name calls the helper with 33 and 32; a 32-character
                // name does not.
                if (value.Length > MaxFieldLength.PrjName)
					DatabaseLayerCore.RaiseExceptionOnStringInitExceedsMaxChars("RecordProject", "PRJ_NAME", value.Length, MaxFieldLength.PrjName);
                this.prjName = value;
            }
        }
        public RaldalorString PRJ_DESCRIPTION
        {
            get { return this.prjDescription; }
            set
            {
                if (value.Length > MaxFieldLength.PrjDescription)
					DatabaseLayerCore.RaiseExceptionOnStringInitExceedsMaxChars("RecordProject", "PRJ_DESCRIPTION", value.Length, MaxFieldLength.PrjDescription);
                this.prjDescription = value;
            }
        }
    }
}
