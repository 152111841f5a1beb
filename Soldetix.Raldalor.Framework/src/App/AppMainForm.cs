/*
 * Base class for the main form. It records why the form closed and, when disposed, reports logoff
 * or user exit and clears FrameworkCtx.AppForm. A form disposed without closing keeps
 * CloseReason.None and reports UserAction.
 */
#region Using Directives

using System.Windows.Forms;
#endregion

namespace Soldetix.Raldalor.Framework.App {
	public class AppMainForm : Form {
		private CloseReason closeReason;

		protected AppMainForm() {
		}

		protected override void OnFormClosed(FormClosedEventArgs e) {
			closeReason = e.CloseReason;
			base.OnFormClosed(e);
		}

        protected override void Dispose(bool disposing) {
			RaldalorApp.ExitInternal(closeReason == CloseReason.WindowsShutDown ? AppExitReason.SessionLogoff : AppExitReason.UserAction);
			FrameworkCtx.AppForm = null;
			base.Dispose(disposing);
		}
	}
}
