/*
 * Holds at most one job record, possibly none, and answers questions about it: whether a job
 * exists, which task it refers to, and whether it is running, judged by a non-null JOB_STARTED.
 * Instances come only from MakeInstance, which stores whatever record it is given, null included.
 * OpJobSet and OpJobDelete replace or clear the record. OpJobStarted and OpJobStopped instead
 * change fields on the held record in place, and they throw through RaldalorAssert when no record
 * is held.
 */
using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;
using CyroRo.Server.V15;

namespace CyroRo.Server
{
    /// <summary>
    /// Data storage to handle only a single job record.
    /// </summary>
    internal sealed class JobCache
    {
        #region Instance Control

        private JobCache()
        {
            cachedRecord  = null;
        }

        internal static JobCache MakeInstance(RecordJob recordJob)
        {
            JobCache instance = new JobCache();
            instance.Initialize(recordJob);
            return instance;
        }

        private void Initialize(RecordJob recordJob)
        {
            cachedRecord  = recordJob;
        }

        #endregion // Instance Control

        #region Test Members

        internal bool HasPresentTask
        {
            get {
                return (cachedRecord != null);
            }
        }

        internal RaldalorInt PresentTaskId
        {
            get {
                // With no record this returns RaldalorInt.Null rather than throwing, so callers
                // test for null.
                return ((cachedRecord == null)
                            ? RaldalorInt.Null
                            : cachedRecord.JOB_TSK_ID);
            }
        }

        internal bool IsRunning
        {
            get {
                return ((cachedRecord == null) ? false : cachedRecord.JOB_STARTED.IsNotNull);
            }
        }

        #endregion // Test Members

        /// <summary>
        /// Passes the held record, which may be null, to RecordFactory.MakeInstanceOfJob. GetJob
        /// below instead returns the held object itself, so a caller's edits to it show up here.
        /// </summary>
        internal RecordJob GetJobCopy()
        {
            return RecordFactory.MakeInstanceOfJob(cachedRecord);
        }

        internal RecordJob GetJob()
        {
            return cachedRecord;
        }

        #region Manipulation Operations

        internal void OpJobDelete()
        {
            cachedRecord = null;
        }

        internal void OpJobSet(RecordJob recordJob)
        {
            cachedRecord = recordJob;
        }

        internal void OpJobStarted(RaldalorDate jobStartedTime, RaldalorString jobDescription)
        {
            if (cachedRecord == null) {
                throw RaldalorAssert.VariableIsNull("JobCache.OpJobStarted", "recordJob");
            }

            // Once JOB_STARTED holds a non-null date, IsRunning reports true.
            cachedRecord.JOB_STARTED      = jobStartedTime;
            cachedRecord.JOB_DESCRIPTION  = jobDescription;
        }

        internal void OpJobStopped()
        {
            if (cachedRecord == null) {
                throw RaldalorAssert.VariableIsNull("JobCache.OpJobStopped", "recordJob");
            }

            // Only the start time is cleared and JOB_DESCRIPTION keeps its last value. IsRunning
            // then reports false.
            cachedRecord.JOB_STARTED      = RaldalorDate.Null;
        }

        #endregion // Manipulation Operations

        /// <summary>
        /// The cached job record (if any).
        /// </summary>
        private RecordJob cachedRecord;
    }
}
