using System;
using System.Runtime.InteropServices;

namespace Soldetix.Raldalor.Win32.Structs
{
	/// <summary>
	/// The message a WH_CALLWNDPROC hook receives through its lParam.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct CWPSTRUCT
	{
		public IntPtr lParam;
		public IntPtr wParam;
		public int message;
		public IntPtr hwnd;
	}
}
