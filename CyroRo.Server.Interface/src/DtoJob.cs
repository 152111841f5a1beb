/*
 * Job data, plus an extension method that reports whether a job is running.
 */
using Soldetix.Raldalor.Types;
using System;

namespace CyroRo.Server
{
    public sealed class DtoJob
    {
        public RaldalorInt TaskId;
        public RaldalorDate Started;
        public RaldalorString Description;        
    }

    public static class DtoJobCex
    {
        public static Boolean IsRunning(this DtoJob job)
        {
            // A null job, or one whose Started date is null, counts as not running.
            return job != null && job.Started.IsNotNull;
        }
    }
}
