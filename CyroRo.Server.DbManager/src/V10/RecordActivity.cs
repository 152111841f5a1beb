/*
 * One V10 activity row: id, task id, start and finish dates, and a description whose setter checks
 * its length before storing.
 */
using Soldetix.Raldalor.Types;

namespace CyroRo.Server.V10
{
    public sealed class RecordActivity
    {
        // variables
        RaldalorString activityDescription;

        // public properties
        public RaldalorInt ACT_ID { get; set; }
        public RaldalorInt ACT_TSK_ID { get; set; }
        public RaldalorDate ACT_DT_STARTED { get; set; }
        public RaldalorDate ACT_DT_FINISHED { get; set; }
        public RaldalorString ACT_DESCRIPTION
        {
            get { return this.activityDescription; }
            set
            {
                // The test is strictly greater than, so a 255-character description passes, while
                // 256 characters calls the helper with 256 and 255.
                if (value.Length > MaxFieldLength.ActivityDescription)
                    DatabaseLayerCore.RaiseExceptionOnStringInitExceedsMaxChars("RecordActivity", "ACT_DESCRIPTION", value.Length, MaxFieldLength.ActivityDescription);
                this.activityDescription = value;
            }
        }
    }
}
