/*
 * Stores and reads the job row. Add, update, query and delete each load their SQL text by query
 * name, and the writes bind the job's task id, start and description and expect exactly one
 * affected row. JobVerify runs before any write, so a null job or a null task id throws before a
 * command is created.
 */
namespace CyroRo.Server.V15
{
    using System.Data;

    using Soldetix.Raldalor;
    using Soldetix.Raldalor.Data;
    using Soldetix.Raldalor.Types;

    using CyroRo.Server.V15.Library;

    public sealed partial class DatabaseLayer : DatabaseLayerCore
    {
        private void JobVerify(RecordJob job)
        {
            if(ReferenceEquals(job, null))
                RaiseExceptionOnNullRecord("JOB");
            if(job.JOB_TSK_ID.IsNull)
                RaiseExceptionOnNullField("JOB.JOB_TSK_ID");
        }

        public void JobUpdate(RecordJob job)
        {
            JobVerify(job);

            using(IRaldalorCommand command = RaldalorDatabase.CreateCommand(LoadCommand(QueryName.JobUpdate)))
            {
                command.AddParam("@RunTskId", job.JOB_TSK_ID);
                command.AddParam("@RunStarted", job.JOB_STARTED);
                command.AddParam("@RunDescription", job.JOB_DESCRIPTION);

                command.ExecuteNonQuery(ExecutionDirectiveRecsNum.One);
            }
        }

        public void JobAdd(RecordJob job)
        {
            JobVerify(job);

            using(IRaldalorCommand command = RaldalorDatabase.CreateCommand(LoadCommand(QueryName.JobAdd)))
            {
                command.AddParam("@RunTskId", job.JOB_TSK_ID);
                command.AddParam("@RunStarted", job.JOB_STARTED);
                command.AddParam("@RunDescription", job.JOB_DESCRIPTION);

                command.ExecuteNonQuery(ExecutionDirectiveRecsNum.One);
            }
        }

        /// <summary>
        /// Returns null when the query yields no row; otherwise the first row's fields become a new
        /// RecordJob.
        /// </summary>
        public RecordJob JobQuery()
        {
            RecordJob job;

            using(IRaldalorCommand command = RaldalorDatabase.CreateCommand(LoadCommand(QueryName.JobQuery)))
            using(IDataReader dataReader = command.ExecuteReader(false))
                if(!dataReader.Read())
                    job = null;
                else
                    job = RecordFactory.MakeInstanceOfJob(dataReader);

            return job;
        }

        /// <summary>
        /// Takes no key, so the JobDelete SQL text alone decides which row goes; the One directive
        /// still ties the call to a single affected row.
        /// </summary>
        public void JobDelete()
        {
            using(IRaldalorCommand command = RaldalorDatabase.CreateCommand(LoadCommand(QueryName.JobDelete)))
                command.ExecuteNonQuery(ExecutionDirectiveRecsNum.One);
        }
    }
}
