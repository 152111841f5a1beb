/*
 * Holds one job row; only JOB_DESCRIPTION is guarded, and rows built from the database by
 * RecordFactory go through the same setter.
 */
namespace CyroRo.Server.V15
{
    using Soldetix.Raldalor.Types;

    public sealed class RecordJob
    {
        private RaldalorString jobDescription;

        public RaldalorInt JOB_TSK_ID      { get; set; }
        public RaldalorDate JOB_STARTED    { get; set; }

        public RaldalorString JOB_DESCRIPTION
        {
            get
            {
                return jobDescription;
            }
            set
            {
                // A value longer than MaxFieldLength.JobDescription throws before assignment,
                // leaving the old value; a value of exactly that length is kept.
                if(value.Length > MaxFieldLength.JobDescription)
                    DatabaseLayerCore.RaiseExceptionOnStringInitExceedsMaxChars(
                        "RecordJob", "JOB_DESCRIPTION", value.Length, MaxFieldLength.JobDescription);
                jobDescription = value;
            }
        }
    }
}
