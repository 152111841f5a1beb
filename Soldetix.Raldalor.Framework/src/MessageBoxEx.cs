#region Using Directives

using System;
using System.Windows.Forms;

using Soldetix.Raldalor.Win32Ex;
#endregion

namespace Soldetix.Raldalor.Framework {
	/// <summary>
	/// Message box centred over its owner (CenterMessageBox). The Windows Forms button and icon
	/// values are the MB_ flags, and the pressed button's id is the DialogResult value.
	/// </summary>
	public static class MessageBoxEx {
		public static DialogResult Show(IWin32Window owner, String text, String caption) {
			return Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
		}

		public static DialogResult Show(IWin32Window owner, String text, String caption, MessageBoxButtons buttons, MessageBoxIcon icon) {
			IntPtr ownerHandle = (owner != null) ? owner.Handle : IntPtr.Zero;
			return (DialogResult)CenterMessageBox.Show(ownerHandle, text, caption, (Int32)buttons | (Int32)icon);
		}
	}
}
