/*
 * Shows a system tray icon whose image and tooltip reflect whether a job is running, with a
 * context menu to open the main window, start or stop tasks, and exit. Showing the icon or a
 * balloon activates the business layer: it subscribes to the server host's open and close events
 * and, if the host is open, builds the job view, shortcuts view and tray adapter, which a later
 * close disposes again. Adapter events refresh the icon and tooltip or start a chosen task. The
 * quick-task submenu at menu index 2 is rebuilt or re-checked lazily on popup, driven by the
 * static AdapterSysTray.UpdateStatus flag. Open and exit clicks are forwarded as the OpenWindow
 * and QuitApplication events.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.ComponentModel;

using Cedar.Components;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Framework;
using Soldetix.Raldalor.Framework.Components;
using Soldetix.Raldalor.Types;
using Soldetix.Raldalor.Win32.Enums;

using CyroRo.Server;
using CyroRo.App;
using CyroRo.App.Views;
using CyroRo.App.Adapters;

namespace CyroRo {
	public sealed class MapleNotify : LocalizableComponent {
      /// <summary>
      /// Interval between forced status updates (i.e. timespan renfreshes
      /// while icon is visible)
      /// </summary>
      private const Int32 RefreshInterval = 1000;

      /// <summary>Index in 'this.trayIcon.ContextMenu'</summary>
      private const Int32 StartMenuItemIndex = 2;

      /// <summary>
      /// Event for "open window" menu line.
      /// </summary>
      public event EventHandler OpenWindow {
         // Handlers are kept in the private delegate field openWindowHandler, which OnOpenWindow
         // invokes.
         add {
            openWindowHandler += value;
         }

         remove {
            openWindowHandler -= value;
         }
      }

      /// <summary>
      /// Event for "exit" menu line.
      /// </summary>
      public event EventHandler QuitApplication {
         add {
            quitApplicationHandler += value;
         }

         remove {
            quitApplicationHandler -= value;
         }
      }

      /// <summary>
      /// Throws an OpenWindow-event.
      /// </summary>
      private void OnOpenWindow() {
         // The field is null while nobody is subscribed, and invoking it then would throw.
         if (openWindowHandler != null)
            openWindowHandler(this, EventArgs.Empty);
      }

      /// <summary>
      /// Throws a QuitApplication-event.
      /// </summary>
      private void OnQuitApplication() {
         if (quitApplicationHandler != null)
            quitApplicationHandler(this, EventArgs.Empty);
      }


      public MapleNotify() {
         // Required for Windows.Forms Class Composition Designer support
         InitializeComponent();

         // Hooked here so item states and the quick-task submenu are brought up to date each time
         // before the menu appears.
         this.trayIcon.ContextMenuAboutToShow += new EventHandler(this.trayContextMenu_Popup);
         // These two icons are what SetupTrayIcon switches between; this class owns them and
         // disposes them in Dispose.
         this.iconWorkingOn = CyroRo.Properties.Resources.TryIconStarted;
         this.iconWorkingOff = CyroRo.Properties.Resources.TryIconStopped;
      }

      protected override void Dispose(bool disposing) {
         if (disposing) {
            // Unsubscribing first keeps later LogicTierOpened/Closed events from reaching this
            // component while it is being torn down.
            this.DeactivateBusinessLayer();
            Disposer.Dispose(ref trayIcon);

            this.FreeBusinessObjects();
            Disposer.Dispose(ref iconWorkingOff);
            Disposer.Dispose(ref iconWorkingOn);
            Disposer.Dispose(ref components);
         }

         base.Dispose(disposing);
      }


      /// <summary>
      /// Shows or hides tray icon, containing this form.
      /// </summary>
      /// <param name="fShow">If true: shows icon; if false: hides icon</param>
      public void ShowIcon(Boolean fShow) {
         // Activation is guarded by isActivated, so repeated calls subscribe once; icon and
         // tooltip are refreshed before the icon becomes visible. Hiding leaves the subscriptions
         // in place.
         if (fShow) {
            ActivateBusinessLayer();
            SetupTrayInfo_Always();
         }
         trayIcon.Visible = fShow;
      }


      public void ShowBallonWarning(String title, String body) {
         ShowBallon(title, body, NiifFlags.NIIF_WARNING);
      }

      public void ShowBallonInformation(String title, String body) {
         ShowBallon(title, body, NiifFlags.NIIF_INFO);
      }

      public void ShowBallonError(String title, String body) {
         ShowBallon(title, body, NiifFlags.NIIF_ERROR);
      }


      /// <summary>
      /// Activates and refreshes first so the balloon appears on an icon that shows the current
      /// state.
      /// </summary>
      private void ShowBallon(String title, String body, NiifFlags iconType) {
         ActivateBusinessLayer();
         SetupTrayInfo_Always();
         trayIcon.QueueBaloon(title, body, iconType);
      }


      private void SetupTrayInfo_Always() {
         SetupTrayIcon();
         SetupTrayTooltip(false);
      }

      /// <summary>
      /// Used from event handlers so that a hidden icon is not updated; the _Always variant is used
      /// when the icon is about to be shown.
      /// </summary>
      private void SetupTrayInfo_IfVisible(Boolean fClosingBusiness) {
         if (trayIcon.EffectiveVisibility) {
            SetupTrayIcon();
            SetupTrayTooltip(fClosingBusiness);
         }
      }

      private void SetupTrayIcon() {
         // With no adapter (database closed) or a stopped job, the stopped icon is shown.
         this.trayIcon.Icon = (adapterSysTray != null && adapterSysTray.IsRunning ? this.iconWorkingOn : this.iconWorkingOff);
      }

      /// <summary>
      /// Records lastRefresh so trayIcon_MouseMove can throttle further refreshes.
      /// </summary>
      private void SetupTrayTooltip(Boolean forceClosed) {
         String tooltip = this.CreateTooltip(forceClosed);
         if (tooltip.Length > SuperNotifyIcon.MaxTooltipLength)
            tooltip = tooltip.Substring(0, SuperNotifyIcon.MaxTooltipLength);
         this.trayIcon.Tooltip = tooltip;

         this.lastRefresh = Environment.TickCount;
      }

      private String CreateTooltip(Boolean forceClosed) {
         // Three cases: no database (forced while closing, when the host may still report open),
         // stopped with the short database name, or running with elapsed time and task name.
         if (forceClosed || !CoreCtx.ServerHost.IsOpen)
            return MapleNotifyResx.TrayTooltipNoDatabase;
         if (adapterSysTray == null || !adapterSysTray.IsRunning)
            return String.Format(MapleNotifyResx.TrayTooltipStopped, this.GetShortDatabaseName(CoreCtx.ServerHost.Name));

         RaldalorDate now = RaldalorDate.Now;
         TimeSpan timeRun = now.ValueNative - adapterSysTray.Started.ValueNative;
         // Hours are totalled past 24 rather than rolling into days: 1 day 2 h 5 min 7 s gives
         // "26:05:07".
         String timeStr = String.Format("{0}:{1:00}:{2:00}", 24 * timeRun.Days + timeRun.Hours, timeRun.Minutes, timeRun.Seconds);

         String taskHead = String.Format(MapleNotifyResx.TrayTooltipRunningLongHead, this.GetShortDatabaseName(CoreCtx.ServerHost.Name));
         String taskTail = String.Format(MapleNotifyResx.TrayTooltipRunningLongTail, timeStr);

         // Room left for the task name, e.g. a limit of 63 with a 20-character head and
         // 10-character tail leaves 33.
         Int32 maxLength = SuperNotifyIcon.MaxTooltipLength - taskHead.Length - taskTail.Length;
         return taskHead + this.GetTaskNameMaxLength(adapterSysTray.TaskId, maxLength) + taskTail;
      }

      /// <summary>
      /// A name longer than maxName is shortened with an ellipsis; otherwise the leftover room goes
      /// to the prefix if it is at least 10 and the prefix is non-empty. Example: maxName 33, name
      /// of 12 characters leaves 21, so the prefix is cut to 19 and joined as "prefix / name".
      /// </summary>
      private String GetTaskNameMaxLength(RaldalorInt taskId, Int32 maxName) {
         TaskPrefix tp = viewJob.ExecuteQuery<TaskPrefix>(delegate(ILogicTier logic) { return logic.GetTaskPrefix(taskId); });

         if (tp.Name.Length > maxName)
            return StringCex.ShortenEllipsis(tp.Name, maxName);

         maxName -= tp.Name.Length;
         if (maxName < 10 || String.IsNullOrEmpty(tp.Prefix))
            return tp.Name;
         return StringCex.ShortenEllipsis(tp.Prefix, maxName-2) + " / " + tp.Name;
      }

      /// <summary>
      /// Strips the directory, e.g. "data\work.sdf" becomes "work.sdf".
      /// </summary>
      private String GetShortDatabaseName(String fullname) {
         return Path.GetFileName(fullname);
      }


      /// <summary>
      /// While a job runs, the ticking elapsed time is refreshed on hover, at most once per
      /// RefreshInterval milliseconds.
      /// </summary>
      private void trayIcon_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
         if (Environment.TickCount > lastRefresh + RefreshInterval && adapterSysTray != null && adapterSysTray.IsRunning)
            this.SetupTrayTooltip(false);
      }

      private void trayIcon_DoubleClick(Object sender, EventArgs e) {
         OnOpenWindow();
      }

      private void miOpenCyroRo_Click(Object sender, EventArgs e) {
         OnOpenWindow();
      }

      private void miExitCyroRo_Click(Object sender, EventArgs e) {
         this.OnQuitApplication();
      }


      /// <summary>
      /// Raised by the adapter when the job starts or stops, so icon and tooltip follow it.
      /// </summary>
      private void adapterSysTray_JobChanged() {
         this.SetupTrayInfo_IfVisible(false);
      }

      private void miStopTask_Click(Object sender, EventArgs e) {
         CyroRoe.FormFactory.StopPresentJob(FrameworkCtx.AppForm, viewJob);
      }

      private void miStopEditTask_Click(Object sender, EventArgs e) {
         CyroRoe.FormFactory.StopAndReviewTask(FrameworkCtx.AppForm, viewJob);
      }

      /// <summary>
      /// While a dialog is locked every actionable item is disabled and the method returns before
      /// touching UpdateStatus, so a pending submenu refresh is kept for the next popup.
      /// </summary>
      private void trayContextMenu_Popup(Object sender, EventArgs e) {
         Boolean fDialogLocked = FrameworkCtx.WndManager.IsDialogLocked();

         this.miExitCyroRo.Enabled = !fDialogLocked;
         this.miOpenCyroRo.Enabled = !fDialogLocked;

         if (fDialogLocked) {
            this.miStopEditTask.Enabled = this.miStopTask.Enabled = false;
            this.trayContextMenu.MenuItems[StartMenuItemIndex].Enabled = false;
            return;
         }

         this.miStopEditTask.Enabled = this.miStopTask.Enabled = (adapterSysTray != null && adapterSysTray.IsRunning);
         this.trayContextMenu.MenuItems[StartMenuItemIndex].Enabled = true;

         // FullRefresh rebuilds the submenu then marks the active task; ActiveTask only re-marks
         // it; both reset the flag to InTact.
         if (AdapterSysTray.UpdateStatus == AdapterSysTray.MenuUpdateStatus.FullRefresh) {
            this.RebuildQuickTaskMenu();
            this.CheckActiveQuickTask();
            AdapterSysTray.UpdateStatus = AdapterSysTray.MenuUpdateStatus.InTact;
            return;
         }
         if (AdapterSysTray.UpdateStatus == AdapterSysTray.MenuUpdateStatus.ActiveTask) {
            this.CheckActiveQuickTask();
            AdapterSysTray.UpdateStatus = AdapterSysTray.MenuUpdateStatus.InTact;
            return;
         }
         return;
      }

      /// <summary>
      /// Builds a fresh submenu from the miStartTask template, filled with shortcuts or the
      /// disabled miNoValidTasks placeholder, then swaps it in at StartMenuItemIndex.
      /// </summary>
      private void RebuildQuickTaskMenu() {
         MenuItem quickMenu = this.miStartTask.CloneMenu();
         if (adapterSysTray != null && adapterSysTray.ShortcutsCount > 0)
            adapterSysTray.PopulateMenu(quickMenu);
         else
            quickMenu.MenuItems.Add(this.miNoValidTasks);

         // Removing and inserting at the same index keeps the order Open, separator, Start, Stop,
         // Stop and edit, separator, Exit.
         this.trayContextMenu.MenuItems.RemoveAt(StartMenuItemIndex);
         this.trayContextMenu.MenuItems.Add(StartMenuItemIndex, quickMenu);
      }

      /// <summary>
      /// The adapter reports the chosen task id; starting it goes through the form factory with the
      /// main form as owner.
      /// </summary>
      private void adapterSysTray_TaskChosen(RaldalorInt taskId) {
         CyroRoe.FormFactory.StartTask_SysTray(FrameworkCtx.AppForm, viewJob, taskId);
      }


      /// <summary>
      /// Enables the stop items per the running state and lets the adapter mark the running task in
      /// the submenu.
      /// </summary>
      private void CheckActiveQuickTask() {
         if (adapterSysTray != null) {
            this.miStopEditTask.Enabled = this.miStopTask.Enabled = adapterSysTray.IsRunning;
            this.adapterSysTray.UpdateMenuCheck(this.trayContextMenu.MenuItems[StartMenuItemIndex]);
         } else
            this.miStopEditTask.Enabled = this.miStopTask.Enabled = false;
      }


      /// <summary>
      /// The adapter is disposed before the two views it was created from.
      /// </summary>
      private void FreeBusinessObjects() {
         Disposer.Dispose(ref adapterSysTray);
         Disposer.Dispose(ref viewJob);
         Disposer.Dispose(ref viewShortcuts);
      }

      /// <summary>
      /// If the host is not yet open, the business items are created later by
      /// businessLayer_BusinessOpened.
      /// </summary>
      private void ActivateBusinessLayer() {
         if (!this.isActivated) {
            CoreCtx.ServerHost.LogicTierOpened += new EventHandler(this.businessLayer_BusinessOpened);
            CoreCtx.ServerHost.LogicTierClosed += new EventHandler(this.businessLayer_BusinessClosed);
            if (CoreCtx.ServerHost.IsOpen)
               this.ActivateBusinessItems();
            this.trayIcon.MouseMove += new System.Windows.Forms.MouseEventHandler(this.trayIcon_MouseMove);
            this.isActivated = true;
         }
      }

      private void DeactivateBusinessLayer() {
         if (this.isActivated) {
            // Removal with new delegate instances works because delegates compare equal by target
            // and method.
            CoreCtx.ServerHost.LogicTierOpened -= new EventHandler(businessLayer_BusinessOpened);
            CoreCtx.ServerHost.LogicTierClosed -= new EventHandler(businessLayer_BusinessClosed);
            this.trayIcon.MouseMove -= new System.Windows.Forms.MouseEventHandler(this.trayIcon_MouseMove);
         }
      }

      /// <summary>
      /// Creates the business objects, marks the submenu for a full rebuild and refreshes a visible
      /// icon.
      /// </summary>
      private void businessLayer_BusinessOpened(Object sender, EventArgs e) {
         this.ActivateBusinessItems();
         AdapterSysTray.UpdateStatus = AdapterSysTray.MenuUpdateStatus.FullRefresh;
         this.SetupTrayInfo_IfVisible(false);
      }

      private void businessLayer_BusinessClosed(Object sender, EventArgs e) {
         this.FreeBusinessObjects();
         // A close also sets FullRefresh, so the next popup rebuilds the submenu from the
         // now-null adapter and shows the "no valid tasks" item.
         AdapterSysTray.UpdateStatus = AdapterSysTray.MenuUpdateStatus.FullRefresh;
         // True forces the no-database tooltip even if the host still reports open during the
         // close event.
         this.SetupTrayInfo_IfVisible(true);
      }

      /// <summary>
      /// Throws if the host is closed or objects already exist, so a close (which frees them) must
      /// come between two opens. The adapter is built from both views and initialized before its
      /// events are subscribed.
      /// </summary>
      private void ActivateBusinessItems() {
         if (!CoreCtx.ServerHost.IsOpen)
            throw new ApplicationException("MapleNotify.ActivateBusinessItems :: business layer not open.");
         if (this.viewJob != null)
            throw new ApplicationException("MapleNotify.ActivateBusinessItems :: viewJob already initialized.");
         if (this.adapterSysTray != null)
            throw new ApplicationException("MapleNotify.ActivateBusinessItems :: adapterSysTray already initialized.");

         this.viewJob = ClientFactory.VJob();
         this.viewShortcuts = ClientFactory.VShortcuts();
         this.adapterSysTray = ClientFactory.ASysTray(viewJob, viewShortcuts);
         this.adapterSysTray.Initialize();
         this.adapterSysTray.JobChanged += new Action(adapterSysTray_JobChanged);
         this.adapterSysTray.TaskChosen += new Action<RaldalorInt>(adapterSysTray_TaskChosen);
      }

      #region Required Designer Variables

      private System.ComponentModel.IContainer components;
      private SuperNotifyIcon trayIcon;
      private System.Windows.Forms.ContextMenu trayContextMenu;
      private System.Windows.Forms.MenuItem miOpenCyroRo;
      private System.Windows.Forms.MenuItem miExitCyroRo;
      private System.Windows.Forms.MenuItem miStopTask;
      private System.Windows.Forms.MenuItem miStopEditTask;

      private System.Windows.Forms.MenuItem miStartTask;
      private System.Windows.Forms.MenuItem miSep100;
      private System.Windows.Forms.MenuItem miSep101;
      private System.Windows.Forms.MenuItem miNoValidTasks;

      #endregion


      /// <summary>
      /// Icons shown in tray
      /// </summary>
      private Icon iconWorkingOn;
      /// <summary>
      /// Icons shown in tray
      /// </summary>
      private Icon iconWorkingOff;

      /// <summary>
      /// last refresh of tooltip
      /// </summary>
      private Int32 lastRefresh;
      /// <summary>
      /// <c>true</c> if <see cref="ActivateBusinessLayer()"/> was called.
      /// </summary>
      private Boolean isActivated;

      /// <summary>
      /// Null while no database is open; created by ActivateBusinessItems and disposed by
      /// FreeBusinessObjects.
      /// </summary>
      private ViewJob viewJob;
      private ViewShortcuts viewShortcuts;
      private AdapterSysTray adapterSysTray;
      private EventHandler openWindowHandler;
      private EventHandler quitApplicationHandler;

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
         this.components = new System.ComponentModel.Container();
         System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MapleNotify));
         this.trayIcon = new Cedar.Components.SuperNotifyIcon(this.components);
         this.trayContextMenu = new System.Windows.Forms.ContextMenu();
         this.trayIcon.ContextMenu = this.trayContextMenu;
         this.trayIcon.Icon = (System.Drawing.Icon)(resources.GetObject("trayIcon.Icon"));
         this.trayIcon.Tooltip = resources.GetString("trayIcon.Text");
         this.trayIcon.Visible = (bool)(resources.GetObject("trayIcon.Visible"));
         this.trayIcon.DoubleClick += new System.EventHandler(this.trayIcon_DoubleClick);
         this.miNoValidTasks = new ShortcutMenuItem();
         this.miNoValidTasks.Enabled = false;
         this.miOpenCyroRo = new System.Windows.Forms.MenuItem(resources.GetString("miOpenCyroRo.Text"));
         this.miOpenCyroRo.DefaultItem = true;
         this.miOpenCyroRo.Click += new System.EventHandler(this.miOpenCyroRo_Click);
         this.miStartTask = new System.Windows.Forms.MenuItem(resources.GetString("miStartTask.Text"));
         this.miStopTask = new System.Windows.Forms.MenuItem(resources.GetString("miStopTask.Text"));
         this.miStopTask.Click += new System.EventHandler(this.miStopTask_Click);
         this.miStopTask.Enabled = false;
         this.miStopEditTask = new System.Windows.Forms.MenuItem(resources.GetString("miStopEditTask.Text"));
         this.miStopEditTask.Click += new System.EventHandler(this.miStopEditTask_Click);
         this.miStopEditTask.Enabled = false;
         this.miExitCyroRo = new System.Windows.Forms.MenuItem(resources.GetString("miExitCyroRo.Text"));
         this.miExitCyroRo.Click += new System.EventHandler(this.miExitCyroRo_Click);
         this.miSep100 = new System.Windows.Forms.MenuItem("-");
         this.miSep101 = new System.Windows.Forms.MenuItem("-");

         this.trayContextMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("trayContextMenu.RightToLeft")));
         this.trayContextMenu.MenuItems.AddRange(
            new System.Windows.Forms.MenuItem[] {
				this.miOpenCyroRo,
				this.miSep100,
				this.miStartTask.CloneMenu(),
				this.miStopTask,
				this.miStopEditTask,
				this.miSep101,
				this.miExitCyroRo});
      }
      #endregion
}
}
