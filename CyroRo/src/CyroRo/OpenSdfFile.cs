/*
 * Open-file spec preset for .sdf database files, setting the default extension, a filter showing
 * only *.sdf files, and the dialog title when constructed.
 */
using System.Windows.Forms;
using Soldetix.Raldalor.Framework;
using Soldetix.Raldalor.Framework.Components;

namespace CyroRo
{
	internal class OpenSdfFile : OpenFileSpec
	{
		public OpenSdfFile() : base()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.DefaultExt = "sdf";
			this.Filter = "CyroRo data files (*.sdf)|*.sdf";
			this.Title = "Open database";
		}
	}
}
