#region Using Directives

using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
#endregion

namespace Soldetix.Raldalor.Framework.Forms {
	/// <summary>
	/// Remembers which nodes of a tree view are expanded and which one is selected, by their keys,
	/// and stores that as text: the expanded keys joined by ',', then '|', then the selected key
	/// (empty when nothing was selected). For example "#,3,7|12". The subclass encodes a key to
	/// text without ',' or '|' and decodes it back.
	/// </summary>
	public abstract class TreeViewStatus<TKey> {
		public delegate String EncodeProc(TKey key);
		public delegate TKey DecodeProc(String encodedKey, out Boolean success);

		private const Char SectionSeparator = '|';
		private const Char KeySeparator = ',';

		private EncodeProc encodeProc;
		private DecodeProc decodeProc;
		private List<TKey> expandedKeys = new List<TKey>();
		private Boolean hasSelection;
		private TKey selectedKey;

		protected TreeViewStatus(EncodeProc encodeProc, DecodeProc decodeProc) {
			this.encodeProc = encodeProc;
			this.decodeProc = decodeProc;
		}

		public String EncodeToString() {
			StringBuilder sb = new StringBuilder();
			for (Int32 ix = 0; ix < expandedKeys.Count; ix++) {
				if (ix > 0) {
					sb.Append(KeySeparator);
				}
				sb.Append(encodeProc(expandedKeys[ix]));
			}
			sb.Append(SectionSeparator);
			if (hasSelection) {
				sb.Append(encodeProc(selectedKey));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Returns false for null or malformed text, or a key that does not decode; the status
		/// is then left as it was.
		/// </summary>
		public Boolean DecodeFromString(String encoded) {
			if (encoded == null) {
				return false;
			}
			String[] sections = encoded.Split(SectionSeparator);
			if (sections.Length != 2) {
				return false;
			}

			Boolean success;
			List<TKey> keys = new List<TKey>();
			if (sections[0].Length > 0) {
				foreach (String encodedKey in sections[0].Split(KeySeparator)) {
					TKey key = decodeProc(encodedKey, out success);
					if (!success) {
						return false;
					}
					keys.Add(key);
				}
			}
			TKey selection = default(TKey);
			if (sections[1].Length > 0) {
				selection = decodeProc(sections[1], out success);
				if (!success) {
					return false;
				}
			}

			expandedKeys = keys;
			hasSelection = sections[1].Length > 0;
			selectedKey = selection;
			return true;
		}

		/// <summary>
		/// Expands the remembered nodes and selects the remembered one. A key the mapper gives no
		/// node for (null) is skipped.
		/// </summary>
		public void RestoreTree(TreeView treeView, Func<TKey, TreeNode> keyToNode) {
			foreach (TKey key in expandedKeys) {
				TreeNode node = keyToNode(key);
				if (node != null) {
					node.Expand();
				}
			}
			if (hasSelection) {
				TreeNode node = keyToNode(selectedKey);
				if (node != null) {
					treeView.SelectedNode = node;
				}
			}
		}

		/// <summary>
		/// Remembers every expanded node, also under collapsed parents, and the selected node.
		/// </summary>
		public void SaveStatus(TreeView treeView, Func<TreeNode, TKey> nodeToKey) {
			List<TKey> keys = new List<TKey>();
			SaveExpanded(treeView.Nodes, nodeToKey, keys);
			expandedKeys = keys;
			hasSelection = treeView.SelectedNode != null;
			selectedKey = hasSelection ? nodeToKey(treeView.SelectedNode) : default(TKey);
		}

		private static void SaveExpanded(TreeNodeCollection nodes, Func<TreeNode, TKey> nodeToKey, List<TKey> keys) {
			foreach (TreeNode node in nodes) {
				if (node.IsExpanded) {
					keys.Add(nodeToKey(node));
				}
				SaveExpanded(node.Nodes, nodeToKey, keys);
			}
		}
	}
}
