/*
 * Holds one work item row with public id, task id, start and finish properties; the description
 * setter enforces a length limit, including for records RecordFactory reads from the database.
 */
namespace CyroRo.Server.V15
{
    using Soldetix.Raldalor.Types;

    public sealed class RecordWorkItem
    {
        private RaldalorString workItemDescription;

        public RaldalorInt  ACT_ID          { get; set; }
        public RaldalorInt  ACT_TSK_ID      { get; set; }
        public RaldalorDate ACT_STARTED     { get; set; }
        public RaldalorDate ACT_FINISHED    { get; set; }
        
        public RaldalorString ACT_DESCRIPTION
        {
            get
            {
                return workItemDescription;
            }
            set
            {
                // The helper always throws, so an over-long description never reaches the field
                // and the previous value stays.
                if(value.Length > MaxFieldLength.WorkItemDescription)
                    DatabaseLayerCore.RaiseExceptionOnStringInitExceedsMaxChars(
                        "RecordWorkItem", "ACT_DESCRIPTION", value.Length, MaxFieldLength.WorkItemDescription);
                workItemDescription = value;
            }
        }
    }
}
