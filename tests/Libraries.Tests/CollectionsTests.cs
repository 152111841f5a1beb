/*
 * Tests RaldalorTree on a small tree that MakeTree builds fresh for each test: root 1, child 2
 * under it, and grandchild 3 under 2. Each test changes the tree in one way: it adds a duplicate
 * key, names a missing parent, deletes a subtree or updates values. It then reads the tree back
 * through EnumerateValues or HasChildren to show what is left. The checks show that keys are
 * unique across the whole tree. They also show that EnumerateValues lists one level only: the root
 * level with no argument, or the children of the given key.
 */
using System;
using System.Linq;
using Soldetix.Raldalor.Collections;
using Xunit;

namespace Libraries.Tests
{
    public class CollectionsTests
    {
        class Item
        {
            public int Id;
            public string Name;
        }

        /// <summary>
        /// The key selector item =&gt; item.Id is how the tree takes each value's key. AddNode
        /// takes the parent's key, so parents are added before their children.
        /// </summary>
        static RaldalorTree<int, Item> MakeTree()
        {
            var tree = new RaldalorTree<int, Item>(item => item.Id);
            tree.AddNodeAtRoot(new Item { Id = 1, Name = "root" });
            tree.AddNode(1, new Item { Id = 2, Name = "child" });
            tree.AddNode(2, new Item { Id = 3, Name = "grandchild" });
            return tree;
        }

        [Fact]
        public void DuplicateKeyAnywhereInTreeIsRejected()
        {
            var tree = MakeTree();

            // Key 3 sits two levels down, yet adding it at the root still fails, so the duplicate
            // check covers the whole tree and not just one level.
            var ex = Assert.Throws<ApplicationException>(() => tree.AddNodeAtRoot(new Item { Id = 3 }));
            Assert.Equal("A key of a to-be-added Tree object does already exist in the Tree. Duplicate key '3' encountered.", ex.Message);
            // The root level still holds only node 1, so the rejected item was not added anywhere.
            Assert.Single(tree.EnumerateValues());
        }

        [Fact]
        public void MissingParentKeyIsRejectedWithoutAddingTheNode()
        {
            var tree = MakeTree();

            var ex = Assert.Throws<ApplicationException>(() => tree.AddNode(9, new Item { Id = 4 }));
            Assert.Contains("Missing key '9'", ex.Message);
            // Adding key 4 now succeeds, which shows that the failed AddNode left nothing of key 4
            // behind.
            tree.AddNodeAtRoot(new Item { Id = 4 });
            Assert.Equal(new[] { 1, 4 }, tree.EnumerateValues().Select(item => item.Id));
        }

        [Fact]
        public void DeleteNodeRemovesTheWholeSubtree()
        {
            var tree = MakeTree();

            tree.DeleteNode(2);

            // Deleting 2 also removed its child 3. Node 1 has no children left, and asking about
            // key 3 throws as for any unknown key.
            Assert.False(tree.HasChildren(1));
            Assert.Throws<ApplicationException>(() => tree.HasChildren(3));
            // Key 3 is free again and can be reused under another parent.
            tree.AddNode(1, new Item { Id = 3 });
            Assert.Equal(new[] { 3 }, tree.EnumerateValues(1).Select(item => item.Id));
        }

        [Fact]
        public void UpdateMustKeepTheKey()
        {
            var tree = MakeTree();

            // Changing a field other than the key through UpdateNodes is allowed, and the change
            // shows in later reads of node 2.
            tree.UpdateNodes(1, item => item.Name = item.Name.ToUpper());
            Assert.Equal("CHILD", tree.EnumerateValues(1).Single().Name);

            // Changing the key is refused. The message names the old value 2 and the new value 12.
            var ex = Assert.Throws<ApplicationException>(() => tree.UpdateNodes(2, item => item.Id += 10));
            Assert.Contains("From '2' to '12'", ex.Message);
        }
    }
}
