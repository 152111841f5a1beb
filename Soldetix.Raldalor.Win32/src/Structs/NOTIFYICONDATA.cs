using System;
using System.Runtime.InteropServices;
using Soldetix.Raldalor.Win32.Enums;

namespace Soldetix.Raldalor.Win32.Structs
{
	/// <summary>
	/// Shell_NotifyIcon data in the Unicode layout with balloon fields; cbSize must hold the
	/// marshalled size.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct NOTIFYICONDATA
	{
		public int cbSize;
		public IntPtr hwnd;
		public int uID;
		public NifFlags uFlags;
		public int uCallbackMessage;
		public IntPtr hIcon;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		public string szTip;
		public int dwState;
		public int dwStateMask;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string szInfo;
		public int uTimeoutOrVersion;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
		public string szInfoTitle;
		public NiifFlags dwInfoFlags;
	}
}
