/*
 * Holds the version 1.2 current-task row: task id, start date and a description whose setter
 * reports values longer than MaxFieldLength.CurrDescription through DatabaseLayerCore.
 */
using Soldetix.Raldalor.Types;

namespace CyroRo.Server.V12
{
    public sealed class RecordCurrentTask
    {
        public RaldalorInt CURR_TSK_ID { get; set; }
        public RaldalorDate CURR_STARTED { get; set; }

        private RaldalorString currDescription;
        public RaldalorString CURR_DESCRIPTION { 
            get { return currDescription;}
            set {
                if (value.Length > MaxFieldLength.CurrDescription) DatabaseLayerCore.RaiseExceptionOnStringInitExceedsMaxChars("RecordCurrentTask","CURR_DESCRIPTION", value.Length, MaxFieldLength.CurrDescription);
                currDescription = value;
            }
        }
    }
}
