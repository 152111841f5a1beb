/*
 * Holds one task row of the version 1.0 schema as Raldalor-typed columns; the name and description
 * setters check length before storing.
 */
using Soldetix.Raldalor.Types;

namespace CyroRo.Server.V10
{
    public sealed class RecordTask
    {
        public RaldalorInt TSK_ID { get; set; }
        public RaldalorInt TSK_TSK_ID { get; set; }
        public RaldalorInt TSK_PRJ_ID { get; set; }
        public RaldalorDate TSK_CREATED { get; set; }
        public RaldalorBoolean TSK_QUICK_LINK { get; set; }

        private RaldalorString tskName;
        public RaldalorString TSK_NAME { 
            get { return tskName;}
            set {
                // A value longer than MaxFieldLength.TaskName is reported with the record name,
                // column, actual length and limit; a value at exactly the limit is accepted.
                if (value.Length > MaxFieldLength.TaskName) DatabaseLayerCore.RaiseExceptionOnStringInitExceedsMaxChars("RecordTask","TSK_NAME",value.Length, MaxFieldLength.TaskName);
                tskName = value;
            }
        }

        private RaldalorString tskDescription;
        public RaldalorString TSK_DESCRIPTION { 
            get { return tskDescription;}
            set {
                // Same check as TSK_NAME, against MaxFieldLength.TaskDescription.
                if (value.Length > MaxFieldLength.TaskDescription) DatabaseLayerCore.RaiseExceptionOnStringInitExceedsMaxChars("RecordTask","TSK_DESCRIPTION",value.Length, MaxFieldLength.TaskDescription);
                tskDescription = value;
            }
        }

    }
}
