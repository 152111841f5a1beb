/*
 * One V10 current-job row: task id, start date and a description limited to
 * MaxFieldLength.CurrDescription (50) characters.
 */
using Soldetix.Raldalor.Types;

namespace CyroRo.Server.V10
{
    public sealed class RecordCurrent
    {
        // variables
        RaldalorString currDescription;

        // public properties
        public RaldalorInt CURR_TSK_ID { get; set; }
        public RaldalorDate CURR_STARTED { get; set; }
        public RaldalorString CURR_DESCRIPTION
        {
            get { return this.currDescription; }
            set {
                // A 51-character description triggers the helper call with 51 and 50; exactly 50
                // does not.
                if (value.Length > MaxFieldLength.CurrDescription)
					DatabaseLayerCore.RaiseExceptionOnStringInitExceedsMaxChars("RecordCurrent", "CURR_DESCRIPTION", value.Length, MaxFieldLength.CurrDescription);
                this.currDescription = value;
            }
        }
    }
}
