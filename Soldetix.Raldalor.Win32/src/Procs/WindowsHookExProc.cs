using System;

namespace Soldetix.Raldalor.Win32.Procs
{
	/// <summary>
	/// Hook procedure for SetWindowsHookEx; it returns the result of CallNextHookEx.
	/// </summary>
	public delegate int WindowsHookExProc(int hookCode, IntPtr wParam, IntPtr lParam);
}
