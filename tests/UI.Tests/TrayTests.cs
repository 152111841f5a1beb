/*
 * Exercises the main window's notification-area icon, its context menu, the reminder balloons, the
 * Settings dialog and the View and Window menus through helpers imported from Program. Each test
 * opens a fresh database and drives the UI by clicking menu items or running handlers looked up by
 * name. It then reads members such as trayIcon, balloonQueue and nextEveryMins to check the
 * result. The constructor sets the tray policy and Dispose closes all windows and clears the
 * reminder checks, so that shared settings are put in a known state around each test.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cedar.Components;
using CyroRo;
using CyroRo.App;
using CyroRo.App.Settings;
using CyroRo.Server;
using Maple;
using Soldetix.Raldalor.Types;
using Xunit;
using static UI.Tests.Program;

namespace UI.Tests
{
    /// <summary>
    /// The notification-area icon with its tooltip, its menu and the reminders, and the View and
    /// Window menus of the main window.
    /// </summary>
    public sealed class TrayTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this policy is set before every test;
        /// TrayIconShowsTheJobAndStartsStopsAndOpens and ConfirmedSettingsTakeEffect check that the
        /// icon is visible before they act.
        /// </summary>
        public TrayTests()
        {
            Call(() => CoreCtx.Settings.SysTraySupport = PolicySysTray.TrayAlwaysTaskBarAlways);
        }

        /// <summary>
        /// xUnit calls Dispose after each test.
        /// </summary>
        public void Dispose()
        {
            Call(() =>
            {
                Main.CloseAllWindows();
                // The reminder checks are cleared because RemindersComeAsBalloons and
                // ConfirmedSettingsTakeEffect switch them on and do not switch them off
                // themselves.
                CoreCtx.Settings.RemindEveryMinCheck = false;
                CoreCtx.Settings.RemindTooLongCheck = false;
                CoreCtx.Settings.RemindTooLateCheck = false;
            });
        }

        private static MapleNotify Notify
        {
            // Read again on each access rather than cached, so it always gives Main's current
            // SysNotifications object.
            get { return Call(() => Main.SysNotifications); }
        }

        private static SuperNotifyIcon Icon
        {
            // The SuperNotifyIcon held in Notify's trayIcon member; its Visible, Tooltip,
            // balloonQueue and balloonShowFlag are what the tests check.
            get { return Field<SuperNotifyIcon>(Notify, "trayIcon"); }
        }

        private static MenuItem PopupStartMenu()
        {
            return Call(() =>
            {
                // The popup handler runs before the menu is read, so the start submenu lists the
                // current tasks and miStopTask's Enabled matches the job; index 2 is where the
                // start submenu sits in trayContextMenu.
                Run(Notify, "trayContextMenu_Popup", null, EventArgs.Empty);
                return Field<ContextMenu>(Notify, "trayContextMenu").MenuItems[2];
            });
        }

        [Fact]
        public void TrayIconShowsTheJobAndStartsStopsAndOpens()
        {
            // The path is kept because the tooltip names the database file.
            string path = NewDatabase();
            RaldalorInt alpha = CreateTask("Alpha", RaldalorInt.Null);
            // Created with pinned: false, so a submenu holding only Alpha shows that unpinned
            // tasks are left out.
            CreateTask("Hidden", RaldalorInt.Null, pinned: false);
            Assert.True(Call(() => Icon.Visible));
            // The tooltip is the product name, a dash and the database file name, then a newline
            // and the job state; a database a.db gives "CyroRo - a.db\nNo task running".
            Assert.Equal("CyroRo - " + Path.GetFileName(path) + "\nNo task running", Call(() => Icon.Tooltip));

            // The start submenu lists the pinned tasks; picking one starts it.
            MenuItem start = PopupStartMenu();
            Assert.Equal(new[] { "Alpha" }, Call(() => start.MenuItems.Cast<MenuItem>().Select(m => m.Text).ToArray()));
            Assert.False(Call(() => Field<MenuItem>(Notify, "miStopTask").Enabled));
            Call(() => start.MenuItems[0].PerformClick());
            Assert.Equal(alpha, Job().TaskId);
            Assert.True(DtoJobCex.IsRunning(Job()));
            // Only the prefix is compared because the elapsed time keeps ticking; "Running for
            // 0:00:0" holds for the first ten seconds of the job, for example 0:00:03.
            Assert.StartsWith("CyroRo - " + Path.GetFileName(path) + "\nAlpha\nRunning for 0:00:0", Call(() => Icon.Tooltip));

            // Stop records the work item; stop and edit opens the review of the new one.
            PopupStartMenu();
            // The same start object is read after the second popup, so the submenu still has its
            // one entry while a job runs, and stop is now enabled.
            Assert.True(Call(() => start.MenuItems.Count == 1 && Field<MenuItem>(Notify, "miStopTask").Enabled));
            Call(() => Field<MenuItem>(Notify, "miStopTask").PerformClick());
            Assert.False(DtoJobCex.IsRunning(Job()));
            // Stopping the first run records exactly one work item.
            Assert.Single(WorkItems());
            // Alpha is started again so that stop and edit has a running job to end.
            Call(() => PopupStartMenu().MenuItems[0].PerformClick());
            // This click opens the review dialog, so it is started through Post and finished with
            // End only after the test has closed that dialog.
            IAsyncResult stopEdit = Post(() => Field<MenuItem>(Notify, "miStopEditTask").PerformClick());
            FrmCreateChangeActivity review = Dialog<FrmCreateChangeActivity>();
            Assert.Equal("Review work item", Call(() => review.Text));
            Call(() => review.Close());
            End(stopEdit);
            // The second run's item is kept even though the review was closed, which makes two in
            // all.
            Assert.Equal(2, WorkItems().Length);

            // Open brings a minimized main window back.
            Call(() => Main.WindowState = FormWindowState.Minimized);
            Call(() => Field<MenuItem>(Notify, "miOpenCyroRo").PerformClick());
            Assert.Equal(FormWindowState.Normal, Call(() => Main.WindowState));
            Assert.True(Call(() => Main.Visible));
        }

        [Fact]
        public void TrayPolicyDecidesWhenTheIconShows()
        {
            NewDatabase();
            // The window manager of the test display does not minimize, so the tray part of a
            // minimized window's reconfiguration is run as its resize handler would run it.
            Func<PolicySysTray, bool, bool> iconShown = (policy, minimized) => Call(() =>
            {
                CoreCtx.Settings.SysTraySupport = policy;
                SysTrayManager manager = Field<SysTrayManager>(Main, "sysTrayMgr");
                // ReconfigureSysTray gets !minimized, so true stands for a normal window and false
                // for a minimized one.
                Run(manager, "ReconfigureSysTray", !minimized);
                bool shown = Icon.Visible;
                // Reconfiguring as not minimized afterwards leaves the main window shown for the
                // next case and for the Visible check at the end.
                Run(manager, "ReconfigureSysTray", true);
                return shown;
            });
            // NoSysTraySupport hides the icon in both states, SysTrayOrTaskBar shows it only when
            // minimized, and the TrayAlways policies show it in the states checked here.
            Assert.False(iconShown(PolicySysTray.NoSysTraySupport, false));
            Assert.False(iconShown(PolicySysTray.NoSysTraySupport, true));
            Assert.False(iconShown(PolicySysTray.SysTrayOrTaskBar, false));
            Assert.True(iconShown(PolicySysTray.SysTrayOrTaskBar, true));
            Assert.True(iconShown(PolicySysTray.TrayAlwaysNoTaskBar, false));
            Assert.True(iconShown(PolicySysTray.TrayAlwaysTaskBarMin, false));
            Assert.True(iconShown(PolicySysTray.TrayAlwaysTaskBarAlways, true));
            Assert.True(Call(() => Main.Visible));
        }

        [Fact]
        public void RemindersComeAsBalloons()
        {
            NewDatabase();
            RaldalorInt alpha = CreateTask("Alpha", RaldalorInt.Null);
            NotificationManager reminders = Call(() => Field<NotificationManager>(Main, "notifyManager"));
            Call(() =>
            {
                // The reminders are every 15 minutes, after 60 minutes of running and after 18:00.
                // All three checks are on, so starting the job schedules each of them.
                CoreCtx.Settings.RemindEveryMinMins = 15;
                CoreCtx.Settings.RemindTooLongMins = 60;
                CoreCtx.Settings.RemindEveryMinCheck = true;
                CoreCtx.Settings.RemindTooLongCheck = true;
                CoreCtx.Settings.RemindTooLateCheck = true;
                CoreCtx.Settings.RemindTooLateTime = TimeSpan.FromHours(18);
                CoreCtx.ServerHost.Logic.StartJob(alpha, "", new RxWorkItem());
            });
            // Each reminder is due in the future until its time has come.
            Assert.True(Call(() => Field<RaldalorDate>(reminders, "nextEveryMins").ValueNative) > DateTime.Now.AddMinutes(14));
            // The bounds sit one minute under the intervals, at 14 and 59, which allows for the
            // time between starting the job and reading the fields.
            Assert.True(Call(() => Field<RaldalorDate>(reminders, "nextTooLong").ValueNative) > DateTime.Now.AddMinutes(59));
            Assert.True(Call(() => Field<RaldalorDate>(reminders, "nextBeeper").ValueNative) > DateTime.Now);

            Call(() =>
            {
                // Moving all three due times one second into the past and running the timer
                // handler directly makes every reminder fire in one tick instead of after real
                // minutes.
                foreach (string due in new[] { "nextEveryMins", "nextTooLong", "nextBeeper" })
                    SetField(reminders, due, (RaldalorDate)DateTime.Now.AddSeconds(-1));
                Run(reminders, "theTimer_Tick", null, EventArgs.Empty);
            });
            // The first balloon shows, the others wait for it to hide.
            string[] waiting = Call(() => Field<IEnumerable>(Icon, "balloonQueue").Cast<object>()
                .Select(b => Field<string>(b, "Title") + ": " + Field<string>(b, "Body")).ToArray());
            // waiting[0] is the too-late reminder and waiting[1] is the too-long one, whose body
            // names the task and its running time.
            Assert.Equal(2, waiting.Length);
            Assert.StartsWith("CyroRo reminder: It is past ", waiting[0]);
            Assert.StartsWith("CyroRo reminder: The task has been running for more than 60 minutes.\nTask: Alpha\nRunning for ", waiting[1]);
            Assert.True(Call(() => Field<bool>(Icon, "balloonShowFlag")));
            // Once the first balloon times out, the next one shows and the last waits on.
            Program.WaitFor(() => Call(() => Field<ICollection>(Icon, "balloonQueue").Count) < 2, 30000);
            Assert.Equal(1, Call(() => Field<ICollection>(Icon, "balloonQueue").Count));
            Assert.True(Call(() => Field<bool>(Icon, "balloonShowFlag")));
            // The balloon on screen is a visible form titled with the too-late body, so that
            // message left the queue first.
            Assert.Contains(Call(() => Application.OpenForms.Cast<Form>().Where(f => f.Visible).Select(f => f.Text).ToArray()),
                text => text.StartsWith("It is past "));
            // The every-N-minutes reminder comes again one interval later.
            Assert.True(Call(() => Field<RaldalorDate>(reminders, "nextEveryMins").ValueNative) > DateTime.Now.AddMinutes(14));
            // After firing, the too-long reminder is not due again, while the every-N-minutes one
            // is.
            Assert.True(Call(() => Field<RaldalorDate>(reminders, "nextTooLong").IsNull));
        }

        /// <summary>
        /// Edit > Settings: what OK saves takes effect at once in the recent list, the icon, the
        /// reminders and the work items' quantum.
        /// </summary>
        [Fact]
        public void ConfirmedSettingsTakeEffect()
        {
            // Opening two databases gives the recent list something for the limit of 1 to cut.
            NewDatabase();
            NewDatabase();
            RaldalorInt alpha = CreateTask("Alpha", RaldalorInt.Null);
            // The test expects CreateWorkItem to return null for this item, which runs 10 minutes
            // from midnight today.
            Call(() => Assert.Null(CoreCtx.ServerHost.Logic.CreateWorkItem(alpha, DateTime.Today, DateTime.Today.AddMinutes(10), "")));
            ListView list = Field<ListView>(JobTests.OpenWorkItems(), "lvActivities");
            Call(() => CoreCtx.ServerHost.Logic.StartJob(alpha, "", new RxWorkItem()));
            Assert.True(Call(() => Icon.Visible));

            IAsyncResult settings = Post(() => Field<ToolStripMenuItem>(Main, "settingsToolStripMenuItem").PerformClick());
            SettingsForm form = Dialog<SettingsForm>();
            Call(() =>
            {
                Field<CheckBox>(form, "chkMaxRecentlyUsedDatabases").Checked = true;
                Field<TextBox>(form, "tbMaxRecentDatabases").Text = "1";
                // stSupportReg selects a policy under which the icon is hidden while the window is
                // not minimized; this is checked after OK.
                Field<RadioButton>(form, "stSupportReg").Checked = true;
                Field<CheckBox>(form, "chkRemindEveryMins").Checked = true;
                Field<TextBox>(form, "txtRemindEveryMins").Text = "20";
                // The combo's item order follows PolicyTimeQuantum's values, so casting the enum
                // to an index selects the one-hour entry.
                Field<ComboBox>(form, "cmbTimeQuantum").SelectedIndex = (int)PolicyTimeQuantum.Q1h;
                Field<Button>(form, "btnOk").PerformClick();
            });
            End(settings);

            ToolStripMenuItem recent = Call(() => Field<ToolStripMenuItem>(Main, "mnFileRecent"));
            // The recent submenu is filled by its popup handler, so that handler runs before the
            // items are counted.
            Call(() => Run(Main, "mnFileRecent_Popup", recent, EventArgs.Empty));
            Assert.Equal(1, Call(() => recent.DropDownItems.Count));
            Assert.False(Call(() => Icon.Visible));
            NotificationManager reminders = Call(() => Field<NotificationManager>(Main, "notifyManager"));
            // The every-minutes reminder is rescheduled from now at the new 20 minutes, so it
            // falls due between 19 and 20 minutes ahead.
            Assert.InRange(Call(() => Field<RaldalorDate>(reminders, "nextEveryMins").ValueNative), DateTime.Now.AddMinutes(19), DateTime.Now.AddMinutes(20));
            // With a one-hour quantum the 10-minute item shows as 01:00:00 in column 3, rounded up
            // to a whole hour; WaitFor polls until the list has refreshed.
            Program.WaitFor(() => Call(() => list.Items[0].SubItems[3].Text) == "01:00:00");
            Call(() =>
            {
                // CoreCtx.Settings is shared by every test in the run, so the recent-list limit
                // and the quantum are set back to the default limit and to Q1s.
                CoreCtx.Settings.MaxRecentDatabases = SettingsCenter.DefaultMaxRecentDatabases;
                CoreCtx.Settings.PolicyTimeQuantum = PolicyTimeQuantum.Q1s;
            });
        }

        [Fact]
        public void ViewAndWindowMenusToggleBarsAndArrangeWindows()
        {
            NewDatabase();
            ToolStrip toolbar = Call(() => Field<ToolStrip>(Main, "appToolbar"));
            ToolStripMenuItem view = Call(() => Field<ToolStripMenuItem>(Main, "viewToolStripMenuItem"));
            // The first click hides the toolbar. The DropDownOpening handler then runs so the
            // item's Checked follows the toolbar before both are tested.
            Call(() => Field<ToolStripMenuItem>(Main, "toolbarToolStripMenuItem").PerformClick());
            Call(() => Run(Main, "viewToolStripMenuItem_DropDownOpening", view, EventArgs.Empty));
            Assert.False(Call(() => toolbar.Visible || Field<ToolStripMenuItem>(Main, "toolbarToolStripMenuItem").Checked));
            Call(() => Field<ToolStripMenuItem>(Main, "toolbarToolStripMenuItem").PerformClick());
            Assert.True(Call(() => toolbar.Visible));
            Call(() => Field<ToolStripMenuItem>(Main, "statusBarToolStripMenuItem").PerformClick());
            Assert.False(Call(() => Field<StatusStrip>(Main, "appStatusBar").Visible));
            Call(() => Field<ToolStripMenuItem>(Main, "statusBarToolStripMenuItem").PerformClick());
            Assert.True(Call(() => Field<StatusStrip>(Main, "appStatusBar").Visible));

            // Opening the summary and the work items gives two MDI children. Tiling vertically
            // puts them side by side with the same Top, and tiling horizontally stacks them with
            // the same Left.
            Call(() => Main.CmdShowSummary());
            Call(() => Main.CmdShowWorkitems());
            Form[] children = Call(() => Main.MdiChildren);
            Call(() => Field<ToolStripMenuItem>(Main, "tileVerticallyToolStripMenuItem").PerformClick());
            Assert.True(Call(() => children[0].Top == children[1].Top && children[0].Left != children[1].Left));
            Call(() => Field<ToolStripMenuItem>(Main, "tileHorizontallyToolStripMenuItem").PerformClick());
            Assert.True(Call(() => children[0].Left == children[1].Left && children[0].Top != children[1].Top));

            // The main window's place is kept as its size (in the ClientSize field), which is what
            // is restored.
            Call(() =>
            {
                // The size is set on a Normal window, and WinCfgMain.ClientSize is expected to
                // hold the outer Size of 760 by 520 rather than the client area.
                Main.WindowState = FormWindowState.Normal;
                Main.Size = new System.Drawing.Size(760, 520);
            });
            Assert.Equal(new System.Drawing.Size(760, 520), Call(() => CoreCtx.Settings.WinCfgMain.ClientSize));
        }
    }
}
