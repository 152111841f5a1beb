using System.Windows.Forms;

namespace CyroRo
{
	internal class MenuItemPath : ToolStripMenuItem
	{
		private string path;

		/// <name>Path</name>
		/// <type type="string">
		/// <description>The file path of this item.</description>
		/// </type>
		internal string Path { get { return path; } }

		/// <summary>Constructor.</summary>
		/// <param name="index">The number that will appear before the path.</param>
		/// <param name="path">The file path of this item.</param>
		public MenuItemPath(int index, string path) : base(string.Format("{0}. {1}", index, path))
		{
			this.path = path;
		}

		/// <summary>Constructor for the designer.</summary>
		public MenuItemPath()
		{
			// Designer-created items carry no path, so Path returns null for them.
			path = null;
		}
	}
}
