/*
 * Adds, updates and removes notification-area icons through LibShell.Shell_NotifyIcon, turning its
 * boolean result and the last Win32 error into a three-way result. The public methods only choose
 * the command code. The private method makes the call, maps the error and throws for anything
 * unmapped.
 */
using System.Runtime.InteropServices;
using Soldetix.Raldalor.Win32.Enums;
using Soldetix.Raldalor.Win32.Structs;

namespace Soldetix.Raldalor.Win32.Libs
{
	public static class LibShellEx
	{
		public enum ShellNotifyIconResult
		{
			Ok = 0,
			TimeOut = 1,
			NotFound = 2
		}

		private static ShellNotifyIconResult Shell_NotifyIcon(NimMessage message, [In] ref NOTIFYICONDATA nid)
		{
			if (LibShell.Shell_NotifyIcon((uint)message, ref nid))
				return ShellNotifyIconResult.Ok;
			else
			{
				int error = Marshal.GetLastWin32Error();
				// Error 0 or 1460 gives TimeOut and error 2 gives NotFound. Any other error, such
				// as 5, throws with that code.
				if ((error == 0) || (error == 1460))
					return ShellNotifyIconResult.TimeOut;
				else if (error == 2)
					return ShellNotifyIconResult.NotFound;
				else
					throw ExceptionFactory.Win32_ProcedureCall_Fail("LibShellEx.Shell_NotifyIcon", error);
			}
		}

		public static ShellNotifyIconResult Shell_NotifyIcon_Add(ref NOTIFYICONDATA nid)
		{
			return Shell_NotifyIcon(NimMessage.NIM_ADD, ref nid);
		}

		public static ShellNotifyIconResult Shell_NotifyIcon_Remove(ref NOTIFYICONDATA nid)
		{
			return Shell_NotifyIcon(NimMessage.NIM_DELETE, ref nid);
		}

		public static ShellNotifyIconResult Shell_NotifyIcon_Update(ref NOTIFYICONDATA nid)
		{
			return Shell_NotifyIcon(NimMessage.NIM_MODIFY, ref nid);
		}
	}
}
