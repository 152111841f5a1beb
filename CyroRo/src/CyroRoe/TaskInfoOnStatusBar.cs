/*
 * Builds the status bar text for a selected task from localized format strings, which
 * InitializeComponent loads from the class's resources into TextTranslator components.
 */
using System.Text;
using System.Windows.Forms;
using CyroRo.App;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Framework;

namespace CyroRoe
{
	public class TaskInfoOnStatusBar : System.ComponentModel.Component
	{
		private System.ComponentModel.IContainer components;
		private Soldetix.Raldalor.Framework.Components.TextTranslator ttTaskDesc;
		private Soldetix.Raldalor.Framework.Components.TextTranslator ttTaskCreationTime;
		private Soldetix.Raldalor.Framework.Components.TextTranslator ttNone;

		public TaskInfoOnStatusBar()
		{
			this.InitializeComponent();
		}

		public TaskInfoOnStatusBar(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		internal string GetStatusBarText(CyroRo.Server.DtoTask selectedTask, bool showCreateTime)
		{
			// Returns an empty string for no task. The description fills the first format, and a
			// null description uses the ttNone text; with showCreateTime, a bullet separator and
			// the creation date, formatted with the shared date provider, follow.
			StringBuilder taskInfo = new StringBuilder();
			if ( selectedTask != null ) {
				taskInfo.AppendFormat(ttTaskDesc.ResText,
					(selectedTask.Description.IsNotNull) ? selectedTask.Description.ValueNative : ttNone.ResText);
				if ( showCreateTime ) {
					taskInfo.Append("  •  ");
					taskInfo.AppendFormat(ttTaskCreationTime.ResText,
						selectedTask.DateCreated.ValueNative.ToString(FormattingCenter.Date.FormatProvider()));
				}
			}
			return taskInfo.ToString();
		}

		protected override void Dispose(bool disposing)
		{
			// The translators belong to components and are disposed with it.
			if ( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskInfoOnStatusBar));
			this.ttTaskDesc = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
			this.ttTaskCreationTime = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
			this.ttNone = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
			// 
			// ttTaskDesc
			// 
			resources.ApplyResources(this.ttTaskDesc, "ttTaskDesc");
			// 
			// ttTaskCreationTime
			// 
			resources.ApplyResources(this.ttTaskCreationTime, "ttTaskCreationTime");
			// 
			// ttNone
			// 
			resources.ApplyResources(this.ttNone, "ttNone");
		}
	}
}
