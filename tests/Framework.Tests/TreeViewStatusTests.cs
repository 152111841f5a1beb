/*
 * Tests TreeViewStatus<int>, which saves a tree's expanded nodes and selected node as text and
 * later restores them. IntTreeStatus supplies the key coding: ToString to encode, and a parse that
 * accepts only positive whole numbers to decode. MakeTree builds two identical trees whose nodes
 * are found by key. SaveStatus and EncodeToString produce text; DecodeFromString and RestoreTree
 * apply that text to a second tree. The text is the expanded keys separated by commas, then "|",
 * then the selected key. Text that fails to decode is refused and leaves the earlier state in
 * place.
 */
using System.Windows.Forms;
using Soldetix.Raldalor.Framework.Forms;
using Xunit;

namespace Framework.Tests
{
    public class TreeViewStatusTests
    {
        /// <summary>
        /// Decode accepts only positive whole numbers, so "0" and "x" both fail.
        /// </summary>
        sealed class IntTreeStatus : TreeViewStatus<int>
        {
            public IntTreeStatus()
                : base(new EncodeProc(k => k.ToString()), new DecodeProc(Decode))
            {
            }

            static int Decode(string text, out bool success)
            {
                int value;
                success = int.TryParse(text, out value) && value > 0;
                return value;
            }
        }

        // Nodes 1 { 2 { 3 }, 4 }, 5 { 6 }; a node's key is its name and its Tag.
        static TreeView MakeTree()
        {
            var tree = new TreeView();
            TreeNode n1 = Add(tree.Nodes, 1), n5 = Add(tree.Nodes, 5);
            Add(Add(n1.Nodes, 2).Nodes, 3);
            Add(n1.Nodes, 4);
            Add(n5.Nodes, 6);
            return tree;
        }

        static TreeNode Add(TreeNodeCollection nodes, int key)
        {
            // The key is used as the node's Name, which is what TreeNodeCollection.Find searches.
            TreeNode node = nodes.Add(key.ToString(), key.ToString());
            node.Tag = key;
            return node;
        }

        static TreeNode Find(TreeView tree, int key)
        {
            // Searches every level. A missing key gives null, which RestoreTree receives for key
            // 9.
            TreeNode[] found = tree.Nodes.Find(key.ToString(), true);
            return found.Length > 0 ? found[0] : null;
        }

        [Fact]
        public void SavedTreeStateComesBackThroughItsText()
        {
            using (TreeView saved = MakeTree())
            {
                Find(saved, 1).Expand();
                Find(saved, 2).Expand();
                saved.SelectedNode = Find(saved, 4);
                var status = new IntTreeStatus();
                status.SaveStatus(saved, n => (int)n.Tag);
                string text = status.EncodeToString();
                // Nodes 1 and 2 are expanded and node 4 is selected, so the text is "1,2|4". Leaf
                // node 3 and collapsed node 5 do not appear.
                Assert.Equal("1,2|4", text);

                var loaded = new IntTreeStatus();
                using (TreeView restored = MakeTree())
                {
                    // Key 9 has no node and is skipped.
                    Assert.True(loaded.DecodeFromString("9," + text));
                    // Looks up each saved key in the new tree. Only the nodes found are expanded
                    // or selected.
                    loaded.RestoreTree(restored, k => Find(restored, k));
                    Assert.True(Find(restored, 1).IsExpanded);
                    Assert.True(Find(restored, 2).IsExpanded);
                    Assert.False(Find(restored, 5).IsExpanded);
                    Assert.Same(Find(restored, 4), restored.SelectedNode);
                }
            }
        }

        [Fact]
        public void EmptyStateRoundTripsAndSelectsNothing()
        {
            var status = new IntTreeStatus();
            // With nothing saved, both parts are empty, leaving just the separator.
            Assert.Equal("|", status.EncodeToString());
            Assert.True(status.DecodeFromString("|"));
            using (TreeView tree = MakeTree())
            {
                status.RestoreTree(tree, k => Find(tree, k));
                // An empty selected key selects no node.
                Assert.Null(tree.SelectedNode);
            }
        }

        /// <summary>
        /// The cases are null text, more than one "|", a key that does not parse, and a selected
        /// key of 0, which Decode refuses.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("1|2|3")]
        [InlineData("1,x|2")]
        [InlineData("1|0")]
        public void MalformedTextIsRejectedAndKeepsTheState(string text)
        {
            var status = new IntTreeStatus();
            // Sets a known state, so the test can check that a failed decode leaves it unchanged.
            Assert.True(status.DecodeFromString("3,4|5"));

            Assert.False(status.DecodeFromString(text));
            Assert.Equal("3,4|5", status.EncodeToString());
        }
    }
}
