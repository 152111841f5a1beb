/*
 * Connects a task tree control to two data views. Add, change and delete notifications from the
 * hierarchy become tree edits, job changes mark the running task, and tree selection changes are
 * re-raised as SelectedTaskChanged with the selection type and task. InitializeView must run
 * before the tree holds anything: it initializes both views, fills the tree under an update lock,
 * restores the saved status and then announces the selection. UpdateMenuItems derives menu enable
 * and check states from the current selection and the running task id. All selection state lives
 * in the tree, and the adapter only reads it.
 */
using System;
using System.Windows.Forms;
using CyroRo.App.Views;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;
using Soldetix.Raldalor.Framework;
using CyroRo.Server;
using CyroRo.App.Settings;

namespace CyroRo.App.Adapters
    {
    public sealed class AdapterTaskTreeView
        : RaldalorQuasiDisposable
        , ITaskSelectionProviderEv
        {
        #region constructors
        /// <summary>
        /// Subscriptions are made here and removed in DisposeManaged, so the views and the tree
        /// keep calling this adapter until it is disposed.
        /// </summary>
        internal AdapterTaskTreeView(
            ViewTaskHierarchy viewTaskHierarchy,
            ViewJob viewJob,
            TaskTreeView treeView
            )
            {
            this.viewTaskHierarchy = viewTaskHierarchy;
            this.viewJob = viewJob;
            this.treeView = treeView;
            this.treeView.AfterSelect += treeView_AfterSelect;
            this.viewTaskHierarchy.TaskAdded += viewTaskHierarchy_TaskAdded;
            this.viewTaskHierarchy.TaskChanged += viewTaskHierarchy_TaskChanged;
            this.viewTaskHierarchy.TaskDeleted += viewTaskHierarchy_TaskDeleted;
            this.viewJob.JobChanged += viewJob_JobChanged;
            }

        /// <summary>
        /// Dispose managed resources.
        /// </summary>
        protected override void DisposeManaged()
            {
            // Clearing the event first drops every external subscriber, so no handler can be
            // reached through this adapter after disposal.
            SelectedTaskChanged = null;
            treeView.AfterSelect -= treeView_AfterSelect;
            viewTaskHierarchy.TaskAdded -= viewTaskHierarchy_TaskAdded;
            viewTaskHierarchy.TaskChanged -= viewTaskHierarchy_TaskChanged;
            viewTaskHierarchy.TaskDeleted -= viewTaskHierarchy_TaskDeleted;
            viewJob.JobChanged -= viewJob_JobChanged;
            base.DisposeManaged();
            }
        #endregion

        #region events
        public event Action<TaskSelectionType, DtoTask> SelectedTaskChanged;
        /// <summary>
        /// Raised only when the tree reports that updating a task changed its name, so listeners
        /// that show the task's name can refresh.
        /// </summary>
        public event Action<DtoTask> SelecteTaskInfoChanged;

        private void OnSelectedTaskChanged()
            {
            if (SelectedTaskChanged != null)
                SelectedTaskChanged(treeView.TaskSelectionType, treeView.SelectedTask);
            }

        private void OnSelectedTaskInfoChanged()
            {
            if (SelecteTaskInfoChanged != null)
                SelecteTaskInfoChanged(treeView.SelectedTask);
            }
        #endregion

        #region private members
        private ViewTaskHierarchy viewTaskHierarchy;
        private ViewJob viewJob;
        private TaskTreeView treeView;
        #endregion

        #region private event handlers
        /// <summary>
        /// Every selection change in the tree, whatever its cause, is forwarded as
        /// SelectedTaskChanged.
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
            {
            OnSelectedTaskChanged();
            }
        #endregion

        #region public methdos
        public void InitializeView(TaskTreeViewStatus savedTreeViewStatus)
            {
            // Both views are initialized before the tree is filled, because PopulateTree reads
            // viewTaskHierarchy.TaskHierarchy.
            viewTaskHierarchy.Initialize();
            viewJob.Initialize();

            // Rebuilding inside the update lock keeps the tree from repainting for each node, and
            // the saved status is restored only after all nodes exist.
            using (UpdateLock.Begin(treeView))
                {
                treeView.InitializeNodes();
                treeView.PopulateTree(viewTaskHierarchy.TaskHierarchy);
                treeView.RestoreSavedStatus(savedTreeViewStatus);
                }

            // Raised explicitly after initialization, so listeners always receive the starting
            // selection at the end of InitializeView.
            OnSelectedTaskChanged();
            }

        /// <summary>
        /// Despite the name, the tree writes its current status into the given object through
        /// SaveStatus.
        /// </summary>
        public void ReadTreeViewConfig(TaskTreeViewStatus taskTreeViewStatus)
            {
            treeView.SaveStatus(taskTreeViewStatus);
            }

        /// <summary>
        /// Any menu item passed as null is skipped. Modify, delete and the container toggle need a
        /// regular task, and a new task may go under the root or under a regular task. Start, pin
        /// and new work item also need the task not to be a container. The two stop items need the
        /// selected task to be the one viewJob reports as running. For example, a selected regular
        /// container task enables modify and delete, checks the container item, and disables start.
        /// </summary>
        public void UpdateMenuItems(
            ToolStripMenuItem menuModifyTask,
            ToolStripMenuItem menuNewTask,
            ToolStripMenuItem menuStartTask,
            ToolStripMenuItem menuDeleteTask,
            ToolStripMenuItem menuContainerTask,
            ToolStripMenuItem menuPinnedTask,
            ToolStripMenuItem menuNewWorkItem,
            ToolStripMenuItem menuStopTask,
            ToolStripMenuItem menuStopReviewTask
            )
            {
            DtoTask task = treeView.SelectedTask;
            TaskSelectionType taskSelectionType = treeView.TaskSelectionType;
            // isContainer is false when nothing is selected, which keeps the later checks from
            // reading a null task.
            bool isContainer = task != null && task.IsContainer.ValueNative;
            if (menuModifyTask != null)
                {
                menuModifyTask.Enabled = taskSelectionType == TaskSelectionType.RegularTask;
                }
            if (menuNewTask != null)
                {
                menuNewTask.Enabled =
                    taskSelectionType == TaskSelectionType.RegularTask ||
                    taskSelectionType == TaskSelectionType.RootTask;
                }
            if (menuStartTask != null)
                {
                menuStartTask.Enabled = 
                    taskSelectionType == TaskSelectionType.RegularTask &&
                    !isContainer;
                }
            if (menuDeleteTask != null)
                {
                menuDeleteTask.Enabled = taskSelectionType == TaskSelectionType.RegularTask;
                }
            if (menuContainerTask != null)
                {
                menuContainerTask.Enabled = taskSelectionType == TaskSelectionType.RegularTask;
                menuContainerTask.Checked =
                    taskSelectionType == TaskSelectionType.RegularTask &&
                    task.IsContainer.ValueNative;
                }
            if (menuPinnedTask != null)
                {
                menuPinnedTask.Enabled =
                    taskSelectionType == TaskSelectionType.RegularTask &&
                    !isContainer;
                menuPinnedTask.Checked =
                    taskSelectionType == TaskSelectionType.RegularTask &&
                    task.IsPinned.ValueNative;
                }
            if (menuNewWorkItem != null)
                {
                menuNewWorkItem.Enabled =
                    taskSelectionType == TaskSelectionType.RegularTask &&
                    !isContainer;
                }
            if (menuStopTask != null)
                {
                menuStopTask.Enabled =
                    task != null &&
                    task.Id == viewJob.IdOfRunningTask && 
                    !isContainer;
                }
            if (menuStopReviewTask != null)
                {
                menuStopReviewTask.Enabled =
                    task != null &&
                    task.Id == viewJob.IdOfRunningTask &&
                    !isContainer;
                }
            }
        #endregion

        #region public accessors
        public TaskSelectionType TaskSelectionType
            {
            get { return treeView.TaskSelectionType; }
            }

        public DtoTask SelectedTask
            {
            get { return treeView.SelectedTask; }
            }

        #endregion

        #region private event handlers
        void viewTaskHierarchy_TaskDeleted(RaldalorInt taskId)
            {
            treeView.DeleteTask(taskId);
            }

        void viewTaskHierarchy_TaskChanged(DtoTask task)
            {
            bool taskNameChanged;
            // UpdateTask reports through its out value whether the name changed. Only that case
            // raises SelecteTaskInfoChanged, which carries the tree's current selection.
            treeView.UpdateTask(task, out taskNameChanged);
            if (taskNameChanged)
                OnSelectedTaskInfoChanged();
            }

        void viewTaskHierarchy_TaskAdded(DtoTask task)
            {
            treeView.AddTask(task);
            }

        /// <summary>
        /// taskName and taskPath are not used. The tree gets the job's task id only when the job
        /// exists, is running and has a task; otherwise it gets RaldalorInt.Null, so no task is
        /// running.
        /// </summary>
        void viewJob_JobChanged(DtoJob job, string taskName, string taskPath)
            {
            treeView.ChangeJob(
                job != null && DtoJobCex.IsRunning(job) && job.TaskId.IsNotNull
                ? job.TaskId
                : RaldalorInt.Null
                );
            }
        #endregion
        }
    }
