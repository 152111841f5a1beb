using System;
using System.Collections.Generic;

using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;
using Soldetix.Raldalor.Collections;


namespace CyroRo.Server
{
    /***********************************************************************
     * Task cache - to store main (persisted) tasks tree in a RAM.
     * Expected small number of tasks (1-100).
     **********************************************************************/
    internal sealed class TaskCache
    {
        // Registry of all tasks.
        Dictionary<RaldalorInt, InternalTask> taskDictionary;

        // Tasks, which have no parents.
        InternalTaskList rootTasks;

        #region Init/done

        // Make empty cache.
        private TaskCache()
        {
            InitializeVars();
        }


        // Init vars on construction.
        private void InitializeVars()
        {
            taskDictionary = null;
            rootTasks = null;
        }


        // Make new instance.
        internal static TaskCache MakeInstance(List<V15.RecordTask> taskRecords)
        {
            // A null list is rejected here; an empty list is accepted and gives a cache with no
            // root tasks.
            if (taskRecords == null)
            {
                throw RaldalorAssert.ParameterIsNull("TaskCache.MakeInstance", "taskRecords");
            }

            TaskCache taskCache = new TaskCache();
            taskCache.Initialize(taskRecords);

            return taskCache;
        }


        // Init with task list.
        internal void Initialize(List<V15.RecordTask> taskList)
        {
            // Init registry of tasks.
            taskDictionary = new Dictionary<RaldalorInt, InternalTask>();

            // Init banches of tasks.
            rootTasks = new InternalTaskList();

            // Make of cache-tasks from input data.
            InternalTask internalTask;
            // Every record is registered before any links are made, so a child may come before its
            // parent in the input list. A repeated TSK_ID makes Dictionary.Add throw.
            foreach (V15.RecordTask taskRecord in taskList)
            {
                internalTask = new InternalTask(taskRecord);
                taskDictionary.Add(taskRecord.TSK_ID, internalTask);
            }

            // Making a structure of tasks.
            foreach (InternalTask intTask in taskDictionary.Values)
            {
                // If task has no parent: root.
                if (intTask.Task.TSK_PARENT_ID.IsNull)
                {
                    // A root or child whose TSK_ORDER is null or already used among its siblings
                    // makes AddTask throw, and the cache is left half built.
                    rootTasks.AddTask(intTask);
                }
                // Else parent task must exist in the dictionary.
                else
                {
                    if (taskDictionary.ContainsKey(intTask.Task.TSK_PARENT_ID))
                    {
                        taskDictionary[intTask.Task.TSK_PARENT_ID].AddTask(intTask);
                    }
                    else
                    {
                        // A parent ID missing from the input list fails the whole load rather than
                        // dropping the orphan.
                        throw ExceptionFactory.TaskCache_NoTaskParent(intTask.Task.TSK_ID, intTask.Task.TSK_PARENT_ID);
                    }
                }
            }
        }

        #endregion Init/done

        #region Cache content queries

        // Enumerate task tree.
        internal TaskTree GetTaskTree()
        {
            TaskTree taskTree = new TaskTree();
            // A null parent DTO marks the root level of the tree.
            BuildTaskTree(taskTree, null, rootTasks);
            return taskTree;
        }


        // Get task tree (IDs only).
        internal TaskTreeIds GetTaskTreeIds()
        {
            // The ID tree is built bottom-up from immutable nodes, because each node takes its
            // children in its constructor.
            var cachedTree = BuildTaskTree(rootTasks);
            return new TaskTreeIdsImpl(cachedTree);
        }


        // Build part of tree.
        private void BuildTaskTree(TaskTree cachedTree, DtoTask parentTask, InternalTaskList internalTaskList)
        {
            // SortedList yields its entries in ascending TSK_ORDER, so the DTO tree keeps sibling
            // order.
            foreach (KeyValuePair<int, InternalTask> pair in internalTaskList)
            {
                DtoTask dtoTask;
                InternalTask intTask;

                intTask = pair.Value;
                dtoTask = RecordWrapper.Wrap(intTask.Task);
                // Path is computed and cached here when it is not yet set, so the first call fills
                // the whole cache of paths.
                dtoTask.Path = intTask.Path;
                cachedTree.AddNode(parentTask, dtoTask);

                if (intTask.Subtasks != null && intTask.Subtasks.Count > 0)
                {
                    BuildTaskTree(cachedTree, dtoTask, intTask.Subtasks);
                }
            }
        }


        // Build part of tree.
        private RaldalorReadOnlyCollection<RaldalorReadOnlyTree<RaldalorInt>.INode> BuildTaskTree(InternalTaskList taskList)
        {
            var nodes = new List<RaldalorReadOnlyTree<RaldalorInt>.INode>();

            foreach (InternalTask task in taskList.Values)
            {
                if (task.Subtasks != null && task.Subtasks.Count > 0)
                {
                    nodes.Add(new TaskTreeIdsImpl.Node(task.Task.TSK_ID, BuildTaskTree(task.Subtasks)));
                }
                else
                {
                    // A leaf gets an empty child collection, never null, so consumers can walk
                    // Children without null checks.
                    nodes.Add(new TaskTreeIdsImpl.Node(task.Task.TSK_ID, RaldalorReadOnlyCollection<RaldalorReadOnlyTree<RaldalorInt>.INode>.MakeInstance()));
                }
            }

            return RaldalorReadOnlyCollection<RaldalorReadOnlyTree<RaldalorInt>.INode>.MakeInstance(nodes);
        }


        // Find task record in cache. Raise ex if not.
        private InternalTask FindTaskInternal(RaldalorInt taskId)
        {
            if (!taskDictionary.ContainsKey(taskId))
            {
                throw ExceptionFactory.TaskCache_TaskNotFound(taskId);
            }
            return taskDictionary[taskId];
        }


        // Find task children in registry.
        // TaskId NULL - enum root tasks (root assumed).
        // If task has no children:
        //   ex if demanded.
        //   return null.
        private InternalTaskList FindTaskChildrenInternal(RaldalorInt taskId, bool raiseExIfNoChildren)
        {
            // A null taskId means the root level, so the parent of a root task resolves to
            // rootTasks. A leaf has null Subtasks, which is treated as having no children.
            InternalTaskList foundTaskList = taskId.IsNotNull ? FindTaskInternal(taskId).Subtasks : rootTasks;
            if (foundTaskList == null && raiseExIfNoChildren)
            {
                throw ExceptionFactory.TaskCache_TaskHasNoChildren(taskId);
            }
            return foundTaskList;
        }


        // Remove task from registry.
        private void IntRemoveFromDictionary(RaldalorInt taskId)
        {
            // A missing ID throws, so removing the same ID twice fails on the second call.
            if (!taskDictionary.ContainsKey(taskId))
            {
                throw ExceptionFactory.TaskCache_RemoveNonExistingFromDict(taskId);
            }

            taskDictionary.Remove(taskId);
        }

        #endregion Cache content queries

        #region Tasks' carret operations

        /******************************************************************
         * Enumerate some task's DTO.
         * 
         * In:
         *   taskId  *MUST*  exist in the cache.
         ******************************************************************/
        internal DtoTask GetTaskDto(RaldalorInt taskId)
        {
            InternalTask intTask = FindTaskInternal(taskId);

            DtoTask taskDto = RecordWrapper.Wrap(intTask.Task);
            taskDto.Path = intTask.Path;
            return taskDto;
        }


        /******************************************************************
         * Enumerate task's Record.
         * First case without risk of modification:
         * 
         * In:
         *   taskId  *MUST*  exist in the cache.
         ******************************************************************/
        internal V15.RecordTask GetTaskRecord(RaldalorInt taskId)
        {
            // This returns a fresh record made from the cached one, so edits to it do not reach
            // the cache.
            return V15.RecordFactory.MakeInstanceOfTask(FindTaskInternal(taskId).Task);
        }


        /******************************************************************
         * Enumerate task's Record.
         * Second case with risk of modifications. Remember to call
         * OpUpdate() after changes.
         * 
         * In:
         *   taskId  *MUST*  exist in the cache.
         ******************************************************************/
        internal V15.RecordTask GetTaskRecordRef(RaldalorInt taskId)
        {
            // This returns the cached record itself. Edits change the cache directly and skip the
            // path reset and field checks in OpTaskUpdate.
            return FindTaskInternal(taskId).Task;
        }


        /******************************************************************
         * Enumerate task full path (including some Session prefix if any).
         * 
         * In:
         *   taskId  *MUST*  exist in the cache.
         ******************************************************************/
        internal string GetTaskPath(RaldalorInt taskId)
        {
            return FindTaskInternal(taskId).Path;
        }


        /******************************************************************
         * Enumerate task name.
         * 
         * In:
         *   taskId  *MUST*  exist in the cache.
         ******************************************************************/
        internal string GetTaskName(RaldalorInt taskId)
        {
            return FindTaskInternal(taskId).Task.TSK_NAME.ValueNative;
        }


        // Enumerate pinned tasks
        internal IEnumerable<RaldalorInt> EnumeratePinnedTasks()
        {
            // This walks the dictionary, so the order follows the dictionary and not the tree.
            var taskIds = EnumerateTasks(intTask => intTask.Task.TSK_SHORTCUT.ValueNative);

            foreach (InternalTask intTask in taskIds)
            {
                yield return intTask.Task.TSK_ID;
            }
        }


        // Enumerate pinned tasks within a task family
        internal IEnumerable<RaldalorInt> EnumeratePinnedTasks(
            RaldalorInt rootTaskId, bool includeRoot)
        {
            // A null rootTaskId covers every root task and all of its descendants.
            var taskIds = EnumerateTasks(rootTaskId, includeRoot);

            foreach (InternalTask intTask in taskIds)
            {
                if (intTask.Task.TSK_SHORTCUT.ValueNative)
                {
                    yield return intTask.Task.TSK_ID;
                }
            }
        }


        // Enumerate prefix (path) of task name
        internal TaskPrefix GetTaskPrefix(RaldalorInt taskId)
        {
            var intTask = FindTaskInternal(taskId);

            // Prefix is the parent's full path, so for "A / B / C" the prefix is "A / B" and the
            // name is "C". A root task gets an empty prefix.
            return new TaskPrefix()
            {
                Name = intTask.Task.TSK_NAME.ValueNative,
                Prefix = intTask.ParentTask != null ? intTask.ParentTask.Path : string.Empty
            };
        }


        // Check if task has parent
        internal bool IsTaskDescendantOf(RaldalorInt taskId, RaldalorInt parentTaskId, bool includeSelf)
        {
            // When includeSelf is set, the IDs are compared before any lookup, so an equal but
            // unknown ID still returns true without throwing.
            if (includeSelf && taskId == parentTaskId)
            {
                return true;
            }

            InternalTask intTask = FindTaskInternal(taskId);

            // This walks up the ancestors only, so the cost is the depth of the task in the tree.
            for (InternalTask parentTask = intTask.ParentTask;
                parentTask != null;
                parentTask = parentTask.ParentTask)
            {
                if (parentTask.Task.TSK_ID == parentTaskId)
                {
                    return true;
                }
            }

            return false;
        }


        // Check if task has subtasks
        internal bool HasTaskSubTasks(RaldalorInt taskId)
        {
            InternalTask intTask = FindTaskInternal(taskId);
            return intTask.Subtasks != null && intTask.Subtasks.Count > 0;
        }


        // Enumerate task and his (sub)tasks
        internal RaldalorReadOnlyCollection<RaldalorInt> GetTaskFamily(
            RaldalorInt rootTaskId, bool includeRoot, bool topDownOrder)
        {
            if (rootTaskId.IsNull)
            {
                // A null root is rejected here, so this method never lists the whole tree.
                throw RaldalorAssert.RaldalorParameterIsNull("TaskCache.TaskFamilyQuery", "rootTaskId");
            }

            if (topDownOrder)
            {
                Queue<RaldalorInt> queue = new Queue<RaldalorInt>();
                // The enumeration is preorder, so a parent always comes before its subtasks.
                EnumerateTasksId(rootTaskId, includeRoot, taskId => queue.Enqueue(taskId));
                return RaldalorReadOnlyCollection<RaldalorInt>.MakeInstance(queue);
            }
            else
            {
                Stack<RaldalorInt> stack = new Stack<RaldalorInt>();
                // Pushing onto a stack reverses the preorder, so every subtask comes before its
                // parent. This order is safe for deleting from the bottom up.
                EnumerateTasksId(rootTaskId, includeRoot, taskId => stack.Push(taskId));
                return RaldalorReadOnlyCollection<RaldalorInt>.MakeInstance(stack);
            }
        }


        // Get commissal SeqNo, enque it even.
        internal RaldalorInt GetNextOrderForTask(RaldalorInt parentTaskId)
        {
            // A new order is one past the sum of the highest sibling order and one. For sibling
            // orders 1, 2 and 5 the result is 7, and with no siblings the result is 1.
            int nextOrder = 0;

            InternalTaskList childrenList = FindTaskChildrenInternal(parentTaskId, false);

            if (childrenList != null && childrenList.Count > 0)
            {
                // Keys are sorted ascending, so the last key is the highest order.
                nextOrder = childrenList.Keys[childrenList.Count - 1] + 1;
            }

            return (RaldalorInt)(nextOrder + 1);
        }

        #endregion Task carret operations

        // Tasks' operations.

        #region Enumerators

        /******************************************************************
         * Enum tasks tree - different kind of enumerators.
         * In:  If rootTaskId is NULL - whole tree is enumerated.
         ******************************************************************/

        // Collect target tasks id - internal procedure.
        private void EnumerateTasksInternal(RaldalorInt rootTaskId, bool includeRoot,
            Action<InternalTask> internalTaskProc)
        {
            // Include root - targeting: last or only target.
            if (rootTaskId.IsNotNull)
            {
                // The root is reported before its descendants, so the output is preorder.
                if (includeRoot)
                {
                    internalTaskProc(FindTaskInternal(rootTaskId));
                }
            }

            // Find tasks and recurq.
            EnumerateTasksList(FindTaskChildrenInternal(rootTaskId, false), internalTaskProc);
        }


        // Collect target tasks id - internal procedure.
        private void EnumerateTasksList(InternalTaskList taskList, Action<InternalTask> internalTaskProc)
        {
            if (taskList == null || taskList.Count == 0)
            {
                return;
            }

            // Enumerate target task and its sub tasks.
            foreach (InternalTask internalTask in taskList.Values)
            {
                // Each task is visited before its own subtasks, which is depth-first preorder with
                // siblings in TSK_ORDER.
                internalTaskProc(internalTask);
                EnumerateTasksList(internalTask.Subtasks, internalTaskProc);
            }
        }


        // Collect target tasks id.
        private void EnumerateTasksId(
            RaldalorInt rootTaskId, bool includeRoot, Action<RaldalorInt> taskIdProc)
        {
            EnumerateTasksInternal(rootTaskId, includeRoot, internalTask =>
            {
                taskIdProc(internalTask.Task.TSK_ID);
            });
        }


        // Collect target tasks within the cache
        private IEnumerable<InternalTask> EnumerateTasks(Func<InternalTask, bool> predicate)
        {
            foreach (InternalTask intTask in taskDictionary.Values)
            {
                // A null predicate selects every task.
                if (predicate == null || predicate(intTask))
                {
                    yield return intTask;
                }
            }
        }


        // Collect target tasks within a task family
        private IEnumerable<InternalTask> EnumerateTasks(
            RaldalorInt rootTaskId, bool includeRoot)
        {
            // FindTaskInternal runs lazily on the first MoveNext, so an unknown root throws during
            // enumeration, not at the call.
            if (rootTaskId.IsNotNull && includeRoot)
            {
                yield return FindTaskInternal(rootTaskId);
            }

            InternalTaskList tasks = FindTaskChildrenInternal(rootTaskId, false);

            if (tasks == null)
            {
                yield break;
            }

            // This is the same preorder as EnumerateTasksList, produced lazily with nested
            // iterators.
            foreach (var task in EnumerateTasks(tasks))
            {
                yield return task;
            }
        }

        // Collect target tasks id.
        private IEnumerable<InternalTask> EnumerateTasks(InternalTaskList taskList)
        {
            foreach (InternalTask task in taskList.Values)
            {
                yield return task;

                if (task.Subtasks != null)
                {
                    foreach (InternalTask subtask in EnumerateTasks(task.Subtasks))
                    {
                        yield return subtask;
                    }
                }
            }
        }


        #endregion Enumerators

        #region Ops on tasks

        /******************************************************************
         * Mutation operations (queries in particular operations classes).
         * 
         * The classes assert their parameter as NonNull and taskId
         * Non-null.
         * 
         * Some operation may raise exceptions. Very UNlikely such exception
         * come from the lowest level of the cache. It is probably higher-level
         * error, unrecognized earlier to risky, eg missing validation.
         ******************************************************************/

        // Record update.
        internal void OpTaskUpdate(V15.RecordTask taskRecord)
        {
            if (taskRecord == null)
            {
                throw RaldalorAssert.ParameterIsNull("TaskCache.OpTaskUpdate", "taskRecord");
            }
            if (taskRecord.TSK_ID.IsNull)
            {
                throw RaldalorAssert.RaldalorParameterIsNull("TaskCache.OpTaskUpdate", "taskRecord.TSK_ID");
            }

            InternalTask intTask = FindTaskInternal(taskRecord.TSK_ID);
            // Each changed field is a flag bit, and any bit outside the four editable fields is
            // rejected before anything is written.
            TaskChangedFields changedFields = LogicTier.CompareRecords(taskRecord, intTask.Task);

            // Assert if only fields: identity, parent, order are unchanged.
            if (((int)changedFields & ~((int)(
                TaskChangedFields.Name |
                TaskChangedFields.Description |
                TaskChangedFields.IsPinned |
                TaskChangedFields.IsContainer
                ))) != 0)
            {
                throw ExceptionFactory.TaskCache_ProhibitedTaskFieldChange(changedFields & ~(
                    TaskChangedFields.Name |
                    TaskChangedFields.Description |
                    TaskChangedFields.IsPinned |
                    TaskChangedFields.IsContainer
                    ));
            }

            // Update task fields; NOT: identity, parent, order.
            intTask.Task.TSK_DESCRIPTION = taskRecord.TSK_DESCRIPTION;
            // The checks run before any assignment, so a rejected update leaves the cached record
            // unchanged.
            intTask.Task.TSK_CONTAINER = taskRecord.TSK_CONTAINER;
            intTask.Task.TSK_SHORTCUT = taskRecord.TSK_SHORTCUT;
            intTask.Task.TSK_NAME = taskRecord.TSK_NAME;

            // If name changed reset path in this task and those below.
            if ((changedFields & TaskChangedFields.Name) != 0)
            {
                // Descendant paths embed this task's name, so they are cleared with it. They
                // rebuild lazily on next access.
                EnumerateTasksInternal(taskRecord.TSK_ID, true,
                (InternalTask t) => t.ResetPath());
            }
        }


        // Record delete.
        internal void OpTaskDelete(RaldalorInt taskId)
        {
            if (taskId.IsNull)
            {
                throw RaldalorAssert.RaldalorParameterIsNull("TaskCache.OpTaskDelete", "taskId");
            }

            // Find target (sub)tasks id before target branch is deleted.
            var taskFamily = GetTaskFamily(taskId, true, true);

            // Find target node in parent's branch.
            InternalTask intTask = FindTaskInternal(taskId);

            // Remove target branch from parent's node.
            FindTaskChildrenInternal(intTask.Task.TSK_PARENT_ID, true).RemoveTask(taskId);

            // Remove all target branch from registry.
            foreach (RaldalorInt tskId in taskFamily)
            {
                // Every descendant leaves the registry as well, so no orphaned IDs remain
                // reachable by lookup.
                IntRemoveFromDictionary(tskId);
            }
        }


        // Record add
        internal void OpTaskAdded(V15.RecordTask addedTask)
        {
            if (addedTask == null)
            {
                throw RaldalorAssert.ParameterIsNull("TaskCache.OpTaskAdded", "addedTask");
            }

            // Check if task didn't already exist.
            if (taskDictionary.ContainsKey(addedTask.TSK_ID))
            {
                throw ExceptionFactory.TaskCache_DuplicatedIdOnAdd(addedTask.TSK_ID);
            }

            // Add new task to dictionary.
            InternalTask addedInternalTask = new InternalTask(addedTask);
            // The task is registered before it is linked. If linking then fails on a missing
            // parent or a bad order, the dictionary entry stays behind.
            taskDictionary.Add(addedTask.TSK_ID, addedInternalTask);

            // Add newly created task to the end of the appropriate chunk of tasks.
            if (addedTask.TSK_PARENT_ID.IsNull)
            {
                rootTasks.AddTask(addedInternalTask);
            }
            else
            {
                // A missing parent throws the not-found error here.
                InternalTask parentInternalTask = FindTaskInternal(addedTask.TSK_PARENT_ID);
                parentInternalTask.AddTask(addedInternalTask);
            }
        }

        #endregion Operations on tasks

        #region Internal implementation class, subclasses

        // Tasks graph is made of InternalTask's. Each internal task includes actual data as TaskRecord,
        // and also populates links to the task's parent and subtasks.

        // *** Internal class encapsulates whole data.
        [System.Diagnostics.DebuggerDisplay("ID={Task.TSK_ID} Name={DebuggerName()}")]
        private class InternalTask
        {
            // Path (originally: not set).
            private string path;

            // Task record.
            internal V15.RecordTask Task { get; set; }

            // Link to parent task.
            internal InternalTask ParentTask { get; set; }

            // List of subtasks.
            internal InternalTaskList Subtasks { get; set; }

            /// <summary>
            /// A new task starts unlinked; AddTask sets the parent link, and Subtasks is created on
            /// the first child.
            /// </summary>
            internal InternalTask(V15.RecordTask task)
            {
                Task = task;
                ParentTask = null;
                Subtasks = null;
            }


            // Debugger display
            private string DebuggerName()
            {
                return path == null ? Task.TSK_NAME.ValueNative : path;
            }


            // Get or build path
            public string Path
            {
                get { return GetPath(); }
            }


            // Get or build path
            private string GetPath()
            {
                // The path is built once and cached; ResetPath must clear it after any rename of
                // this task or an ancestor.
                if (path == null)
                {
                    if (ParentTask == null)
                    {
                        path = Task.TSK_NAME.ValueNative;
                    }
                    else
                    {
                        // Segments are joined with " / ", so a child "B" under a root "A" has the
                        // path "A / B".
                        path = ParentTask.Path + @" / " + Task.TSK_NAME.ValueNative;
                    }
                }
                return path;
            }


            // Reset path strings - task with children
            internal void ResetPath()
            {
                path = null;
            }


            // Add subtask.
            internal void AddTask(InternalTask subtask)
            {
                if (Subtasks == null)
                {
                    // Subtasks stays null until the first child is added, so a leaf has no list at
                    // all.
                    Subtasks = new InternalTaskList();
                }

                // The parent link is set before the order checks, so a rejected subtask still
                // points at this parent.
                subtask.ParentTask = this;
                Subtasks.AddTask(subtask);
            }
        }


        // Extension for standard container exposing procedures handling task.
        private class InternalTaskList : SortedList<int, InternalTask>
        {
            // Add witch task validation.
            internal void AddTask(InternalTask task)
            {
                // Check if task has any convenient SeqNo and if there is no such already.
                RaldalorInt taskOrder = task.Task.TSK_ORDER;
                // TSK_ORDER is the list key, so it must be non-null and unique among siblings.
                if (taskOrder.IsNull)
                {
                    throw ExceptionFactory.TaskCache_NullTaskOrder(task.Task.TSK_ID);
                }
                if (ContainsKey(task.Task.TSK_ORDER.ValueNative))
                {
                    throw ExceptionFactory.TaskCache_OrderDuplicated(task.Task.TSK_ID, task.Task.TSK_ORDER);
                }

                // Add.
                Add(task.Task.TSK_ORDER.ValueNative, task);
            }


            // Remove witch task validation.
            internal void RemoveTask(RaldalorInt taskId)
            {
                int index;

                index = FindTaskIndex(taskId);

                // The list is keyed by order, not ID, so removal finds the position by a linear
                // search for the ID.
                RemoveAt(index);
            }


            // Find task index in internal list.
            private int FindTaskIndex(RaldalorInt taskId)
            {
                for (int i = 0; i < Values.Count; i++)
                {
                    // An unknown ID throws instead of returning -1.
                    if (Values[i].Task.TSK_ID == taskId)
                    {
                        return i;
                    }
                }

                throw ExceptionFactory.TaskCache_NoTaskInInternalList(taskId);
            }
        }


        // TaskTreeIds implementation.
        private class TaskTreeIdsImpl : TaskTreeIds
        {
            // ctor
            internal TaskTreeIdsImpl(
                RaldalorReadOnlyCollection<RaldalorReadOnlyTree<RaldalorInt>.INode> rootTasks)
                : base(rootTasks)
            {
            }


            // node
            internal class Node : RaldalorReadOnlyTree<RaldalorInt>.INode
            {
                private RaldalorInt key;

                private RaldalorReadOnlyCollection<RaldalorReadOnlyTree<RaldalorInt>.INode> children;

                public RaldalorInt Key
                {
                    get { return key; }
                }

                public RaldalorReadOnlyCollection<RaldalorReadOnlyTree<RaldalorInt>.INode> Children
                {
                    get { return children; }
                }

                internal Node(RaldalorInt key, RaldalorReadOnlyCollection<RaldalorReadOnlyTree<RaldalorInt>.INode> children)
                {
                    this.key = key;
                    this.children = children;
                }
            }
        }

        #endregion Internal implementation class, subclasses
    }
}
