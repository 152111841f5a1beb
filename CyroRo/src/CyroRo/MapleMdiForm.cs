/*
 * Acts as the MDI main window of the application: it enables the task menus and toolbar buttons
 * only while the server host reports an open database, routes menu and toolbar clicks to the Cmd
 * methods, and creates, opens and closes databases through ServerLink while keeping the
 * recent-database list and last-used path in CoreCtx.Settings. Window bounds and child-window open
 * flags are written to CoreCtx.Settings on move, resize and close. The required call order is
 * constructor, then InitializeClass, which creates the tray objects and subscribes to events, then
 * InitializeOldApp, which initializes those objects, may reopen the last database and its child
 * windows, and arms the first SetVisibleCore skip. A user close either minimizes the form or
 * closes the database and saves settings, depending on the minimizeOnCloseButton flag and the
 * MinimizeOnClose setting.
 */
using Maple;
using CyroRo.App;
using CyroRo.App.Settings;
using CyroRo.Export;
using CyroRo.Server;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Framework;
using Soldetix.Raldalor.Framework.App;
using Soldetix.Raldalor.Framework.Components;
using Soldetix.Raldalor.Framework.Forms;
using Soldetix.Raldalor.IO;
using Soldetix.Raldalor.Win32;
using Soldetix.Raldalor.Win32.Enums;
using static Soldetix.Raldalor.Win32Ex.Wrapper;
using System;
using System.IO;
using System.Windows.Forms;
using CyroRoe;

// ReSharper disable LocalizableElement

namespace CyroRo
{
    public partial class MapleMdiForm : AppMainForm
    {
        /// <summary>
        /// Status-bar text shown when no database is open; captured from the designer value in
        /// InitializeClass and restored whenever the server link closes.
        /// </summary>
        private string                noDbText;
        private SysTrayManager        sysTrayMgr;
        private MapleNotify           sysTrayNtf;
        private NotificationManager   notifyManager;

        /// <summary>
        /// Null until InitializeClass has run, because the notifier is created there and not in the
        /// constructor.
        /// </summary>
        internal MapleNotify SysNotifications
        {
            get { return sysTrayNtf; }
        }

        /// <summary>
        /// True while a user close should be turned into a minimize; CloseForm clears it so Exit
        /// really shuts the application down.
        /// </summary>
        private bool minimizeOnCloseButton = true;

        /// <summary>
        /// Créates and initializes the top level window form
        /// </summary>
        protected MapleMdiForm()
        {
            InitializeComponent();
        }

        public void InitializeClass()
        {
            // The tray helpers are only constructed here; InitializeOldApp initializes them, so it
            // would hit null fields if called before this method.
            sysTrayNtf = new MapleNotify();
            sysTrayMgr = new SysTrayManager();
            notifyManager = new NotificationManager();

            // Must be read before any server event rewrites the label, otherwise a database name
            // would be stored as the no-database text.
            noDbText = statusBarDatabase.Text;
            // These subscriptions are removed again in Dispose; any new subscription here needs a
            // matching removal there.
            CoreCtx.ServerHost.LogicTierOpened      += OnServerLinkOpen;
            CoreCtx.ServerHost.LogicTierClosed      += OnServerLinkClose;

            EventProvider.Settings.NumberOfRecentDatabases += SettingsStat_MaxRecentDatabasesChanged;
            // Applies the current recent-database count once at startup, since the settings event
            // only fires on later changes.
            SetupMenuAfterRecentStatusChanged();
        }

        #region Dispose

        /// <summary>
        /// Suppression
        /// </summary>
        /// <param name="disposing">Exécuté depuis Dispose</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Disposer.Dispose(ref notifyManager);
                Disposer.Dispose(ref sysTrayMgr);
                Disposer.Dispose(ref sysTrayNtf);

                // Unsubscribing stops the server host and the settings from calling back into this
                // disposed form and its controls.
                CoreCtx.ServerHost.LogicTierOpened      -= OnServerLinkOpen;
                CoreCtx.ServerHost.LogicTierClosed      -= OnServerLinkClose;
                EventProvider.Settings.NumberOfRecentDatabases -= SettingsStat_MaxRecentDatabasesChanged;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        void OnServerLinkClose(object sender, EventArgs e)
        {
            ReflectBusinessLayerStatus(false);
        }

        void OnServerLinkOpen(object sender, EventArgs e)
        {
            ReflectBusinessLayerStatus(true);
        }

        /// <summary>
        /// Drives everything that depends on an open database: the CyroRo menu, Close Database and
        /// the three task toolbar buttons share one enabled state, and the status bar shows the
        /// host name while open or noDbText while closed.
        /// </summary>
        void ReflectBusinessLayerStatus(bool isOpen)
        {
            cyroRoToolStripMenuItem.Enabled = isOpen;
            closeDatabaseToolStripMenuItem  .Enabled = isOpen;

            tbbWorkItems                    .Enabled = isOpen;
            tbbTasks                        .Enabled = isOpen;
            tbbJobPad                       .Enabled = isOpen;

            if (isOpen)
            {
                statusBarDatabase.Text = CoreCtx.ServerHost.Name;
            }
            else
            {
                statusBarDatabase.Text = noDbText;
            }
        }

        /// <summary>
        /// Reads the current state instead of waiting for an event; InitializeOldApp uses it to
        /// sync the UI after a startup open that may or may not have succeeded.
        /// </summary>
        void ReflectBusinessLayerStatus()
        {
            ReflectBusinessLayerStatus(CoreCtx.ServerHost.IsOpen);
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CloseForm();
        }

        internal void CloseForm()
        {
            // Clearing the flag first makes OnFormClosing take the full shutdown path even when
            // MinimizeOnClose is set.
            minimizeOnCloseButton = false;
            Close();
        }

        private void cascadeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.Cascade);
        }

        private void tileHorizontallyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.TileHorizontal);
        }

        private void tileVerticallyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.TileVertical);
        }

        private void arrangeIconsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.ArrangeIcons);
        }

        private void toolbarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            appToolbar.Visible = !appToolbar.Visible;
        }

        private void statusBarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            appStatusBar.Visible = !appStatusBar.Visible;
        }

        /// <summary>
        /// Check marks are refreshed each time the View menu opens, so they match the real
        /// visibility no matter which code toggled the bars.
        /// </summary>
        private void viewToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            toolbarToolStripMenuItem.Checked = appToolbar.Visible;
            statusBarToolStripMenuItem.Checked = appStatusBar.Visible;
        }

        private void environmentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CmdShowEnvironment();
        }

        private void aboutCyroRoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CmdAbout();
        }

        private void cyroRoOnTheWebToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CmdNavigateToWebsite();
        }

        private void checkForUpdatesStripMenuItem1_Click(object sender, EventArgs e)
        {
            CmdCheckForUpdates();
        }

        private void cyroRoHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CmdHelpForMainForm();
        }

        private void helpContentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CmdHelpContents();
        }

        private void CmdNavigateToWebsite()
        {
            // The wait cursor instance lives only for the duration of the website call.
            using (WaitCursor.MakeInstance())
            {
                InternetCenter.GoCyroRoWebsite();
            }
        }

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CmdShowSettings();
        }

        private void taskControllerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CmdShowTaskController();
        }

        private void tasksToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CmdShowSummary();
        }

        private void workItemsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CmdShowWorkitems();
        }

        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CmdExport();
        }

        /// <summary>
        /// Toolbar buttons share the Cmd methods with the menu items, so both paths behave the
        /// same.
        /// </summary>
        private void tbbJobPad_Click(object sender, EventArgs e)
        {
            CmdShowTaskController();
        }

        private void tbbTasks_Click(object sender, EventArgs e)
        {
            CmdShowSummary();
        }

        private void tbbWorkItems_Click(object sender, EventArgs e)
        {
            CmdShowWorkitems();
        }

        private void tbbHelpContents_Click(object sender, EventArgs e)
        {
            CmdHelpContents();
        }

        private void CmdShowEnvironment()
        {
            using (var dlg = new AssemblyListDialog())
            {
                dlg.HelpButtonVisible = true;
                // The handler is attached to a dialog that is disposed at the end of the using
                // block, so no unsubscribe is needed.
                dlg.HelpClicked += dlgEnvironment_HelpClicked;

                dlg.ShowDialog(this);
            }
        }

        private void dlgEnvironment_HelpClicked(object sender, EventArgs e)
        {
            HelpCenter.ShowTopic(HelpCenterId.DialogBoxEnvironment);
        }

        private void CmdHelpContents()
        {
            HelpCenter.TableOfContents();
        }

        private void CmdHelpForMainForm()
        {
            // A MapleForm child gives context help for itself; with no active child or another
            // child type, the table of contents is shown.
            if (ActiveMdiChild is MapleForm)
                ((MapleForm)ActiveMdiChild).RequestHelp();
            else
                HelpCenter.TableOfContents();
        }

        private void CmdShowSettings()
        {
            using (SettingsForm dlgSettings = new SettingsForm())
            {
                // Values are loaded before the dialog opens; only OK copies them back and persists
                // the whole settings store, so Cancel discards all edits.
                dlgSettings.LoadSettings();
                if (DialogBoxCenter.CenteredDialog(dlgSettings, this) == DialogResult.OK)
                {
                    dlgSettings.SaveSettings();
                    CoreCtx.Settings.SaveSettings();
                }
            }
        }

        private void CmdExport()
        {
            ExportController.DoExport(this);
        }

        /// <summary>
        /// Shows the about box; does nothing by default.
        /// </summary>
        protected virtual void CmdAbout()
        {}

        /// <summary>
        /// Shows the licensing information; does nothing by default.
        /// </summary>
        protected virtual void CmdLicense()
        {
        }

        private void CmdCheckForUpdates()
        {
            System.Exception exc = null;
            using (NewVersionDialog dlg = new NewVersionDialog())
            {
                dlg.HelpButtonVisible = true;
                dlg.HelpClicked += newVersionDialog_HelpClicked;
                dlg.ShowDialog(this);
                // The exception caught inside the dialog is kept and reported only after the
                // dialog has closed and been disposed.
                exc = dlg.ExcCaught;
            }

            if (exc != null)
            {
                DialogBoxCenter.Exception(
                    ApplicationErr.NewVersionCheckFailed(exc)
                );
            }
        }

        private void newVersionDialog_HelpClicked(object sender, EventArgs e)
        {
            HelpCenter.ShowTopic(HelpCenterId.DialogBoxCheckWeb);
        }


        internal void CmdShowTaskController()
        {
            JobPad.ShowHide(this, tbbJobPad);
        }

        internal void CmdShowWorkitems()
        {
            FrmActivityRec.Create(this);
        }

        internal void CmdShowSummary()
        {
            FrmTasks.Create(this);
        }

        private void cyroRoToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // The check is read from JobPad.IsVisible each time the menu opens, because
            // JobPad.ShowHide toggles the pad and may also be reached from the toolbar.
            taskControllerToolStripMenuItem.Checked = JobPad.IsVisible;
        }


        /// <summary>
        /// Overridden to save the current window location when the form moves.
        /// </summary>
        /// <param name="e">An EventArgs containing event data.</param>
        protected override void OnLocationChanged(EventArgs e)
        {
            // Every move records the bounds, so the last normal position is available even if the
            // application ends without a normal close.
            SaveWindowLocation();

            base.OnLocationChanged(e);
        }

        /// <summary>
        /// Overridden to save the current window location when the form is
        /// resized.
        /// </summary>
        /// <param name="e">An EventArgs containing event data.</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            SaveWindowLocation();
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Traps the user closing window.
        /// </summary>
        /// <param name="e">A FormClosingEventArgs containing event data.</param>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // All three must hold to minimize: for example Alt+F4 with MinimizeOnClose on
            // minimizes, File > Exit goes through CloseForm and closes, and a Windows shutdown is
            // not UserClosing and closes.
            if (e.CloseReason == CloseReason.UserClosing
                && minimizeOnCloseButton
                && CoreCtx.Settings.MinimizeOnClose)
            {
                //Cancel the close, so its actually just a minimize..
                WindowState = FormWindowState.Minimized;
                e.Cancel = true;
            }
            else
            {
                // Layout and open-window flags are recorded before the database closes, because
                // CloseBusinessLayerCore closes the child windows and their open state would be
                // lost. Windows shutdown and Task Manager closes pass SystemShutdown, and every
                // other reason passes ApplicationQuit. If the server refuses to close, the form
                // stays open.
                SaveWindowLocation();
                PrepareConfigurationForSave();
                e.Cancel = !CloseBusinessLayerCore(e.CloseReason == CloseReason.WindowsShutDown ||
                    e.CloseReason == CloseReason.TaskManagerClosing ?
                    DbCloseReason.SystemShutdown : DbCloseReason.ApplicationQuit);
                // What was recorded above and by the closing child windows is kept for the next
                // start.
                if (!e.Cancel)
                    CoreCtx.Settings.SaveSettings();
            }

            // Called on both paths so the base class and its handlers see the final e.Cancel.
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Returns false without touching any window when PrepareToCloseServer refuses; otherwise
        /// closes the three child windows before the server itself.
        /// </summary>
        bool CloseBusinessLayerCore(DbCloseReason dbCloseReason)
        {
            if (!ServerLink.PrepareToCloseServer(dbCloseReason))
            {
                return false;
            }

            CloseAllWindows();
            ServerLink.CloseServer();

            return true;
        }

        void PrepareConfigurationForSave()
        {
            // Each child reports through IsOpenForSave whether it should reopen next time; the
            // main window records its own Visible state.
            CyroRo.App.CoreCtx.Settings.WinCfgWorkItems.IsWinOpen = FrmActivityRec.IsOpenForSave;
            CyroRo.App.CoreCtx.Settings.WinCfgJobPad.IsWinOpen = JobPad.IsOpenForSave;
            CyroRo.App.CoreCtx.Settings.WinCfgStatistics.IsWinOpen = FrmTasks.IsOpenForSave;
            CyroRo.App.CoreCtx.Settings.WinCfgMain.IsWinOpen = Visible;
        }

        private void SaveWindowLocation()
        {
            // While hidden, for example minimized to the tray, nothing is recorded, so the last
            // visible bounds survive.
            if (!Visible)
                return;

            CoreCtx.Settings.WinCfgMain.State = WindowState;
            // Bounds are stored only in the Normal state; a maximized or minimized window saves
            // just its state, so restoring keeps the last normal rectangle.
            if (WindowState == FormWindowState.Normal)
            {
                CoreCtx.Settings.WinCfgMain.Location = Location;
                CoreCtx.Settings.WinCfgMain.ClientSize = Size;
            }
            // Marks the main window configuration as holding recorded values.
            CoreCtx.Settings.WinCfgMain.ValidCore = true;
        }

        internal void CloseAllWindows()
        {
            // Closes the job pad, the tasks window and the work-items window in that order; all
            // three are static entry points, not MDI children found by enumeration.
            JobPad.CloseWnd();
            FrmTasks.CloseWnd();
            FrmActivityRec.CloseWnd();
        }
        
        public void ShowInTaskbarEx(bool showInTaskBar, bool visible)
        {
            // Changes whether the window has a taskbar button by swapping the AppWindow extended
            // style, which the taskbar reads when the window is shown.
            Window window = Window.FromHandle(Handle);
            var isVisible = window.IsVisible();

            if (isVisible)
            {
                window.ShowWindow(ShowWindowStyles.SW_HIDE);
            }

            // Normally you would take the existing exstyle and xor it with WS_EX_APPWINDOW, but because we want to remove this style
            // anyway we can assume it will be there, and therefore just remove it directly.
            window.ChangeWindowExStyle(showInTaskBar ? WsExStyles.AppWindow : 0,   // add
                                       showInTaskBar ? 0 : WsExStyles.AppWindow);  // remove

            // The window is always shown once so the taskbar registers the new style, then hidden
            // again at the end when visible is false.
            window.ShowWindow(ShowWindowStyles.SW_SHOW);

            if (!visible)
            {
                window.ShowWindow(ShowWindowStyles.SW_HIDE);
            }
        }

        // ReSharper disable LocalizableElement
        private void databaseConverterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The converter dialog is modal and disposed as soon as it closes.
            using (DatabaseConversionForm form = new DatabaseConversionForm())
            {
                form.ShowDialog();
            }
        }

        private void SettingsStat_MaxRecentDatabasesChanged()
        {
            // Re-runs the recent-menu setup whenever the configured number of recent databases
            // changes.
            SetupMenuAfterRecentStatusChanged();
        }

        /// <summary>
        /// Workaround to avoid an exception when the form's window is created.
        /// From <http://stackoverflow.com/q/11452164/12597>
        /// </summary>
        internal bool ignoreFirstSetVisibleCoreCall;

        /// <summary>
        /// After OnFirstCall arms the flag, exactly one visibility change is swallowed whatever its
        /// value; every later call reaches the base class.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            if (ignoreFirstSetVisibleCoreCall)
            {
                ignoreFirstSetVisibleCoreCall = false;
                return;
            }
            base.SetVisibleCore(value);
        }
        /// <summary>
        /// Shows the Recent submenu and its separator only when the maximum is above zero, for
        /// example 0 hides both and 5 shows them.
        /// </summary>
        private void SetupMenuAfterRecentStatusChanged()
        {
            var maxRecentDatabases = CoreCtx.Settings.MaxRecentDatabases;
            var showRecentDbs = maxRecentDatabases > 0;
            mnFileRecent.Visible = showRecentDbs;
            sepFileRecent.Visible = showRecentDbs;
            // An empty submenu has no drop-down, so DropDownOpening would never fire; the blank
            // placeholder keeps it openable until mnFileRecent_Popup replaces it.
            if (showRecentDbs && mnFileRecent.DropDownItems.Count == 0)
                mnFileRecent.DropDownItems.Add(new ToolStripMenuItem(""));

            // Forces the next opening of the Recent submenu to rebuild its items under the new
            // limit.
            CoreCtx.Settings.RecentDbList.HasChanges = true;
        }

        private void menuTopFile_Popup(object sender, EventArgs e)
        {
            OnMenuFilePopup();
        }

        private void OnMenuFilePopup()
        {
            var maxRecentDatabases = CoreCtx.Settings.MaxRecentDatabases;
            // With a maximum of zero the Recent item is hidden, so its enabled state is left
            // alone; otherwise it is disabled while the list is empty.
            if (maxRecentDatabases > 0)
                mnFileRecent.Enabled = CoreCtx.Settings.RecentDbList.Count > 0;
        }


        private void mnFileRecent_Popup(object sender, EventArgs e)
        {
            var recentDbList = CoreCtx.Settings.RecentDbList;
            int i;
            MenuItemPath mip;
            // Items are rebuilt only when the list is flagged as changed; otherwise the existing
            // items are reused and only their check marks are updated.
            if (recentDbList.HasChanges)
            {
                mnFileRecent.DropDownItems.Clear();
                if (recentDbList.Count > 0)
                {
                    // Shows at most the configured number of paths: with seven stored paths and a
                    // maximum of four, items 1 to 4 are created for the first four entries.
                    for (i = 0; i < recentDbList.Count && i < CoreCtx.Settings.MaxRecentDatabases; i++)
                    {
                        mip = new MenuItemPath(i + 1, recentDbList[i]);
                        mip.Click += mip_Click;
                        mnFileRecent.DropDownItems.Add(mip);
                    }
                }
            }

            // Only the entry whose path matches the open database is checked; with no database
            // open, none are.
            string currentDb = CoreCtx.ServerHost.IsOpen ? CoreCtx.ServerHost.Name : null;
            foreach (ToolStripMenuItem tsmi in mnFileRecent.DropDownItems)
            {
                tsmi.Checked = currentDb != null &&
                    FileEx.ComparePaths(currentDb, ((MenuItemPath)tsmi).Path);
            }
        }

        private void mip_Click(object sender, EventArgs e)
        {
            MenuItemPath mip = (MenuItemPath)sender;
            // Goes through OpenDbFromRecent, so picking the database that is already open does
            // nothing.
            OpenDbFromRecent(mip.Path);
        }

        private void OnFirstCall()
        {
            // Arms the one-time SetVisibleCore skip and sets the large icon on the top-level owner
            // of this window.
            ignoreFirstSetVisibleCoreCall = true;
            var window = Window.FromHandle(Handle);
            window.GetTopLevelOwner()
                .SetIcon(SetIconType.ICON_BIG, Icon.Handle);
        }

        internal void SetStatusBarText(MapleForm childForm, string statusBarText)
        {
            // if the caller is the active MDI child window, display the text

            if (ActiveMdiChild == childForm)
            {
                statusBarFiller.Text = statusBarText;
            }
        }

        internal void ClearStatusBarText()
        {
            statusBarFiller.Text = string.Empty;
        }

        public void InitializeOldApp()
        {
            // Depends on InitializeClass having created notifyManager, sysTrayMgr and sysTrayNtf.
            notifyManager.Initialize(sysTrayNtf);
            sysTrayMgr.Initialize(this, sysTrayNtf, CoreCtx.Settings.SysTraySupport);

            if (CoreCtx.Settings.RestoreEnvironment)
            {
                if (!string.IsNullOrEmpty(CoreCtx.Settings.DatabaseLastUsed))
                {
                    // A failed reopen clears DatabaseLastUsed, so the next start does not try the
                    // same database again.
                    if (!StandardOperations.ExecuteOperation(
                        (() => OpenBusinessLayerCore(CoreCtx.Settings.DatabaseLastUsed))))
                    {
                        CoreCtx.Settings.DatabaseLastUsed = string.Empty;
                    }
                }
                // Child windows are restored only when a database is open and the settings do not
                // limit startup to reopening the database.
                if (CoreCtx.ServerHost.IsOpen && !CoreCtx.Settings.StartOnlyRestoreLastDb)
                {
                    RestoreWinChildren();
                }
            }
            ReflectBusinessLayerStatus();
            OnFirstCall();
        }

        private void RestoreWinChildren()
        {
            // Restores work items, then statistics, then the job pad, each according to its own
            // AutoRestore flag.
            if (CyroRo.App.CoreCtx.Settings.WinCfgWorkItems.AutoRestore) CmdShowWorkitems();
            if (CyroRo.App.CoreCtx.Settings.WinCfgStatistics.AutoRestore) CmdShowSummary();
            if (CyroRo.App.CoreCtx.Settings.WinCfgJobPad.AutoRestore) CmdShowTaskController();
        }


        /// <summary>
        /// A null error means success: the path becomes the last used database and joins the recent
        /// list; on failure the path is removed from the recent list so it no longer appears there.
        /// </summary>
        private Soldetix.Raldalor.IRaldalorErr OpenBusinessLayerCore(string sdfFileName)
        {
            IRaldalorErr err = ServerLink.OpenServer(sdfFileName);
            if (err == null)
            {
                CoreCtx.Settings.DatabaseLastUsed = sdfFileName;
                CoreCtx.Settings.RecentDbList.AddPath(sdfFileName);
            }
            else
            {
                CoreCtx.Settings.RecentDbList.RemovePath(sdfFileName);
            }
            return err;
        }

        private void mnFileNewDb_Click(object sender, EventArgs e)
        {
            string compactFileName;
            // Cancelling the save dialog returns before anything is closed, so the current
            // database stays open.
            if (!DialogBoxCenter.StandardDialog(new SaveSdfFile(), out compactFileName))
                return;

            // A refused close stops the command before the new database file is created.
            if (!CloseBusinessLayerCore(DbCloseReason.DatabaseClose))
                return;

            StandardOperations.ExecuteOperation(
                (() => NewBusinessLayerCore(compactFileName))
            );
        }

        private void mnFileOpenDb_Click(object sender, EventArgs e)
        {
            OpenBusinessLayerClick(null); 
        }

        private void mnFileCloseDb_Click(object sender, EventArgs e)
        {
            // DatabaseLastUsed is cleared only after an explicit successful close, so the next
            // start opens nothing; closing the application keeps it and the database is reopened.
            if (!CloseBusinessLayerCore(DbCloseReason.DatabaseClose))
            {
                return;
            }
            CoreCtx.Settings.DatabaseLastUsed = string.Empty;
        }

        IRaldalorErr NewBusinessLayerCore(string compactLocation)
        {
            // A creation error is returned as is and the open step is skipped.
            IRaldalorErr reasonError = DatabaseCreator.CreateSqlCompact(compactLocation);
            if (reasonError != null)
                return reasonError;
            return OpenBusinessLayerCore(compactLocation);
        }

        void OpenBusinessLayerClick(string sdfPath)
        {
            // A null or empty path means the user must pick a file; recent-menu calls pass a path
            // and skip the dialog.
            if (string.IsNullOrEmpty(sdfPath))
            {
                if (!DialogBoxCenter.StandardDialog(new OpenSdfFile(), out sdfPath))
                {
                    return;
                }
            }

            // The current database is closed before the new one is opened, so if opening fails no
            // database is left open.
            if (!CloseBusinessLayerCore(DbCloseReason.DatabaseClose))
            {
                return;
            }

            StandardOperations.ExecuteOperation(
                (() => OpenBusinessLayerCore(sdfPath))
            );
        }

        void OpenDbFromRecent(string path)
        {
            // Choosing the database that is already open does nothing instead of closing and
            // reopening it.
            if (CoreCtx.ServerHost.IsOpen &&
                    FileEx.ComparePaths(CoreCtx.ServerHost.Name, path))
                return;
            OpenBusinessLayerClick(path);
        }

        private void licenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CmdLicense();
        }
        // ReSharper restore LocalizableElement
    }
}
