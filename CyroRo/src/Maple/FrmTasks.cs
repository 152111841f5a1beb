/*
 * Shows an MDI child window with a task tree and a statistics panel that reports session counts
 * and total time for the selected task and overall, limited by an optional date range and a
 * quantum check box. The constructor builds views and adapters through ClientFactory, routes the
 * tree adapter's selection events to the status bar and hands the output and input controls to the
 * statistics adapter. It then restores saved settings and only after that subscribes to settings
 * events. Create keeps a single instance in gSingleton and calls LoadData before the window is
 * shown, while RememberSettings writes the UI state back to WinCfgStatistics. Menu and
 * context-menu clicks pass the shared views and the tree adapter to StandardOperations and
 * FormFactory, and Dispose detaches the constructor's subscriptions and releases the adapters
 * before the views.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CyroRo;
using CyroRo.App;
using CyroRo.App.Adapters;
using CyroRo.App.Settings;
using CyroRo.App.Views;
using CyroRo.Server;
using CyroRoe;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Framework;
using Soldetix.Raldalor.Serial;
using Soldetix.Raldalor.Types;

namespace Maple
{
    /// <summary>
    /// MapleForm's constructor receives CoreCtx.Settings.WinCfgStatistics. The same settings object
    /// holds the tree map, the date bounds and the quantum flag that this form reads and writes.
    /// </summary>
    internal class FrmTasks : MapleForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel infoPanel;
        private System.Windows.Forms.Panel panelTree;

        /// <summary>
        /// Handed to ClientFactory.ATaskTreeView in the constructor. The form itself only sets its
        /// context menu and layout properties.
        /// </summary>
        private TaskTreeView taskTreeView;
        private System.Windows.Forms.GroupBox groupBoxStat;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox tbSessionsGlobal;
        private System.Windows.Forms.TextBox tbSessionsThis;
        private System.Windows.Forms.TextBox tbTotalTimeThis;
        private System.Windows.Forms.TextBox tbTotalTimeGlobal;
        /// <summary>
        /// Both pickers show a check box, so whether a bound is set is carried by Checked and not
        /// by Value alone.
        /// </summary>
        private System.Windows.Forms.DateTimePicker dtRangeFrom;
        private System.Windows.Forms.DateTimePicker dtRangeTo;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.GroupBox gbPeriod;
        /// <summary>
        /// Its ResText is passed to the statistics adapter as the last output. The component is
        /// created on the components container, so it is released together with it.
        /// </summary>
        public Soldetix.Raldalor.Framework.Components.TextTranslator txtNoWork;
        /// <summary>
        /// Read by the statistics adapter as an input, and saved as WinCfgStatistics.HonorQuantum
        /// by RememberSettings.
        /// </summary>
        private System.Windows.Forms.CheckBox chkHonorQuantum;
        private System.Windows.Forms.MenuStrip windowMenu;
        private System.Windows.Forms.ToolStripMenuItem tasksToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newTasksToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem modifyTaskToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteTaskToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem startTaskToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem workItemsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newWorkItemToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem modifyWorkItemToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteWorkItemToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip ctxWorkItems;
        private System.Windows.Forms.ToolStripMenuItem ctxNewTask;
        private System.Windows.Forms.ToolStripMenuItem ctxModifyTask;
        private System.Windows.Forms.ToolStripMenuItem ctxDeleteTask;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem ctxStartTask;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem ctxActive;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        /// <summary>
        /// Builds the status bar text for a task. It is created on the components container, so
        /// disposing components also releases it.
        /// </summary>
        private TaskInfoOnStatusBar taskInfoOnStatusBar;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem ctxNewWorkItem;
        private System.Windows.Forms.ToolStripMenuItem ctxStopTask;
        private System.Windows.Forms.ToolStripMenuItem ctxStopReviewTask;
        private System.Windows.Forms.ToolStripMenuItem stopTaskToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopReviewTaskToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ctxContainerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem containerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem activeToolStripMenuItem;

        /// <summary>
        /// The views are created in the constructor and shared by the adapters and the menu
        /// handlers. They are disposed only after the adapters that were built on them.
        /// </summary>
        private ViewTaskHierarchy viewTaskHierarchy;
        private ViewStatistics viewStatistics;
        private ViewJob viewJob;
        /// <summary>
        /// Serves as the selection source for the statistics adapter and as the argument that every
        /// task menu operation receives.
        /// </summary>
        private AdapterTaskTreeView adapterTaskTreeView;
        private AdapterStatistics adapterStatistics;

        /// <summary>
        /// Holds the one open instance, or null. Create sets it, Dispose and CloseWnd clear it, and
        /// IsOpenForSave reads it.
        /// </summary>
        private static FrmTasks gSingleton;


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources 
                = new System.ComponentModel.ComponentResourceManager(typeof(FrmTasks));
            infoPanel = new System.Windows.Forms.Panel();
            groupBox1 = new System.Windows.Forms.GroupBox();
            tbSessionsThis = new System.Windows.Forms.TextBox();
            tbSessionsGlobal = new System.Windows.Forms.TextBox();
            label11 = new System.Windows.Forms.Label();
            label12 = new System.Windows.Forms.Label();
            groupBoxStat = new System.Windows.Forms.GroupBox();
            label1 = new System.Windows.Forms.Label();
            chkHonorQuantum = new System.Windows.Forms.CheckBox();
            label2 = new System.Windows.Forms.Label();
            tbTotalTimeThis = new System.Windows.Forms.TextBox();
            tbTotalTimeGlobal = new System.Windows.Forms.TextBox();
            gbPeriod = new System.Windows.Forms.GroupBox();
            label9 = new System.Windows.Forms.Label();
            dtRangeFrom = new System.Windows.Forms.DateTimePicker();
            dtRangeTo = new System.Windows.Forms.DateTimePicker();
            label8 = new System.Windows.Forms.Label();
            txtNoWork = new Soldetix.Raldalor.Framework.Components.TextTranslator(components);
            panelTree = new System.Windows.Forms.Panel();
            taskTreeView = new CyroRo.App.Adapters.TaskTreeView();
            ctxWorkItems = new System.Windows.Forms.ContextMenuStrip(components);
            ctxNewTask = new System.Windows.Forms.ToolStripMenuItem();
            ctxModifyTask = new System.Windows.Forms.ToolStripMenuItem();
            ctxDeleteTask = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            ctxActive = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            ctxStartTask = new System.Windows.Forms.ToolStripMenuItem();
            ctxStopTask = new System.Windows.Forms.ToolStripMenuItem();
            ctxStopReviewTask = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            ctxNewWorkItem = new System.Windows.Forms.ToolStripMenuItem();
            windowMenu = new System.Windows.Forms.MenuStrip();
            tasksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            newTasksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            modifyTaskToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            deleteTaskToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            activeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            startTaskToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            stopTaskToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            stopReviewTaskToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            workItemsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            newWorkItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            modifyWorkItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            deleteWorkItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            taskInfoOnStatusBar = new CyroRoe.TaskInfoOnStatusBar(components);
            containerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ctxContainerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            infoPanel.SuspendLayout();
            groupBox1.SuspendLayout();
            groupBoxStat.SuspendLayout();
            gbPeriod.SuspendLayout();
            panelTree.SuspendLayout();
            ctxWorkItems.SuspendLayout();
            windowMenu.SuspendLayout();
            SuspendLayout();
            // 
            // infoPanel
            // 
            infoPanel.BackColor = System.Drawing.SystemColors.Control;
            infoPanel.Controls.Add(groupBox1);
            infoPanel.Controls.Add(groupBoxStat);
            infoPanel.Controls.Add(gbPeriod);
            resources.ApplyResources(infoPanel, "infoPanel");
            infoPanel.Name = "infoPanel";
            // 
            // groupBox1
            // 
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Controls.Add(tbSessionsThis);
            groupBox1.Controls.Add(tbSessionsGlobal);
            groupBox1.Controls.Add(label11);
            groupBox1.Controls.Add(label12);
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // tbSessionsThis
            // 
            resources.ApplyResources(tbSessionsThis, "tbSessionsThis");
            tbSessionsThis.Name = "tbSessionsThis";
            tbSessionsThis.ReadOnly = true;
            tbSessionsThis.TabStop = false;
            // 
            // tbSessionsGlobal
            // 
            resources.ApplyResources(tbSessionsGlobal, "tbSessionsGlobal");
            tbSessionsGlobal.Name = "tbSessionsGlobal";
            tbSessionsGlobal.ReadOnly = true;
            tbSessionsGlobal.TabStop = false;
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.FlatStyle = System.Windows.Forms.FlatStyle.System;
            label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.FlatStyle = System.Windows.Forms.FlatStyle.System;
            label12.Name = "label12";
            // 
            // groupBoxStat
            // 
            resources.ApplyResources(groupBoxStat, "groupBoxStat");
            groupBoxStat.Controls.Add(label1);
            groupBoxStat.Controls.Add(chkHonorQuantum);
            groupBoxStat.Controls.Add(label2);
            groupBoxStat.Controls.Add(tbTotalTimeThis);
            groupBoxStat.Controls.Add(tbTotalTimeGlobal);
            groupBoxStat.FlatStyle = System.Windows.Forms.FlatStyle.System;
            groupBoxStat.Name = "groupBoxStat";
            groupBoxStat.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            label1.Name = "label1";
            // 
            // chkHonorQuantum
            // 
            chkHonorQuantum.Checked = true;
            chkHonorQuantum.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(chkHonorQuantum, "chkHonorQuantum");
            chkHonorQuantum.Name = "chkHonorQuantum";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            label2.Name = "label2";
            // 
            // tbTotalTimeThis
            // 
            resources.ApplyResources(tbTotalTimeThis, "tbTotalTimeThis");
            tbTotalTimeThis.Name = "tbTotalTimeThis";
            tbTotalTimeThis.ReadOnly = true;
            tbTotalTimeThis.TabStop = false;
            // 
            // tbTotalTimeGlobal
            // 
            resources.ApplyResources(tbTotalTimeGlobal, "tbTotalTimeGlobal");
            tbTotalTimeGlobal.Name = "tbTotalTimeGlobal";
            tbTotalTimeGlobal.ReadOnly = true;
            tbTotalTimeGlobal.TabStop = false;
            // 
            // gbPeriod
            // 
            resources.ApplyResources(gbPeriod, "gbPeriod");
            gbPeriod.Controls.Add(label9);
            gbPeriod.Controls.Add(dtRangeFrom);
            gbPeriod.Controls.Add(dtRangeTo);
            gbPeriod.Controls.Add(label8);
            gbPeriod.FlatStyle = System.Windows.Forms.FlatStyle.System;
            gbPeriod.Name = "gbPeriod";
            gbPeriod.TabStop = false;
            // 
            // label9
            // 
            label9.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";
            // 
            // dtRangeFrom
            // 
            dtRangeFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(dtRangeFrom, "dtRangeFrom");
            dtRangeFrom.Name = "dtRangeFrom";
            dtRangeFrom.ShowCheckBox = true;
            // 
            // dtRangeTo
            // 
            dtRangeTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(dtRangeTo, "dtRangeTo");
            dtRangeTo.Name = "dtRangeTo";
            dtRangeTo.ShowCheckBox = true;
            // 
            // label8
            // 
            label8.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";
            // 
            // txtNoWork
            // 
            resources.ApplyResources(txtNoWork, "txtNoWork");
            // 
            // panelTree
            // 
            panelTree.Controls.Add(taskTreeView);
            resources.ApplyResources(panelTree, "panelTree");
            panelTree.Name = "panelTree";
            // 
            // taskTreeView
            // 
            taskTreeView.ContextMenuStrip = ctxWorkItems;
            resources.ApplyResources(taskTreeView, "taskTreeView");
            taskTreeView.HideSelection = false;
            taskTreeView.ItemHeight = 16;
            taskTreeView.Name = "taskTreeView";
            // 
            // ctxWorkItems
            // 
            ctxWorkItems.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            ctxNewTask,
            ctxModifyTask,
            ctxDeleteTask,
            toolStripSeparator4,
            ctxContainerToolStripMenuItem,
            ctxActive,
            toolStripSeparator2,
            ctxStartTask,
            ctxStopTask,
            ctxStopReviewTask,
            toolStripSeparator5,
            ctxNewWorkItem});
            ctxWorkItems.Name = "ctxTasks";
            resources.ApplyResources(ctxWorkItems, "ctxWorkItems");
            ctxWorkItems.Opening += new System.ComponentModel.CancelEventHandler(ctxWorkItems_Opening);
            // 
            // ctxNewTask
            // 
            ctxNewTask.Name = "ctxNewTask";
            resources.ApplyResources(ctxNewTask, "ctxNewTask");
            ctxNewTask.Click += new System.EventHandler(ctxNewTask_Click);
            // 
            // ctxModifyTask
            // 
            ctxModifyTask.Name = "ctxModifyTask";
            resources.ApplyResources(ctxModifyTask, "ctxModifyTask");
            ctxModifyTask.Click += new System.EventHandler(ctxModifyTask_Click);
            // 
            // ctxDeleteTask
            // 
            ctxDeleteTask.Name = "ctxDeleteTask";
            resources.ApplyResources(ctxDeleteTask, "ctxDeleteTask");
            ctxDeleteTask.Click += new System.EventHandler(ctxDeleteTask_Click);
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(toolStripSeparator4, "toolStripSeparator4");
            // 
            // ctxActive
            // 
            ctxActive.Name = "ctxActive";
            resources.ApplyResources(ctxActive, "ctxActive");
            ctxActive.Click += new System.EventHandler(ctxActive_Click);
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
            // 
            // ctxStartTask
            // 
            ctxStartTask.Name = "ctxStartTask";
            resources.ApplyResources(ctxStartTask, "ctxStartTask");
            ctxStartTask.Click += new System.EventHandler(ctxStartTask_Click);
            // 
            // ctxStopTask
            // 
            ctxStopTask.Name = "ctxStopTask";
            resources.ApplyResources(ctxStopTask, "ctxStopTask");
            ctxStopTask.Click += new System.EventHandler(ctxStopTask_Click);
            // 
            // ctxStopReviewTask
            // 
            ctxStopReviewTask.Name = "ctxStopReviewTask";
            resources.ApplyResources(ctxStopReviewTask, "ctxStopReviewTask");
            ctxStopReviewTask.Click += new System.EventHandler(ctxStopReviewTask_Click);
            // 
            // toolStripSeparator5
            // 
            toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(toolStripSeparator5, "toolStripSeparator5");
            // 
            // ctxNewWorkItem
            // 
            ctxNewWorkItem.Name = "ctxNewWorkItem";
            resources.ApplyResources(ctxNewWorkItem, "ctxNewWorkItem");
            ctxNewWorkItem.Click += new System.EventHandler(ctxNewWorkItem_Click);
            // 
            // windowMenu
            // 
            windowMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            tasksToolStripMenuItem,
            workItemsToolStripMenuItem});
            resources.ApplyResources(windowMenu, "windowMenu");
            windowMenu.Name = "windowMenu";
            // 
            // tasksToolStripMenuItem
            // 
            tasksToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            newTasksToolStripMenuItem,
            modifyTaskToolStripMenuItem,
            deleteTaskToolStripMenuItem,
            toolStripSeparator3,
            containerToolStripMenuItem,
            activeToolStripMenuItem,
            toolStripSeparator1,
            startTaskToolStripMenuItem,
            stopTaskToolStripMenuItem,
            stopReviewTaskToolStripMenuItem});
            tasksToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
            tasksToolStripMenuItem.MergeIndex = 500;
            tasksToolStripMenuItem.Name = "tasksToolStripMenuItem";
            resources.ApplyResources(tasksToolStripMenuItem, "tasksToolStripMenuItem");
            tasksToolStripMenuItem.DropDownOpening += new System.EventHandler(tasksToolStripMenuItem_DropDownOpening);
            // 
            // newTasksToolStripMenuItem
            // 
            newTasksToolStripMenuItem.Name = "newTasksToolStripMenuItem";
            resources.ApplyResources(newTasksToolStripMenuItem, "newTasksToolStripMenuItem");
            newTasksToolStripMenuItem.Click += new System.EventHandler(newTasksToolStripMenuItem_Click);
            // 
            // modifyTaskToolStripMenuItem
            // 
            modifyTaskToolStripMenuItem.Name = "modifyTaskToolStripMenuItem";
            resources.ApplyResources(modifyTaskToolStripMenuItem, "modifyTaskToolStripMenuItem");
            modifyTaskToolStripMenuItem.Click += new System.EventHandler(modifyTaskToolStripMenuItem_Click);
            // 
            // deleteTaskToolStripMenuItem
            // 
            deleteTaskToolStripMenuItem.Name = "deleteTaskToolStripMenuItem";
            resources.ApplyResources(deleteTaskToolStripMenuItem, "deleteTaskToolStripMenuItem");
            deleteTaskToolStripMenuItem.Click += new System.EventHandler(deleteTaskToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(toolStripSeparator3, "toolStripSeparator3");
            // 
            // activeToolStripMenuItem
            // 
            activeToolStripMenuItem.Name = "activeToolStripMenuItem";
            resources.ApplyResources(activeToolStripMenuItem, "activeToolStripMenuItem");
            activeToolStripMenuItem.Click += new System.EventHandler(activeToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            // 
            // startTaskToolStripMenuItem
            // 
            startTaskToolStripMenuItem.Name = "startTaskToolStripMenuItem";
            resources.ApplyResources(startTaskToolStripMenuItem, "startTaskToolStripMenuItem");
            startTaskToolStripMenuItem.Click += new System.EventHandler(startTaskToolStripMenuItem_Click);
            // 
            // stopTaskToolStripMenuItem
            // 
            stopTaskToolStripMenuItem.Name = "stopTaskToolStripMenuItem";
            resources.ApplyResources(stopTaskToolStripMenuItem, "stopTaskToolStripMenuItem");
            stopTaskToolStripMenuItem.Click += new System.EventHandler(stopTaskToolStripMenuItem_Click);
            // 
            // stopReviewTaskToolStripMenuItem
            // 
            stopReviewTaskToolStripMenuItem.Name = "stopReviewTaskToolStripMenuItem";
            resources.ApplyResources(stopReviewTaskToolStripMenuItem, "stopReviewTaskToolStripMenuItem");
            stopReviewTaskToolStripMenuItem.Click += new System.EventHandler(stopReviewTaskToolStripMenuItem_Click);
            // 
            // workItemsToolStripMenuItem
            // 
            workItemsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            newWorkItemToolStripMenuItem,
            modifyWorkItemToolStripMenuItem,
            deleteWorkItemToolStripMenuItem});
            workItemsToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
            workItemsToolStripMenuItem.MergeIndex = 600;
            workItemsToolStripMenuItem.Name = "workItemsToolStripMenuItem";
            resources.ApplyResources(workItemsToolStripMenuItem, "workItemsToolStripMenuItem");
            workItemsToolStripMenuItem.DropDownOpening += new System.EventHandler(workItemsToolStripMenuItem_DropDownOpening);
            // 
            // newWorkItemToolStripMenuItem
            // 
            newWorkItemToolStripMenuItem.Name = "newWorkItemToolStripMenuItem";
            resources.ApplyResources(newWorkItemToolStripMenuItem, "newWorkItemToolStripMenuItem");
            newWorkItemToolStripMenuItem.Click += new System.EventHandler(newWorkItemToolStripMenuItem_Click);
            // 
            // modifyWorkItemToolStripMenuItem
            // 
            modifyWorkItemToolStripMenuItem.Name = "modifyWorkItemToolStripMenuItem";
            resources.ApplyResources(modifyWorkItemToolStripMenuItem, "modifyWorkItemToolStripMenuItem");
            // 
            // deleteWorkItemToolStripMenuItem
            // 
            deleteWorkItemToolStripMenuItem.Name = "deleteWorkItemToolStripMenuItem";
            resources.ApplyResources(deleteWorkItemToolStripMenuItem, "deleteWorkItemToolStripMenuItem");
            // 
            // containerToolStripMenuItem
            // 
            containerToolStripMenuItem.Name = "containerToolStripMenuItem";
            resources.ApplyResources(containerToolStripMenuItem, "containerToolStripMenuItem");
            containerToolStripMenuItem.Click += new System.EventHandler(containerToolStripMenuItem_Click);
            // 
            // ctxContainerToolStripMenuItem
            // 
            ctxContainerToolStripMenuItem.Name = "ctxContainerToolStripMenuItem";
            resources.ApplyResources(ctxContainerToolStripMenuItem, "ctxContainerToolStripMenuItem");
            ctxContainerToolStripMenuItem.Click += new System.EventHandler(ctxContainerToolStripMenuItem_Click);
            // 
            // FrmTasks
            // 
            resources.ApplyResources(this, "$this");
            BackColor = System.Drawing.SystemColors.Window;
            Controls.Add(windowMenu);
            Controls.Add(panelTree);
            Controls.Add(infoPanel);
            Name = "FrmTasks";
            ShowInTaskbar = false;
            infoPanel.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBoxStat.ResumeLayout(false);
            groupBoxStat.PerformLayout();
            gbPeriod.ResumeLayout(false);
            panelTree.ResumeLayout(false);
            ctxWorkItems.ResumeLayout(false);
            windowMenu.ResumeLayout(false);
            windowMenu.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion

        /// <summary>
        /// Does not load any data itself. Create calls LoadData after this constructor returns,
        /// once every control is attached and the settings are restored.
        /// </summary>
        public FrmTasks()
            : base(CoreCtx.Settings.WinCfgStatistics)
        {
            InitializeComponent();
            // Runs after the designer code, so it already sees the created controls.
            InitializeComponentMaple();

            // Copies the main application form's font so this child window matches it.
            Font = FrameworkCtx.AppForm.Font;
            
            // Pickers take their date format from FormattingCenter. This runs again when the date
            // culture setting changes.
            SetupPickers();

            // Applies the current calendar-style setting once at startup. Later changes come
            // through SettingsStat_StatisticsDropDownChanged.
            DropDownChanged();

            // Create views.
            viewTaskHierarchy = ClientFactory.VTaskHierarchy();
            viewStatistics = ClientFactory.VStatistics();
            viewJob = ClientFactory.VJob();

            // Create adapters.
            adapterTaskTreeView = ClientFactory.ATaskTreeView(viewTaskHierarchy, viewJob, taskTreeView);

            // At this point the statistics adapter receives only its view. Its controls are
            // attached further down, after the tree adapter exists to act as the selection source.
            adapterStatistics = ClientFactory.AStatistics(viewStatistics);

            // Prepare information flow
            // Update tree selection information.
            adapterTaskTreeView.SelectedTaskChanged 
                += adapterTaskTreeView_SelectedTaskChanged;

            // Update tree status information.
            adapterTaskTreeView.SelecteTaskInfoChanged 
                += adapterTaskTreeView_SelecteTaskInfoChanged;


            // Order of the output controls: sessions for this task, sessions overall, time for
            // this task, time overall, then the text shown when there is no work.
            adapterStatistics.AttachOutputControls(
                    tbSessionsThis,
                    tbSessionsGlobal,
                    tbTotalTimeThis,
                    tbTotalTimeGlobal,
                    txtNoWork.ResText
                );

            // The statistics recompute from the tree's task selection, the quantum check box and
            // the two date bounds.
            adapterStatistics.AttachInputControls((ITaskSelectionProviderEv)adapterTaskTreeView,
                    chkHonorQuantum,
                    dtRangeFrom,
                    dtRangeTo
                );

            RestoreSettings();

            // Subscribed only after RestoreSettings, so restoring the saved values does not run
            // these handlers on a half-initialized form.
            EventProvider.Settings.DropDownPickerInTasks 
                += SettingsStat_StatisticsDropDownChanged;

            EventProvider.Settings.DisplaySecsInTasks 
                += SettingsStat_StatisticsSecsChanged;

            EventProvider.Settings.LanguageCultureForDates2 
                += SettingsStat_DateTimeFormatterChanged;

            EventProvider.Settings.TaskCreateTimeShownInStatus 
                += MapleConfiguration_ShowCreateTimeChanged;
        }


        /// <summary>
        /// The guard leaves every release inside the block, but base.Dispose is still called on
        /// each call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Mono disposes a closed MDI child twice; the second call finds everything released.
            if (disposing && !IsDisposed)
            {
                // Cleared first so that Create after disposal builds a new window instead of
                // touching a disposed one.
                gSingleton = null; // Invalidate singleton.

                // Unsubscribe from events provided by children.
                adapterTaskTreeView.SelectedTaskChanged 
                    -= adapterTaskTreeView_SelectedTaskChanged;

                // Detaching both tree adapter events before the adapter is disposed keeps the
                // adapter from calling back into this form during its own teardown.
                adapterTaskTreeView.SelecteTaskInfoChanged 
                    -= adapterTaskTreeView_SelecteTaskInfoChanged;

                // Settings events are static and long-lived. They must be detached here, or the
                // provider would keep this disposed form alive and call its handlers.
                EventProvider.Settings.DropDownPickerInTasks 
                    -= SettingsStat_StatisticsDropDownChanged;

                EventProvider.Settings.DisplaySecsInTasks 
                    -= SettingsStat_StatisticsSecsChanged;

                EventProvider.Settings.LanguageCultureForDates2 
                    -= SettingsStat_DateTimeFormatterChanged;

                EventProvider.Settings.TaskCreateTimeShownInStatus 
                    -= MapleConfiguration_ShowCreateTimeChanged;

                // Dispose adapters.
                Soldetix.Raldalor.Disposer.Dispose(ref adapterStatistics);

                // The adapters are released before the views passed to them in the constructor.
                Soldetix.Raldalor.Disposer.Dispose(ref adapterTaskTreeView);

                // Dispose views.
                Soldetix.Raldalor.Disposer.Dispose(ref viewJob);

                Soldetix.Raldalor.Disposer.Dispose(ref viewStatistics);

                Soldetix.Raldalor.Disposer.Dispose(ref viewTaskHierarchy);


                // The components container owns txtNoWork, ctxWorkItems and taskInfoOnStatusBar,
                // so releasing it here releases all three.
                Soldetix.Raldalor.Disposer.Dispose(ref components);
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Called from the constructor and again from SettingsStat_DateTimeFormatterChanged. Both
        /// pickers are always passed together.
        /// </summary>
        private void SetupPickers()
        {
            FormattingCenter.Adapter.InitializeDateTimePickers(dtRangeFrom, dtRangeTo);
        }


        /// <summary>
        /// Both pickers are set from one setting, so their styles never differ. For example, when
        /// StatisticsDropDownCalendar is true, both get ShowUpDown false.
        /// </summary>
        private void DropDownChanged()
        {
            // ShowUpDown is the opposite of the drop-down setting: true shows spin buttons, false
            // shows the calendar drop-down.
            dtRangeFrom.ShowUpDown = ! CoreCtx.Settings.StatisticsDropDownCalendar;
            dtRangeTo.ShowUpDown = ! CoreCtx.Settings.StatisticsDropDownCalendar;
        }


        /// <summary>
        /// Close disposes the form, which already clears gSingleton in Dispose. The explicit reset
        /// keeps the field null even if Close does not reach Dispose.
        /// </summary>
        public static void CloseWnd()
        {
            if (gSingleton != null)
            {
                // If Close leads to Dispose, gSingleton is already null when the next line runs,
                // and setting it again has no further effect.
                gSingleton.Close();
                gSingleton = null;
            }
        }


        /// <summary>
        /// Keeps at most one instance of the window. A second call only brings the existing window
        /// forward and does not reload data.
        /// </summary>
        public static void Create(Form mdi)
        {
            // A repeated call ignores the mdi argument, so the existing window keeps its first MDI
            // parent.
            if (gSingleton != null)
            {
                gSingleton.BringToFront();
                return;
            }
            try
            {
                // The singleton is assigned before LoadData so that the catch block can dispose a
                // half-built form. Dispose also resets gSingleton to null, so a later Create
                // starts fresh instead of reusing a broken instance.
                gSingleton = new FrmTasks();
                gSingleton.LoadData();
            }
            catch
            {
                // This check covers the case where the constructor itself threw. gSingleton was
                // null before the try block and is then never assigned, so there is nothing to
                // dispose.
                if (gSingleton != null)
                {
                    gSingleton.Dispose();
                }
                // Rethrows the original exception after the cleanup, so the caller still sees why
                // the load failed.
                throw;
            }
            // MdiParent and Show come only after LoadData succeeds, so a failed load never shows
            // an empty window.
            gSingleton.MdiParent = mdi;
            gSingleton.Show();
        }


        /// <summary>
        /// Reflects only whether gSingleton is set, not whether the window is visible or has focus.
        /// </summary>
        public static bool IsOpenForSave => gSingleton != null;


        #region Message flow from children
        /// <summary>
        /// selectionType is not used here. Any selection change simply rebuilds the status text for
        /// the new task.
        /// </summary>
        private void adapterTaskTreeView_SelectedTaskChanged(TaskSelectionType selectionType, DtoTask selectedTask)
        {
            SetStatusBarForTask(selectedTask);
        }


        /// <summary>
        /// Has the same effect as a selection change, so the status text also follows changes to
        /// the selected task's own data.
        /// </summary>
        private void adapterTaskTreeView_SelecteTaskInfoChanged(DtoTask selectedTask)
        {
            SetStatusBarForTask(selectedTask);
        }


        /// <summary>
        /// Both the selection event and the task info event go through this method, so the status
        /// bar always uses the current CreateTimeOnStatusStatistics setting.
        /// </summary>
        private void SetStatusBarForTask(DtoTask selectedTask)
        {
            ((MapleMdiForm)FrameworkCtx.AppForm)
                .SetStatusBarText(this, taskInfoOnStatusBar.GetStatusBarText(selectedTask, CoreCtx.Settings.CreateTimeOnStatusStatistics));
        }


        /// <summary>
        /// Called whenever the status text must be rebuilt without a change in selection, such as
        /// after a settings change.
        /// </summary>
        protected override void ForceStatusBarText()
        {
            // Reads the current selection from the adapter each time, because the form keeps no
            // copy of the selected task.
            SetStatusBarForTask(adapterTaskTreeView.SelectedTask);
        }
        #endregion


        /// <summary>
        /// Called only from Create, after the constructor has attached the controls and restored
        /// the settings.
        /// </summary>
        private void LoadData()
        {
            // Statistics must be initialized before the tree. The statistics adapter listens to
            // selection events from the tree adapter, and the tree's InitializeView can raise them
            // as it restores selection; in the other order that first selection would be lost.
            adapterStatistics.InitializeView(); // First restore statistics as this view uses event from task tree view adapter.
            // TreeMap is the same object that RememberSettings later fills through
            // ReadTreeViewConfig, so the tree state round-trips through WinCfgStatistics.
            adapterTaskTreeView.InitializeView(CoreCtx.Settings.WinCfgStatistics.TreeMap);
        }


        /// <summary>
        /// Copies the current UI state into WinCfgStatistics. The window calls this before saving;
        /// IsOpenForSave tells callers whether an instance exists.
        /// </summary>
        internal override void RememberSettings()
        {
            // Remember settings
            CoreCtx.Settings.WinCfgStatistics.HonorQuantum = chkHonorQuantum.Checked;

            // An unchecked picker means no lower bound, stored as RaldalorDate.Null rather than the
            // picker's current Value, so RestoreSettings can tell "no bound" apart from a real
            // date.
            CoreCtx.Settings.WinCfgStatistics.FromDate 
                = dtRangeFrom.Checked ? (RaldalorDate)dtRangeFrom.Value : RaldalorDate.Null;

            // Same rule as FromDate: unchecked stores RaldalorDate.Null, meaning the range is open at
            // the end.
            CoreCtx.Settings.WinCfgStatistics.ToDate 
                = dtRangeTo.Checked ? (RaldalorDate)dtRangeTo.Value : RaldalorDate.Null;

            // Writes the tree's present state into TreeMap, the same object that LoadData hands to
            // InitializeView when the window next opens.
            adapterTaskTreeView.ReadTreeViewConfig(CoreCtx.Settings.WinCfgStatistics.TreeMap);
        }


        /// <summary>
        /// Runs in the constructor before LoadData and before the settings subscriptions, so the
        /// restored values are in place when the statistics adapter first initializes.
        /// </summary>
        private void RestoreSettings()
        {
            // Without valid saved data both range bounds are cleared, so statistics cover all
            // time. chkHonorQuantum keeps its designer default, checked.
            if (CoreCtx.Settings.WinCfgStatistics.ValidData)
            {
                // The saved quantum flag replaces the designer default only when ValidData is set.
                chkHonorQuantum.Checked = CoreCtx.Settings.WinCfgStatistics.HonorQuantum;

                // The assignment inside the condition is intended: it sets the picker's check box
                // from whether the saved date is non-null, and only then copies the value. A null
                // date leaves the picker unchecked and its Value untouched.
                if (dtRangeFrom.Checked = CoreCtx.Settings.WinCfgStatistics.FromDate.IsNotNull)
                {
                    // ValueNative supplies the saved date in the form that the picker's Value
                    // property takes.
                    dtRangeFrom.Value = CoreCtx.Settings.WinCfgStatistics.FromDate.ValueNative;
                }

                // Each bound is restored on its own. For example, a saved FromDate with a null
                // ToDate gives a checked From picker and an unchecked To picker.
                if (dtRangeTo.Checked = CoreCtx.Settings.WinCfgStatistics.ToDate.IsNotNull)
                {
                    dtRangeTo.Value = CoreCtx.Settings.WinCfgStatistics.ToDate.ValueNative;
                }
            }
            else
            {
                // Both pickers are forced unchecked here because the designer leaves ShowCheckBox
                // pickers checked by default.
                dtRangeFrom.Checked = false;
                dtRangeTo.Checked = false;
            }
        }


        #region Work items handlers.
        /// <summary>
        /// Only "new" is enabled; modify and delete work item stay disabled here.
        /// </summary>
        private void workItemsToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            newWorkItemToolStripMenuItem.Enabled = true;
            // These states are fixed and do not depend on the tree selection.
            modifyWorkItemToolStripMenuItem.Enabled = false;
            deleteWorkItemToolStripMenuItem.Enabled = false;
        }
        #endregion


        #region Task menu items handlers.
        /// <summary>
        /// Passes the items to the tree adapter every time the drop-down opens, instead of once at
        /// startup, so the current selection is what counts.
        /// </summary>
        private void tasksToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // The null fills the work item slot, because the main Tasks menu has no new work item
            // entry while the context menu does.
            adapterTaskTreeView.UpdateMenuItems(
                    modifyTaskToolStripMenuItem,
                    newTasksToolStripMenuItem,
                    startTaskToolStripMenuItem,
                    deleteTaskToolStripMenuItem,
                    containerToolStripMenuItem,
                    activeToolStripMenuItem,
                    null,
                    stopTaskToolStripMenuItem,
                    stopReviewTaskToolStripMenuItem);
        }


        /// <summary>
        /// e.Cancel is never set here, so this handler never stops the context menu from opening.
        /// </summary>
        private void ctxWorkItems_Opening(object sender, CancelEventArgs e)
        {
            // The context menu passes the same slots in the same order as the Tasks menu, with
            // ctxNewWorkItem filling the work item slot.
            adapterTaskTreeView.UpdateMenuItems(
                    ctxModifyTask,
                    ctxNewTask,
                    ctxStartTask,
                    ctxDeleteTask,
                    ctxContainerToolStripMenuItem,
                    ctxActive,
                    ctxNewWorkItem,
                    ctxStopTask,
                    ctxStopReviewTask);
        }
        #endregion


        #region Virtual members implementation.
        /// <summary>
        /// Directs the help system to the statistics window's entry.
        /// </summary>
        protected override HelpCenterId WndHelpEntry => HelpCenterId.AppWindowStatistics;
        #endregion


      
        #region Event handlers (incoming).
        /// <summary>
        /// Only the statistics text depends on whether seconds are shown, so a view refresh is
        /// enough.
        /// </summary>
        private void SettingsStat_StatisticsSecsChanged()
        {
            viewStatistics.InvokeRefresh();
        }


        private void SettingsStat_StatisticsDropDownChanged()
        {
            // Applies the new drop-down setting to both pickers right away. The startup call in
            // the constructor covered only the initial value.
            DropDownChanged();
        }

        private void MapleConfiguration_ShowCreateTimeChanged()
        {
            // The create-time option changes only the status text, so rebuilding that text is
            // enough and the statistics stay as they are.
            ForceStatusBarText();
        }


        /// <summary>
        /// A culture change affects the picker format, the status bar dates and the formatted
        /// statistics, so all three are refreshed.
        /// </summary>
        private void SettingsStat_DateTimeFormatterChanged()
        {
            // Runs the same picker setup as the constructor, so the new culture's date format
            // reaches both pickers.
            SetupPickers();
            ForceStatusBarText();
            viewStatistics.InvokeRefresh();
        } 
        #endregion


        #region Event handlers (upward).
        /// <summary>
        /// Task menu item checked with modifier = Active.
        /// </summary>
        private void activeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu bar handler and the context handler for the active flag make the same call
            // with the shared view and adapter, so the behaviour lives in StandardOperations.
            StandardOperations.SetTaskShortcutFlag(viewTaskHierarchy, adapterTaskTreeView);
        }


        private void ctxActive_Click(object sender, EventArgs e)
        {
            // Context menu twin of activeToolStripMenuItem_Click.
            StandardOperations.SetTaskShortcutFlag(viewTaskHierarchy, adapterTaskTreeView);
        }


        private void ctxContainerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The container flag follows the same pattern as the active flag, and both menus share
            // a single call.
            StandardOperations.SetTaskContainerFlag(viewTaskHierarchy, adapterTaskTreeView);
        }


        private void containerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StandardOperations.SetTaskContainerFlag(viewTaskHierarchy, adapterTaskTreeView);            
        }


        private void ctxStartTask_Click(object sender, EventArgs e)
        {
            // Passes this window's MdiParent together with the hierarchy view and the tree
            // adapter. The menu bar Start item makes the same call.
            FormFactory.StartTask_TaskTree(MdiParent, viewTaskHierarchy, adapterTaskTreeView);
        }


        private void startTaskToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormFactory.StartTask_TaskTree(MdiParent, viewTaskHierarchy, adapterTaskTreeView);
        }


        private void ctxDeleteTask_Click(object sender, EventArgs e)
        {
            // Deletion goes through StandardOperations with the hierarchy view, in the same way as
            // the flag changes.
            StandardOperations.DeleteTask(viewTaskHierarchy, adapterTaskTreeView);   
        }


        private void deleteTaskToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StandardOperations.DeleteTask(viewTaskHierarchy, adapterTaskTreeView);
        }


        private void modifyTaskToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Editing receives only the tree adapter and MdiParent, not the hierarchy view.
            FormFactory.EditTask(MdiParent, adapterTaskTreeView);
        }


        private void ctxModifyTask_Click(object sender, EventArgs e)
        {
            FormFactory.EditTask(MdiParent, adapterTaskTreeView);
        }


        // Task:New
        private void ctxNewTask_Click(object sender, EventArgs e)
        {
            // Task creation also receives only the adapter and MdiParent. The menu bar New item
            // makes the same call.
            FormFactory.AddTask(MdiParent, adapterTaskTreeView);
        }


        private void newTasksToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormFactory.AddTask(MdiParent, adapterTaskTreeView);
        }


        private void newWorkItemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Adding a work item takes the same arguments as adding a task.
            FormFactory.AddWorkItem(MdiParent, adapterTaskTreeView);
        }
        private void ctxNewWorkItem_Click(object sender, EventArgs e)
        {
            FormFactory.AddWorkItem(MdiParent, adapterTaskTreeView);
        }


        private void ctxStopTask_Click(object sender, EventArgs e)
        {
            // Stop acts on the current job through viewJob, not on the task selected in the tree.
            FormFactory.StopPresentJob(MdiParent, viewJob);
        }
        private void ctxStopReviewTask_Click(object sender, EventArgs e)
        {
            // Stop-and-review also works through viewJob, not through the tree adapter.
            FormFactory.StopAndReviewTask(MdiParent, viewJob);
        }


        // Task:Stop
        private void stopTaskToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Menu bar twin of ctxStopTask_Click, so it also acts on the current job through
            // viewJob.
            FormFactory.StopPresentJob(MdiParent, viewJob);
        }
        private void stopReviewTaskToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Menu bar twin of ctxStopReviewTask_Click.
            FormFactory.StopAndReviewTask(MdiParent, viewJob);
        }
        #endregion
    }
}
