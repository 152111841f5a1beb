using System.ComponentModel;
using System.Windows.Forms;

using CyroRo.Server;

using Soldetix.Raldalor.Framework;

namespace Maple {
	/// <summary>
	/// The task's properties dialog: FrmCreateTask filled from an existing task, with its own
	/// title; Save updates the task through StandardOperations.UpdateTask.
	/// </summary>
	public class FrmTaskInfo : FrmCreateTask {
		public FrmTaskInfo() {
			new ComponentResourceManager(typeof(FrmTaskInfo)).ApplyResources(this, "$this");
		}

		/// <summary>
		/// Shows the dialog modally, centered on the given form, for the given task.
		/// </summary>
		public static void EditOneTask( Form mdiForm, DtoTask task ) {
			using( FrmTaskInfo frmData = new FrmTaskInfo() ) {
				frmData.Font	= mdiForm.Font;
				frmData.SetupData( task );
				DialogBoxCenter.CenteredDialog( frmData, mdiForm );
			}
		}
	}
}
