using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Soldetix.Raldalor.Collections
{
	/// <summary>
	/// A tree class representation that ties together node keys and values. 
	/// </summary>
    /// <typeparam name="TKey">The type of keys used for tree nodes - must be a simple type, not a reference one!.</typeparam>
    /// <typeparam name="TValue">The type of values used for tree nodes - must be a reference type.</typeparam>
    public class RaldalorTree<TKey, TValue> where TKey : struct where TValue : class
	{
        /// <summary>
        /// This must map each value to a key that stays stable while the value is in the tree. The
        /// dictionary is indexed by this key, and UpdateNodes rejects any change to it.
        /// </summary>
        private Func<TValue, TKey> valueKeyMapper;

		/// <summary>
		/// These are the top-level nodes. Nodes with a parent live in that parent's Children list
		/// instead.
		/// </summary>
		private List<Node> rootNodes;
		/// <summary>
		/// This index covers every node at every depth. Keys are unique across the whole tree, not
		/// just among siblings.
		/// </summary>
		private Dictionary<TKey, Node> dictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="RaldalorTree&lt;TKey,TValue&gt;"/> class.
        /// </summary>
        /// <param name="valueKeyMapper">The functional delegate to extract keys from node values.</param>
        public RaldalorTree(Func<TValue, TKey> valueKeyMapper)
        {
            if (valueKeyMapper == null)
            {
                throw RaldalorAssert.ParameterIsNull("RaldalorTree.RaldalorTree", "valueKeyMapper");
            }

            this.valueKeyMapper = valueKeyMapper;

            this.dictionary = new Dictionary<TKey, Node>();
            this.rootNodes = new List<Node>();
        }

        /// <summary>
        /// Replaces the content of the tree with the nodes of a read-only tree.
        /// </summary>
        /// <typeparam name="TKeyParty">The type of keys of the source tree.</typeparam>
        /// <param name="sourceTree">The source tree.</param>
        /// <param name="importProc">The import proc.</param>
        public void InitializeFromReadOnlyTree<TKeyParty>(RaldalorReadOnlyTree<TKeyParty> sourceTree, Func<TKeyParty, TValue> importProc)
        {
            if (sourceTree == null)
            {
                throw RaldalorAssert.ParameterIsNull("RaldalorTree.InitializeFromReadOnlyTree", "sourceTree");
            }

            if (importProc == null)
            {
                throw RaldalorAssert.ParameterIsNull("RaldalorTree.InitializeFromReadOnlyTree", "importProc");   
            }

            // The existing content is discarded before importing. If the import then fails, the
            // tree is left holding only the nodes imported so far.
            this.dictionary.Clear();
            this.rootNodes.Clear();

            if (sourceTree.RootNodes != null && sourceTree.RootNodes.Count > 0)
            {
                // A null parent marks the imported nodes as root nodes. DeleteNode relies on that
                // to choose rootNodes as the list to remove from.
                this.InitializeFromTreeImpl(null, sourceTree.RootNodes, this.rootNodes, importProc);
            }
        }

        private void InitializeFromTreeImpl<TKeyParty>(Node parentNode, RaldalorReadOnlyCollection<RaldalorReadOnlyTree<TKeyParty>.INode> sourceNodes, List<Node> targetNodes, Func<TKeyParty, TValue> importProc)
        {
            foreach (var node in sourceNodes)
            {
                // importProc converts each source key into a value. The key stored in this tree
                // comes from valueKeyMapper on that value, not from the source key.
                var newNode = new Node { Parent = parentNode, Value = importProc(node.Key) };
                targetNodes.Add(newNode);
                // Unlike AddNode, no explicit duplicate check is made. A repeated key makes
                // Dictionary.Add throw ArgumentException partway through the import.
                this.dictionary.Add(this.valueKeyMapper(newNode.Value), newNode);
            
                if (node.Children != null && node.Children.Count > 0)
                {
                    // Children lists are created only for nodes that have children. Elsewhere a
                    // null Children means a leaf.
                    newNode.Children = new List<Node>();
                    this.InitializeFromTreeImpl(newNode, node.Children, newNode.Children, importProc);
                }
            }
        }

        /// <summary>
        /// Adds the node to the tree.
        /// </summary>
        /// <param name="parentValue">The value of the parent node to add to. Use null to add to the root level nodes.</param>
        /// <param name="value">The value to add.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="value"/> is null.</exception>
        /// <exception cref="Soldetix.Raldalor.RaldalorArgumentException">Thrown when the parent node could not be found.</exception>
        /// <exception cref="Soldetix.Raldalor.RaldalorOperationException">Thrown when a value with the same key is found added already, or when the parent node could not be found in the tree but was specified.</exception>
        public void AddNode(TValue parentValue, TValue value)
		{
            if (value == null)
            {
                throw RaldalorAssert.ParameterIsNull("RaldalorTree.AddNode", "value");   
            }

            if (parentValue == null)
            {
                this.AddNodeAtRoot(value);
            }
            else
            {
		        // The parent is looked up by its key, not by reference. Any value whose key
		        // matches an existing node selects that node as parent.
		        this.AddNode(this.valueKeyMapper(parentValue), value);
            }
		}

        /// <summary>
        /// Adds the node at the root level of the tree.
        /// </summary>
        /// <param name="value">The value to add.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="value"/> is null.</exception>
        /// <exception cref="Soldetix.Raldalor.RaldalorOperationException">Thrown when a value with the same key is found added already.</exception>
        public void AddNodeAtRoot(TValue value)
        {
            if (value == null)
            {
                throw RaldalorAssert.ParameterIsNull("RaldalorTree.AddNodeAtRoot", "value");   
            }

            TKey key = this.valueKeyMapper(value);
            // The duplicate check comes before any change, so a rejected value leaves the tree
            // untouched.
            if (this.dictionary.ContainsKey(key))
            {
                throw ExceptionFactory.RaldalorTree_DuplicateKey(key);
            }

            var newNode = new Node { Parent = null, Value = value };
            this.dictionary.Add(key, newNode);
            this.rootNodes.Add(newNode);
        }

        /// <summary>
        /// Adds the node to the tree.
        /// </summary>
        /// <param name="parentKey">The key of the parent node to add to.</param>
        /// <param name="value">The value to add.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="value"/> is null.</exception>
        /// <exception cref="Soldetix.Raldalor.RaldalorArgumentException">Thrown when the parent node could not be found.</exception>
        /// <exception cref="Soldetix.Raldalor.RaldalorOperationException">Thrown when a value with the same key is found added already, or when the parent node could not be found in the tree but was specified.</exception>
        public void AddNode(TKey parentKey, TValue value)
        {
            if (value == null)
            {
                throw RaldalorAssert.ParameterIsNull("RaldalorTree.AddNode", "value");   
            }

            TKey key = this.valueKeyMapper(value);
            if (this.dictionary.ContainsKey(key))
            {
                throw ExceptionFactory.RaldalorTree_DuplicateKey(key);
            }

            // A missing parent throws here, before the dictionary is modified.
            var parentNode = this.FindNodeByKey(parentKey);
            var newNode = new Node { Parent = parentNode, Value = value };
            this.dictionary.Add(key, newNode);

            // A leaf's Children list is null until the node receives its first child.
            parentNode.EnsureChildren();
            parentNode.Children.Add(newNode);
        }

        /// <summary>
        /// Changes the node value in the tree.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="value"/> is null.</exception>
        /// <exception cref="Soldetix.Raldalor.RaldalorArgumentException">Thrown when the node could not be found.</exception>
        /// <exception cref="Soldetix.Raldalor.RaldalorOperationException">Thrown when the node could not be found in the tree.</exception>
        public void ChangeNode(TValue value)
        {
            if (value == null)
            {
                throw RaldalorAssert.ParameterIsNull("RaldalorTree.ChangeNode", "value");   
            }

            TKey key = this.valueKeyMapper(value);
            // Values are matched by key, so the new value replaces the one already stored under
            // that key. The node keeps its position and its children.
            var changeNode = this.FindNodeByKey(key);
            changeNode.Value = value;
        }

        /// <summary>
        /// Deletes a node and all of its children.
        /// </summary>
        /// <param name="key">The key of the node to delete.</param>
        /// <exception cref="Soldetix.Raldalor.RaldalorArgumentException">Thrown when key refers to a node that could not be found.</exception>
        /// <exception cref="Soldetix.Raldalor.RaldalorOperationException">Thrown when the key could not be resolved to a node or a node child list could not be resolved.</exception>
        public void DeleteNode(TKey key)
        {
            var deleteNode = this.FindNodeByKey(key);

            // Keys of the node and every descendant are removed, because the dictionary indexes
            // all depths. The subtree is then dropped by detaching only its top node.
            this.EnumerateNodesRecurse(deleteNode, node => this.RemoveKeyFromDictionary(this.valueKeyMapper(node.Value)));
            // Root nodes have a null Parent, so they are removed from rootNodes rather than from a
            // parent's Children list.
            this.DeleteNodeFromList((deleteNode.Parent != null ? deleteNode.Parent.Children : this.rootNodes), deleteNode);
        } 

        /// <summary>
        /// Updates all nodes, starting with the given root node.
		/// Note that the same key must be retained!
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="nodeUpdateProc">The node update proc.</param>
        /// <exception cref="Soldetix.Raldalor.RaldalorArgumentException">Thrown when key refers to a node that could not be found.</exception>
        /// <exception cref="Soldetix.Raldalor.RaldalorOperationException">Thrown when updates resulted in a changes key.</exception>
        public void UpdateNodes(TKey key, Action<TValue> nodeUpdateProc)
        {
            // The update runs on the given node first, then on its descendants in pre-order.
            this.EnumerateNodesRecurse(key, node =>
                {
                    var origKey = this.valueKeyMapper(node.Value);
                    // nodeUpdateProc changes the value in place. If the key check then throws,
                    // that change has already been made, and nodes after it are not visited.
                    nodeUpdateProc(node.Value);

                    var newKey = this.valueKeyMapper(node.Value);

                    // The key is compared with Equals on the struct type, which by default
                    // compares field values.
                    if (!origKey.Equals(newKey))
                    {
                        // keys changed -> update not allowed
                        throw ExceptionFactory.RaldalorTree_KeyChangedOnUpdate(origKey, newKey);
                    }
                });
        }

        /// <summary>
        /// Determines whether the specified key has children.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>
        /// 	<c>true</c> if the specified key has children; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="Soldetix.Raldalor.RaldalorArgumentException">Thrown when key could not be found.</exception>
        /// <exception cref="Soldetix.Raldalor.RaldalorOperationException">Thrown when key could not be resolved to a node.</exception>
        public bool HasChildren(TKey key)
        {
            var checkNode = this.FindNodeByKey(key);
            // A null Children list and an empty list both count as having no children.
            return checkNode.Children != null && checkNode.Children.Count > 0;
        }

        /// <summary>
        /// Enumerates through all values.
        /// </summary>
        /// <returns>An enumerator.</returns>
        public IEnumerable<TValue> EnumerateValues()
		{
            // Only root-level values are returned, not descendants. Use UpdateNodes, or walk the
            // tree, to reach deeper levels.
            return this.EnumerateValues(this.rootNodes);
		}

        /// <summary>
        /// Enumerates through all values of a child level.
        /// </summary>
        /// <param name="key">The key of the node that is to be treated as the enumeration scope.</param>
        /// <returns>An enumerator.</returns>
        /// <exception cref="Soldetix.Raldalor.RaldalorArgumentException">Thrown when key could not be found.</exception>
        /// <exception cref="Soldetix.Raldalor.RaldalorOperationException">Thrown when key could not be resolved to a node.</exception>
        public IEnumerable<TValue> EnumerateValues(TKey key)
        {
            var baseNode = this.FindNodeByKey(key);
            // Only direct children of the node are returned. For a leaf this yields an empty
            // sequence, because a null list is handled below.
            return this.EnumerateValues(baseNode.Children);
        }

        private IEnumerable<TValue> EnumerateValues(IList<Node> nodes)
        {
            if (nodes != null)
            {
                foreach (var node in nodes)
                {
                    yield return node.Value;
                }
            }
        }

        private Node FindNodeByKey(TKey key)
        {
            // A missing key is reported with the tree's own exception instead of the
            // KeyNotFoundException the indexer would throw.
            if (!this.dictionary.ContainsKey(key))
            {
                throw ExceptionFactory.RaldalorTree_MissingKey(key);
            }

            return this.dictionary[key];
        }

        private void EnumerateNodesRecurse(Node node, Action<Node> nodeAction)
        {
            nodeAction(node);

            // Count returns 0 when Children is null, so the loop is skipped for leaves.
            if (node.Count > 0)
            {
                foreach (var childNode in node.Children)
                {
                    this.EnumerateNodesRecurse(childNode, nodeAction);
                }
            }
        }

        private void EnumerateNodesRecurse(TKey key, Action<Node> nodeAction)
        {
            var node = this.FindNodeByKey(key);
            this.EnumerateNodesRecurse(node, nodeAction);
        }

        private void RemoveKeyFromDictionary(TKey key)
        {
            if (!this.dictionary.ContainsKey(key))
            {
                throw ExceptionFactory.RaldalorTree_RemoveFromDict(key);
            }

            this.dictionary.Remove(key);
        }

        /// <summary>
        /// Node has no custom equality, so Contains and Remove match on reference.
        /// </summary>
        private void DeleteNodeFromList(List<Node> list, Node deleteNode)
        {
            if (list == null)
            {
                throw ExceptionFactory.RaldalorTree_DeleteNodeListNull();
            }

            if (!list.Contains(deleteNode))
            {
                throw ExceptionFactory.RaldalorTree_DeleteNodeNotFound(this.valueKeyMapper(deleteNode.Value));
            }
            
            list.Remove(deleteNode);
        }

        [DebuggerDisplay("Value: {Value}, Children: {Count}")]
        private class Node
        {
            internal TValue Value
            {
                get;
                set;
            }

            internal Node Parent
            {
                get;
                set;
            }

            internal List<Node> Children
            {
                get;
                set;
            }

            internal int Count
            {
                get
                {
                    // This returns 0 for a null list, so callers need not test Children for null
                    // first.
                    return (this.Children == null ? 0 : this.Children.Count);
                }
            }

            internal void EnsureChildren()
            {
                if (this.Children == null)
                {
                    this.Children = new List<Node>();
                }
            }
        }
    }
}
