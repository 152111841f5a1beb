/*
 * Open-file dialog preset to the "mdb" extension, with filter and title from resources.
 */
using System.Text;
using Soldetix.Raldalor.Framework.Components;

namespace CyroRo
{
	internal class OpenMdbFile : OpenFileSpec
	{
		public OpenMdbFile()
		{
			InitializeComponent();
		}
		
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OpenMdbFile));
			this.DefaultExt = "mdb";
			this.Filter = resources.GetString("$this.Filter");
			this.Title = resources.GetString("$this.Title");
		}
	}
}
