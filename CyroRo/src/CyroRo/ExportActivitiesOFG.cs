/*
 * Save-file spec that defaults to the .csv extension and does not require the chosen path to
 * exist; resources applied last may override these settings.
 */
using Soldetix.Raldalor.Framework.Components;
using System.ComponentModel;

namespace CyroRo
{
	internal class ExportActivitiesOFG : SaveFileSpec
	{
		public ExportActivitiesOFG() : base()
		{
			InitializeComponent();
		}
		
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportActivitiesOFG));
			
			this.CheckPathExists = false;
			this.DefaultExt = "csv";
			
			resources.ApplyResources(this, "$this");
		}
	}
}
