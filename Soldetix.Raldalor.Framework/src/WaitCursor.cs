#region Using Directives

using System;
using System.Windows.Forms;
#endregion

namespace Soldetix.Raldalor.Framework {
	/// <summary>
	/// Shows the wait cursor until the returned object is disposed, then puts the previous cursor
	/// back.
	/// </summary>
	public sealed class WaitCursor : IDisposable {
		private Control control;
		private Cursor previousCursor;

		private WaitCursor(Control control) {
			this.control = control;
			if (control != null) {
				previousCursor = control.Cursor;
				control.Cursor = Cursors.WaitCursor;
			} else {
				previousCursor = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;
			}
		}

		/// <summary>
		/// The wait cursor for the application, while it is busy on this thread.
		/// </summary>
		public static IDisposable MakeInstance() {
			return new WaitCursor(null);
		}

		/// <summary>
		/// The wait cursor over one control (and its children).
		/// </summary>
		public static IDisposable MakeInstance(Control control) {
			return new WaitCursor(control);
		}

		public void Dispose() {
			if (previousCursor == null) {
				return;
			}
			if (control != null) {
				control.Cursor = previousCursor;
			} else {
				Cursor.Current = previousCursor;
			}
			previousCursor = null;
		}
	}
}
