#region Using Directives

using System;
using System.Windows.Forms;
#endregion

namespace Soldetix.Raldalor.Framework {
	/// <summary>
	/// Stops a control from redrawing until the returned object is disposed. Lists, trees and
	/// combo boxes use BeginUpdate/EndUpdate; any other control suspends its layout.
	/// </summary>
	public sealed class UpdateLock : IDisposable {
		private Control control;

		private UpdateLock(Control control) {
			this.control = control;
			if (control is TreeView) {
				(control as TreeView).BeginUpdate();
			} else if (control is ListView) {
				(control as ListView).BeginUpdate();
			} else if (control is ComboBox) {
				(control as ComboBox).BeginUpdate();
			} else if (control is ListBox) {
				(control as ListBox).BeginUpdate();
			} else {
				control.SuspendLayout();
			}
		}

		public static IDisposable Begin(Control control) {
			return new UpdateLock(control);
		}

		public void Dispose() {
			// A second Dispose finds no control and does nothing.
			if (control == null) {
				return;
			}
			if (control is TreeView) {
				(control as TreeView).EndUpdate();
			} else if (control is ListView) {
				(control as ListView).EndUpdate();
			} else if (control is ComboBox) {
				(control as ComboBox).EndUpdate();
			} else if (control is ListBox) {
				(control as ListBox).EndUpdate();
			} else {
				control.ResumeLayout();
			}
			control = null;
		}
	}
}
