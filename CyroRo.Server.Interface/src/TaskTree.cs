/*
 * Tree of DtoTask records keyed by task Id, built on the Raldalor tree base. AddTask places a task
 * at the root or under its parent. PathsChanged rewrites Path on the nodes the base updates from a
 * given task. EnumerateTasks yields tasks from one subtree or from the whole tree.
 */
using Soldetix.Raldalor;
using Soldetix.Raldalor.Collections;
using Soldetix.Raldalor.Types;
using System;
using System.Collections.Generic;

namespace CyroRo.Server
{
    public sealed class TaskTree : RaldalorTree<RaldalorInt, DtoTask>
    {

        public TaskTree()
            : base(task => task.Id)
        { }

        public void AddTask(DtoTask task)
        {
            // A task with a null ParentId goes at the root; any other task is added under its
            // ParentId.
            if (task.ParentId.IsNull)
                base.AddNodeAtRoot(task);
            else
                base.AddNode(task.ParentId, task);
        }

        /// <summary>
        /// callbackProc may be null. getPathProc is called once each time the base runs the update
        /// lambda.
        /// </summary>
        public void PathsChanged(RaldalorInt taskId, Func<RaldalorInt, String> getPathProc, Action<RaldalorInt, String> callbackProc)
        {
            base.UpdateNodes(
                taskId, 
                t => 
                {
                    t.Path = getPathProc(t.Id);
                    
                    if (callbackProc != null)
                        callbackProc(t.Id, t.Path);
                });
        }

        /// <summary>
        /// Produces the specified items in a top-down (root first) fashion.
        /// </summary>
        public IEnumerable<DtoTask> EnumerateTasks(RaldalorInt taskId)
        {
            // A null id selects every task. The body runs lazily, only when the result is
            // enumerated.
            if (taskId.IsNotNull)
            {
                foreach (DtoTask task in base.EnumerateValues(taskId))
                    yield return task;
            }
            else
            {
                foreach (DtoTask task in base.EnumerateValues())
                    yield return task;
            }
        }
    }
}
