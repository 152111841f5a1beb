/*
 * Reads records from a version 1.0 database. Each query is fetched by name through LoadCommand and
 * run as a command on the wrapped RaldalorDatabase, and rows become records through RecordFactory.
 * The list overloads of ProjectEnumerate and TaskEnumerate feed the callback overloads, which do
 * the reading. WorkItemEnumerate streams rows lazily, while WorkItemCount and JobQuery each return
 * a single value.
 */
using System;
using System.Collections.Generic;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Data;
using V10Lib = CyroRo.Server.V10.Library;

namespace CyroRo.Server.V10
{
    public sealed class DatabaseTier : DatabaseLayerCore
    {
        /// <summary>
        /// The constructor is private, so MakeInstance is the way in; it rejects a null database
        /// before building the tier.
        /// </summary>
        private DatabaseTier(IRaldalorDatabase RaldalorDatabase) : base(RaldalorDatabase){}

        public static DatabaseTier MakeInstance(IRaldalorDatabase RaldalorDatabase)
        {
            if (RaldalorDatabase == null) throw RaldalorAssert.ParameterIsNull("DatabaseTier.MakeInstance", "RaldalorDatabase");

            return new DatabaseTier(RaldalorDatabase);
        }

        /// <summary>
        /// Appends to the caller's list without clearing it, so items already present stay ahead of
        /// the projects read.
        /// </summary>
        public void ProjectEnumerate(IList<RecordProject> projectList)
        {
            if (projectList == null) throw RaldalorAssert.ParameterIsNull("DatabaseTier.ProjectEnumerate", "projectList");

            ProjectEnumerate((RecordProject project) => projectList.Add(project));
        }

        /// <summary>
        /// The callback runs once per row in reader order, and both using blocks dispose the
        /// command and reader even if the callback throws.
        /// </summary>
        public void ProjectEnumerate(Action<RecordProject> projectEnumProc)
        {
            if (projectEnumProc == null) throw RaldalorAssert.ParameterIsNull("DatabaseTier.RecordProject", "projectEnumProc");
     
            using (var raldalorCommand = this.RaldalorDatabase.CreateCommand(LoadCommand(V10Lib.QueryName.ProjectEnumerate)))
            {   
                using (var dataReader = raldalorCommand.ExecuteReader(false))
                {
                    while(dataReader.Read()) 
                    {
                        projectEnumProc(RecordFactory.MakeInstanceOfProject(dataReader));
                    }
                }
            }   
        }

        public void TaskEnumerate(IList<RecordTask> taskList)
        {
            if (taskList == null) throw RaldalorAssert.ParameterIsNull("DatabaseTier.TaskEnumerate", "taskList");

            TaskEnumerate((RecordTask task) => taskList.Add(task));
        }

        public void TaskEnumerate(Action<RecordTask> taskEnumProc)
        {
            if (taskEnumProc == null) throw RaldalorAssert.ParameterIsNull("DatabaseTier.TaskEnumerate", "taskEnumProc");
     
            using (var raldalorCommand = this.RaldalorDatabase.CreateCommand(LoadCommand(V10Lib.QueryName.TaskEnumerate)))
            {   
                using (var dataReader = raldalorCommand.ExecuteReader(false))
                {
                    while(dataReader.Read()) 
                    {
                        taskEnumProc(RecordFactory.MakeInstanceOfTask(dataReader));
                    }
                }
            }   
        }

        public int WorkItemCount()
        {
            using (var raldalorCommand = this.RaldalorDatabase.CreateCommand(LoadCommand(V10Lib.QueryName.WorkItemCount)))
            {   
                return raldalorCommand.ExecuteScalar<int>();
            }
        }

        /// <summary>
        /// An iterator: no query runs until the first MoveNext, and the command and reader stay
        /// open between yields until enumeration ends or the enumerator is disposed, so the
        /// database work stays open while the caller loops.
        /// </summary>
        public IEnumerable<RecordActivity> WorkItemEnumerate()
        {
            using (var raldalorCommand = this.RaldalorDatabase.CreateCommand(LoadCommand(V10Lib.QueryName.WorkItemEnumerate)))
            {   
                using (var dataReader = raldalorCommand.ExecuteReader(false))
                {
                    while(dataReader.Read()) 
                    {
                        yield return RecordFactory.MakeInstanceOfActivity(dataReader);
                    }
                }
            }   
        }

        public RecordCurrent JobQuery()
        {
            using (var raldalorCommand = this.RaldalorDatabase.CreateCommand(LoadCommand(V10Lib.QueryName.JobQuery)))
            {   
                using (var dataReader = raldalorCommand.ExecuteReader(false))
                {
                    // Only the first row is read: an empty result gives null, and any further rows
                    // are ignored.
                    return dataReader.Read() ? RecordFactory.MakeInstanceOfCurrent(dataReader) : null;
                }
            }
        }

    }
}
