/*
 * Plain task record whose Id and ParentId place it in the task tree. A Clone extension copies
 * every field into a new instance.
 */
using Soldetix.Raldalor.Types;
using System.Diagnostics;

namespace CyroRo.Server
{
    [DebuggerDisplay("Id={Id}, Path={Path}")]
    public sealed class DtoTask
    {
        public RaldalorInt Id;
        public RaldalorInt ParentId;
        public RaldalorDate DateCreated;
        public RaldalorBoolean IsPinned;
        public RaldalorBoolean IsContainer;
        public RaldalorString Name;
        public RaldalorString Description;
        /// <summary>
        /// Plain string rather than a Raldalor type; TaskTree.PathsChanged rewrites it in place.
        /// </summary>
        public string Path;
    }

    public static class DtoTaskCex
    {
        /// <summary>
        /// Returns null for a null task. Otherwise it returns a new DtoTask with all eight fields
        /// assigned from the source, so later writes to the copy's fields, such as
        /// TaskTree.PathsChanged setting Path, leave the source object unchanged.
        /// </summary>
        public static DtoTask Clone(this DtoTask task)
        {
            DtoTask taskCopy = null;

            if (task != null)
            {
                taskCopy = new DtoTask();

                taskCopy.Id = task.Id;
                taskCopy.ParentId = task.ParentId;
                taskCopy.DateCreated = task.DateCreated;
                taskCopy.IsPinned = task.IsPinned;
                taskCopy.IsContainer = task.IsContainer;
                taskCopy.Name = task.Name;
                taskCopy.Description = task.Description;
                taskCopy.Path = task.Path;
            }

            return taskCopy;
        }
    }
}
