#region Using Directives

using System;
using System.Text;
using System.Windows.Forms;
#endregion

namespace Soldetix.Raldalor.Framework {
	/// <summary>
	/// Tells the user of an error: the message, then the message of the exception and of each
	/// inner exception, one a line.
	/// </summary>
	public static class ExceptionDialog {
		public static void Notify(String message, Exception exc) {
			StringBuilder text = new StringBuilder(message);
			for (Exception inner = exc; inner != null; inner = inner.InnerException) {
				text.Append(Environment.NewLine);
				text.Append(inner.Message);
			}
			IWin32Window owner = FrameworkCtx.WindowManagerExec<IWin32Window>(delegate(WindowManager wm) {
				return wm.GetDialogBoxParent();
			});
			MessageBoxEx.Show(owner, text.ToString(), FrameworkCtx.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
