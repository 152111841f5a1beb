/*
 * Builds SQL Compact files in a per-instance temporary folder, fills one through the logic tier,
 * rewrites its stored version so it reads as older, and checks what DatabaseConverter does with
 * it. CreateDatabase and OpenHost fail the test on any returned error, while SetVersion writes the
 * header row directly through the data layer. Contents flattens tasks, work items and the running
 * job into sorted strings keyed by task path, so source and target compare equal even when ids or
 * enumeration order differ. The other tests feed the source check several stored versions, a
 * current file and a wrong extension, and check the error code, the message and the version handed
 * back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CyroRo.Server;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Data;
using Soldetix.Raldalor.Types;
using Xunit;

namespace Conversion.Tests
{
    /// <summary>
    /// Conversion of SQL Compact databases as the conversion form runs it: OpenSourceDatabaseMdbOrSdf
    /// to check the source, then ConvertDatabase into a new file that LogicTierHost opens.
    /// </summary>
    public sealed class ConversionTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder and Dispose
        /// removes it with everything inside.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "Conversion.Tests." + Guid.NewGuid().ToString("N"));

        public ConversionTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // The recursive delete removes source, target and any leftovers, and can throw while a
            // file is still held open, which is why each host is disposed inside its test.
            Directory.Delete(folder, true);
        }

        private string CreateDatabase(string fileName)
        {
            string location = Path.Combine(folder, fileName);
            IRaldalorErr err = DatabaseCreator.CreateSqlCompact(location);
            // The message argument reads ErrorMessage only when err is non-null, so success never
            // dereferences null.
            Assert.True(err == null, err == null ? null : err.ErrorMessage);
            return location;
        }

        /// <summary>
        /// Stamps another version into the header row, through the data layer's own commands.
        /// </summary>
        private static void SetVersion(string location, string version)
        {
            // The UPDATE has no WHERE clause, so every row of [DATABASE] receives the new version.
            using (RaldalorDatabase db = DatabaseFactory.GetDbInstance(DatabaseEngineType.EngineSqlCompact))
            {
                Assert.Null(db.OpenConnection(DatabaseFactory.GetSpecificationSqlCompact(location, DatabaseOpenMode.ReadWrite)));
                using (IRaldalorCommand command = db.CreateCommand("UPDATE [DATABASE] SET DB_VERSION = @VERSION"))
                {
                    // The value is bound as a parameter, so even text that is not a version, such
                    // as "unreadable", is stored as given for the check test.
                    command.AddParam("@VERSION", (RaldalorString)version);
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The host is returned open, and callers dispose it with using so the file is released
        /// before conversion or cleanup.
        /// </summary>
        private static LogicTierHost OpenHost(string location)
        {
            LogicTierHost host = LogicTierHost.MakeInstance();
            IRaldalorErr err = host.Open(location);
            Assert.True(err == null, err == null ? null : err.ErrorMessage);
            return host;
        }

        private static RaldalorInt CreateTask(ILogicTier logic, RaldalorInt parentId, string name, string description, bool pinned)
        {
            // CreateTask returns only an error, null on success, so the new id is found afterwards
            // by walking the whole tree.
            Assert.Null(logic.CreateTask(parentId, name, description, false, pinned));
            foreach (DtoTask task in AllTasks(logic.GetTaskTree(), RaldalorInt.Null))
            {
                // Matching the parent as well as the name keeps equal names under different
                // parents apart; if names repeat under one parent, the first in tree order wins.
                if (task.Name.ValueNative == name && task.ParentId == parentId)
                    return task.Id;
            }
            throw new InvalidOperationException("Task not created: " + name);
        }

        /// <summary>
        /// The tree gives one level at a time: the roots for a null id, else a task's children.
        /// </summary>
        private static IEnumerable<DtoTask> AllTasks(TaskTree tree, RaldalorInt taskId)
        {
            // Pre-order walk: each task is yielded before its subtree, and a task with no children
            // yields nothing below it.
            foreach (DtoTask task in tree.EnumerateTasks(taskId))
            {
                yield return task;
                foreach (DtoTask subtask in AllTasks(tree, task.Id))
                    yield return subtask;
            }
        }

        /// <summary>
        /// Everything a database holds, by task path, so two files can be compared whatever ids
        /// and orders they gave.
        /// </summary>
        private static List<string> Contents(ILogicTier logic)
        {
            var lines = new List<string>();
            foreach (DtoTask task in AllTasks(logic.GetTaskTree(), RaldalorInt.Null))
            {
                // {3:s} is the sortable date pattern, so creation times compare to the second; a
                // null description formats as empty.
                lines.Add(string.Format("task {0} | {1} | pinned {2} | {3:s}", logic.GetTaskPath(task.Id),
                    task.Description.ValueNative, task.IsPinned.ValueNative, task.DateCreated.ValueNative));
            }
            // Null dates on both ends are passed as the range, and the test expects this to list
            // every work item; each item adds one line through the callback.
            logic.EnumerateWorkItems(RaldalorDate.Null, RaldalorDate.Null, item => lines.Add(string.Format(
                "work {0} | {1:s} - {2:s} | {3}", logic.GetTaskPath(item.TaskId), item.Started.ValueNative,
                item.Finished.ValueNative, item.Description.ValueNative)));
            DtoJob job = logic.GetJob();
            // A converted file that lost or gained a running job differs from the source by this
            // one line.
            lines.Add(job.IsRunning()
                ? string.Format("job {0} | {1:s} | {2}", logic.GetTaskPath(job.TaskId), job.Started.ValueNative, job.Description.ValueNative)
                : "no job");
            // An ordinal sort removes any dependence on ids and enumeration order, so the lists
            // compare as sets of lines.
            lines.Sort(StringComparer.Ordinal);
            return lines;
        }

        [Fact]
        public void OlderV15DatabaseConvertsToCurrentFileWithSameContents()
        {
            string source = CreateDatabase("source.sdf");
            List<string> expected;
            using (LogicTierHost host = OpenHost(source))
            {
                ILogicTier logic = host.Logic;
                RaldalorInt office = CreateTask(logic, RaldalorInt.Null, "Office", "Daily work", false);
                RaldalorInt mail = CreateTask(logic, office, "Mail", null, true);
                RaldalorInt meeting = CreateTask(logic, office, "Meeting", "Weekly", false);
                RaldalorInt garden = CreateTask(logic, RaldalorInt.Null, "Garden", null, false);
                DateTime day = new DateTime(2024, 3, 5, 9, 0, 0);
                Assert.Null(logic.CreateWorkItem(mail, day, day.AddMinutes(30), "Inbox"));
                Assert.Null(logic.CreateWorkItem(meeting, day.AddHours(1), day.AddHours(2), null));
                Assert.Null(logic.CreateWorkItem(garden, day.AddDays(1), day.AddDays(1).AddHours(3), "Hedge"));
                // A running job on Meeting makes the job copy step carry data.
                Assert.Null(logic.StartJob(meeting, "Planning", new RxWorkItem()));
                // The snapshot is taken while the source still carries the current version, before
                // the header is rewritten.
                expected = Contents(logic);
            }
            SetVersion(source, "1.5.0.0");

            DatabaseConverter converter = DatabaseConverter.MakeInstance();
            var operations = new List<string>();
            // Only events that carry an operation name are collected, so events without a name do
            // not change the expected sequence.
            converter.ConversionProgress += (sender, e) => { if (e.OperationName != null) operations.Add(e.OperationName); };
            DatabaseVer version = DatabaseVer.VerNull;
            // version goes in as VerNull and comes back filled by the check.
            Assert.Null(converter.OpenSourceDatabaseMdbOrSdf(source, ref version));
            Assert.Equal(DatabaseVerId.V15, version.VerId);

            string target = Path.Combine(folder, "target.sdf");
            IRaldalorErr err = converter.ConvertDatabase(source, target);
            Assert.True(err == null, err == null ? null : err.ErrorMessage);
            // The four steps must be reported in this order.
            Assert.Equal(new[] { "Opening database...", "Copying task structure...", "Copying work items...", "Copying jobs..." }, operations);

            using (LogicTierHost host = OpenHost(target))
            {
                Assert.Equal(new Version(1, 5, 1, 0), host.Logic.GetDatabaseDto().Version);
                Assert.Equal(expected, Contents(host.Logic));
            }
        }

        [Theory]
        [InlineData("1.5.1.0", ErrorFactoryId.VersionSame)]
        [InlineData("1.6.0.0", ErrorFactoryId.VersionNewer)]
        [InlineData("1.3.0.0", ErrorFactoryId.VersionUnsupported)]
        [InlineData("unreadable", ErrorFactoryId.VersionUndetermined)]
        public void SourceCheckAnswersByVersion(string storedVersion, ErrorFactoryId expected)
        {
            string location = CreateDatabase("check.sdf");
            SetVersion(location, storedVersion);

            DatabaseVer version = DatabaseVer.VerNull;
            IRaldalorErr err = DatabaseConverter.MakeInstance().OpenSourceDatabaseMdbOrSdf(location, ref version);

            Assert.NotNull(err);
            Assert.Equal(expected, err.GetErrorCode<ErrorFactoryId>());
            Assert.False(string.IsNullOrEmpty(err.ErrorMessage));
            // A parsable version comes back through ref even though an error is returned;
            // unparsable text leaves it null, which prints as "#null".
            Assert.Equal(expected == ErrorFactoryId.VersionUndetermined ? "#null" : storedVersion, version.ToString());
        }

        [Fact]
        public void ConvertingCurrentFileIsRefused()
        {
            string source = CreateDatabase("current.sdf");

            IRaldalorErr err = DatabaseConverter.MakeInstance().ConvertDatabase(source, Path.Combine(folder, "target.sdf"));

            Assert.NotNull(err);
            Assert.Equal(ErrorFactoryId.CannotConvertFromVersion, err.GetErrorCode<ErrorFactoryId>());
            Assert.Contains("1.5.1.0", err.ErrorMessage);
        }

        [Fact]
        public void UnknownFileExtensionIsRefused()
        {
            DatabaseVer version = DatabaseVer.VerNull;
            // The file does not exist; the extension alone is rejected, and the message shows it
            // lower-cased as '.txt'.
            IRaldalorErr err = DatabaseConverter.MakeInstance().OpenSourceDatabaseMdbOrSdf(Path.Combine(folder, "notes.TXT"), ref version);

            Assert.NotNull(err);
            Assert.Equal(ErrorFactoryId.UnknownDatabaseFileExtension, err.GetErrorCode<ErrorFactoryId>());
            Assert.Contains("'.txt'", err.ErrorMessage);
            // The same instance comes back: on this path the ref argument is left untouched.
            Assert.Same(DatabaseVer.VerNull, version);
        }
    }
}
