/*
 * Drives the server's logic tier end to end against a SQL Compact database file that is made fresh
 * for each test in a temporary folder of its own. The constructor creates the file with
 * DatabaseCreator and opens it through LogicTierHost. Dispose disposes the host and deletes the
 * folder, and since xUnit makes a new instance for each test, every test starts from an empty
 * database. Helper methods turn returned errors into failed assertions, create tasks and find
 * their ids, flatten the task tree parents first, gather work items and record DataChanged
 * operations. Reopen closes the file and opens it again, so any check made after it reads what the
 * file holds rather than what the host kept in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CyroRo.Server;
using CyroRo.Server.ChangeLog;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Data;
using Soldetix.Raldalor.Types;
using Xunit;

namespace Server.Tests
{
    /// <summary>
    /// The server as the program opens it: DatabaseCreator.CreateSqlCompact makes the file,
    /// LogicTierHost.MakeInstance and Open give the logic tier, and every job goes through Logic.
    /// </summary>
    public sealed class ServerTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance keeps each test's folder apart, so tests never share a
        /// database file.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "Server.Tests." + Guid.NewGuid().ToString("N"));
        private readonly string location;
        /// <summary>
        /// Not readonly, because Reopen replaces it with a new host on the same file.
        /// </summary>
        private LogicTierHost host;

        public ServerTests()
        {
            Directory.CreateDirectory(folder);
            location = Path.Combine(folder, "test.sdf");
            IRaldalorErr err = DatabaseCreator.CreateSqlCompact(location);
            // A null error means success. Otherwise the error's message becomes the text of the
            // failed assertion.
            Assert.True(err == null, err == null ? null : err.ErrorMessage);
            host = Open();
        }

        public void Dispose()
        {
            host.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Reads through the current host each time, so it follows Reopen. A stored ILogicTier
        /// would still point at the closed host.
        /// </summary>
        private ILogicTier Logic
        {
            get { return host.Logic; }
        }

        private LogicTierHost Open()
        {
            LogicTierHost newHost = LogicTierHost.MakeInstance();
            IRaldalorErr err = newHost.Open(location);
            Assert.True(err == null, err == null ? null : err.ErrorMessage);
            return newHost;
        }

        /// <summary>
        /// Checks that Close leaves the host not open, disposes it, then opens a new host on the
        /// same location.
        /// </summary>
        private void Reopen()
        {
            host.Close();
            Assert.False(host.IsOpen);
            host.Dispose();
            host = Open();
        }

        /// <summary>
        /// Logic calls report failure through a returned IRaldalorErr, which is null on success.
        /// This turns a non-null error into a failed assertion that carries its message.
        /// </summary>
        private static void Ok(IRaldalorErr err)
        {
            Assert.True(err == null, err == null ? null : err.ErrorMessage);
        }

        /// <summary>
        /// Creates the task with the description "About " plus its name, then finds its id by
        /// parent and name in a newly read tree. Single relies on sibling names being unique, which
        /// CreateTask enforces.
        /// </summary>
        private RaldalorInt Task(RaldalorInt parentId, string name, bool container = false, bool pinned = false)
        {
            Ok(Logic.CreateTask(parentId, name, "About " + name, container, pinned));
            return Tasks().Single(t => t.ParentId == parentId && t.Name.ValueNative == name).Id;
        }

        /// <summary>
        /// The whole tree, parents first; EnumerateTasks gives one level, as the tree views read it.
        /// </summary>
        private IEnumerable<DtoTask> Tasks(TaskTree tree = null, RaldalorInt parentId = default(RaldalorInt))
        {
            // The tree is read once, on the outermost call, and passed down, so the whole walk
            // uses one TaskTree.
            tree = tree ?? Logic.GetTaskTree();
            foreach (DtoTask task in tree.EnumerateTasks(parentId))
            {
                yield return task;
                // Recursing right after each yield gives depth-first, parents-first order: Work,
                // Work / Mail, then the next top-level task.
                foreach (DtoTask child in Tasks(tree, task.Id))
                    yield return child;
            }
        }

        private List<string> Paths()
        {
            return Tasks().Select(t => t.Path).ToList();
        }

        private List<DtoWorkItem> WorkItems(RaldalorInt taskId)
        {
            var items = new List<DtoWorkItem>();
            // Null for both dates puts no date limit on the search. Items come back through a
            // callback, and the list's Add method collects them.
            Logic.EnumerateWorkItems(taskId, RaldalorDate.Null, RaldalorDate.Null, items.Add);
            return items;
        }

        private List<IDataOperation> Listen()
        {
            var operations = new List<IDataOperation>();
            // The handler stays attached for the rest of the test, and the list fills in the order
            // the operations are raised. Tests call this after their setup, so setup changes are
            // not recorded.
            Logic.DataChanged += (sender, e) => operations.AddRange(e.Operations);
            return operations;
        }

        /// <summary>
        /// The in fields choose the short-job policy and its threshold. The job calls report back
        /// through outAddedWorkItem and outShortWorkItem.
        /// </summary>
        private static RxWorkItem Rx(PolicyShortJob policy, ushort threshold)
        {
            return new RxWorkItem { inPolicyShortJob = policy, inShortJobThreshold = threshold };
        }

        private static DateTime Day(int day, int hour, int minute)
        {
            // All test times fall in the same month, so a time is given only by day, hour and
            // minute.
            return new DateTime(2024, 3, day, hour, minute, 0);
        }

        // ---------------------------------------------------------------- database

        [Fact]
        public void Database_CreatedFileOpensAndKeepsItsData()
        {
            Assert.True(host.IsOpen);
            Assert.Equal(location, host.Name);
            DtoDatabase database = Logic.GetDatabaseDto();
            Assert.Equal(new Version(1, 5, 1, 0), database.Version);
            Assert.Equal("IMPORTDB", database.Sid);
            Assert.NotEqual(Guid.Empty, database.Guid);
            Assert.Empty(Paths());

            RaldalorInt work = Task(RaldalorInt.Null, "Work");
            RaldalorInt mail = Task(work, "Mail", pinned: true);
            // A running job is started before Reopen, to show that the job's state is stored in
            // the file too.
            Ok(Logic.StartJob(mail, "Inbox", Rx(PolicyShortJob.RegisterAll, 0)));
            Reopen();

            Assert.Equal(new[] { "Work", "Work / Mail" }, Paths());
            DtoTask task = Logic.GetTaskDto(mail);
            Assert.True(task.IsPinned.ValueNative);
            Assert.False(task.IsContainer.ValueNative);
            Assert.Equal("About Mail", task.Description.ValueNative);
            DtoJob job = Logic.GetJob();
            // After reopening, the job still runs, with its task and description unchanged.
            Assert.True(job.IsRunning());
            Assert.Equal(mail, job.TaskId);
            Assert.Equal("Inbox", job.Description.ValueNative);
        }

        [Fact]
        public void Database_OfAnotherVersionIsRefusedWithItsMessage()
        {
            // The test's host is closed, so only the raw connection and the second host below use
            // the file.
            host.Close();
            foreach (string version in new[] { "1.5.0.0", "1.6.0.0" })
            {
                using (RaldalorDatabase db = DatabaseFactory.GetDbInstance(DatabaseEngineType.EngineSqlCompact))
                {
                    Ok(db.OpenConnection(DatabaseFactory.GetSpecificationSqlCompact(location, DatabaseOpenMode.ReadWrite)));
                    // Rewrites the stored version directly in the DATABASE table, without going
                    // through the logic tier.
                    using (IRaldalorCommand command = db.CreateCommand("UPDATE [DATABASE] SET DB_VERSION = @VERSION"))
                    {
                        command.AddParam("@VERSION", (RaldalorString)version);
                        command.ExecuteNonQuery();
                    }
                }

                using (LogicTierHost other = LogicTierHost.MakeInstance())
                {
                    IRaldalorErr err = other.Open(location);
                    Assert.NotNull(err);
                    // An older file gets the message about older versions, and a newer file gets
                    // the message about newer ones.
                    Assert.StartsWith(version == "1.5.0.0"
                        ? "The format of the database file is not recognized or\nthe file is from an older version"
                        : "The format of the database file is not recognized,\nor is newer on disk", err.ErrorMessage);
                    Assert.False(other.IsOpen);
                    // A host that failed to open has no logic tier, so reading Logic throws
                    // instead of returning null.
                    Assert.Throws<ApplicationException>(() => other.Logic);
                }
            }
        }

        // ---------------------------------------------------------------- tasks

        [Fact]
        public void Tasks_CreateTreeKeepsSiblingOrder()
        {
            RaldalorInt home = Task(RaldalorInt.Null, "Home");
            RaldalorInt work = Task(RaldalorInt.Null, "Work");
            RaldalorInt mail = Task(work, "Mail");
            Task(work, "Calls");
            Task(home, "Garden");
            // Mail is deleted and created again, so it is a new task that comes after Calls. The
            // expected list below follows creation order.
            Ok(Logic.DeleteTask(mail));
            Task(work, "Mail");

            var expected = new[] { "Home", "Home / Garden", "Work", "Work / Calls", "Work / Mail" };
            Assert.Equal(expected, Paths());
            // The new Mail is the last child of Work, so its id is read from the tree and not
            // taken from the deleted task.
            RaldalorInt newMail = Logic.GetTaskTree().EnumerateTasks(work).Last().Id;
            Assert.True(Logic.IsTaskDescendantOf(newMail, work));
            Assert.True(Logic.HasTaskAnySubItems(work));
            // The path is split into the parent path, Work, as prefix and the task's own name.
            TaskPrefix prefix = Logic.GetTaskPrefix(newMail);
            Assert.Equal("Work", prefix.Prefix);
            Assert.Equal("Mail", prefix.Name);
            Reopen();
            Assert.Equal(expected, Paths());
        }

        [Fact]
        public void Tasks_RenameChangesPathsAndTellsListeners()
        {
            RaldalorInt work = Task(RaldalorInt.Null, "Work");
            RaldalorInt mail = Task(work, "Mail");
            List<IDataOperation> operations = Listen();

            // Renaming Work changes its own path and the path of every descendant. So two
            // operations are raised: the task change first, then the paths change for the family.
            Ok(Logic.UpdateTask(work, "Office", "Desk work", false, false));

            Assert.Equal("Office / Mail", Logic.GetTaskPath(mail));
            Assert.Equal("Desk work", Logic.GetTaskDto(work).Description.ValueNative);
            var changed = (IOpeTaskChanged)operations[0];
            Assert.Equal(DataOperationType.TaskChanged, changed.OperationType);
            // Only the fields that changed are flagged. The two flags passed as false were already
            // false, so they are not reported.
            Assert.Equal(TaskChangedFields.Name | TaskChangedFields.Description, changed.ChangedFields);
            var paths = (IOpeTasksPathsChanged)operations[1];
            // The family starts with the renamed task and is followed by its descendants.
            Assert.Equal(new[] { work, mail }, paths.TaskFamily.ToArray());
            Reopen();
            Assert.Equal(new[] { "Office", "Office / Mail" }, Paths());
        }

        [Fact]
        public void Tasks_PinAndUnpin()
        {
            RaldalorInt work = Task(RaldalorInt.Null, "Work");
            RaldalorInt mail = Task(work, "Mail");
            Task(work, "Calls");
            List<IDataOperation> operations = Listen();

            Ok(Logic.SetTaskPinnedFlag(mail, true));

            Assert.Equal(new[] { mail }, Logic.EnumeratePinnedTasks().ToArray());
            // Pinned tasks can be listed for the whole tree or under a given task.
            Assert.Equal(new[] { mail }, Logic.EnumeratePinnedTasks(work, false).ToArray());
            // Only the pinned flag changed, so it is the single field reported.
            Assert.Equal(TaskChangedFields.IsPinned, ((IOpeTaskChanged)operations.Single()).ChangedFields);
            Reopen();
            Assert.Equal(new[] { mail }, Logic.EnumeratePinnedTasks().ToArray());
            Ok(Logic.SetTaskPinnedFlag(mail, false));
            Assert.Empty(Logic.EnumeratePinnedTasks());
        }

        [Fact]
        public void Tasks_MarkContainer()
        {
            RaldalorInt work = Task(RaldalorInt.Null, "Work", pinned: true);

            // Work was created pinned. Making it a container clears that flag, as the IsPinned
            // check shows.
            Ok(Logic.SetTaskContainerFlag(work, true));

            DtoTask task = Logic.GetTaskDto(work);
            Assert.True(task.IsContainer.ValueNative);
            Assert.False(task.IsPinned.ValueNative);
            Reopen();
            Assert.True(Logic.GetTaskDto(work).IsContainer.ValueNative);
        }

        [Fact]
        public void Tasks_DeleteRemovesFamilyAndWorkItems()
        {
            RaldalorInt work = Task(RaldalorInt.Null, "Work");
            RaldalorInt mail = Task(work, "Mail");
            RaldalorInt home = Task(RaldalorInt.Null, "Home");
            Ok(Logic.CreateWorkItem(mail, Day(1, 9, 0), Day(1, 10, 0), "Inbox"));
            // A null description is accepted for a work item.
            Ok(Logic.CreateWorkItem(home, Day(1, 11, 0), Day(1, 12, 0), null));
            List<IDataOperation> operations = Listen();

            // Deleting Work takes Mail and Mail's work item with it and leaves Home's item in
            // place.
            Ok(Logic.DeleteTask(work));

            Assert.Equal(new[] { "Home" }, Paths());
            var deleted = (IOpeTaskDeleted)operations.Single();
            Assert.Equal("Work", deleted.DeletedTask.Name.ValueNative);
            // This family lists the child before its parent, the opposite of the order in the
            // paths-changed operation.
            Assert.Equal(new[] { mail, work }, deleted.TaskFamily.ToArray());
            var all = new List<DtoWorkItem>();
            Logic.EnumerateWorkItems(RaldalorDate.Null, RaldalorDate.Null, all.Add);
            Assert.Equal(home, all.Single().TaskId);
            Reopen();
            Assert.Equal(new[] { "Home" }, Paths());
        }

        [Fact]
        public void Tasks_DuplicateSiblingNameIsRefused()
        {
            RaldalorInt work = Task(RaldalorInt.Null, "Work");
            RaldalorInt mail = Task(work, "Mail");
            RaldalorInt calls = Task(work, "Calls");
            RaldalorInt home = Task(RaldalorInt.Null, "Home");
            // A second Mail under Home is allowed, since names need to differ only among siblings.
            Task(home, "Mail");
            const string message = "The selected task name already exists. Task names must be unique.";

            // The same message comes back for a clash on create, on rename and at the top level.
            Assert.Equal(message, Logic.CreateTask(work, "Mail", null, false, false).ErrorMessage);
            Assert.Equal(message, Logic.UpdateTask(calls, "Mail", null, false, false).ErrorMessage);
            Assert.Equal(message, Logic.CreateTask(RaldalorInt.Null, "Work", null, false, false).ErrorMessage);

            // The refused calls changed nothing. Note the order is creation order, with Mail
            // before Calls, not name order.
            Assert.Equal(new[] { "Work", "Work / Mail", "Work / Calls", "Home", "Home / Mail" }, Paths());
            Assert.Equal("Calls", Logic.GetTaskName(calls));
            Assert.Equal("About Calls", Logic.GetTaskDto(calls).Description.ValueNative);
        }

        [Fact]
        public void Tasks_ContainerCannotBeStartedPinnedOrGetWorkItems()
        {
            RaldalorInt work = Task(RaldalorInt.Null, "Work", container: true);
            RaldalorInt mail = Task(work, "Mail");

            Assert.Equal("Pinned task cannot be started.", Logic.StartJob(work, null, Rx(PolicyShortJob.RegisterAll, 0)).ErrorMessage);
            Assert.False(Logic.GetJob().IsRunning());
            // A container takes no work items, neither new ones nor ones moved to it by an update.
            Assert.StartsWith("Cannot add work item to a task that has no children",
                Logic.CreateWorkItem(work, Day(1, 9, 0), Day(1, 10, 0), null).ErrorMessage);
            Ok(Logic.CreateWorkItem(mail, Day(1, 9, 0), Day(1, 10, 0), null));
            DtoWorkItem item = WorkItems(mail).Single();
            Assert.StartsWith("Cannot add work item to a task that has no children",
                Logic.UpdateWorkItem(item.Id, work, item.Started, item.Finished, null).ErrorMessage);
            Assert.Empty(WorkItems(work));

            // A task that already has work items cannot become a container.
            Assert.Equal("Cannot make task into a container (pinned task). It has work-items.",
                Logic.SetTaskContainerFlag(mail, true).ErrorMessage);
            // Asking for container and pinned together is refused, both on create and on update.
            Assert.StartsWith("A pinned task can only have no work-items",
                Logic.CreateTask(RaldalorInt.Null, "Home", null, true, true).ErrorMessage);
            Assert.StartsWith("A pinned task can only have no work-items",
                Logic.UpdateTask(work, "Work", null, true, true).ErrorMessage);
            Assert.False(Logic.GetTaskDto(mail).IsContainer.ValueNative);
        }

        [Fact]
        public void Tasks_RunningTaskCannotBeDeleted()
        {
            RaldalorInt work = Task(RaldalorInt.Null, "Work");
            RaldalorInt mail = Task(work, "Mail");
            Ok(Logic.StartJob(mail, null, Rx(PolicyShortJob.RegisterAll, 0)));

            // Deleting the running task or any ancestor of it is refused, and both tasks stay.
            Assert.Equal("Cannot delete the current active task.", Logic.DeleteTask(work).ErrorMessage);
            Assert.Equal("Cannot delete the current active task.", Logic.DeleteTask(mail).ErrorMessage);
            Assert.Equal(2, Paths().Count);

            // After the stop the job record remains, pointing at Mail, so deleting Work also has
            // to remove that job.
            Logic.StopPresentJob(Rx(PolicyShortJob.RegisterAll, 0));
            List<IDataOperation> operations = Listen();
            Ok(Logic.DeleteTask(work));

            Assert.Null(Logic.GetJob());
            // The job deletion is raised before the task deletion, and GetJob gives null from then
            // on, even after Reopen.
            Assert.Equal(new[] { DataOperationType.JobDeleted, DataOperationType.TaskDeleted },
                operations.Select(o => o.OperationType).ToArray());
            Assert.IsAssignableFrom<IOpeJobDeleted>(operations[0]);
            Reopen();
            Assert.Null(Logic.GetJob());
        }

        // ---------------------------------------------------------------- the job

        [Fact]
        public void Job_StartThenStopRecordsAWorkItem()
        {
            RaldalorInt mail = Task(RaldalorInt.Null, "Mail");
            // Taken one second before the start, as a lower bound for the recorded start time.
            DateTime before = DateTime.Now.AddSeconds(-1);

            Ok(Logic.StartJob(mail, "Inbox", Rx(PolicyShortJob.RegisterAll, 0)));
            Assert.True(Logic.GetJob().IsRunning());
            RxWorkItem rx = Rx(PolicyShortJob.RegisterAll, 0);
            // The stop gives the added work item back through rx.outAddedWorkItem.
            Logic.StopPresentJob(rx);

            DtoJob job = Logic.GetJob();
            Assert.False(job.IsRunning());
            Assert.Equal(mail, job.TaskId);
            DtoWorkItem item = WorkItems(mail).Single();
            Assert.Equal(rx.outAddedWorkItem.Id, item.Id);
            Assert.Equal("Inbox", item.Description.ValueNative);
            Assert.InRange(item.Started.ValueNative, before, item.Finished.ValueNative);
            // Stopping a job that is not running throws instead of returning an error.
            Assert.Throws<ApplicationException>(() => Logic.StopPresentJob(Rx(PolicyShortJob.RegisterAll, 0)));

            // StartPresentJob starts the job's last task again with a new description, so no task
            // id is passed.
            Ok(Logic.StartPresentJob("Again"));
            Assert.Equal(mail, Logic.GetJob().TaskId);
            Assert.True(Logic.GetJob().IsRunning());
        }

        [Fact]
        public void Job_CancelRecordsNothing()
        {
            RaldalorInt mail = Task(RaldalorInt.Null, "Mail");
            Ok(Logic.StartJob(mail, "Inbox", Rx(PolicyShortJob.RegisterAll, 0)));

            // Cancel stops the job without recording a work item, but the job keeps its task, even
            // after Reopen. A second cancel throws.
            Logic.CancelJob();

            Assert.False(Logic.GetJob().IsRunning());
            Assert.Empty(WorkItems(mail));
            Assert.Throws<ApplicationException>(() => Logic.CancelJob());
            Reopen();
            Assert.False(Logic.GetJob().IsRunning());
            Assert.Equal(mail, Logic.GetJob().TaskId);
        }

        [Fact]
        public void Job_StartAnotherWhileOneRunsStopsTheFirst()
        {
            RaldalorInt mail = Task(RaldalorInt.Null, "Mail");
            RaldalorInt calls = Task(RaldalorInt.Null, "Calls");
            Ok(Logic.StartJob(mail, "Inbox", Rx(PolicyShortJob.RegisterAll, 0)));
            List<IDataOperation> operations = Listen();

            RxWorkItem rx = Rx(PolicyShortJob.RegisterAll, 0);
            // Starting a second task while one runs stops the first job, records the first job's
            // work item through this rx, and then starts the second task.
            Ok(Logic.StartJob(calls, "Phone", rx));

            Assert.Equal(calls, Logic.GetJob().TaskId);
            Assert.True(Logic.GetJob().IsRunning());
            Assert.Equal("Phone", Logic.GetJob().Description.ValueNative);
            DtoWorkItem item = WorkItems(mail).Single();
            Assert.Equal(rx.outAddedWorkItem.Id, item.Id);
            Assert.Empty(WorkItems(calls));
            // The stop that comes right before a start carries StartWillFollow.
            IOpeJobStopped stopped = operations.OfType<IOpeJobStopped>().Single(o => o.StartWillFollow);
            Assert.Equal(mail, stopped.TaskStoppedId);
            Assert.Equal(calls, operations.OfType<IOpeJobStarted>().Single().TaskId);
            Assert.Equal(item.Id, operations.OfType<IOpeWorkItemAdded>().Single().WorkItem.Id);
            Reopen();
            Assert.Equal(calls, Logic.GetJob().TaskId);
            Assert.Single(WorkItems(mail));
        }

        [Fact]
        public void Job_ShortJobPolicy()
        {
            RaldalorInt mail = Task(RaldalorInt.Null, "Mail");

            Ok(Logic.StartJob(mail, null, Rx(PolicyShortJob.RegisterAll, 0)));
            // With a threshold of 3600, a job stopped right after starting counts as short, so
            // SilentAbandon drops it and reports nothing.
            RxWorkItem rx = Rx(PolicyShortJob.SilentAbandon, 3600);
            Logic.StopPresentJob(rx);
            Assert.Null(rx.outAddedWorkItem);
            Assert.Null(rx.outShortWorkItem);
            Assert.Empty(WorkItems(mail));

            Ok(Logic.StartPresentJob(null));
            // AskBeforeAbandon records nothing either, but hands the short item back in
            // outShortWorkItem for the caller to decide.
            rx = Rx(PolicyShortJob.AskBeforeAbandon, 3600);
            Logic.StopPresentJob(rx);
            Assert.Null(rx.outAddedWorkItem);
            Assert.Equal(mail, rx.outShortWorkItem.TaskId);
            Assert.Empty(WorkItems(mail));

            Ok(Logic.StartPresentJob(null));
            // RegisterAll records the item however short it is.
            rx = Rx(PolicyShortJob.RegisterAll, 3600);
            Logic.StopPresentJob(rx);
            Assert.NotNull(rx.outAddedWorkItem);
            Assert.Single(WorkItems(mail));
        }

        // ---------------------------------------------------------------- work items

        [Fact]
        public void WorkItems_AddUpdateDeleteTellListeners()
        {
            RaldalorInt mail = Task(RaldalorInt.Null, "Mail");
            RaldalorInt calls = Task(RaldalorInt.Null, "Calls");
            List<IDataOperation> operations = Listen();

            Ok(Logic.CreateWorkItem(mail, Day(1, 9, 0), Day(1, 10, 0), "Inbox"));
            DtoWorkItem added = WorkItems(mail).Single();
            Assert.Equal(Day(1, 9, 0), added.Started.ValueNative);
            Assert.Equal(Day(1, 10, 0), added.Finished.ValueNative);
            Assert.Equal("Inbox", added.Description.ValueNative);
            Assert.Equal(added.Id, ((IOpeWorkItemAdded)operations[0]).WorkItem.Id);

            // An update can move an item to another task. Passing null as the description clears
            // it.
            Ok(Logic.UpdateWorkItem(added.Id, calls, Day(1, 9, 30), Day(1, 11, 0), null));
            DtoWorkItem updated = Logic.GetWorkItemDto(added.Id);
            Assert.Equal(calls, updated.TaskId);
            Assert.Equal(Day(1, 9, 30), updated.Started.ValueNative);
            Assert.True(updated.Description.IsNull);
            Assert.Empty(WorkItems(mail));
            var update = (IOpeWorkItemUpdated)operations[1];
            // The update operation carries both the old item and the new one.
            Assert.Equal(mail, update.WorkItemOld.TaskId);
            Assert.Equal(calls, update.WorkItemNew.TaskId);

            Logic.DeleteWorkItem(added.Id);
            Assert.Empty(WorkItems(calls));
            var deleted = (IOpeWorkItemDeleted)operations[2];
            Assert.Equal(calls, deleted.WorkItem.TaskId);
            Assert.Equal(new[] { DataOperationType.WorkItemAdded, DataOperationType.WorkItemUpdated, DataOperationType.WorkItemDeleted },
                operations.Select(o => o.OperationType).ToArray());
        }

        [Fact]
        public void WorkItems_EnumerateByTaskAndDateRangeIncludesTheLastDay()
        {
            RaldalorInt mail = Task(RaldalorInt.Null, "Mail");
            RaldalorInt calls = Task(RaldalorInt.Null, "Calls");
            Ok(Logic.CreateWorkItem(mail, Day(1, 9, 0), Day(1, 10, 0), "first"));
            Ok(Logic.CreateWorkItem(mail, Day(2, 22, 0), Day(2, 23, 30), "late"));
            Ok(Logic.CreateWorkItem(calls, Day(2, 8, 0), Day(2, 9, 0), "calls"));
            Ok(Logic.CreateWorkItem(mail, Day(3, 0, 0), Day(3, 1, 0), "next"));
            Ok(Logic.CreateWorkItem(mail, Day(1, 23, 0), Day(2, 0, 30), "overnight"));

            // Sorts the matching descriptions ordinally and joins them, so each result can be
            // compared as one string whatever the enumeration order.
            Func<RaldalorInt, DateTime, DateTime, string> range = (taskId, from, to) =>
            {
                var names = new List<string>();
                Logic.EnumerateWorkItems(taskId, from, to, w => names.Add(w.Description.ValueNative));
                return string.Join(",", names.OrderBy(n => n, StringComparer.Ordinal));
            };

            // A null task means all tasks. From and to both fall on day 2, and every item that
            // touches day 2 is returned, including overnight, which started on day 1. So only the
            // day counts, not the time of day.
            Assert.Equal("calls,late,overnight", range(RaldalorInt.Null, Day(2, 12, 0), Day(2, 12, 0)));
            // From is noon and to is midnight of the same day, yet the whole of day 2 is still
            // covered.
            Assert.Equal("late,overnight", range(mail, Day(2, 12, 0), Day(2, 0, 0)));
            // Items on the last day count in full. Next starts at midnight of day 3, so it is left
            // out.
            Assert.Equal("first,late,overnight", range(mail, Day(1, 0, 0), Day(2, 0, 0)));
            Assert.Equal("calls", string.Join(",", WorkItems(calls).Select(w => w.Description.ValueNative)));
            var all = new List<DtoWorkItem>();
            // An item that starts exactly at midnight belongs to that day.
            Logic.EnumerateWorkItems(Day(3, 0, 0), Day(3, 0, 0), all.Add);
            Assert.Equal("next", all.Single().Description.ValueNative);
        }

        [Fact]
        public void WorkItems_StartAfterFinishIsRefused()
        {
            RaldalorInt mail = Task(RaldalorInt.Null, "Mail");
            // A start equal to the finish is accepted, giving a work item of zero length.
            Ok(Logic.CreateWorkItem(mail, Day(1, 9, 0), Day(1, 9, 0), "empty"));
            DtoWorkItem item = WorkItems(mail).Single();

            // A start after the finish throws rather than returning an error, on create and on
            // update alike, and the stored item stays unchanged.
            Assert.Throws<ApplicationException>(() => Logic.CreateWorkItem(mail, Day(1, 10, 0), Day(1, 9, 0), null));
            Assert.Throws<ApplicationException>(() => Logic.UpdateWorkItem(item.Id, mail, Day(1, 10, 0), Day(1, 9, 0), null));

            Assert.Equal(Day(1, 9, 0), WorkItems(mail).Single().Started.ValueNative);
        }
    }
}
