/*
 * Keeps the pinned tasks as a list sorted by task path and mirrors every change to listeners as
 * index-based events, so a shortcut control can stay in step without rebuilding. Initialize loads
 * the pinned tasks from the logic tier and only then enables change notifications. After that, the
 * base class's task added, changed, deleted and path-change notifications become inserts, removals
 * and moves in the list. Each event carries positions in the sorted list as they are right after
 * that change, so listeners must apply the events in the order raised.
 */
using System;
using System.Collections.Generic;
using CyroRo.App.Extensions;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;
using Soldetix.Raldalor.Collections;
using CyroRo.Server;
using CyroRo.Server.ChangeLog;

namespace CyroRo.App.Views
    {
    public sealed class ViewShortcuts
        : ViewGenericTracking
        {
        #region private members
        /// <summary>
        /// Ordered by CompareItems, so an item's index shifts whenever its path changes or items
        /// are added or removed ahead of it.
        /// </summary>
        private RaldalorSortedList<DvComboRecordItem> shortcutsList;
        #endregion

        #region public accessors
        /// <summary>
        /// Callers get a read-only view, so every change goes through this class and is reported by
        /// its events.
        /// </summary>
        internal RaldalorReadOnlyCollection<DvComboRecordItem> GetShortcuts()
            {
            return shortcutsList.AsReadOnly();
            }

        internal int ShortcutsCount
            {
            get { return shortcutsList.Count; }
            }
        #endregion

        #region internal constructor
        internal ViewShortcuts(ILogicTier logic)
            : base(logic)
            {
            shortcutsList = new RaldalorSortedList<DvComboRecordItem>(CompareItems);
            }

        /// <summary>
        /// Dispose managed resources.
        /// </summary>
        protected override void DisposeManaged()
            {
            DetachEvents();
            base.DisposeManaged();
            }
        #endregion

        #region private methods
        /// <summary>
        /// Non-null items compare by DisplayValue, which is the task path. A null sorts before any
        /// item, and two nulls are equal. For example, "A/B" against "A/C" gives a negative result.
        /// </summary>
        private int CompareItems(DvComboRecordItem op1, DvComboRecordItem op2)
            {
            if (op1 != null && op2 != null)
                return op1.DisplayValue.CompareTo(op2.DisplayValue);
            if (op1 == null && op2 == null)
                return 0;
            if (op1 == null)
                return -1;
            return 1;
            }
        #endregion

        #region internal methods
        /// <summary>
        /// Notifications are enabled only after the initial fill, so the list is complete before
        /// the first change arrives. The initial items raise no events.
        /// </summary>
        internal void Initialize()
            {
            foreach (RaldalorInt taskId in Logic.EnumeratePinnedTasks())
                {
                AddTaskToList(taskId, Logic.GetTaskPath(taskId));
                }

            EnableNotifications();
            }

        /// <summary>
        /// Returns the position the sorted list chose, which callers need as the index in their
        /// events.
        /// </summary>
        private int AddTaskToList(RaldalorInt taskId, string taskPath)
            {
            DvComboRecordItem item = new DvComboRecordItem
                {
                    RecordId = taskId,
                    DisplayValue = taskPath
                };
            return shortcutsList.Add(item);
            }
        #endregion

        #region internal events
        internal event Action<Int32, DvComboRecordItem> AddShortcut;
        internal event Action<Int32> DeleteShortcut;
        /// <summary>
        /// The arguments are old index, new record and new index, since a new path can move the
        /// item to another position.
        /// </summary>
        internal event Action<Int32, DvComboRecordItem, Int32> UpdateShortcut;
        /// <summary>
        /// BeginUpdate and EndUpdate bracket a batch of path updates and are raised only by
        /// OnOpeTasksPathsChanged.
        /// </summary>
        internal event Action BeginUpdate;
        internal event Action EndUpdate;

        private void DetachEvents()
            {
            AddShortcut = null;
            DeleteShortcut = null;
            UpdateShortcut = null;
            BeginUpdate = null;
            EndUpdate = null;
            }

        private void OnAddShortcut(Int32 index, DvComboRecordItem comboRecordItem)
            {
            if (AddShortcut != null)
                AddShortcut(index, comboRecordItem);
            }

        private void OnDeleteShortcut(Int32 index)
            {
            if (DeleteShortcut != null)
                DeleteShortcut(index);
            }

        private void OnUpdateShortcut(Int32 index, DvComboRecordItem record, Int32 newIndex)
            {
            if (UpdateShortcut != null)
                UpdateShortcut(index, record, newIndex); 
            }

        private void OnEndUpdate()
            {
            if (EndUpdate != null)
                EndUpdate();
            }

        private void OnBeginUpdate()
            {
            if (BeginUpdate != null)
                BeginUpdate();
            }
        #endregion

        #region private methods
        private void OpeAddTask(RaldalorInt taskId, string taskPath)
            {
            int index = AddTaskToList(taskId, taskPath);
            // The item is read back at the returned index, so listeners receive the instance
            // stored in the list.
            OnAddShortcut(index, shortcutsList[index]);
            }

        private void OpeDeleteTask(RaldalorInt taskId)
            {
            // Lookup is by task id rather than by the path the list is sorted on. A task not in
            // the list gives -1 and is ignored.
            Int32 index = shortcutsList.FindIndex(
                delegate(DvComboRecordItem item) { return item.RecordId == taskId; } );
            if (index != -1)                
                {
                shortcutsList.RemoveAt(index);
                OnDeleteShortcut(index);
                }
            }

        private void OpeChangeTask(RaldalorInt taskId, string taskPath)
            {
            Int32 index = shortcutsList.FindIndex(
                delegate(DvComboRecordItem item) { return item.RecordId == taskId; } );
            // An unknown id, or a path equal to the stored one, returns before any event, so
            // listeners only hear about real changes.
            if (index == -1)
                return;

            DvComboRecordItem oldRecord = shortcutsList[index];
            if (oldRecord.DisplayValue == taskPath)
                return;

            // A new record replaces the old one instead of being modified in place, and listeners
            // get the new record.
            DvComboRecordItem record = new DvComboRecordItem
                { 
                RecordId = oldRecord.RecordId, 
                DisplayValue = taskPath
                };

            Int32 newIndex;
            // UpdateItem re-sorts and reports through newIndex where the record now sits;
            // listeners get both the old and the new position.
            shortcutsList.UpdateItem(index, record, out newIndex);
            OnUpdateShortcut(index, record, newIndex);
            }
        #endregion

        #region private event handlers
        protected override void OnOpeTaskAdded(IOpeTaskAdded iOpeTaskAdded)
            {
            // Only a task created already pinned becomes a shortcut.
            if (iOpeTaskAdded.Task.IsPinned.ValueNative)
                OpeAddTask(iOpeTaskAdded.TaskAddedId, iOpeTaskAdded.Task.Path);
            }

        protected override void OnOpeTaskDeleted(IOpeTaskDeleted iOpeTaskDeleted)
            {
            // TaskFamily may include tasks that were never pinned; OpeDeleteTask skips ids it does
            // not find.
            foreach (RaldalorInt taskId in iOpeTaskDeleted.TaskFamily)
                OpeDeleteTask(taskId);
            }

        protected override void OnOpeTaskChanged(IOpeTaskChanged iOpeTaskChanged)
            {
            // A pinned task whose pin flag changed is added, and a pinned task whose flag did not
            // change gets its path updated. An unpinned task whose flag changed is removed, and
            // any other unpinned task is ignored.
            bool isPinnedChanged = (iOpeTaskChanged.ChangedFields & TaskChangedFields.IsPinned) != 0;
            if (iOpeTaskChanged.Task.IsPinned.ValueNative)
                {
                if (isPinnedChanged)
                    OpeAddTask(iOpeTaskChanged.TaskId, iOpeTaskChanged.Task.Path);
                else
                    OpeChangeTask(iOpeTaskChanged.TaskId, iOpeTaskChanged.Task.Path);
                }
            else
                {
                if (isPinnedChanged)
                    OpeDeleteTask(iOpeTaskChanged.TaskId);
                }
            }

        /// <summary>
        /// Each pinned task enumerated for RootTaskId has its path re-read and updated between
        /// BeginUpdate and EndUpdate. The finally block makes sure EndUpdate is raised even if a
        /// lookup throws.
        /// </summary>
        protected override void OnOpeTasksPathsChanged(IOpeTasksPathsChanged iOpeTasksPathsChanged)
            {
            OnBeginUpdate();
            try
                {
                foreach (RaldalorInt taskId in Logic.EnumeratePinnedTasks(
                            iOpeTasksPathsChanged.RootTaskId,
                            false
                            )
                        )
                    {
                    OpeChangeTask(taskId, Logic.GetTaskPath(taskId));
                    }
                }
            finally
                {
                OnEndUpdate();
                }
            }
        #endregion
        }
    }
