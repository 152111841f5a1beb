#region Using Directives

using System;
using System.Windows.Forms;
#endregion

namespace Soldetix.Raldalor.Framework {
	/// <summary>
	/// Knows the application's windows: which one owns the next dialog and whether a modal dialog
	/// is open.
	/// </summary>
	public sealed class WindowManager {
		internal WindowManager() {
		}

		/// <summary>
		/// The topmost open modal dialog owns the next dialog, so a message raised inside a dialog
		/// stays above it; otherwise the main form does. Null when there is neither.
		/// </summary>
		public IWin32Window GetDialogBoxParent() {
			Form modalForm = GetTopModalForm();
			if (modalForm != null) {
				return modalForm;
			}
			return FrameworkCtx.AppForm;
		}

		/// <summary>
		/// True while a modal dialog is open, when commands from outside it must wait.
		/// </summary>
		public Boolean IsDialogLocked() {
			return GetTopModalForm() != null;
		}

		private static Form GetTopModalForm() {
			for (Int32 ix = Application.OpenForms.Count - 1; ix >= 0; ix--) {
				Form form = Application.OpenForms[ix];
				if (form.Modal && form.Visible) {
					return form;
				}
			}
			return null;
		}
	}
}
