/*
 * Reads a V12 database through the connection held by the DatabaseLayerCore base, and instances
 * come only from MakeInstance, which rejects a null database. Each method loads a command by its
 * QueryName, runs it and maps rows with the V12 RecordFactory. Tasks arrive by callback or into a
 * list, activities as a lazy sequence, the work-item count as a scalar, and the current job as one
 * record or null.
 */
using Soldetix.Raldalor;
using System.Collections.Generic;
using CyroRo.Server.V12.Library;
using Soldetix.Raldalor.Data;
using System.Data;

namespace CyroRo.Server.V12
{
    public sealed class DatabaseTier
        : DatabaseLayerCore
    {
        // constructors
        private DatabaseTier(IRaldalorDatabase RaldalorDatabase)
            : base(RaldalorDatabase)
        { }

        public static DatabaseTier MakeInstance(IRaldalorDatabase RaldalorDatabase)
        {
            if (RaldalorDatabase == null)
				throw RaldalorAssert.ParameterIsNull("DatabaseTier.MakeInstance", "RaldalorDatabase");

            return new DatabaseTier(RaldalorDatabase);
        }

        // methods

        public void TaskEnumerate(IList<RecordTask> taskList)
        {
            if (taskList == null)
				throw RaldalorAssert.ParameterIsNull("DatabaseTier.TaskEnumerate", "taskList");

            // Appends each task in reader order and leaves existing list items in place.
            TaskEnumerate(task => taskList.Add(task));
        }

        public void TaskEnumerate(System.Action<RecordTask> taskEnumProc)
        {
            if (taskEnumProc == null)
				throw RaldalorAssert.ParameterIsNull("DatabaseTier.TaskEnumerate", "taskEnumProc");

            // The callback runs for each row while the command and reader are still open; an
            // exception from it ends the loop and disposes both.
            using (var cmd = base.RaldalorDatabase.CreateCommand(DatabaseLayerCore.LoadCommand(QueryName.TaskEnumerate)))
            using (var dataReader = cmd.ExecuteReader(false))
                while (dataReader.Read())
                    taskEnumProc(RecordFactory
                        .MakeInstanceOfTask(dataReader));
        }

        public int WorkItemCount()
        {
            using (var cmd = base.RaldalorDatabase.CreateCommand(DatabaseLayerCore.LoadCommand(QueryName.WorkItemCount)))
                return cmd.ExecuteScalar<int>();
        }

        public IEnumerable<RecordActivity> WorkItemEnumerate()
        {
            // Because this is an iterator, nothing runs until enumeration starts and the reader
            // stays open between items; ending a foreach early disposes it through these using
            // blocks.
            using (IRaldalorCommand raldalorCommand = base.RaldalorDatabase.CreateCommand(DatabaseLayerCore.LoadCommand(QueryName.WorkItemEnumerate)))
            using (IDataReader dataReader = raldalorCommand.ExecuteReader(false))
                while (dataReader.Read())
                    yield return RecordFactory.MakeInstanceOfActivity(dataReader);
        }

        public RecordCurrentTask JobQuery()
        {
            // Only the first row is mapped; an empty result gives null.
            using (var cmd = base.RaldalorDatabase.CreateCommand(DatabaseLayerCore.LoadCommand(QueryName.JobQuery)))
            using (var dataReader = cmd.ExecuteReader(false))
                if (dataReader.Read())
                    return RecordFactory.MakeInstanceOfCurrentTask(dataReader);
                else
                    return null;
        }
    }
}
