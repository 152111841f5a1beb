#region Using Directives

using System;
using System.Windows.Forms;
#endregion

namespace Soldetix.Raldalor.Framework.Forms {
	/// <summary>
	/// Base of the application's dialogs: a fixed frame without minimize and maximize boxes,
	/// outside the taskbar. The subclass brings all its controls and may change these settings.
	/// </summary>
	public class DialogBox : Form {
		public DialogBox() {
			SuspendLayout();
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}
	}
}
