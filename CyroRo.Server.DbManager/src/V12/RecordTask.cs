/*
 * Holds one task row of the version 1.2 schema; it matches the version 1.0 RecordTask except that
 * it has no TSK_PRJ_ID column.
 */
using Soldetix.Raldalor.Types;

namespace CyroRo.Server.V12
{
    public sealed class RecordTask
    {
        public RaldalorInt TSK_ID { get; set; }
        public RaldalorInt TSK_TSK_ID { get; set; }
        public RaldalorDate TSK_CREATED { get; set; }
        public RaldalorBoolean TSK_QUICK_LINK { get; set; }

        private RaldalorString tskName;
        public RaldalorString TSK_NAME { 
            get { return tskName;}
            set {
                // Names longer than MaxFieldLength.TaskName are reported with record, column,
                // actual length and limit; a name at exactly the limit passes.
                if (value.Length > MaxFieldLength.TaskName) DatabaseLayerCore.RaiseExceptionOnStringInitExceedsMaxChars("RecordTask","TSK_NAME",value.Length, MaxFieldLength.TaskName);
                tskName = value;
            }
        }

        private RaldalorString tskDescription;
        public RaldalorString TSK_DESCRIPTION { 
            get { return tskDescription;}
            set {
                // Same check for the description, against MaxFieldLength.TaskDescription.
                if (value.Length > MaxFieldLength.TaskDescription) DatabaseLayerCore.RaiseExceptionOnStringInitExceedsMaxChars("RecordTask","TSK_DESCRIPTION",value.Length, MaxFieldLength.TaskDescription);
                tskDescription = value;
            }
        }

    }
}
