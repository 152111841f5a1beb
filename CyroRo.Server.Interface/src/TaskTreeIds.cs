/*
 * Abstract read-only tree of task ids, built from the collection of root nodes that subclasses
 * pass to the protected constructor.
 */
using Soldetix.Raldalor;
using Soldetix.Raldalor.Collections;
using Soldetix.Raldalor.Types;

namespace CyroRo.Server
{
    public abstract class TaskTreeIds : RaldalorReadOnlyTree<RaldalorInt>
    {
        protected TaskTreeIds(RaldalorReadOnlyCollection<RaldalorReadOnlyTree<RaldalorInt>.INode> rootTasks)
            : base(rootTasks)
        { }
    }
}
