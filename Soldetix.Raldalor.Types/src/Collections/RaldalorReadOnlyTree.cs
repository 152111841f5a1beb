using System;
using System.Collections.Generic;

namespace Soldetix.Raldalor.Collections
{
    /// <summary>
    /// Base class for ReadOnly tree collections.
    /// </summary>
    /// <typeparam name="TKey">The type of node keys.</typeparam>
    public abstract class RaldalorReadOnlyTree<TKey>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RaldalorReadOnlyTree&lt;TKey&gt;"/> class.
        /// </summary>
        /// <param name="rootNodes">The root nodes.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="rootNodes"/> is null.</exception>
        protected RaldalorReadOnlyTree(RaldalorReadOnlyCollection<INode> rootNodes)
        {
            // Checked here so that RootNodes is never null after construction. GetFlatEnumerator
            // relies on this and does not test it again.
            if (rootNodes == null)
            {
                throw RaldalorAssert.ParameterIsNull("ReadOnlyTree.ReadOnlyTree", "rootNodes");
            }

            this.RootNodes = rootNodes;
        }

        /// <summary>
        /// Gets or sets the root nodes.
        /// </summary>
        /// <value>The root nodes.</value>
        public RaldalorReadOnlyCollection<INode> RootNodes { get; private set; }

        /// <summary>
        /// Gets the flat enumerator.
        /// </summary>
        /// <returns>The keys of all nodes, each node followed by its children.</returns>
        public IEnumerable<TKey> GetFlatEnumerator()
        {
            // Enumeration is deferred, so nodes are visited only while the caller iterates. Nodes
            // added to the collections before that point are still seen.
            return this.GetFlatEnumerator(this.RootNodes);
        }
        
        private IEnumerable<TKey> GetFlatEnumerator(RaldalorReadOnlyCollection<INode> nodes)
        {
            // This is a pre-order walk: a node's key comes before its children's keys. Example: A
            // with children B and C, where B has child D, yields A, B, D, C.
            foreach (var node in nodes)
            {
                yield return node.Key;
                // A null child collection is treated as a leaf, the same as an empty one.
                if (node.Children != null && node.Children.Count > 0)
                {
                    // Each level of depth adds one nested iterator. Very deep trees therefore cost
                    // more per yielded key and grow the stack.
                    foreach (var subnode in this.GetFlatEnumerator(node.Children))
                    {
                        yield return subnode;
                    }
                }
            }
        }

        /// <summary>
        /// Interface for nodes to be exposed through the <see cref="RaldalorReadOnlyTree&lt;TKey&gt;"/> collection.
        /// </summary>
        public interface INode
        {
            /// <summary>
            /// Gets the key of the node.
            /// </summary>
            /// <value>The key.</value>
            TKey Key { get; }
            /// <summary>
            /// Gets the node's children.
            /// </summary>
            /// <value>The children.</value>
            RaldalorReadOnlyCollection<INode> Children { get; }    
        }
    }
}
