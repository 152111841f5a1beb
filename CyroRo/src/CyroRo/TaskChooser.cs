/*
 * Shows a modal dialog where the user picks one task from a tree, and exposes the pick through
 * ChosenTask. Initialize must run before the dialog is shown. It builds a view and an adapter over
 * the tree control, subscribes to selection changes and loads the tree for the given task id. Each
 * selection change re-evaluates whether OK is enabled. Clicking OK stores the adapter's selected
 * regular task, sets the OK result and closes the dialog.
 */
using System;
using System.Windows.Forms;
using Soldetix.Raldalor.Framework.Forms;
using System.ComponentModel;
using CyroRo.App.Views;
using CyroRo.App.Adapters;
using CyroRo.Server;
using Soldetix.Raldalor.Types;
using Soldetix.Raldalor;
using CyroRo.App;
using Soldetix.Raldalor.Framework.Components;
using Soldetix.Raldalor.Win32Ex;
using static Soldetix.Raldalor.Win32Ex.Wrapper;
using Soldetix.Raldalor.Win32;
using Soldetix.Raldalor.Win32.Enums;

namespace CyroRo
{
    public class TaskChooser : DialogBoxEx
    {
        private IContainer components = null;
        private System.Windows.Forms.GroupBox gbTasks;
        private TaskTreeView tvTasks;

        private ViewTaskHierarchySm thSimple;
        private AdapterTaskTreeViewSm adSimple;

        public TaskChooser()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The adapter is released before the view it was built from, and the designer
                // container is released last.
                Disposer.Dispose<AdapterTaskTreeViewSm>(ref adSimple);
                Disposer.Dispose<ViewTaskHierarchySm>(ref thSimple);
                Disposer.Dispose<IContainer>(ref components);
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnLoad(EventArgs e)
        {
            // Adjusts the native tree-view scroll styles through the control's window handle
            // before the base load runs.
            Window fmWin = Window.FromHandle(tvTasks.Handle);
            fmWin.ChangeTreeViewStyle(TvsStyles.NoHScroll, TvsStyles.NoScroll); 

            base.OnLoad(e);
        }

        internal DtoTask ChosenTask { get; private set; }

        internal void Initialize(RaldalorInt taskId)
        {
            thSimple = ClientFactory.VTaskHierarchySm();
            adSimple = ClientFactory.ATaskTreeViewSm(thSimple, tvTasks);
            adSimple.SelectedTaskChanged += new Action<AdapterTaskTreeViewSm, TaskSelectionType, DtoTask>(adSimple_SelectedTaskChanged);
            adSimple.InitializeView(taskId);
        }

        private void adSimple_SelectedTaskChanged(AdapterTaskTreeViewSm adapter, TaskSelectionType selectionType, DtoTask selectedTask)
        {
            EnableOk();
        }

        private void EnableOk()
        {
            // OK is allowed only when the selection is a regular task whose IsContainer flag is
            // false. Root selections and container tasks leave it disabled.
            btnOk.Enabled = 
                adSimple.TaskSelectionType == TaskSelectionType.RegularTask && 
                ! adSimple.SelectedTask.IsContainer.ValueNative;
        }

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // The designer sets this button's DialogResult to None, so the dialog closes with OK
            // only through this check.
            if (adSimple.TaskSelectionType == TaskSelectionType.RegularTask)
            {
                ChosenTask = adSimple.SelectedTask;
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
        }

        protected override void OnHelpClicked()
        {
            HelpCenter.ShowTopic(HelpCenterId.DialogTaskChooser);
            base.OnHelpClicked();
        }

        #region Windows Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskChooser));
            this.gbTasks = new System.Windows.Forms.GroupBox();
            this.tvTasks = new CyroRo.App.Adapters.TaskTreeView();
            this.gbTasks.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnOk.Click += new EventHandler(btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            // 
            // gbTasks
            // 
            resources.ApplyResources(this.gbTasks, "gbTasks");
            this.gbTasks.Controls.Add(this.tvTasks);
            this.gbTasks.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbTasks.Name = "gbTasks";
            this.gbTasks.TabStop = false;
            // 
            // tvTasks
            // 
            resources.ApplyResources(this.tvTasks, "tvTasks");
            this.tvTasks.HideSelection = false;
            this.tvTasks.ItemHeight = 16;
            this.tvTasks.Name = "tvTasks";
            this.tvTasks.Scrollable = false;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButtonVisible = true;
            this.Controls.Add(this.gbTasks);
            this.HelpButtonVisible = true;
            this.Name = "TaskChooser";
            this.Controls.SetChildIndex(this.gbTasks, 0);
            this.gbTasks.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
