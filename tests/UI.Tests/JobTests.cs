/*
 * Drives the main window and its task, work item and job pad windows through their menus, buttons
 * and dialogs, and checks the results both on screen and in the logic tier's data. Each test opens
 * a new database with NewDatabase and creates its own tasks and work items. The constructor sets
 * fixed policies and Dispose closes every window, so each test starts from the same state. Form
 * work goes through Call; an action that opens a modal dialog is started with Post, its dialog is
 * taken with Dialog or answered with Answer, and End then finishes the action. Form fields are
 * reached by their names through Field, so renaming a designer field breaks these tests.
 */
using System;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using CyroRo;
using CyroRo.App;
using CyroRo.App.Adapters;
using CyroRo.App.Settings;
using CyroRo.Server;
using Maple;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Framework;
using Soldetix.Raldalor.Framework.Forms;
using Soldetix.Raldalor.Types;
using Xunit;
using static UI.Tests.Program;

namespace UI.Tests
{
    /// <summary>
    /// The everyday jobs of the main window, each as its user does it in the running program.
    /// </summary>
    public sealed class JobTests : IDisposable
    {
        /// <summary>
        /// Button captions come from the program's own resources, so Answer looks for the same text
        /// the question dialogs show.
        /// </summary>
        private static readonly ResourceManager Questions =
            new ResourceManager("CyroRo.App.UserResponseDialogsResx", typeof(CoreCtx).Assembly);

        /// <summary>
        /// PolicyRunningTaskCloseDb is Leave and every short job is registered, so neither of them
        /// puts a question; deleting a task always asks. A test that needs a question changes the
        /// policy within its own steps.
        /// </summary>
        public JobTests()
        {
            Call(() =>
            {
                CoreCtx.Settings.PolicyRunningTaskCloseDb = PolicyRunningTask.Leave;
                CoreCtx.Settings.PolicyDeleteTask = PolicyDeleteTask.AlwaysAsk;
                CoreCtx.Settings.PolicyShortJob = PolicyShortJob.RegisterAll;
            });
        }

        /// <summary>
        /// Closing every window after each test keeps a window or dialog left by one test from
        /// being found by the next.
        /// </summary>
        public void Dispose()
        {
            Call(() => Main.CloseAllWindows());
        }

        private static ToolStripMenuItem MenuItem(object owner, string name)
        {
            return Field<ToolStripMenuItem>(owner, name);
        }

        private static TaskTreeView Tree(FrmTasks form)
        {
            return Field<TaskTreeView>(form, "taskTreeView");
        }

        /// <summary>
        /// Takes the first match in a walk over the whole tree; First throws when no node has that
        /// text, which fails the test.
        /// </summary>
        private static TreeNode Node(TreeView tree, string text)
        {
            return AllNodes(tree.Nodes).First(n => n.Text == text);
        }

        /// <summary>
        /// Yields each node before its children, depth first, and reaches every level below the
        /// given collection.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (TreeNode m in AllNodes(n.Nodes))
                    yield return m;
            }
        }

        /// <summary>
        /// CmdShowSummary shows the tasks window, and its instance is then read from the static
        /// gSingleton field.
        /// </summary>
        private static FrmTasks OpenTasks()
        {
            Call(() => Main.CmdShowSummary());
            return Call(() => Field<FrmTasks>(typeof(FrmTasks), "gSingleton"));
        }

        /// <summary>Opens the window on today's items, whatever filters it kept from before.</summary>
        internal static FrmActivityRec OpenWorkItems()
        {
            Call(() => Main.CmdShowWorkitems());
            FrmActivityRec form = Call(() => Field<FrmActivityRec>(typeof(FrmActivityRec), "gSingleton"));
            // The filters are emptied, sort by name is turned off and one-day mode is set to
            // today, because the window otherwise reopens with what was stored at its last close,
            // as the work-items test checks later.
            Call(() =>
            {
                Field<TextBox>(form, "tbFilterByTaskName").Text = "";
                Field<TextBox>(form, "tbFilterByComment").Text = "";
                Field<CheckBox>(form, "chkSortByName").Checked = false;
                Field<DateTimePicker>(form, "dateTimePickerFrom").Value = DateTime.Today;
                Field<CheckBox>(form, "chkSingleDayMode").Checked = true;
            });
            return form;
        }

        [Fact]
        public void FileMenuCreatesOpensRecallsAndClosesDatabases()
        {
            // Two new databases in turn: the second becomes the last used one and heads the recent
            // list, and the first moves to second place.
            string first = NewDatabase();
            // The status bar shows the path of the open database, and the cyroRo menu is enabled
            // while a database is open; the end of the test checks both after closing.
            Assert.Equal(first, Call(() => Field<ToolStripStatusLabel>(Main, "statusBarDatabase").Text));
            Assert.True(Call(() => MenuItem(Main, "cyroRoToolStripMenuItem").Enabled));
            string second = NewDatabase();
            Assert.Equal(second, Call(() => CoreCtx.Settings.DatabaseLastUsed));
            Assert.Equal(second, Call(() => CoreCtx.Settings.RecentDbList[0]));
            Assert.Equal(first, Call(() => CoreCtx.Settings.RecentDbList[1]));

            // File > Recent lists both, the open one checked; picking the other opens it.
            Call(() =>
            {
                ToolStripMenuItem recent = MenuItem(Main, "mnFileRecent");
                // The popup handler builds the recent entries, so it is run with the menu item as
                // sender before the entries are read.
                Run(Main, "mnFileRecent_Popup", recent, EventArgs.Empty);
                MenuItemPath[] items = recent.DropDownItems.OfType<MenuItemPath>().ToArray();
                // Only the first two entries are compared, because the recent list can hold paths
                // left by earlier tests after them.
                Assert.Equal(new[] { second, first }, items.Take(2).Select(i => i.Path));
                Assert.True(items[0].Checked);
                // Clicking the unchecked entry switches databases, and both the host's Name and
                // DatabaseLastUsed follow the switch.
                items[1].PerformClick();
            });
            Assert.Equal(first, Call(() => CoreCtx.ServerHost.Name));
            Assert.Equal(first, Call(() => CoreCtx.Settings.DatabaseLastUsed));

            // Closing the database sets DatabaseLastUsed to an empty string, not to the closed
            // path.
            Call(() => Main.closeDatabaseToolStripMenuItem.PerformClick());
            Assert.False(Call(() => CoreCtx.ServerHost.IsOpen));
            Assert.Equal(string.Empty, Call(() => CoreCtx.Settings.DatabaseLastUsed));
            Assert.Equal("No database open", Call(() => Field<ToolStripStatusLabel>(Main, "statusBarDatabase").Text));
            Assert.False(Call(() => MenuItem(Main, "cyroRoToolStripMenuItem").Enabled));
        }

        [Fact]
        public void ClosingWithARunningTaskFollowsThePolicyOrTheAnswer()
        {
            string path = NewDatabase();
            RaldalorInt task = CreateTask("Running", RaldalorInt.Null);
            // StartJob returns null on success; the note becomes the work item's description once
            // the job ends, as checked below.
            Call(() => Assert.Null(CoreCtx.ServerHost.Logic.StartJob(task, "note", new RxWorkItem())));

            // Ask puts the question; its last button cancels the close and keeps the job.
            Call(() => CoreCtx.Settings.PolicyRunningTaskCloseDb = PolicyRunningTask.Ask);
            // The click is posted so that the question it opens can be answered while the click
            // still waits on it; End then finishes the click.
            IAsyncResult close = Post(() => Main.closeDatabaseToolStripMenuItem.PerformClick());
            // The InformationDialog button is picked by its caption; BtnCancelActionClose leaves
            // the database open and the job running.
            Answer<InformationDialog>(Questions.GetString("BtnCancelActionClose"));
            End(close);
            Assert.True(Call(() => CoreCtx.ServerHost.IsOpen));
            Assert.True(DtoJobCex.IsRunning(Job()));

            // "End task" records the work item and closes.
            close = Post(() => Main.closeDatabaseToolStripMenuItem.PerformClick());
            // BtnStopTask ends the job, which writes one work item, and then closes the database.
            Answer<InformationDialog>(Questions.GetString("BtnStopTask"));
            End(close);
            Assert.False(Call(() => CoreCtx.ServerHost.IsOpen));
            // The same path is reopened through OpenDbFromRecent to check what the close wrote.
            Call(() => Run(Main, "OpenDbFromRecent", path));
            Assert.False(DtoJobCex.IsRunning(Job()));
            Assert.Equal("note", WorkItems().Single().Description.ValueNative);

            // Exit asks by its own policy, as a quit: its last button keeps the program running.
            Call(() => Assert.Null(CoreCtx.ServerHost.Logic.StartJob(task, "", new RxWorkItem())));
            // Quitting has its own policy, PolicyRunningTaskExitApp, separate from the one for
            // closing the database; the second job, with an empty note, is what makes it ask.
            Call(() => CoreCtx.Settings.PolicyRunningTaskExitApp = PolicyRunningTask.Ask);
            IAsyncResult exit = Post(() => Main.Close());
            // BtnCancelActionQuit cancels Main.Close, so the main window stays visible with the
            // database open.
            Answer<InformationDialog>(Questions.GetString("BtnCancelActionQuit"));
            End(exit);
            Assert.True(Call(() => Main.Visible && CoreCtx.ServerHost.IsOpen));
            // Set back to Leave so that a later close of the main window puts no question.
            Call(() => CoreCtx.Settings.PolicyRunningTaskExitApp = PolicyRunningTask.Leave);
        }

        [Fact]
        public void TasksWindowCreatesEditsFlagsStartsAndDeletesTasks()
        {
            NewDatabase();
            FrmTasks form = OpenTasks();
            TaskTreeView tree = Tree(form);

            // New task at the root, then a subtask of it.
            IAsyncResult add = Post(() => MenuItem(form, "newTasksToolStripMenuItem").PerformClick());
            // Dialog returns the FrmCreateTask that the posted click opened, while that click is
            // still waiting.
            FrmCreateTask create = Dialog<FrmCreateTask>();
            Call(() =>
            {
                Field<TextBox>(create, "tbName").Text = "Project";
                // Project is made a container, which is checked later through IsContainer.
                Field<CheckBox>(create, "chkContainer").Checked = true;
                Field<Button>(create, "btnSave").PerformClick();
            });
            End(add);
            // With Project selected, the same menu item makes the new task its child, as the
            // ParentId check shows.
            Call(() => tree.SelectedNode = Node(tree, "Project"));
            add = Post(() => MenuItem(form, "newTasksToolStripMenuItem").PerformClick());
            create = Dialog<FrmCreateTask>();
            Call(() =>
            {
                Field<TextBox>(create, "tbName").Text = "Coding";
                Field<Button>(create, "btnSave").PerformClick();
            });
            End(add);
            DtoTask coding = Task("Coding");
            Assert.Equal(Task("Project").Id, coding.ParentId);
            Assert.True(Task("Project").IsContainer.ValueNative);
            // Coding was saved without touching any pin setting and still comes out pinned.
            Assert.True(coding.IsPinned.ValueNative);

            // Properties: rename and describe.
            Call(() => tree.SelectedNode = Node(tree, "Coding"));
            // The properties dialog opens for the selected node and is filled with its current
            // name.
            IAsyncResult edit = Post(() => MenuItem(form, "modifyTaskToolStripMenuItem").PerformClick());
            FrmTaskInfo info = Dialog<FrmTaskInfo>();
            Assert.Equal("Coding", Call(() => Field<TextBox>(info, "tbName").Text));
            Call(() =>
            {
                Field<TextBox>(info, "tbName").Text = "Programming";
                Field<TextBox>(info, "tbDescription").Text = "Writing code";
                Field<Button>(info, "btnSave").PerformClick();
            });
            End(edit);
            Assert.Equal("Writing code", Task("Programming").Description.ValueNative);
            // After saving, the node is renamed in place and stays selected.
            Assert.Equal("Programming", Call(() => tree.SelectedNode.Text));

            // Pinned flag off from the menu.
            Call(() => MenuItem(form, "activeToolStripMenuItem").PerformClick());
            // The menu item toggles the pin of the selected task, which was on.
            Assert.False(Task("Programming").IsPinned.ValueNative);

            // Start and stop from the tree; the statistics show the session.
            Call(() => MenuItem(form, "startTaskToolStripMenuItem").PerformClick());
            // Start makes the selected task the present job; stop turns it into exactly one work
            // item.
            Assert.Equal(Task("Programming").Id, Job().TaskId);
            Call(() => MenuItem(form, "stopTaskToolStripMenuItem").PerformClick());
            Assert.Single(WorkItems());
            // The statistics boxes fill in some time later, so WaitFor polls for them. For the
            // selected task the box shows one session; for Project it shows "No work" in its own
            // box but counts the child's session in its global box.
            Program.WaitFor(() => Call(() => Field<TextBox>(form, "tbSessionsThis").Text) == "1");
            Call(() => tree.SelectedNode = Node(tree, "Project"));
            Program.WaitFor(() => Call(() => Field<TextBox>(form, "tbSessionsGlobal").Text) == "1");
            Assert.Equal("No work", Call(() => Field<TextBox>(form, "tbSessionsThis").Text));

            // Delete asks first; "don't delete" keeps the task, "delete" removes it.
            Call(() => tree.SelectedNode = Node(tree, "Programming"));
            // Posted because PolicyDeleteTask.AlwaysAsk, set in the constructor, opens an
            // InformationDialog whose message is read first.
            IAsyncResult delete = Post(() => MenuItem(form, "deleteTaskToolStripMenuItem").PerformClick());
            // The question names the task where its text says %0.
            string question = Call(() => Field<Label>(Dialog<InformationDialog>(), "lblMessage").Text);
            Assert.Contains("Programming", question);
            Assert.DoesNotContain("%0", question);
            // BtnDontDelete keeps both tasks; the second delete, answered with BtnDelete, removes
            // Programming from the data and from the tree.
            Answer<InformationDialog>(Questions.GetString("BtnDontDelete"));
            End(delete);
            Assert.Equal(2, Tasks().Length);
            delete = Post(() => MenuItem(form, "deleteTaskToolStripMenuItem").PerformClick());
            Answer<InformationDialog>(Questions.GetString("BtnDelete"));
            End(delete);
            Assert.Equal(new[] { "Project" }, Tasks().Select(t => t.Name.ValueNative));
            // FirstOrDefault is used instead of Node, which would throw once the text is gone.
            Assert.Null(Call(() => AllNodes(tree.Nodes).FirstOrDefault(n => n.Text == "Programming")));
        }

        [Fact]
        public void TasksWindowKeepsItsTreeAndPlaceForTheNextOpening()
        {
            NewDatabase();
            // Project is an unpinned container, and Coding is its child.
            RaldalorInt project = CreateTask("Project", RaldalorInt.Null, container: true, pinned: false);
            CreateTask("Coding", project);
            FrmTasks form = OpenTasks();
            Call(() =>
            {
                TreeNode node = Node(Tree(form), "Project");
                node.Expand();
                Tree(form).SelectedNode = node.Nodes[0];
                form.Location = new System.Drawing.Point(40, 30);
            });
            // Closed while minimized, it comes back in its last normal place and size.
            System.Drawing.Size size = Call(() => form.ClientSize);
            // The window is minimized before it is closed, so what gets stored must be the last
            // normal place and size, taken before minimizing.
            Call(() => form.WindowState = FormWindowState.Minimized);
            Call(() => FrmTasks.CloseWnd());
            // Both flags are set by the close, marking the stored layout and tree state as usable
            // for the next opening.
            Assert.True(Call(() => CoreCtx.Settings.WinCfgStatistics.ValidCore && CoreCtx.Settings.WinCfgStatistics.ValidData));

            form = OpenTasks();
            // On reopening, the selected node, the expansion, the location 40, 30 and the client
            // size are all back.
            Assert.Equal("Coding", Call(() => Tree(form).SelectedNode.Text));
            Assert.True(Call(() => Node(Tree(form), "Project").IsExpanded));
            Assert.Equal(new System.Drawing.Point(40, 30), Call(() => form.Location));
            Assert.Equal(size, Call(() => form.ClientSize));

            // Closed while maximized, it opens maximized and is restored to that place.
            Call(() => form.WindowState = FormWindowState.Maximized);
            // Closed while maximized, the window stores that state as well.
            Call(() => FrmTasks.CloseWnd());
            form = OpenTasks();
            Assert.Equal(FormWindowState.Maximized, Call(() => form.WindowState));
            // Restoring brings back 40, 30 and the earlier size, so maximizing did not overwrite
            // the normal bounds.
            Call(() => form.WindowState = FormWindowState.Normal);
            Assert.Equal(new System.Drawing.Point(40, 30), Call(() => form.Location));
            Assert.Equal(size, Call(() => form.ClientSize));
        }

        [Fact]
        public void JobPadStartsStopsEditsCancelsAndStartsAnother()
        {
            NewDatabase();
            RaldalorInt first = CreateTask("First", RaldalorInt.Null);
            RaldalorInt second = CreateTask("Second", RaldalorInt.Null);
            // NeverAsk keeps the cancel further down from putting a question.
            Call(() => CoreCtx.Settings.PolicyCancelJob = PolicyCancelJob.NeverAsk);
            // Marks the stored pad place as unusable, so that the pad opens with no place stored.
            Call(() => CoreCtx.Settings.WinCfgJobPad.ValidCore = false);
            Call(() => Main.CmdShowTaskController());
            // After CmdShowTaskController the pad is read from JobPad's static SelfPtr field.
            JobPad pad = Call(() => Field<JobPad>(typeof(JobPad), "SelfPtr"));
            Assert.True(Call(() => pad.Visible));
            // With no place stored, the regular window opens centred in the main window.
            Assert.Equal(Call(() => new System.Drawing.Point((Main.ClientSize.Width - pad.Width) / 2,
                (Main.ClientSize.Height - pad.Height) / 2)), Call(() => pad.Location));

            // Start another from the pinned combo, with a comment.
            ComboBox combo = Call(() => Field<ComboBox>(pad, "comboTask"));
            // The item is looked up by its text, because its index depends on the combo's sort.
            Call(() => combo.SelectedIndex = combo.Items.Cast<object>().ToList().FindIndex(i => i.ToString().Contains("First")));
            // Renamed, the picked task moves in the sorted combo under its new name and stays picked.
            Call(() => Assert.True(StandardOperations.UpdateTask(first, "Third", "", false, true)));
            // The combo holds exactly the two tasks, in name order, with the renamed one among
            // them.
            Assert.Equal(new[] { "Second", "Third" }, Call(() => combo.Items.Cast<object>().Select(i => i.ToString()).ToArray()));
            Call(() =>
            {
                Field<TextBox>(pad, "tbDescriptionNew").Text = "first job";
                Field<Button>(pad, "btnStartNew").PerformClick();
            });
            // The job runs the id of the renamed task, so the picked item followed the rename.
            Assert.Equal(first, Job().TaskId);
            Assert.Equal("first job", Job().Description.ValueNative);
            // btnStop becomes enabled some time after the start, so it is polled for before it is
            // clicked.
            Program.WaitFor(() => Call(() => Field<Button>(pad, "btnStop").Enabled));

            // Stop records the work item.
            Call(() => Field<Button>(pad, "btnStop").PerformClick());
            Assert.Single(WorkItems());
            Assert.False(DtoJobCex.IsRunning(Job()));

            // Start again the same task, then cancel: nothing is recorded.
            Call(() => Field<Button>(pad, "btnStart").PerformClick());
            Assert.True(DtoJobCex.IsRunning(Job()));
            // Cancel ends the job without writing a work item, so the count stays at one.
            Call(() => Field<Button>(pad, "btnCancel").PerformClick());
            Assert.False(DtoJobCex.IsRunning(Job()));
            Assert.Single(WorkItems());

            // Start, then stop and edit: the review dialog shows the new work item.
            Call(() => Field<Button>(pad, "btnStart").PerformClick());
            // btnStopEdit opens a modal review dialog, so the click is posted. Closing that dialog
            // still keeps the stopped job's item, which makes two.
            IAsyncResult stopEdit = Post(() => Field<Button>(pad, "btnStopEdit").PerformClick());
            FrmCreateChangeActivity review = Dialog<FrmCreateChangeActivity>();
            Assert.Equal("Review work item", Call(() => review.Text));
            Call(() => review.Close());
            End(stopEdit);
            Assert.Equal(2, WorkItems().Length);

            // The toolbar button follows the pad, as a tool window too, when the database closes.
            ToolStripButton button = Field<ToolStripButton>(Main, "tbbJobPad");
            // Switching the pad to its tool-window form leaves the toolbar button checked.
            Call(() => CoreCtx.Settings.WindowJobPadRegular = false);
            Assert.True(Call(() => button.Checked));
            // The button hides the tool window and shows it again.
            Call(() => Main.CmdShowTaskController());
            pad = Call(() => Field<JobPad>(typeof(JobPad), "SelfPtr"));
            Assert.False(Call(() => pad.Visible || button.Checked));
            Call(() => Main.CmdShowTaskController());
            Assert.True(Call(() => pad.Visible && button.Checked));
            // CloseAllWindows hides the tool window, and the button follows it to unchecked.
            Call(() => Main.CloseAllWindows());
            Assert.False(Call(() => button.Checked));
            // Set back to the regular window, so the settings left behind match the start of this
            // test.
            Call(() => CoreCtx.Settings.WindowJobPadRegular = true);
        }

        [Fact]
        public void AShortJobIsKeptOrDroppedByTheAnswer()
        {
            NewDatabase();
            RaldalorInt task = CreateTask("Short", RaldalorInt.Null);
            Call(() =>
            {
                // With AskBeforeAbandon and a large ShortJobThreshold, a job stopped right after
                // its start counts as short, so stopping it asks.
                CoreCtx.Settings.PolicyShortJob = PolicyShortJob.AskBeforeAbandon;
                CoreCtx.Settings.ShortJobThreshold = 3600;
                CoreCtx.ServerHost.Logic.StartJob(task, "", new RxWorkItem());
            });
            // StopPresentJob stops the job from the main window with a generic client view; it is
            // posted because the question is modal.
            IAsyncResult stop = Post(() => CyroRoe.FormFactory.StopPresentJob(Main, ClientFactory.VGeneric()));
            // BtnRegister keeps the short job as a work item.
            Answer<InformationDialog>(Questions.GetString("BtnRegister"));
            End(stop);
            Assert.Single(WorkItems());

            Call(() => CoreCtx.ServerHost.Logic.StartJob(task, "", new RxWorkItem()));
            stop = Post(() => CyroRoe.FormFactory.StopPresentJob(Main, ClientFactory.VGeneric()));
            // BtnForget drops the second job, so the count stays at one.
            Answer<InformationDialog>(Questions.GetString("BtnForget"));
            End(stop);
            Assert.Single(WorkItems());
        }

        /// <summary>
        /// Writes a finished item straight through the logic tier, ending the given number of
        /// minutes after its start; a non-null error fails the test.
        /// </summary>
        private static void AddWorkItem(RaldalorInt task, DateTime start, int minutes, string comment)
        {
            Call(() => Assert.Null(CoreCtx.ServerHost.Logic.CreateWorkItem(task, start, start.AddMinutes(minutes), comment)));
        }

        [Fact]
        public void WorkItemsWindowListsFiltersSortsAndCopies()
        {
            NewDatabase();
            RaldalorInt alpha = CreateTask("Alpha", RaldalorInt.Null);
            RaldalorInt beta = CreateTask("Beta", RaldalorInt.Null);
            DateTime today = DateTime.Today;
            // Two items today, at 08:00 and 09:00, and one yesterday, which the one-day view
            // leaves out.
            AddWorkItem(beta, today.AddHours(8), 30, "meeting");
            AddWorkItem(alpha, today.AddHours(9), 60, "coding");
            AddWorkItem(alpha, today.AddDays(-1).AddHours(9), 45, "older");

            FrmActivityRec form = OpenWorkItems();
            // Reads the comment column of every row anew on each call, because the list is
            // refilled after every change to a filter.
            Func<string[]> rows = () => Call(() => Field<ListView>(form, "lvActivities").Items.Cast<ListViewItem>().Select(i => i.SubItems[4].Text).ToArray());
            // When not sorted by name, today's rows come in start order, so meeting at 08:00 comes
            // before coding at 09:00.
            Program.WaitFor(() => rows().Length == 2);
            Assert.Equal(new[] { "meeting", "coding" }, rows());

            // A range over two days, sorted by task.
            Call(() =>
            {
                Field<CheckBox>(form, "chkSingleDayMode").Checked = false;
                Field<DateTimePicker>(form, "dateTimePickerFrom").Value = today.AddDays(-1);
                Field<CheckBox>(form, "chkSortByName").Checked = true;
            });
            // With yesterday included there are three rows; sorted by task name, Beta's meeting
            // comes last.
            Program.WaitFor(() => rows().Length == 3);
            Assert.Equal("meeting", rows()[2]);

            // Filters by task and by comment.
            Call(() => Field<TextBox>(form, "tbFilterByTaskName").Text = "bet");
            // The lowercase "bet" finds Beta, so the task filter matches part of a name and
            // ignores case.
            Program.WaitFor(() => rows().SequenceEqual(new[] { "meeting" }));
            Call(() =>
            {
                Field<TextBox>(form, "tbFilterByTaskName").Text = "";
                // The comment filter "old" leaves only yesterday's item.
                Field<TextBox>(form, "tbFilterByComment").Text = "old";
            });
            Program.WaitFor(() => rows().SequenceEqual(new[] { "older" }));

            // The status bar counts what is listed; the clipboard gets the same rows.
            Assert.StartsWith("Work items: 1,", Call(() => Field<ToolStripStatusLabel>(Main, "statusBarFiller").Text));
            // The status bar counts the one row that is listed, and copying puts the listed rows
            // on the clipboard.
            Call(() => MenuItem(form, "copyToClipboardToolStripMenuItem").PerformClick());
            Assert.Contains("older", Call(() => Clipboard.GetText()));

            // Closing keeps the filters for the next opening.
            Call(() => FrmActivityRec.CloseWnd());
            // ValidData marks the stored filters as usable. The window is reopened with
            // CmdShowWorkitems, not OpenWorkItems, because OpenWorkItems would reset the filters.
            Assert.True(Call(() => CoreCtx.Settings.WinCfgWorkItems.ValidData));
            Call(() => Main.CmdShowWorkitems());
            form = Call(() => Field<FrmActivityRec>(typeof(FrmActivityRec), "gSingleton"));
            Assert.Equal("old", Call(() => Field<TextBox>(form, "tbFilterByComment").Text));
            Assert.True(Call(() => Field<CheckBox>(form, "chkSortByName").Checked));

            // Deleting a listed task takes its items off the count and the total.
            Call(() =>
            {
                Field<CheckBox>(form, "chkSingleDayMode").Checked = false;
                Field<DateTimePicker>(form, "dateTimePickerFrom").Value = today.AddDays(-1);
                Field<TextBox>(form, "tbFilterByComment").Text = "";
            });
            Program.WaitFor(() => rows().Length == 3);
            // The task is deleted through the logic tier, not through the window, so the list must
            // update by itself and drop Beta's item.
            Call(() => Assert.Null(CoreCtx.ServerHost.Logic.DeleteTask(beta)));
            Program.WaitFor(() => rows().Length == 2);
            // Alpha's 60 and 45 minute items remain, giving 2 items and 105 minutes; the expected
            // text uses the program's own duration formatter.
            Assert.Equal(Call(() => "Work items: 2, total time: " + FormattingCenter.Duration.FormatForWorkItemsStatusBar(TimeSpan.FromMinutes(105))),
                Call(() => Field<ToolStripStatusLabel>(Main, "statusBarFiller").Text));
        }

        [Fact]
        public void WorkItemsWindowCreatesModifiesDuplicatesDeletesAndStarts()
        {
            NewDatabase();
            RaldalorInt task = CreateTask("Alpha", RaldalorInt.Null);
            // NeverAsk lets the delete further down run without a question.
            Call(() => CoreCtx.Settings.PolicyDeleteWorkItem = PolicyDeleteWorkItem.NeverAsk);
            FrmActivityRec form = OpenWorkItems();
            ListView list = Field<ListView>(form, "lvActivities");

            // New: the task comes from the task chooser, the end from the duration.
            IAsyncResult add = Post(() => MenuItem(form, "newWorkItemToolStripMenuItem1").PerformClick());
            FrmCreateChangeActivity dlg = Dialog<FrmCreateChangeActivity>();
            // btnChangeTask opens the modal TaskChooser over the work item dialog, so this click
            // is posted as well.
            IAsyncResult choose = Post(() => Field<Button>(dlg, "btnChangeTask").PerformClick());
            TaskChooser chooser = Dialog<TaskChooser>();
            Call(() =>
            {
                TaskTreeView tv = Field<TaskTreeView>(chooser, "tvTasks");
                tv.SelectedNode = Node(tv, "Alpha");
                // The OK button is found by its Name among the chooser's controls.
                Controls(chooser).OfType<Button>().First(b => b.Name == "btnOk").PerformClick();
            });
            End(choose);
            Call(() =>
            {
                Field<DateTimePicker>(dlg, "dtStartDate").Value = DateTime.Today;
                Field<DateTimePicker>(dlg, "dtStartTime").Value = DateTime.Today.AddHours(10);
                // The end starts at the clock time, so every part of the duration is set.
                Field<NumericUpDown>(dlg, "tbDurHours").Value = 0;
                Field<NumericUpDown>(dlg, "tbDurMinutes").Value = 20;
                Field<NumericUpDown>(dlg, "tbDurSeconds").Value = 0;
                Field<TextBox>(dlg, "tbDescription").Text = "new one";
                Assert.True(Field<Button>(dlg, "btnOk").Enabled);
                Field<Button>(dlg, "btnOk").PerformClick();
            });
            End(add);
            DtoWorkItem item = WorkItems().Single();
            // A start of 10:00 with 20 minutes set: the stored end minus the start is exactly 20
            // minutes.
            Assert.Equal(TimeSpan.FromMinutes(20), item.Finished.ValueNative - item.Started.ValueNative);
            // The list refreshes some time after the dialog ends, so its count is polled.
            Program.WaitFor(() => Call(() => list.Items.Count) == 1);

            // Modify the selected item: an hour typed in its box and the seconds arrow lengthen it
            // by exactly that.
            Call(() => list.Items[0].Selected = true);
            IAsyncResult modify = Post(() => MenuItem(form, "modifyWorkItemToolStripMenuItem1").PerformClick());
            dlg = Dialog<FrmCreateChangeActivity>();
            Assert.Equal("Modify work item", Call(() => dlg.Text));
            Call(() =>
            {
                NumericUpDown hours = Field<NumericUpDown>(dlg, "tbDurHours");
                hours.Focus();
                // The hour is typed into the inner TextBox of the NumericUpDown and the focus then
                // moves away, as when a user types; after that the seconds arrow adds one second.
                hours.Controls.OfType<TextBox>().Single().Text = "1";
                Field<TextBox>(dlg, "tbDescription").Focus();
                Field<NumericUpDown>(dlg, "tbDurSeconds").UpButton();
                Field<TextBox>(dlg, "tbDescription").Text = "changed";
                Field<Button>(dlg, "btnOk").PerformClick();
            });
            End(modify);
            Assert.Equal("changed", WorkItems().Single().Description.ValueNative);
            // The earlier 20 minutes plus the typed hour and the one second give 1:20:01 from
            // start to end.
            Assert.Equal(new TimeSpan(1, 20, 1), WorkItems().Single().Finished.ValueNative - WorkItems().Single().Started.ValueNative);

            // Duplicate makes a second item of the same task and times.
            Call(() => list.Items[0].Selected = true);
            IAsyncResult dup = Post(() => MenuItem(form, "duplicateWorkItemToolStripMenuItem").PerformClick());
            dlg = Dialog<FrmCreateChangeActivity>();
            // The duplicate dialog opens already filled in; OK without changes saves the copy.
            Call(() => Field<Button>(dlg, "btnOk").PerformClick());
            End(dup);
            Assert.Equal(2, WorkItems().Length);
            Program.WaitFor(() => Call(() => list.Items.Count) == 2);

            // Delete one; start the same task as the other.
            Call(() => list.Items[0].Selected = true);
            // Not posted, since the NeverAsk policy opens no question.
            Call(() => MenuItem(form, "deleteWorkItemToolStripMenuItem1").PerformClick());
            Assert.Single(WorkItems());
            Program.WaitFor(() => Call(() => list.Items.Count) == 1);
            Call(() => list.Items[0].Selected = true);
            // Starts the task of the remaining item, with that item's comment as the job's
            // description.
            Call(() => MenuItem(form, "startSameTaskToolStripMenuItem").PerformClick());
            Assert.Equal(task, Job().TaskId);
            Assert.Equal("changed", Job().Description.ValueNative);
        }

        [Fact]
        public void DialogsRefuseAnEmptyNameTooLongTextAndAnEndBeforeTheStart()
        {
            NewDatabase();
            CreateTask("Alpha", RaldalorInt.Null);

            // A task needs a name, of at most 64 characters.
            IAsyncResult add = Post(() => FrmCreateTask.CreateOneTask(Main, RaldalorInt.Null));
            FrmCreateTask create = Dialog<FrmCreateTask>();
            // Saving with an empty name puts an error on the name box instead of closing the
            // dialog.
            Call(() => Field<Button>(create, "btnSave").PerformClick());
            Assert.Equal("May not be empty.", Call(() => Field<ErrorProvider>(create, "taskErrorProvider").GetError(Field<TextBox>(create, "tbName"))));
            Call(() =>
            {
                // 65 characters is one more than the limit given in the error text.
                Field<TextBox>(create, "tbName").Text = new string('n', 65);
                Field<Button>(create, "btnSave").PerformClick();
            });
            Assert.Equal("No more than 64 characters are accepted here.",
                Call(() => Field<ErrorProvider>(create, "taskErrorProvider").GetError(Field<TextBox>(create, "tbName"))));
            // The dialog is still shown after both refusals; closing it creates nothing, so Alpha
            // stays the only task.
            Assert.True(Call(() => create.Visible));
            Call(() => create.Close());
            End(add);
            Assert.Single(Tasks());

            // A work item needs a task and at least a second; an end before the start is pulled
            // up to the start.
            add = Post(() => CyroRoe.FormFactory.AddWorkItem_NoTask(Main, DateTime.Today));
            FrmCreateChangeActivity dlg = Dialog<FrmCreateChangeActivity>();
            Assert.Equal("New work item", Call(() => dlg.Text));
            IAsyncResult choose = Post(() => Field<Button>(dlg, "btnChangeTask").PerformClick());
            TaskChooser chooser = Dialog<TaskChooser>();
            Call(() =>
            {
                TaskTreeView tv = Field<TaskTreeView>(chooser, "tvTasks");
                tv.SelectedNode = Node(tv, "Alpha");
                Controls(chooser).OfType<Button>().First(b => b.Name == "btnOk").PerformClick();
            });
            End(choose);
            Call(() =>
            {
                // An end of 09:00 against a start of 10:00 reads back as 10:00, which is zero
                // length, so OK stays disabled.
                Field<DateTimePicker>(dlg, "dtStartTime").Value = DateTime.Today.AddHours(10);
                Field<DateTimePicker>(dlg, "dtEndDate").Value = DateTime.Today;
                Field<DateTimePicker>(dlg, "dtEndTime").Value = DateTime.Today.AddHours(9);
            });
            Assert.Equal(DateTime.Today.AddHours(10).TimeOfDay, Call(() => Field<DateTimePicker>(dlg, "dtEndTime").Value.TimeOfDay));
            Assert.False(Call(() => Field<Button>(dlg, "btnOk").Enabled));

            // A comment of more than 255 characters keeps the dialog open.
            Call(() =>
            {
                // One hour makes the item valid apart from its comment, and 256 characters is one
                // more than the limit.
                Field<NumericUpDown>(dlg, "tbDurHours").Value = 1;
                Field<TextBox>(dlg, "tbDescription").Text = new string('c', 256);
                Field<Button>(dlg, "btnOk").PerformClick();
            });
            Assert.Equal("No more than 255 characters are accepted here.",
                Call(() => Field<ErrorProvider>(dlg, "activityErrorProvider").GetError(Field<TextBox>(dlg, "tbDescription"))));
            // The refusal kept the dialog open and saved no item.
            Assert.Empty(WorkItems());
            Call(() =>
            {
                // With the comment emptied, OK saves an item of exactly the one hour that was set.
                Field<TextBox>(dlg, "tbDescription").Text = "";
                Field<Button>(dlg, "btnOk").PerformClick();
            });
            End(add);
            Assert.Equal(TimeSpan.FromHours(1), WorkItems().Single().Finished.ValueNative - WorkItems().Single().Started.ValueNative);
        }
    }
}
