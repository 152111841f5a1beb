/*
 * Static entry point for message boxes, modal dialogs, error reports and the standard open and
 * save dialogs. Each one gets its owner from GetDialogBoxParent, which asks
 * FrameworkCtx.WndManager and yields null before MainProc has created it. Message boxes use
 * FrameworkCtx.AppName as their caption.
 */
using System;
using System.Windows.Forms;

using static Soldetix.Raldalor.Win32Ex.Wrapper;
using Soldetix.Raldalor.Framework.App;
using Soldetix.Raldalor.Framework.Forms;
using Soldetix.Raldalor.Framework.Components;

namespace Soldetix.Raldalor.Framework {
	public static class DialogBoxCenter {
		public static void TextError(String message) {
			MessageBoxEx.Show(GetDialogBoxParent(), message, FrameworkCtx.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static void TextWarning(String message) {
			MessageBoxEx.Show(GetDialogBoxParent(), message, FrameworkCtx.AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		public static void TextInfo(String message) {
			MessageBoxEx.Show(GetDialogBoxParent(), message, FrameworkCtx.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public static DialogResult CenteredDialog(Form dialogBox) {
			return CenteredDialog(dialogBox, GetDialogBoxParent());
		}

		public static DialogResult CenteredDialog(Form dialogBox, IWin32Window owner) {
			// With no owner, or an owner that IsUserVisible reports as hidden, the dialog is
			// centered on the screen and shown without an owner; otherwise it is centered over the
			// owner.
			if (owner == null || !Window.FromHandle(owner.Handle).IsUserVisible()) {
				dialogBox.StartPosition = FormStartPosition.CenterScreen;
				return dialogBox.ShowDialog();
			} else {
				dialogBox.StartPosition = FormStartPosition.CenterParent;
				return dialogBox.ShowDialog(owner);
			}
		}

		public static void Exception(IRaldalorErr operationError) {
			// A null error shows nothing.
			if (operationError != null) {
				ExceptionDialog.Notify(operationError.ErrorMessage, operationError.InnerException);
			}
		}

		/// <summary>
		/// RaldalorApp.Run uses this for errors that end the application, so the message is fixed.
		/// </summary>
		internal static void Exception(Exception exc) {
			Exception(exc, "Unexpected error occured. Application will quit.");
		}

		public static void Exception(Exception exc, String message) {
			ExceptionDialog.Notify(message, exc);
		}

		public static Boolean StandardDialog(OpenFileSpec description, out String filePathChosen) {
			// Holds the empty string, not null, when the user cancels.
			filePathChosen = String.Empty;
			using (OpenFileDialog ofd = new OpenFileDialog()) {
				ofd.DefaultExt = description.DefaultExt;
				ofd.CheckFileExists = description.CheckFileExists;
				ofd.Filter = description.Filter;
				ofd.Title = description.Title;

				if (ofd.ShowDialog(GetDialogBoxParent()) != DialogResult.OK) {
					return false;
				}
				filePathChosen = ofd.FileName;
				return true;
			}
		}

		public static Boolean StandardDialog(SaveFileSpec description, out String filePathChosen) {
			filePathChosen = String.Empty;
			using (SaveFileDialog sfd = new SaveFileDialog()) {
				sfd.DefaultExt = description.DefaultExt;
				sfd.CheckPathExists = description.CheckPathExists;
				sfd.Filter = description.Filter;
				sfd.Title = description.Title;

				if (sfd.ShowDialog(GetDialogBoxParent()) != DialogResult.OK) {
					return false;
				}
				filePathChosen = sfd.FileName;
				return true;
			}
		}

		private static IWin32Window GetDialogBoxParent() {
			// Yields null when no WindowManager exists yet, which makes dialogs unowned.
			return FrameworkCtx.WindowManagerExec<IWin32Window>(delegate(WindowManager wm) {
				return wm.GetDialogBoxParent();
			});
		}
	}
}
