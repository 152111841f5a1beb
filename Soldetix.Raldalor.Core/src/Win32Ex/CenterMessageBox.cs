using System;
using Soldetix.Raldalor.Win32.Libs;
using Soldetix.Raldalor.Win32.Structs;

namespace Soldetix.Raldalor.Win32Ex
{
	/// <summary>
	/// MessageBox wrapper that centres the box over its owner window.
	/// </summary>
	public static class CenterMessageBox
	{
		public static int Show(IntPtr ownerPtr, string message, string caption, int dialogOptions)
		{
			if (ownerPtr == IntPtr.Zero)						// specified parent window ptr is invalid
			{
				// Without an owner there is nothing to centre on.
				return LibUserEx.MessageBox(ownerPtr, message, caption, dialogOptions);
			}
			else												// specified parent window ptr is valid; check whether the window is a icon
			{
				Wrapper.Window ownerWin = Wrapper.Window.FromHandle(ownerPtr);
				// A minimised owner has no useful rectangle, so the box is shown at its default
				// position.
				if (ownerWin.IsIconic() == true) // window is iconic, so do not center
				{
					return LibUserEx.MessageBox(ownerPtr, message, caption, dialogOptions);  // call unmodified MessageBox to display a normal uncentered messagebox
				}
				// window is not iconic: center the box over the owner window
				else
				{
					RECT ownerRect;
					ownerWin.GetWindowRect(out ownerRect);
					
					// The hook lives only for the modal call; disposing removes it even if the box
					// never appeared.
					using (CenterMessageBoxHook hookProc = new CenterMessageBoxHook(ownerRect))
					{
						hookProc.InstallHook();
						return LibUserEx.MessageBox(ownerPtr, message, caption, dialogOptions);
					}
				}
			}
		}
	}
}
