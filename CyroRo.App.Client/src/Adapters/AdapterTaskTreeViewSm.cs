/*
 * A lighter variant of the task tree adapter for a ViewTaskHierarchySm: it fills the tree once and
 * reports selection changes, but does not follow later hierarchy or job changes. InitializeView
 * initializes the view, populates the tree under an update lock and selects the given task id. It
 * then raises SelectedTaskChanged, which passes this adapter as sender along with the tree's
 * selection type and task.
 */
using System;
using System.Windows.Forms;
using CyroRo.App.Views;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;
using Soldetix.Raldalor.Framework;
using CyroRo.Server;

namespace CyroRo.App.Adapters
    {
    public sealed class AdapterTaskTreeViewSm
        : RaldalorQuasiDisposable
        , ITaskSelectionProvider
        {
        #region constructors
        internal AdapterTaskTreeViewSm(ViewTaskHierarchySm viewTaskHierarchy, TaskTreeView treeView)
            {
            this.viewTaskHierarchy = viewTaskHierarchy;
            this.treeView = treeView;
            this.treeView.AfterSelect += treeView_AfterSelect;
            }

        /// <summary>
        /// Dispose managed resources.
        /// </summary>
        protected override void DisposeManaged()
            {
            // Clearing the event and unhooking AfterSelect leaves the tree with no path back into
            // this adapter once it is disposed.
            SelectedTaskChanged = null;
            treeView.AfterSelect -= treeView_AfterSelect;
            base.DisposeManaged();
            }
        #endregion

        #region events
        /// <summary>
        /// The adapter itself is the first argument, so one handler can serve several adapters and
        /// tell them apart.
        /// </summary>
        public event Action<AdapterTaskTreeViewSm, TaskSelectionType, DtoTask> SelectedTaskChanged;

        private void OnSelectedTaskChanged()
            {
            if (SelectedTaskChanged != null)
                SelectedTaskChanged(this, treeView.TaskSelectionType, treeView.SelectedTask);
            }
        #endregion

        #region private methods
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
            {
            OnSelectedTaskChanged();
            }
        #endregion

        #region public methdos
        public void InitializeView(RaldalorInt iniTaskId)
            {
            viewTaskHierarchy.Initialize();

            using (UpdateLock.Begin(treeView))
                {
                treeView.InitializeNodes();
                treeView.PopulateTree(viewTaskHierarchy.TaskHierarchy);
                // iniTaskId picks the initial node; the event below then reports whatever the tree
                // ended up selecting.
                treeView.RestoreSelection(iniTaskId);
                }

            OnSelectedTaskChanged();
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

        #region private members
        private ViewTaskHierarchySm viewTaskHierarchy;
        private TaskTreeView treeView;
        #endregion
        }
    }
