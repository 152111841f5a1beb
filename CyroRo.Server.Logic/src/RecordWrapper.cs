/*
 * Copies V15 database, task, work item and job records into their DTO counterparts, field by
 * field. The database, task and work item overloads reject a null record by throwing the exception
 * from RaldalorAssert.ParameterIsNull, labelled with the overload it came from. The job overload
 * maps a null record to null instead. TaskCache wraps its cached records here and then sets Path
 * itself, because Wrap leaves it unset.
 */
using System;

using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;


namespace CyroRo.Server
{
    internal static class RecordWrapper
    {
        // Record database to DTO
        internal static DtoDatabase Wrap(V15.RecordDatabase recordDatabase)
        {
            if (recordDatabase == null)
            {
                throw RaldalorAssert.ParameterIsNull("RecordWrapper.Wrap#RecordDatabase", "recordDatabase");
            }

            // Sid is unwrapped to its native value through ValueNative, while Guid and Version are
            // copied as they are.
            return new DtoDatabase
            {
                Guid = recordDatabase.DB_GUID,
                Sid = recordDatabase.DB_SID.ValueNative,
                Version = recordDatabase.DB_VERSION
            };
        }

        // Record task to DTO
        internal static DtoTask Wrap(V15.RecordTask recordTask)
        {
            if (recordTask == null)
            {
                throw RaldalorAssert.ParameterIsNull("RecordWrapper.Wrap#RecordTask", "recordTask");
            }

            // Record names differ from DTO names here: TSK_SHORTCUT becomes IsPinned and
            // TSK_CONTAINER becomes IsContainer.
            return new DtoTask
            {
                DateCreated = recordTask.TSK_CREATED,
                Description = recordTask.TSK_DESCRIPTION,
                Id = recordTask.TSK_ID,
                IsContainer = recordTask.TSK_CONTAINER,
                IsPinned = recordTask.TSK_SHORTCUT,
                ParentId = recordTask.TSK_PARENT_ID,
                Name = recordTask.TSK_NAME
            };
        }


        // Record work item to DTO
        internal static DtoWorkItem Wrap(V15.RecordWorkItem recordWorkItem)
        {
            if (recordWorkItem == null)
            {
                throw RaldalorAssert.ParameterIsNull("RecordWrapper.Wrap#RecordWorkItem", "recordWorkItem");
            }

            return new DtoWorkItem
            {
                Id = recordWorkItem.ACT_ID,
                TaskId = recordWorkItem.ACT_TSK_ID,
                Description = recordWorkItem.ACT_DESCRIPTION,
                Started = recordWorkItem.ACT_STARTED,
                Finished = recordWorkItem.ACT_FINISHED
            };
        }


        // Record job to DTO
        internal static DtoJob Wrap(V15.RecordJob recordJob)
        {
            // This overload has no null guard, so a missing job record yields a null DTO and
            // callers must test the result.
            DtoJob dtoJob = null;

            if (recordJob != null)
            {
                dtoJob = new DtoJob();
                dtoJob.TaskId = recordJob.JOB_TSK_ID;
                dtoJob.Started = recordJob.JOB_STARTED;
                dtoJob.Description = recordJob.JOB_DESCRIPTION;
            }

            return dtoJob;
        }
    }
}
