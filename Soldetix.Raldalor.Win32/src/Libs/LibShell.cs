using System.Runtime.InteropServices;
using Soldetix.Raldalor.Win32.Structs;

namespace Soldetix.Raldalor.Win32.Libs
{
	/// <summary>
	/// Raw shell32 imports; call them through LibShellEx.
	/// </summary>
	internal static class LibShell
	{
		[DllImport("shell32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool Shell_NotifyIcon(uint dwMessage, [In] ref NOTIFYICONDATA lpData);
	}
}
