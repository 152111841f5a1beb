/*
 * Shows the running version, asks a NewVersionManager for the newest stable and development
 * versions, and then asks it for a change log that it lists in a grid. Load starts the version
 * request. OnVersionLoaded and OnLogLoaded handle each finished load on the UI side. Three flags
 * make sure the log request starts only once and only after a successful version result. While a
 * request is open, the timer animates the progress bar. If either load fails, its exception is
 * kept in ExcCaught and the dialog closes, so the code that shows the dialog should check
 * ExcCaught once it returns.
 */
using System;
using System.Collections.Generic;
using Soldetix.Raldalor.Framework.Forms;
using System.Windows.Forms;
using System.Timers;
using Soldetix.Raldalor.Framework.Components;
using CyroRo.App;
using Soldetix.Raldalor.Framework;
using System.ComponentModel;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Win32;
using Soldetix.Raldalor.Win32Ex;
using System.Drawing;

namespace CyroRo
{
    /// <summary>
    /// Shows the current, newest stable and newest development versions, then loads the change log
    /// in a second step once the versions are known.
    /// </summary>
    public class NewVersionDialog : DialogBoxEx
    {
        private GroupBox gbConnecting;
        private Label lblConnecting;
        private ProgressBar progressBarChecking;
        private GroupBox gbQuery;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label lblCurrent;
        private Label lblNewStable;
        private Label lblNewDevelopment;
        /// <summary>
        /// The timer has the form as its synchronizing object, so Elapsed runs on the UI thread and
        /// may touch the controls.
        /// </summary>
        private System.Timers.Timer timer;
        private TextTranslator textNone;
        private TextTranslator textChangeLogLabel;
        private TextTranslator textChangeLogDownload;
        private TextTranslator textMostRecent;
        private Label lblChangeLogStatus;
        private TextTranslator txtLogReady;
        private ListView lvChangeLog;
        private GroupBox groupBox1;
        private ColumnHeader clmVersion;
        private ColumnHeader clmType;
        private ColumnHeader clmInformation;

        private IContainer components;

        private NewVersionManager versionManager;

        /// <summary>
        /// Set only just before Close on a failed load, so a non-null value means no results were
        /// shown.
        /// </summary>
        private Exception excCaught;

        /// <summary>
        /// Set once a version result has been handled, whether it failed or not; shouldDownloadLog
        /// is what tells the two apart.
        /// </summary>
        private bool verDownloaded;
        /// <summary>
        /// Marks that the log request has started, not that it has finished.
        /// </summary>
        private bool logDownloaded;
        /// <summary>
        /// Set only by DisplayResults on the success path, so a failed version check never leads to
        /// a log request.
        /// </summary>
        private bool shouldDownloadLog;

        public NewVersionDialog()
        {
            InitializeComponent();

            // The manager is given the dialog itself and is disposed together with it in Dispose.
            versionManager = new NewVersionManager(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Disposer.Dispose<NewVersionManager>(ref versionManager);
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Order matters: DisplayResults sets shouldDownloadLog and verDownloaded is set after it,
        /// so the log load starts from whichever DownloadLog call sees both flags first.
        /// </summary>
        internal void OnVersionLoaded()
        {
            // StartTimer refuses a timer that is still running, so each finished load stops it
            // here before another start can happen.
            StopCounting();

            DisplayResults();

            verDownloaded = true;
            // DisplayResults has already called DownloadLog while verDownloaded was still false,
            // so that call did nothing and this one starts the log request.
            DownloadLog();
        }

        internal void OnLogLoaded()
        {
            StopCounting();

            DisplayResultsLog();
        }

        /// <summary>
        /// The progress bar is left full so the finished check reads as complete rather than stuck
        /// partway.
        /// </summary>
        private void StopCounting()
        {
            timer.Stop();
            progressBarChecking.Value = progressBarChecking.Maximum;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewVersionDialog));
            this.gbConnecting = new System.Windows.Forms.GroupBox();
            this.progressBarChecking = new System.Windows.Forms.ProgressBar();
            this.lblConnecting = new System.Windows.Forms.Label();
            this.gbQuery = new System.Windows.Forms.GroupBox();
            this.lblNewDevelopment = new System.Windows.Forms.Label();
            this.lblNewStable = new System.Windows.Forms.Label();
            this.lblCurrent = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.timer = new System.Timers.Timer();
            this.lvChangeLog = new System.Windows.Forms.ListView();
            this.clmVersion = new System.Windows.Forms.ColumnHeader();
            this.clmType = new System.Windows.Forms.ColumnHeader();
            this.clmInformation = new System.Windows.Forms.ColumnHeader();
            this.textNone = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
            this.textMostRecent = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
            this.textChangeLogLabel = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
            this.textChangeLogDownload = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblChangeLogStatus = new System.Windows.Forms.Label();
            this.txtLogReady = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
            this.gbConnecting.SuspendLayout();
            this.gbQuery.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timer)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbConnecting
            // 
            this.gbConnecting.AccessibleDescription = null;
            this.gbConnecting.AccessibleName = null;
            resources.ApplyResources(this.gbConnecting, "gbConnecting");
            this.gbConnecting.BackgroundImage = null;
            this.gbConnecting.Controls.Add(this.progressBarChecking);
            this.gbConnecting.Controls.Add(this.lblConnecting);
            this.gbConnecting.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbConnecting.Font = null;
            this.gbConnecting.Name = "gbConnecting";
            this.gbConnecting.TabStop = false;
            // 
            // progressBarChecking
            // 
            this.progressBarChecking.AccessibleDescription = null;
            this.progressBarChecking.AccessibleName = null;
            resources.ApplyResources(this.progressBarChecking, "progressBarChecking");
            this.progressBarChecking.BackgroundImage = null;
            this.progressBarChecking.Font = null;
            this.progressBarChecking.Name = "progressBarChecking";
            this.progressBarChecking.Step = 1;
            // 
            // lblConnecting
            // 
            this.lblConnecting.AccessibleDescription = null;
            this.lblConnecting.AccessibleName = null;
            resources.ApplyResources(this.lblConnecting, "lblConnecting");
            this.lblConnecting.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblConnecting.Font = null;
            this.lblConnecting.Name = "lblConnecting";
            // 
            // gbQuery
            // 
            this.gbQuery.AccessibleDescription = null;
            this.gbQuery.AccessibleName = null;
            resources.ApplyResources(this.gbQuery, "gbQuery");
            this.gbQuery.BackgroundImage = null;
            this.gbQuery.Controls.Add(this.lblNewDevelopment);
            this.gbQuery.Controls.Add(this.lblNewStable);
            this.gbQuery.Controls.Add(this.lblCurrent);
            this.gbQuery.Controls.Add(this.label3);
            this.gbQuery.Controls.Add(this.label2);
            this.gbQuery.Controls.Add(this.label1);
            this.gbQuery.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbQuery.Font = null;
            this.gbQuery.Name = "gbQuery";
            this.gbQuery.TabStop = false;
            // 
            // lblNewDevelopment
            // 
            this.lblNewDevelopment.AccessibleDescription = null;
            this.lblNewDevelopment.AccessibleName = null;
            resources.ApplyResources(this.lblNewDevelopment, "lblNewDevelopment");
            this.lblNewDevelopment.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblNewDevelopment.Name = "lblNewDevelopment";
            // 
            // lblNewStable
            // 
            this.lblNewStable.AccessibleDescription = null;
            this.lblNewStable.AccessibleName = null;
            resources.ApplyResources(this.lblNewStable, "lblNewStable");
            this.lblNewStable.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblNewStable.Name = "lblNewStable";
            // 
            // lblCurrent
            // 
            this.lblCurrent.AccessibleDescription = null;
            this.lblCurrent.AccessibleName = null;
            resources.ApplyResources(this.lblCurrent, "lblCurrent");
            this.lblCurrent.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblCurrent.Name = "lblCurrent";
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
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // timer
            // 
            this.timer.Interval = 250;
            this.timer.SynchronizingObject = this;
            this.timer.Elapsed += new System.Timers.ElapsedEventHandler(this.timer_Elapsed);
            // 
            // lvChangeLog
            // 
            this.lvChangeLog.AccessibleDescription = null;
            this.lvChangeLog.AccessibleName = null;
            resources.ApplyResources(this.lvChangeLog, "lvChangeLog");
            this.lvChangeLog.BackgroundImage = null;
            this.lvChangeLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmVersion,
            this.clmType,
            this.clmInformation});
            this.lvChangeLog.Font = null;
            this.lvChangeLog.FullRowSelect = true;
            this.lvChangeLog.GridLines = true;
            this.lvChangeLog.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvChangeLog.MultiSelect = false;
            this.lvChangeLog.Name = "lvChangeLog";
            this.lvChangeLog.ShowItemToolTips = true;
            this.lvChangeLog.UseCompatibleStateImageBehavior = false;
            this.lvChangeLog.View = System.Windows.Forms.View.Details;
            this.lvChangeLog.ColumnWidthChanging += new ColumnWidthChangingEventHandler(lvChangeLog_ColumnWidthChanging);
            // 
            // clmVersion
            // 
            resources.ApplyResources(this.clmVersion, "clmVersion");
            // 
            // clmType
            // 
            resources.ApplyResources(this.clmType, "clmType");
            // 
            // clmInformation
            // 
            resources.ApplyResources(this.clmInformation, "clmInformation");
            // 
            // textNone
            // 
            resources.ApplyResources(this.textNone, "textNone");
            // 
            // textMostRecent
            // 
            resources.ApplyResources(this.textMostRecent, "textMostRecent");
            // 
            // textChangeLogLabel
            // 
            resources.ApplyResources(this.textChangeLogLabel, "textChangeLogLabel");
            // 
            // textChangeLogDownload
            // 
            resources.ApplyResources(this.textChangeLogDownload, "textChangeLogDownload");
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.lblChangeLogStatus);
            this.groupBox1.Controls.Add(this.lvChangeLog);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lblChangeLogStatus
            // 
            this.lblChangeLogStatus.AccessibleDescription = null;
            this.lblChangeLogStatus.AccessibleName = null;
            resources.ApplyResources(this.lblChangeLogStatus, "lblChangeLogStatus");
            this.lblChangeLogStatus.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblChangeLogStatus.Font = null;
            this.lblChangeLogStatus.Name = "lblChangeLogStatus";
            // 
            // txtLogReady
            // 
            resources.ApplyResources(this.txtLogReady, "txtLogReady");
            // 
            // $this
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gbQuery);
            this.Controls.Add(this.gbConnecting);
            this.Icon = null;
            this.Name = "NewVersionDialog";
            this.Load += new System.EventHandler(this.NewVersionDialog_Load);
            this.Controls.SetChildIndex(this.gbConnecting, 0);
            this.Controls.SetChildIndex(this.gbQuery, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.gbConnecting.ResumeLayout(false);
            this.gbConnecting.PerformLayout();
            this.gbQuery.ResumeLayout(false);
            this.gbQuery.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timer)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Starting a timer that is already running counts as a state error and is not ignored.
        /// </summary>
        internal void StartTimer()
        {
            if (timer == null || timer.Enabled)
                throw new ApplicationException("NewVersionDialog.StartTimer :: Invalid timer state");
            timer.Start();
        }

        private void NewVersionDialog_Load(object sender, EventArgs e)
        {
            // Display current version
            lblCurrent.Text = FrameworkCtx.AppVersion.ToString() ;

            // The current version is filled in before the request starts, so it is visible while
            // the other two labels wait.
            versionManager.StartLoadVersion();
        }

        /// <summary>
        /// The log is requested only once, and only after a successful version check; logDownloaded
        /// is set before the request so a second call cannot start another.
        /// </summary>
        private void DownloadLog()
        {
            if (verDownloaded && shouldDownloadLog && !logDownloaded)
            {
                logDownloaded = true;
                // The status label takes the list's own foreground colour, which clears any
                // HotTrack colour from an earlier status.
                this.lblChangeLogStatus.Text = this.textChangeLogDownload.ResText;
                this.lblChangeLogStatus.ForeColor = this.lvChangeLog.ForeColor;
                this.lblConnecting.Text = this.textChangeLogLabel.ResText;

                versionManager.StartLoadLog();
            }
        }

        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // With a synchronizing object, a tick can be queued before Stop and run after it;
            // without this check a late tick would move a full bar from Maximum back to 1.
            if (timer.Enabled)
            {
                // The bar wraps back to 1 at the maximum, giving an endless activity animation
                // while the request is open.
                if (progressBarChecking.Value >= progressBarChecking.Maximum)
                    progressBarChecking.Value = 1;
                else
                    progressBarChecking.Value += 1;
            }
        }

        private void DisplayResults()
        {
            // On a failed check the exception is stored for the caller and the dialog closes
            // without loading the log.
            if (versionManager.VerChecker.ExcCaught != null)
            {
                // There was a (critical) error while checking the version
                //  close the dialog and display an error message
                excCaught = versionManager.VerChecker.ExcCaught;
                // Returning here leaves shouldDownloadLog false, so the DownloadLog call that
                // follows in OnVersionLoaded starts nothing.
                Close();
                return;
            }

            // A null version from the checker shows as the localized "none" text, e.g. when no
            // development release exists.
            lblNewStable.Text = VersionToString(versionManager.VerChecker.VersionStable);
            lblNewDevelopment.Text = VersionToString(versionManager.VerChecker.VersionDevelopment);

            shouldDownloadLog = true;
            DownloadLog();
        }

        private void DisplayResultsLog()
        {
            NewVersionChecker verChecker = versionManager.VerChecker;
            NewVersionCheckerLog logChecker = versionManager.VerChkLog;

            // Both checkers have to exist by the time the log has loaded; a missing one is treated
            // as a programming error, not as a failed download.
            if (verChecker == null)
                throw RaldalorAssert.VariableIsNull("NewVersionDialog.DisplayResultsLog", "verChecker");
            if (logChecker == null)
                throw RaldalorAssert.VariableIsNull("NewVersionDialog.DisplayResultsLog", "logChecker");

            if (logChecker.ExcCaught != null)
            {
                // There was a (critical) error
                //  close the dialog and display an error message
                excCaught = versionManager.VerChkLog.ExcCaught;
                // This reads the same object as logChecker, so the stored exception is the one
                // tested above.
                Close();
                return;
            }

            // When the installed version is already the latest, the list stays empty and only a
            // status message is shown.
            if (logChecker.LatestInstalled)
            {
                // HotTrack colour marks a final status, in contrast to the neutral colour used
                // while downloading.
                lblChangeLogStatus.Text = textMostRecent.ResText;
                lblChangeLogStatus.ForeColor = SystemColors.HotTrack;

                return;
            }

            // A finished log load that is not the latest must have at least one stable or
            // development entry.
            if (logChecker.LogDevel.Count == 0 && logChecker.LogStable.Count == 0)
                throw new ApplicationException("NewVersionDialog.DisplayResultsLog :: No change log information is available");

            lblChangeLogStatus.Text = txtLogReady.ResText;
            lblChangeLogStatus.ForeColor = SystemColors.HotTrack;
            // The list is enabled only on this path, because the latest-installed case has already
            // returned with nothing to show.
            lvChangeLog.Enabled = true;

            // Stable entries are added first, so they appear above the development entries in the
            // list.
            AddChangeLog(true, logChecker.LogStable);
            // Development rows follow the stable ones; the list is not sorted, so call order
            // decides the display order.
            AddChangeLog(false, logChecker.LogDevel);
        }

        private void AddChangeLog(bool stable, List<LogEntry> logEntries)
        {
            // A null list throws instead of being skipped, because the checker is expected to
            // supply an empty list at the least.
            if (logEntries == null)
                throw RaldalorAssert.ParameterIsNull("NewVersionDialog.AddChangeLog", "logEntries");

            foreach (LogEntry entry in logEntries)
            {
                // Each entry becomes one row: the version in the first column, then Type and Info
                // as sub-items that line up with the type and information columns.
                ListViewItem item = lvChangeLog.Items.Add(entry.Version.ToString());
                item.SubItems.Add(entry.Type);
                item.SubItems.Add(entry.Info);
            }
        }

        /// <summary>
        /// A missing version is shown as the localized "none" text rather than as an empty label.
        /// </summary>
        private string VersionToString(Version v)
        {
            if (v == null)
                return textNone.ResText;
            else
                return v.ToString();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            HelpCenter.ShowTopic(HelpCenterId.DialogBoxCheckWeb);
        }

        internal Exception ExcCaught
        {
            // Null unless a version or log load failed; closing the dialog in any other way leaves
            // it null.
            get { return excCaught; }
        }

        /// <summary>
        /// The column widths are kept fixed; every user resize is cancelled and the old width
        /// restored.
        /// </summary>
        private void lvChangeLog_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            // Along with Cancel, NewWidth is reset to the current width so the column does not
            // follow the drag while it is in progress.
            e.NewWidth = lvChangeLog.Columns[e.ColumnIndex].Width;
            e.Cancel = true;
        }
    }
}
