using System;

namespace Soldetix.Raldalor.Win32.Procs
{
	/// <summary>
	/// Callback for EnumThreadWindows; returning false stops the enumeration.
	/// </summary>
	public delegate bool EnumThreadWindowsProc(IntPtr hWnd, IntPtr lParam);
}
