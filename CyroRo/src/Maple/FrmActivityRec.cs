/*
 * Shows recorded work items in a list within a date range, filtered by task name and comment, as a
 * single child window of the main MDI form. The static Create and CloseWnd methods keep at most
 * one instance in gSingleton. The constructor restores control values from the work items window
 * settings, subscribes to settings events, then builds a view and an adapter and hands the filter
 * controls and list to the adapter. Menu and list handlers pass the view and adapter to
 * FormFactory or StandardOperations, and settings handlers refresh pickers, formatting, durations
 * or the status bar. Dispose detaches every event and releases the adapter, view and components.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using CyroRo;
using CyroRo.App;
using CyroRoe;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Framework;
using CyroRo.App.Adapters;
using CyroRo.App.Views;
using Soldetix.Raldalor.Framework.Components;


namespace Maple
{
    /// <summary>
    /// Formatka przegladania aktywnosci - uruchamiana jako jedyne okno dzieci
    /// formatki glownej
    /// </summary>
    internal class FrmActivityRec : MapleForm
    {
        /// <summary>
        /// Holds the one open instance, or null. Create sets it, and both Dispose and CloseWnd
        /// clear it.
        /// </summary>
        private static FrmActivityRec gSingleton;
                
        /// <summary>
        /// Created by ClientFactory in the constructor and passed to the adapter. The
        /// start-same-task and delete commands also use it directly. It is released in Dispose
        /// after the adapter.
        /// </summary>
        private ViewWorkItems viewWorkItems;
        /// <summary>
        /// Binds the view to lvActivities and owns the filter controls. Querying, copying, menu
        /// state, totals and duration refresh all go through it.
        /// </summary>
        private AdapterWorkItemsList adapterWorkItems;        
        /// <summary>
        /// Filled through a ref argument each time the main menu drops down.
        /// newWorkItemToolStripMenuItemDate_Click then passes it unchanged, so a null value reaches
        /// AddWorkItem_NoTask as null.
        /// </summary>
        private DateTime? dateForWorkItemCreationMain;
        /// <summary>
        /// The context-menu counterpart of dateForWorkItemCreationMain. It is filled when
        /// ctxActivities opens and read by newWorkItemToolStripMenuItemDateCtx_Click.
        /// </summary>
        private DateTime? dateForWorkItemCreationContext;

        /// <summary>
        /// The base form receives the work items window configuration. RememberSettings writes back
        /// into the same object.
        /// </summary>
        public FrmActivityRec() : base(CoreCtx.Settings.WinCfgWorkItems)
        {
            // The designer controls must exist before anything below reads or sets them.
            InitializeComponent();
            InitializeComponentMaple();
            // The font is taken from the main application form so this child matches it,
            // overriding the designer font.
            this.Font = ((Control)FrameworkCtx.AppForm).Font;
            SetupPickers();

            // The global default applies only when no per-window settings were saved. Otherwise
            // the saved window value overrides it.
            bool flSingleDayMode = CoreCtx.Settings.ActivitySingleDayMode;
            if (CoreCtx.Settings.WinCfgWorkItems.ValidData)
            {
                flSingleDayMode = CoreCtx.Settings.WinCfgWorkItems.SingleDayMode;
                chkHonorQuantum.Checked = CoreCtx.Settings.WinCfgWorkItems.HonorQuantum;
                chkSortByName.Checked = CoreCtx.Settings.WinCfgWorkItems.SortByName;
                dateTimePickerFrom.Value = CoreCtx.Settings.WinCfgWorkItems.DateFrom;
                dateTimePickerTo.Value = CoreCtx.Settings.WinCfgWorkItems.DateTo;
                tbFilterByTaskName.Text = CoreCtx.Settings.WinCfgWorkItems.FilterTaskName;
                tbFilterByComment.Text = CoreCtx.Settings.WinCfgWorkItems.FilterComment;
                // The saved column layout is applied to the list before the adapter takes it over.
                CoreCtx.Settings.WinCfgWorkItems.LvSettings.SetupList(lvActivities);
            }
            else
            {
                // With no saved settings, the range starts as today only, with From and To both at
                // midnight of the current date.
                dateTimePickerFrom.Value = DateTime.Now.Date;
                // On this path chkHonorQuantum keeps its designer default, which is checked.
                // chkSortByName keeps its default, unchecked, and both filter boxes stay empty.
                dateTimePickerTo.Value = DateTime.Now.Date;
            }
            
            // Setting Checked alone does not raise CheckedChanged when the value already matches
            // the designer default, so SingleDayModeChanged is called directly. It runs after both
            // pickers are set, so in single-day mode the To date copies the restored or default
            // From date.
            chkSingleDayMode.Checked = flSingleDayMode;
            SingleDayModeChanged();            

            // Each subscription must have a matching removal in Dispose.
            EventProvider.Settings.LanguageCultureForDates2 +=
                    new Action(SettingsStat_DateTimeFormatterChanged);
            EventProvider.Settings.DropDownPickerInWorkItems +=
                    new Action(SettingsStat_ActivityDropDownChanged);
            EventProvider.Settings.DisplaySecsInWorkItems +=
                    new Action(SettingsStat_ActivitySecsChanged);
            EventProvider.Settings.DisplaySecsInStatus +=
                    new Action(SettingsStat_ActivityStatusSecsChanged);
            EventProvider.Settings.TimeQuantumDefinition +=
                    new Action(MapleConfiguration_TimeQuantumOrFormulaChanged);

            // The designer sets ShowUpDown to true on both pickers. This call replaces that with
            // the current global drop-down setting.
            DropDownChanged();
            
            // The view is created first because the adapter is built on it.
            viewWorkItems = ClientFactory.VWorkItems();
            // The initial date format provider is fixed here.
            // SettingsStat_DateTimeFormatterChanged replaces it later when the culture setting
            // changes.
            adapterWorkItems = ClientFactory.AWorkItemsList(viewWorkItems,
                    FormattingCenter.Date.FormatProvider(), lvActivities);
            // The filter controls are handed to the adapter only after their values are restored
            // from settings, so the adapter starts from the restored filter state.
            adapterWorkItems.SetupFilterControls(dateTimePickerFrom,
                    dateTimePickerTo, chkHonorQuantum, chkSortByName, chkSingleDayMode,
                    tbFilterByComment, tbFilterByTaskName);
            // The menu item text as loaded from resources is passed before any runtime change, so
            // the adapter keeps the text it started with.
            adapterWorkItems.SetupOryginalWorkItemMenuName(newWorkItemToolStripMenuItemDate.Text);
            // The adapter raises this event when the totals may have changed. The handler rebuilds
            // the status text from the adapter's count and duration.
            adapterWorkItems.UpdateStatusBar += new Action(adapterWorkItems_UpdateStatusBar);
        }

        protected override void Dispose(bool disposing)
        {
            // Mono disposes a closed MDI child twice; the second call finds everything released.
            if (disposing && !IsDisposed)
            {
                // Clearing the singleton here makes IsOpenForSave false and lets Create build a
                // new window. Both CloseWnd and a normal close go through this path.
                gSingleton = null;
                // The settings events outlive this window. Each handler must be detached, or a
                // later settings change would call into a disposed adapter and keep this form
                // reachable.
                EventProvider.Settings.LanguageCultureForDates2 -=
                        new Action(SettingsStat_DateTimeFormatterChanged);
                EventProvider.Settings.DropDownPickerInWorkItems -=
                        new Action(SettingsStat_ActivityDropDownChanged);
                EventProvider.Settings.DisplaySecsInWorkItems -=
                        new Action(SettingsStat_ActivitySecsChanged);
                EventProvider.Settings.DisplaySecsInStatus -=
                        new Action(SettingsStat_ActivityStatusSecsChanged);
                EventProvider.Settings.TimeQuantumDefinition -=
                        new Action(MapleConfiguration_TimeQuantumOrFormulaChanged);
                // Detach from the adapter before disposing it, so no status bar update reaches the
                // form during teardown.
                adapterWorkItems.UpdateStatusBar -= new Action(adapterWorkItems_UpdateStatusBar);
                // The adapter is released before the view it was built on.
                Disposer.Dispose(ref adapterWorkItems);
                Disposer.Dispose(ref viewWorkItems);
                Disposer.Dispose(ref components);
            }
            // The base call runs on every path, including the second Dispose call that skips the
            // block above.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called from the constructor and again whenever the date culture setting changes, so both
        /// pickers follow the current culture.
        /// </summary>
        private void SetupPickers()
        {
            FormattingCenter.Adapter.InitializeDateTimePickers(
                new DateTimePicker[] { dateTimePickerFrom, dateTimePickerTo });
        }

        /// <summary>
        /// This is true exactly while the single instance exists and has not been disposed.
        /// </summary>
        public static bool IsOpenForSave
        {
            get { return gSingleton != null; }
        }
        
        /// <summary>
        /// This stores the current filter, sort, quantum and column state so the next window
        /// restores it in the constructor.
        /// </summary>
        internal override void RememberSettings()
        {
            CoreCtx.Settings.WinCfgWorkItems.DateFrom = dateTimePickerFrom.Value;
            CoreCtx.Settings.WinCfgWorkItems.DateTo = dateTimePickerTo.Value;
            CoreCtx.Settings.WinCfgWorkItems.FilterTaskName = tbFilterByTaskName.Text;
            CoreCtx.Settings.WinCfgWorkItems.FilterComment = tbFilterByComment.Text;
            CoreCtx.Settings.WinCfgWorkItems.HonorQuantum = chkHonorQuantum.Checked;
            CoreCtx.Settings.WinCfgWorkItems.SingleDayMode = chkSingleDayMode.Checked;
            CoreCtx.Settings.WinCfgWorkItems.SortByName = chkSortByName.Checked;
            // This is the counterpart of LvSettings.SetupList in the constructor. It reads the
            // current column layout back from the list.
            CoreCtx.Settings.WinCfgWorkItems.LvSettings.ReadList(lvActivities);
        }

        /// <summary>
        /// Does nothing when no window is open, so it can be called at any time.
        /// </summary>
        public static void CloseWnd()
        {
            if (gSingleton != null)
            {
                // Close records the settings and disposes the form, which resets gSingleton
                // through Dispose(bool). The assignment below repeats it.
                gSingleton.Close();
                gSingleton = null;
            }
        }

        private void LoadData()
        {
        }

        /// <summary>
        /// mdi becomes the MdiParent of the new window. It is ignored when a window already exists.
        /// </summary>
        public static void Create(Form mdi)
        {
            // Only one instance may exist. A second request brings the open window forward instead
            // of building another.
            if (gSingleton != null)
            {
                gSingleton.BringToFront();
                return;
            }
            
            // If construction or loading throws, the partly built form is disposed and the
            // exception rethrown. Dispose also resets gSingleton to null, so a later Create can
            // try again.
            try
            {
                // The assignment comes before LoadData so that the catch block can dispose the
                // instance if LoadData throws.
                gSingleton = new FrmActivityRec();
                gSingleton.LoadData();
            }
            catch
            {
                // A null value here means the constructor threw before the assignment, so no
                // instance exists to dispose.
                if (gSingleton != null)
                    gSingleton.Dispose();
                throw;
            }
            // MdiParent must be set before Show so the window opens as an MDI child.
            gSingleton.MdiParent = mdi;
            gSingleton.Show();
            // The list is queried only after the window is shown, so the data fills a visible,
            // laid-out list.
            gSingleton.QueryActivities();
        }
                
        /// <summary>
        /// Asks the adapter to initialize its view, which fills lvActivities using the current
        /// filter controls.
        /// </summary>
        internal void QueryActivities()
        {
            adapterWorkItems.InitializeView();
        }

        /// <summary>
        /// Wired by the designer. It shares the same logic that the constructor calls directly.
        /// </summary>
        private void chkSingleDayMode_CheckedChanged(object sender, EventArgs e)
        {
            SingleDayModeChanged();
        }

        /// <summary>
        /// Example: with From on day D, checking the box sets To to day D and disables it.
        /// Unchecking only re-enables To, and it stays on day D until the user changes it.
        /// </summary>
        private void SingleDayModeChanged()
        {
            // In single-day mode the To picker is locked and mirrors From, so the range always
            // covers one day.
            if (chkSingleDayMode.Checked)
            {                
                dateTimePickerTo.Enabled = false;
                dateTimePickerTo.Value = dateTimePickerFrom.Value;
            }
            else
                dateTimePickerTo.Enabled = true;
        }
        
        /// <summary>
        /// Called from the constructor and from the drop-down settings event. It reads the global
        /// setting each time, not a per-window value.
        /// </summary>
        private void DropDownChanged()
        {
            // The setting chooses between a drop-down calendar and up/down spin buttons, so
            // ShowUpDown is its inverse.
            bool flDropDown = CoreCtx.Settings.ActivityDropDownCalendar;
            dateTimePickerFrom.ShowUpDown = !flDropDown;
            dateTimePickerTo.ShowUpDown = !flDropDown;              
        }

        #region InitializeComponent
        /// <summary>
        /// Container for the context menu and both text translators. It is released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView lvActivities;
        private System.Windows.Forms.ColumnHeader clmTask;
        private System.Windows.Forms.ColumnHeader clmStarted;
        private System.Windows.Forms.ColumnHeader clmFinished;
        private System.Windows.Forms.ColumnHeader clmDuration;
        private System.Windows.Forms.ColumnHeader clmComment;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DateTimePicker dateTimePickerTo;
        private System.Windows.Forms.DateTimePicker dateTimePickerFrom;
        private System.Windows.Forms.CheckBox chkHonorQuantum;
        private System.Windows.Forms.CheckBox chkSingleDayMode;
        private TextTranslator txtAllProjects;
        private ContextMenuStrip ctxActivities;
        private ToolStripMenuItem newWorkItemToolStripMenuItem;
        private ToolStripMenuItem modifyWorkItemToolStripMenuItem;
        private ToolStripMenuItem deleteWorkItemToolStripMenuItem;
        private ToolStripMenuItem workItemsToolStripMenuItem;
        private ToolStripMenuItem newWorkItemToolStripMenuItem1;
        private ToolStripMenuItem modifyWorkItemToolStripMenuItem1;
        private ToolStripMenuItem deleteWorkItemToolStripMenuItem1;
        private ToolStripMenuItem newWorkItemToolStripMenuItemDate;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem newWorkItemToolStripMenuItemDateCtx;
        private ToolStripSeparator toolStripSeparator2;
        private MenuStrip windowMenu;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem copyToClipboardToolStripMenuItemCtx;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem copyToClipboardToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem startSameTaskToolStripMenuItemCtx;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem startSameTaskToolStripMenuItem;
        /// <summary>
        /// Its ResText serves as the composite format string in UpdateStatusBar. Argument 0 is the
        /// total count and argument 1 is the formatted total duration.
        /// </summary>
        private TextTranslator txtWorkItemsCount;
        private TextBox tbFilterByComment;
        private TextBox tbFilterByTaskName;
        private Label lblFilterByComment;
        private Label lblFilterByTaskName;
        private CheckBox chkSortByName;
        private ToolStripMenuItem duplicateWorkItemToolStripMenuItem1;
        private ToolStripMenuItem duplicateWorkItemToolStripMenuItem;

        /// <summary>
        /// Designer layout: each control takes its text, size and position from the form's
        /// resources by name. The context menu and the window menu list the same commands in the
        /// same order, and each pair of items is wired to twin handlers that call the same
        /// operation. The window menu's single top item carries merge settings for joining the
        /// parent form's menu.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(FrmActivityRec));
            this.lvActivities = new System.Windows.Forms.ListView();
            this.clmTask = new System.Windows.Forms.ColumnHeader();
            this.clmStarted = new System.Windows.Forms.ColumnHeader();
            this.clmFinished = new System.Windows.Forms.ColumnHeader();
            this.clmDuration = new System.Windows.Forms.ColumnHeader();
            this.clmComment = new System.Windows.Forms.ColumnHeader();
            this.ctxActivities = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newWorkItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newWorkItemToolStripMenuItemDateCtx = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.startSameTaskToolStripMenuItemCtx = new System.Windows.Forms.ToolStripMenuItem();
            this.duplicateWorkItemToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.modifyWorkItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteWorkItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.copyToClipboardToolStripMenuItemCtx = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkSortByName = new System.Windows.Forms.CheckBox();
            this.tbFilterByComment = new System.Windows.Forms.TextBox();
            this.tbFilterByTaskName = new System.Windows.Forms.TextBox();
            this.lblFilterByComment = new System.Windows.Forms.Label();
            this.lblFilterByTaskName = new System.Windows.Forms.Label();
            this.chkSingleDayMode = new System.Windows.Forms.CheckBox();
            this.chkHonorQuantum = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.dateTimePickerTo = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerFrom = new System.Windows.Forms.DateTimePicker();
            this.txtAllProjects = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
            this.windowMenu = new System.Windows.Forms.MenuStrip();
            this.workItemsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newWorkItemToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.newWorkItemToolStripMenuItemDate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.startSameTaskToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.duplicateWorkItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.modifyWorkItemToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteWorkItemToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.copyToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.txtWorkItemsCount = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
            this.ctxActivities.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.windowMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvActivities
            // 
            this.lvActivities.AccessibleDescription = null;
            this.lvActivities.AccessibleName = null;
            resources.ApplyResources(this.lvActivities, "lvActivities");
            this.lvActivities.BackgroundImage = null;
            this.lvActivities.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmTask,
            this.clmStarted,
            this.clmFinished,
            this.clmDuration,
            this.clmComment});
            this.lvActivities.ContextMenuStrip = this.ctxActivities;
            this.lvActivities.Font = null;
            this.lvActivities.FullRowSelect = true;
            this.lvActivities.GridLines = true;
            this.lvActivities.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvActivities.HideSelection = false;
            this.lvActivities.MultiSelect = false;
            this.lvActivities.Name = "lvActivities";
            this.lvActivities.ShowItemToolTips = true;
            this.lvActivities.UseCompatibleStateImageBehavior = false;
            this.lvActivities.View = System.Windows.Forms.View.Details;
            this.lvActivities.DoubleClick += new System.EventHandler(this.lvActivities_DoubleClick);
            // 
            // clmTask
            // 
            resources.ApplyResources(this.clmTask, "clmTask");
            // 
            // clmStarted
            // 
            resources.ApplyResources(this.clmStarted, "clmStarted");
            // 
            // clmFinished
            // 
            resources.ApplyResources(this.clmFinished, "clmFinished");
            // 
            // clmDuration
            // 
            resources.ApplyResources(this.clmDuration, "clmDuration");
            // 
            // clmComment
            // 
            resources.ApplyResources(this.clmComment, "clmComment");
            // 
            // ctxActivities
            // 
            this.ctxActivities.AccessibleDescription = null;
            this.ctxActivities.AccessibleName = null;
            resources.ApplyResources(this.ctxActivities, "ctxActivities");
            this.ctxActivities.BackgroundImage = null;
            this.ctxActivities.Font = null;
            this.ctxActivities.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newWorkItemToolStripMenuItem,
            this.newWorkItemToolStripMenuItemDateCtx,
            this.toolStripSeparator6,
            this.startSameTaskToolStripMenuItemCtx,
            this.duplicateWorkItemToolStripMenuItem1,
            this.toolStripSeparator2,
            this.modifyWorkItemToolStripMenuItem,
            this.deleteWorkItemToolStripMenuItem,
            this.toolStripSeparator4,
            this.copyToClipboardToolStripMenuItemCtx});
            this.ctxActivities.Name = "ctxActivities";
            this.ctxActivities.Opening += new System.ComponentModel.CancelEventHandler(this.ctxActivities_Opening);
            // 
            // newWorkItemToolStripMenuItem
            // 
            this.newWorkItemToolStripMenuItem.AccessibleDescription = null;
            this.newWorkItemToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.newWorkItemToolStripMenuItem, "newWorkItemToolStripMenuItem");
            this.newWorkItemToolStripMenuItem.BackgroundImage = null;
            this.newWorkItemToolStripMenuItem.Name = "newWorkItemToolStripMenuItem";
            this.newWorkItemToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.newWorkItemToolStripMenuItem.Click += new System.EventHandler(this.newWorkItemToolStripMenuItem_Click);
            // 
            // newWorkItemToolStripMenuItemDateCtx
            // 
            this.newWorkItemToolStripMenuItemDateCtx.AccessibleDescription = null;
            this.newWorkItemToolStripMenuItemDateCtx.AccessibleName = null;
            resources.ApplyResources(this.newWorkItemToolStripMenuItemDateCtx, "newWorkItemToolStripMenuItemDateCtx");
            this.newWorkItemToolStripMenuItemDateCtx.BackgroundImage = null;
            this.newWorkItemToolStripMenuItemDateCtx.Name = "newWorkItemToolStripMenuItemDateCtx";
            this.newWorkItemToolStripMenuItemDateCtx.ShortcutKeyDisplayString = null;
            this.newWorkItemToolStripMenuItemDateCtx.Click += new System.EventHandler(this.newWorkItemToolStripMenuItemDateCtx_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.AccessibleDescription = null;
            this.toolStripSeparator6.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            // 
            // startSameTaskToolStripMenuItemCtx
            // 
            this.startSameTaskToolStripMenuItemCtx.AccessibleDescription = null;
            this.startSameTaskToolStripMenuItemCtx.AccessibleName = null;
            resources.ApplyResources(this.startSameTaskToolStripMenuItemCtx, "startSameTaskToolStripMenuItemCtx");
            this.startSameTaskToolStripMenuItemCtx.BackgroundImage = null;
            this.startSameTaskToolStripMenuItemCtx.Name = "startSameTaskToolStripMenuItemCtx";
            this.startSameTaskToolStripMenuItemCtx.ShortcutKeyDisplayString = null;
            this.startSameTaskToolStripMenuItemCtx.Click += new System.EventHandler(this.startSameTaskToolStripMenuItemCtx_Click);
            // 
            // duplicateWorkItemToolStripMenuItem1
            // 
            this.duplicateWorkItemToolStripMenuItem1.AccessibleDescription = null;
            this.duplicateWorkItemToolStripMenuItem1.AccessibleName = null;
            resources.ApplyResources(this.duplicateWorkItemToolStripMenuItem1, "duplicateWorkItemToolStripMenuItem1");
            this.duplicateWorkItemToolStripMenuItem1.BackgroundImage = null;
            this.duplicateWorkItemToolStripMenuItem1.Name = "duplicateWorkItemToolStripMenuItem1";
            this.duplicateWorkItemToolStripMenuItem1.ShortcutKeyDisplayString = null;
            this.duplicateWorkItemToolStripMenuItem1.Click += new System.EventHandler(this.duplicateWorkItemToolStripMenuItem1_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.AccessibleDescription = null;
            this.toolStripSeparator2.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // modifyWorkItemToolStripMenuItem
            // 
            this.modifyWorkItemToolStripMenuItem.AccessibleDescription = null;
            this.modifyWorkItemToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.modifyWorkItemToolStripMenuItem, "modifyWorkItemToolStripMenuItem");
            this.modifyWorkItemToolStripMenuItem.BackgroundImage = null;
            this.modifyWorkItemToolStripMenuItem.Name = "modifyWorkItemToolStripMenuItem";
            this.modifyWorkItemToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.modifyWorkItemToolStripMenuItem.Click += new System.EventHandler(this.modifyWorkItemToolStripMenuItem_Click);
            // 
            // deleteWorkItemToolStripMenuItem
            // 
            this.deleteWorkItemToolStripMenuItem.AccessibleDescription = null;
            this.deleteWorkItemToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.deleteWorkItemToolStripMenuItem, "deleteWorkItemToolStripMenuItem");
            this.deleteWorkItemToolStripMenuItem.BackgroundImage = null;
            this.deleteWorkItemToolStripMenuItem.Name = "deleteWorkItemToolStripMenuItem";
            this.deleteWorkItemToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.deleteWorkItemToolStripMenuItem.Click += new System.EventHandler(this.deleteWorkItemToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.AccessibleDescription = null;
            this.toolStripSeparator4.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // copyToClipboardToolStripMenuItemCtx
            // 
            this.copyToClipboardToolStripMenuItemCtx.AccessibleDescription = null;
            this.copyToClipboardToolStripMenuItemCtx.AccessibleName = null;
            resources.ApplyResources(this.copyToClipboardToolStripMenuItemCtx, "copyToClipboardToolStripMenuItemCtx");
            this.copyToClipboardToolStripMenuItemCtx.BackgroundImage = null;
            this.copyToClipboardToolStripMenuItemCtx.Name = "copyToClipboardToolStripMenuItemCtx";
            this.copyToClipboardToolStripMenuItemCtx.ShortcutKeyDisplayString = null;
            this.copyToClipboardToolStripMenuItemCtx.Click += new System.EventHandler(this.copyToClipboardToolStripMenuItemCtx_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.chkSortByName);
            this.groupBox1.Controls.Add(this.tbFilterByComment);
            this.groupBox1.Controls.Add(this.tbFilterByTaskName);
            this.groupBox1.Controls.Add(this.lblFilterByComment);
            this.groupBox1.Controls.Add(this.lblFilterByTaskName);
            this.groupBox1.Controls.Add(this.chkSingleDayMode);
            this.groupBox1.Controls.Add(this.chkHonorQuantum);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.dateTimePickerTo);
            this.groupBox1.Controls.Add(this.dateTimePickerFrom);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // chkSortByName
            // 
            this.chkSortByName.AccessibleDescription = null;
            this.chkSortByName.AccessibleName = null;
            resources.ApplyResources(this.chkSortByName, "chkSortByName");
            this.chkSortByName.BackgroundImage = null;
            this.chkSortByName.Font = null;
            this.chkSortByName.Name = "chkSortByName";
            // 
            // tbFilterByComment
            // 
            this.tbFilterByComment.AccessibleDescription = null;
            this.tbFilterByComment.AccessibleName = null;
            resources.ApplyResources(this.tbFilterByComment, "tbFilterByComment");
            this.tbFilterByComment.BackgroundImage = null;
            this.tbFilterByComment.Font = null;
            this.tbFilterByComment.Name = "tbFilterByComment";
            // 
            // tbFilterByTaskName
            // 
            this.tbFilterByTaskName.AccessibleDescription = null;
            this.tbFilterByTaskName.AccessibleName = null;
            resources.ApplyResources(this.tbFilterByTaskName, "tbFilterByTaskName");
            this.tbFilterByTaskName.BackgroundImage = null;
            this.tbFilterByTaskName.Font = null;
            this.tbFilterByTaskName.Name = "tbFilterByTaskName";
            // 
            // lblFilterByComment
            // 
            this.lblFilterByComment.AccessibleDescription = null;
            this.lblFilterByComment.AccessibleName = null;
            resources.ApplyResources(this.lblFilterByComment, "lblFilterByComment");
            this.lblFilterByComment.Font = null;
            this.lblFilterByComment.Name = "lblFilterByComment";
            // 
            // lblFilterByTaskName
            // 
            this.lblFilterByTaskName.AccessibleDescription = null;
            this.lblFilterByTaskName.AccessibleName = null;
            resources.ApplyResources(this.lblFilterByTaskName, "lblFilterByTaskName");
            this.lblFilterByTaskName.Font = null;
            this.lblFilterByTaskName.Name = "lblFilterByTaskName";
            // 
            // chkSingleDayMode
            // 
            this.chkSingleDayMode.AccessibleDescription = null;
            this.chkSingleDayMode.AccessibleName = null;
            resources.ApplyResources(this.chkSingleDayMode, "chkSingleDayMode");
            this.chkSingleDayMode.BackgroundImage = null;
            this.chkSingleDayMode.Font = null;
            this.chkSingleDayMode.Name = "chkSingleDayMode";
            this.chkSingleDayMode.CheckedChanged += new System.EventHandler(this.chkSingleDayMode_CheckedChanged);
            // 
            // chkHonorQuantum
            // 
            this.chkHonorQuantum.AccessibleDescription = null;
            this.chkHonorQuantum.AccessibleName = null;
            resources.ApplyResources(this.chkHonorQuantum, "chkHonorQuantum");
            this.chkHonorQuantum.BackgroundImage = null;
            this.chkHonorQuantum.Checked = true;
            this.chkHonorQuantum.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkHonorQuantum.Font = null;
            this.chkHonorQuantum.Name = "chkHonorQuantum";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label3.Font = null;
            this.label3.Name = "label3";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // dateTimePickerTo
            // 
            this.dateTimePickerTo.AccessibleDescription = null;
            this.dateTimePickerTo.AccessibleName = null;
            resources.ApplyResources(this.dateTimePickerTo, "dateTimePickerTo");
            this.dateTimePickerTo.BackgroundImage = null;
            this.dateTimePickerTo.CalendarFont = null;
            this.dateTimePickerTo.CustomFormat = null;
            this.dateTimePickerTo.Font = null;
            this.dateTimePickerTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerTo.Name = "dateTimePickerTo";
            this.dateTimePickerTo.ShowUpDown = true;
            // 
            // dateTimePickerFrom
            // 
            this.dateTimePickerFrom.AccessibleDescription = null;
            this.dateTimePickerFrom.AccessibleName = null;
            resources.ApplyResources(this.dateTimePickerFrom, "dateTimePickerFrom");
            this.dateTimePickerFrom.BackgroundImage = null;
            this.dateTimePickerFrom.CalendarFont = null;
            this.dateTimePickerFrom.CustomFormat = null;
            this.dateTimePickerFrom.Font = null;
            this.dateTimePickerFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerFrom.Name = "dateTimePickerFrom";
            this.dateTimePickerFrom.ShowUpDown = true;
            // 
            // txtAllProjects
            // 
            resources.ApplyResources(this.txtAllProjects, "txtAllProjects");
            // 
            // windowMenu
            // 
            this.windowMenu.AccessibleDescription = null;
            this.windowMenu.AccessibleName = null;
            resources.ApplyResources(this.windowMenu, "windowMenu");
            this.windowMenu.BackgroundImage = null;
            this.windowMenu.Font = null;
            this.windowMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.workItemsToolStripMenuItem});
            this.windowMenu.Name = "windowMenu";
            // 
            // workItemsToolStripMenuItem
            // 
            this.workItemsToolStripMenuItem.AccessibleDescription = null;
            this.workItemsToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.workItemsToolStripMenuItem, "workItemsToolStripMenuItem");
            this.workItemsToolStripMenuItem.BackgroundImage = null;
            this.workItemsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newWorkItemToolStripMenuItem1,
            this.newWorkItemToolStripMenuItemDate,
            this.toolStripSeparator5,
            this.startSameTaskToolStripMenuItem,
            this.duplicateWorkItemToolStripMenuItem,
            this.toolStripSeparator1,
            this.modifyWorkItemToolStripMenuItem1,
            this.deleteWorkItemToolStripMenuItem1,
            this.toolStripSeparator3,
            this.copyToClipboardToolStripMenuItem});
            this.workItemsToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this.workItemsToolStripMenuItem.MergeIndex = 600;
            this.workItemsToolStripMenuItem.Name = "workItemsToolStripMenuItem";
            this.workItemsToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.workItemsToolStripMenuItem.DropDownOpening += new System.EventHandler(this.workItemsToolStripMenuItem_DropDownOpening);
            // 
            // newWorkItemToolStripMenuItem1
            // 
            this.newWorkItemToolStripMenuItem1.AccessibleDescription = null;
            this.newWorkItemToolStripMenuItem1.AccessibleName = null;
            resources.ApplyResources(this.newWorkItemToolStripMenuItem1, "newWorkItemToolStripMenuItem1");
            this.newWorkItemToolStripMenuItem1.BackgroundImage = null;
            this.newWorkItemToolStripMenuItem1.Name = "newWorkItemToolStripMenuItem1";
            this.newWorkItemToolStripMenuItem1.ShortcutKeyDisplayString = null;
            this.newWorkItemToolStripMenuItem1.Click += new System.EventHandler(this.newWorkItemToolStripMenuItem1_Click);
            // 
            // newWorkItemToolStripMenuItemDate
            // 
            this.newWorkItemToolStripMenuItemDate.AccessibleDescription = null;
            this.newWorkItemToolStripMenuItemDate.AccessibleName = null;
            resources.ApplyResources(this.newWorkItemToolStripMenuItemDate, "newWorkItemToolStripMenuItemDate");
            this.newWorkItemToolStripMenuItemDate.BackgroundImage = null;
            this.newWorkItemToolStripMenuItemDate.Name = "newWorkItemToolStripMenuItemDate";
            this.newWorkItemToolStripMenuItemDate.ShortcutKeyDisplayString = null;
            this.newWorkItemToolStripMenuItemDate.Click += new System.EventHandler(this.newWorkItemToolStripMenuItemDate_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.AccessibleDescription = null;
            this.toolStripSeparator5.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            // 
            // startSameTaskToolStripMenuItem
            // 
            this.startSameTaskToolStripMenuItem.AccessibleDescription = null;
            this.startSameTaskToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.startSameTaskToolStripMenuItem, "startSameTaskToolStripMenuItem");
            this.startSameTaskToolStripMenuItem.BackgroundImage = null;
            this.startSameTaskToolStripMenuItem.Name = "startSameTaskToolStripMenuItem";
            this.startSameTaskToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.startSameTaskToolStripMenuItem.Click += new System.EventHandler(this.startSameTaskToolStripMenuItem_Click);
            // 
            // duplicateWorkItemToolStripMenuItem
            // 
            this.duplicateWorkItemToolStripMenuItem.AccessibleDescription = null;
            this.duplicateWorkItemToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.duplicateWorkItemToolStripMenuItem, "duplicateWorkItemToolStripMenuItem");
            this.duplicateWorkItemToolStripMenuItem.BackgroundImage = null;
            this.duplicateWorkItemToolStripMenuItem.Name = "duplicateWorkItemToolStripMenuItem";
            this.duplicateWorkItemToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.duplicateWorkItemToolStripMenuItem.Click += new System.EventHandler(this.duplicateWorkItemToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.AccessibleDescription = null;
            this.toolStripSeparator1.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // modifyWorkItemToolStripMenuItem1
            // 
            this.modifyWorkItemToolStripMenuItem1.AccessibleDescription = null;
            this.modifyWorkItemToolStripMenuItem1.AccessibleName = null;
            resources.ApplyResources(this.modifyWorkItemToolStripMenuItem1, "modifyWorkItemToolStripMenuItem1");
            this.modifyWorkItemToolStripMenuItem1.BackgroundImage = null;
            this.modifyWorkItemToolStripMenuItem1.Name = "modifyWorkItemToolStripMenuItem1";
            this.modifyWorkItemToolStripMenuItem1.ShortcutKeyDisplayString = null;
            this.modifyWorkItemToolStripMenuItem1.Click += new System.EventHandler(this.modifyWorkItemToolStripMenuItem1_Click);
            // 
            // deleteWorkItemToolStripMenuItem1
            // 
            this.deleteWorkItemToolStripMenuItem1.AccessibleDescription = null;
            this.deleteWorkItemToolStripMenuItem1.AccessibleName = null;
            resources.ApplyResources(this.deleteWorkItemToolStripMenuItem1, "deleteWorkItemToolStripMenuItem1");
            this.deleteWorkItemToolStripMenuItem1.BackgroundImage = null;
            this.deleteWorkItemToolStripMenuItem1.Name = "deleteWorkItemToolStripMenuItem1";
            this.deleteWorkItemToolStripMenuItem1.ShortcutKeyDisplayString = null;
            this.deleteWorkItemToolStripMenuItem1.Click += new System.EventHandler(this.deleteWorkItemToolStripMenuItem1_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.AccessibleDescription = null;
            this.toolStripSeparator3.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // copyToClipboardToolStripMenuItem
            // 
            this.copyToClipboardToolStripMenuItem.AccessibleDescription = null;
            this.copyToClipboardToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.copyToClipboardToolStripMenuItem, "copyToClipboardToolStripMenuItem");
            this.copyToClipboardToolStripMenuItem.BackgroundImage = null;
            this.copyToClipboardToolStripMenuItem.Name = "copyToClipboardToolStripMenuItem";
            this.copyToClipboardToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.copyToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copyToClipboardToolStripMenuItem_Click);
            // 
            // txtWorkItemsCount
            // 
            resources.ApplyResources(this.txtWorkItemsCount, "txtWorkItemsCount");
            // 
            // FrmActivityRec
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = null;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lvActivities);
            this.Controls.Add(this.windowMenu);
            this.MainMenuStrip = this.windowMenu;
            this.Name = "FrmActivityRec";
            this.ShowInTaskbar = false;
            this.ctxActivities.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.windowMenu.ResumeLayout(false);
            this.windowMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Runs each time the menu opens, so the adapter receives the context-menu items and the
        /// current list state at that moment.
        /// </summary>
        private void ctxActivities_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The context menu and the main menu each keep their own creation date through a
            // separate ref field. The "new at date" command then uses the date captured when its
            // own menu opened.
            adapterWorkItems.UpdateMenuItems(newWorkItemToolStripMenuItem,
                    modifyWorkItemToolStripMenuItem, deleteWorkItemToolStripMenuItem,
                    copyToClipboardToolStripMenuItemCtx,
                    startSameTaskToolStripMenuItemCtx,
                    newWorkItemToolStripMenuItemDateCtx, duplicateWorkItemToolStripMenuItem1,
                    ref dateForWorkItemCreationContext);
        }

        private void workItemsToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // This fills dateForWorkItemCreationMain, which newWorkItemToolStripMenuItemDate_Click
            // reads later.
            adapterWorkItems.UpdateMenuItems(newWorkItemToolStripMenuItem1,
                    modifyWorkItemToolStripMenuItem1, deleteWorkItemToolStripMenuItem1,
                    copyToClipboardToolStripMenuItem, startSameTaskToolStripMenuItem,
                    newWorkItemToolStripMenuItemDate, duplicateWorkItemToolStripMenuItem,
                    ref dateForWorkItemCreationMain);
        }

        /// <summary>
        /// The main-menu and context-menu copy commands both call the same adapter method.
        /// </summary>
        private void copyToClipboardToolStripMenuItem_Click(object sender,
                EventArgs e)
        {
            adapterWorkItems.CopyWorkItemsToClipboard();
        }

        private void copyToClipboardToolStripMenuItemCtx_Click(
                object sender, EventArgs e)
        {
            adapterWorkItems.CopyWorkItemsToClipboard();
        }

        /// <summary>
        /// A double-click opens the same editor as the Modify commands, under the same MDI parent.
        /// </summary>
        private void lvActivities_DoubleClick(object sender, EventArgs e)
        {
            FormFactory.EditWorkItem(MdiParent, adapterWorkItems);
        }

        private void modifyWorkItemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormFactory.EditWorkItem(MdiParent, adapterWorkItems);
        }

        private void modifyWorkItemToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            FormFactory.EditWorkItem(MdiParent, adapterWorkItems);
        }

        private void newWorkItemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A null date leaves the new work item's date to the add form.
            FormFactory.AddWorkItem_NoTask(MdiParent, null);
        }

        /// <summary>
        /// The main-menu twin of newWorkItemToolStripMenuItem_Click, also with a null date.
        /// </summary>
        private void newWorkItemToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            FormFactory.AddWorkItem_NoTask(MdiParent, null);
        }

        private void newWorkItemToolStripMenuItemDate_Click(object sender, EventArgs e)
        {
            // This uses the date captured when the main menu dropped down, not the current
            // selection at click time.
            FormFactory.AddWorkItem_NoTask(MdiParent,
                    dateForWorkItemCreationMain);
        }

        private void newWorkItemToolStripMenuItemDateCtx_Click(object sender, EventArgs e)
        {
            // This uses the date captured when the context menu opened.
            FormFactory.AddWorkItem_NoTask(MdiParent,
                    dateForWorkItemCreationContext);
        }

        /// <summary>
        /// Passes both the view and the adapter, unlike edit and duplicate, which pass only the
        /// adapter.
        /// </summary>
        private void startSameTaskToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormFactory.StartTask_WorkItem(MdiParent, viewWorkItems, adapterWorkItems);
        }

        private void startSameTaskToolStripMenuItemCtx_Click(object sender,
                EventArgs e)
        {
            FormFactory.StartTask_WorkItem(MdiParent, viewWorkItems, adapterWorkItems);
        }

        /// <summary>
        /// Deleting goes through StandardOperations and gets no parent form, unlike the edit and
        /// add commands.
        /// </summary>
        private void deleteWorkItemToolStripMenuItem_Click(object sender,
                EventArgs e)
        {
            StandardOperations.DeleteWorkItem(viewWorkItems, adapterWorkItems);
        }

        /// <summary>
        /// The main-menu twin of deleteWorkItemToolStripMenuItem_Click.
        /// </summary>
        private void deleteWorkItemToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            StandardOperations.DeleteWorkItem(viewWorkItems, adapterWorkItems);
        }

        /// <summary>
        /// The context-menu duplicate command. duplicateWorkItemToolStripMenuItem_Click below is
        /// its main-menu twin.
        /// </summary>
        private void duplicateWorkItemToolStripMenuItem1_Click(object sender,
                EventArgs e)
        {
            FormFactory.DuplicateWorkItem(MdiParent, adapterWorkItems);
        }

        private void duplicateWorkItemToolStripMenuItem_Click(object sender,
                EventArgs e)
        {
            FormFactory.DuplicateWorkItem(MdiParent, adapterWorkItems);
        }

        /// <summary>
        /// Identifies this window's entry in the application help.
        /// </summary>
        protected override HelpCenterId WndHelpEntry
        {
            get { return HelpCenterId.AppWindowActivities; }
        }

        /// <summary>
        /// The base form calls this when it needs the status text now. It reuses the same builder
        /// as the adapter event.
        /// </summary>
        protected override void ForceStatusBarText()
        {
            UpdateStatusBar();
        }

        /// <summary>
        /// The cast requires the application form to be a MapleMdiForm, or it throws. Example: with
        /// a resource text of "{0} items, {1}", a count of 3 and a formatted duration of "1:30",
        /// the status bar shows "3 items, 1:30".
        /// </summary>
        internal void UpdateStatusBar()
        {
            ((MapleMdiForm)FrameworkCtx.AppForm).SetStatusBarText(this, string.Format(
                    txtWorkItemsCount.ResText, adapterWorkItems.TotalCount,
                    adapterWorkItems.TotalDurationFmt()));
        }

        /// <summary>
        /// Handler for the adapter's UpdateStatusBar event, attached in the constructor and
        /// detached in Dispose.
        /// </summary>
        private void adapterWorkItems_UpdateStatusBar()
        {
            UpdateStatusBar();
        }

        private void SettingsStat_DateTimeFormatterChanged()
        {
            // Both the pickers and the list's date formatter are refreshed, so dates shown in both
            // follow the new culture.
            SetupPickers();
            adapterWorkItems.SetupDateTimeFormatter(
                    FormattingCenter.Date.FormatProvider());
        }

        /// <summary>
        /// Applies the changed global drop-down setting to both pickers at once.
        /// </summary>
        private void SettingsStat_ActivityDropDownChanged()
        {
            DropDownChanged();
        }

        private void SettingsStat_ActivityStatusSecsChanged()
        {
            // The seconds setting for the status bar affects only the totals text, so only the
            // status bar is rebuilt.
            UpdateStatusBar();
        }

        private void SettingsStat_ActivitySecsChanged()
        {
            // Only the duration display changes with this setting, so the list is not requeried.
            adapterWorkItems.UpdateDurations();
        }

        private void MapleConfiguration_TimeQuantumOrFormulaChanged()
        {
            // A changed quantum or formula can change rounded durations and totals, so the adapter
            // recalculates them.
            adapterWorkItems.TimeQuantumChanged();
        }
    }
}
