/*
 * Wraps LibUser window, message, hook, icon and menu calls so that failures become
 * ExceptionFactory exceptions instead of return codes. Most methods first reject a zero handle
 * with a null-parameter exception, then call LibUser, then read Marshal.GetLastWin32Error when the
 * result is a failure value. Where zero can also be a valid result, the code clears the thread's
 * last error with LibKernel.SetLastError(0) before the call, so that a nonzero error afterwards
 * marks a real failure. Convenience overloads forward to the full versions, filling in the current
 * thread id or zero pointers.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Soldetix.Raldalor.Win32.Procs;
using Soldetix.Raldalor.Win32.Structs;
using Soldetix.Raldalor.Win32.Enums;

namespace Soldetix.Raldalor.Win32.Libs
{
	public static class LibUserEx
	{
		/// <summary>
		/// The same number sets both the StringBuilder capacity and the count passed to
		/// GetClassName, so longer class names come back cut to fit.
		/// </summary>
		private const int MaxClassNameLength = 64;

		/// <summary>
		/// A null text or caption becomes an empty string before the call. A zero result is treated
		/// as failure and throws; any other value is the code of the pressed button.
		/// </summary>
		public static int MessageBox(IntPtr hWnd, string lpText, string lpCaption, int uType)
		{
			if (lpText == null)
				lpText = String.Empty;
			if (lpCaption == null)
				lpCaption = String.Empty;

			int result = LibUser.MessageBox(hWnd, lpText, lpCaption, uType);
			if (result == 0)
				throw ExceptionFactory.Win32_ProcedureCall_Fail("LibUserEx.MessageBox", Marshal.GetLastWin32Error());

			return result;
		}

		public static bool IsIconic(IntPtr hWnd)
		{
			if (hWnd == IntPtr.Zero)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.IsIconic", "hWnd");

			return LibUser.IsIconic(hWnd);
		}

		public static bool IsWindowVisible(IntPtr hWnd)
		{
			if (hWnd == IntPtr.Zero)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.IsWindowVisible", "hWnd");

			return LibUser.IsWindowVisible(hWnd);
		}

		/// <summary>
		/// A false return throws with the last error, so rect is meaningful only when the method
		/// returns normally.
		/// </summary>
		public static void GetWindowRect(IntPtr hWnd, out RECT rect)
		{
			if (hWnd == IntPtr.Zero)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.GetWindowRect", "hWnd");

			if (!LibUser.GetWindowRect(hWnd, out rect))
				throw ExceptionFactory.Win32_ProcedureCall_Fail("LibUserEx.GetWindowRect", Marshal.GetLastWin32Error());
		}

		public static void GetClientRect(IntPtr hWnd, out RECT rect)
		{
			if (hWnd == IntPtr.Zero)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.GetClientRect", "hWnd");

			if (!LibUser.GetClientRect(hWnd, out rect))
				throw ExceptionFactory.Win32_ProcedureCall_Fail("LibUserEx.GetClientRect", Marshal.GetLastWin32Error());
		}

		public static string GetClassName(IntPtr hWnd)
		{
			if (hWnd == IntPtr.Zero)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.GetClassName", "hWnd");

			StringBuilder sb = new StringBuilder(LibUserEx.MaxClassNameLength);
			int res = LibUser.GetClassName(hWnd, sb, LibUserEx.MaxClassNameLength);
			// A returned length of zero means failure, so a successful result is never an empty
			// string.
			if (res == 0)
				throw ExceptionFactory.Win32_ProcedureCall_Fail("LibUserEx.GetClassName", Marshal.GetLastWin32Error());

			return sb.ToString();
		}

		public static void MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint)
		{
			if (hWnd == IntPtr.Zero)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.MoveWindow", "hWnd");

			if (!LibUser.MoveWindow(hWnd, X, Y, nWidth, nHeight, bRepaint))
				throw ExceptionFactory.Win32_ProcedureCall_Fail("LibUserEx.MoveWindow", Marshal.GetLastWin32Error());
		}

		public static void UnhookWindowsHookEx(IntPtr hookHandle)
		{
			if (hookHandle == IntPtr.Zero)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.UnhookWindowsHookEx", "hookHandle");

			if (!LibUser.UnhookWindowsHookEx(hookHandle))
				throw ExceptionFactory.Win32_ProcedureCall_Fail("LibUserEx.UnhookWindowsHookEx", Marshal.GetLastWin32Error());
		}

		/// <summary>
		/// Only the callback is checked; a zero module handle or thread id is passed through.
		/// Native code keeps just a pointer to the delegate, so the caller must keep it referenced
		/// while the hook is installed.
		/// </summary>
		public static IntPtr SetWindowsHookEx(HookType hookType, WindowsHookExProc hookProc, IntPtr hookDll, uint hookThread)
		{
			if (hookProc == null)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.SetWindowsHookEx", "hookProc");

			IntPtr handle = LibUser.SetWindowsHookEx(hookType, hookProc, hookDll, hookThread);
			if (handle == IntPtr.Zero)
				throw ExceptionFactory.Win32_ProcedureCall_Fail("LibUserEx.SetWindowsHookEx", Marshal.GetLastWin32Error());

			return handle;
		}

		/// <summary>
		/// Forwarded with no checks, and LibUser's result is returned as is.
		/// </summary>
		public static int CallNextHookEx(IntPtr hookHandle, int hookCode, IntPtr procWParam, IntPtr procLParam)
		{
			return LibUser.CallNextHookEx(hookHandle, hookCode, procWParam, procLParam);
		}

		public static int GetWindowLong(IntPtr hWnd, GwlOffset gwlOffset)
		{
			if (hWnd == IntPtr.Zero)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.GetWindowLong", "hWnd");

			// The last error is cleared because 0 is also a legal stored value. A result of 0 with
			// error 0 is returned, while 0 with a nonzero error throws.
			LibKernel.SetLastError(0);

			int value = LibUser.GetWindowLong(hWnd, (int)gwlOffset);
			int error = Marshal.GetLastWin32Error();
			if ((value == 0) && (error != 0))
				throw ExceptionFactory.Win32_ProcedureCall_Fail("LibUserEx.GetWindowLong", error);

			return value;
		}

		public static void SetWindowLong(IntPtr hWnd, GwlOffset gwlOffset, int newValue)
		{
			if (hWnd == IntPtr.Zero)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.SetWindowLong", "hWnd");

			// Cleared for the same reason as in GetWindowLong: the previous value, which is then
			// discarded, may legitimately be 0.
			LibKernel.SetLastError(0);

			int value = LibUser.SetWindowLong(hWnd, (int)gwlOffset, newValue);
			int error = Marshal.GetLastWin32Error();
			if ((value == 0) && (error != 0))
				throw ExceptionFactory.Win32_ProcedureCall_Fail("LibUserEx.SetWindowLong", error);
		}

		public static WsStyles GetWindowStyle(IntPtr hWnd)
		{
			if (hWnd == IntPtr.Zero)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.GetWindowStyle", "hWnd");

			// Offset -16 is the slot read here as WsStyles. The raw value is cast as returned,
			// without the last-error test that GetWindowLong makes.
			return (WsStyles)LibUser.GetWindowLong(hWnd, -16);
		}

		public static WsExStyles GetWindowExStyle(IntPtr hWnd)
		{
			if (hWnd == IntPtr.Zero)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.GetWindowExStyle", "hWnd");

			// Offset -20 is the slot read as WsExStyles, cast the same way.
			return (WsExStyles)LibUser.GetWindowLong(hWnd, -20);
		}

		public static void SetWindowStyle(IntPtr hWnd, WsStyles style)
		{
			if (hWnd == IntPtr.Zero)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.SetWindowStyle", "hWnd");

			// Writes through offset -16. The previous value that LibUser returns is dropped, and
			// no error is read.
			LibUser.SetWindowLong(hWnd, -16, (int)style);
		}

		public static void SetWindowExStyle(IntPtr hWnd, WsExStyles style)
		{
			if (hWnd == IntPtr.Zero)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.SetWindowExStyle", "hWnd");

			LibUser.SetWindowLong(hWnd, -20, (int)style);
		}

		public static bool ShowWindow(IntPtr hWnd, ShowWindowStyles swStyle)
		{
			if (hWnd == IntPtr.Zero)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.ShowWindow", "hWnd");

			return LibUser.ShowWindow(hWnd, (int)swStyle);
		}

		public static IntPtr GetWindow(IntPtr hWnd, GetWindowType windowType)
		{
			if (hWnd == IntPtr.Zero)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.GetWindow", "hWnd");

			// Clearing the last error lets a zero handle with error 0, meaning there is no related
			// window, come back as zero instead of throwing.
			LibKernel.SetLastError(0);

			IntPtr result = LibUser.GetWindow(hWnd, (uint)windowType);
			if (result == IntPtr.Zero)
			{
				int error = Marshal.GetLastWin32Error();
				if (error != 0)
					throw ExceptionFactory.Win32_ProcedureCall_Fail("LibUserEx.GetWindow", error);
			}

			return result;
		}

		public static IntPtr GetTopWindow(IntPtr hWnd)
		{
			if (hWnd == IntPtr.Zero)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.GetTopWindow", "hWnd");

			return LibUser.GetTopWindow(hWnd);
		}

		public static IntPtr GetTopLevelOwner(IntPtr hWnd)
		{
			if (hWnd == IntPtr.Zero)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.GetTopLevelOwner", "hWnd");

			// Follows GW_OWNER links until a zero handle and returns the last nonzero one. For
			// example, A owned by B owned by C gives C, and a window with no owner gives itself.
			// If GetWindow fails with a nonzero error, it throws out of the loop.
			IntPtr result = hWnd;

			while (hWnd != IntPtr.Zero)
			{
				hWnd = LibUserEx.GetWindow(hWnd, GetWindowType.GW_OWNER);
				if (hWnd != IntPtr.Zero)
					result = hWnd;
			}

			return result;
		}

		public static IntPtr SendMessage(IntPtr hWnd, WmMessage msg, IntPtr wParam, IntPtr lParam)
		{
			if (hWnd == IntPtr.Zero)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.SendMessage", "hWnd");

			// The result depends on the message and is returned unchecked.
			return LibUser.SendMessage(hWnd, (int)msg, wParam, lParam);
		}

		public static void PostMessage(IntPtr hWnd, WmMessage msg, IntPtr wParam, IntPtr lParam)
		{
			// Unlike SendMessage, a zero handle is not rejected here; only a false return from
			// LibUser throws.
			if (!LibUser.PostMessage(hWnd, (int)msg, wParam, lParam))
				throw ExceptionFactory.Win32_ProcedureCall_Fail("LibUserEx.PostMessage", Marshal.GetLastWin32Error());
		}

		public static bool SetForegroundWindowEx(IntPtr hWnd)
		{
			if (hWnd == IntPtr.Zero)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.SetForegroundWindowEx", "hWnd");

			return LibUser.SetForegroundWindow(hWnd);
		}

		public static IntPtr LoadIcon(IntPtr hInstance, IntPtr lpIconName)
		{
			// hInstance may be zero, as the icon overloads below pass. A zero icon handle throws.
			IntPtr result = LibUser.LoadIcon(hInstance, lpIconName);
			if (result == IntPtr.Zero)
				throw ExceptionFactory.Win32_ProcedureCall_Fail("LibUserEx.LoadIcon", Marshal.GetLastWin32Error());

			return result;
		}

		public static int TrackPopupMenuEx(IntPtr hMenu, TpmFlags tpmFlags, POINT pt, IntPtr hWnd)
		{
			if (hMenu == IntPtr.Zero)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.TrackPopupMenuEx", "hMenu");
			if (hWnd == IntPtr.Zero)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.TrackPopupMenuEx", "hWnd");

			// Cleared because a zero result can also mean no item was chosen. Zero is returned as
			// is unless an error was recorded.
			LibKernel.SetLastError(0);
			int res = LibUser.TrackPopupMenuEx(hMenu, (int)tpmFlags, pt.x, pt.y, hWnd, IntPtr.Zero);
		
			if (res == 0)
			{
				int error = Marshal.GetLastWin32Error();
				if (error != 0)
					throw ExceptionFactory.Win32_ProcedureCall_Fail("LibUserEx.TrackPopupMenuEx", error);
			}

			return res;
		}

		public static POINT GetCursorPos()
		{
			POINT pt = new POINT();

			if (!LibUser.GetCursorPos(out pt))
				throw ExceptionFactory.Win32_ProcedureCall_Fail("LibUserEx.GetCursorPos", Marshal.GetLastWin32Error());

			return pt;
		}

		public static int RegisterWindowMessage(string msg)
		{
			// Zero is the failure value and throws, so every id this returns is nonzero.
			int result = LibUser.RegisterWindowMessage(msg);
			if (result == 0)
				throw ExceptionFactory.Win32_ProcedureCall_Fail("LibUserEx.RegisterWindowMessage", Marshal.GetLastWin32Error());

			return result;
		}

		public static bool EnumThreadWindows(uint dwThreadId, EnumThreadWindowsProc lpfn, IntPtr lParam)
		{
			// A zero thread id is rejected as a null parameter, as is a null callback. The
			// enumeration result is returned without reading the last error.
			if (dwThreadId == 0)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.EnumThreadWindows", "dwThreadId");

			if (lpfn == null)
				throw ExceptionFactory.Win32_NullParameter("LibUserEx.EnumThreadWindows", "lpfn");

			return LibUser.EnumThreadWindows(dwThreadId, lpfn, lParam);
		}

		/// <summary>
		/// Enumerates the calling thread's windows, taking the id from
		/// LibKernel.GetCurrentThreadId.
		/// </summary>
		public static bool EnumThreadWindows(EnumThreadWindowsProc lpfn, IntPtr lParam)
		{
			return LibUserEx.EnumThreadWindows(LibKernel.GetCurrentThreadId(), lpfn, lParam);
		}

		public static bool EnumThreadWindows(EnumThreadWindowsProc lpfn)
		{
			return LibUserEx.EnumThreadWindows(LibKernel.GetCurrentThreadId(), lpfn, IntPtr.Zero);
		}

		public static void PostMessage(IntPtr hWnd, WmMessage msg)
		{
			PostMessage(hWnd, msg, IntPtr.Zero, IntPtr.Zero);
		}

		public static IntPtr LoadIcon(OemIcon icon)
		{
			// Uses a zero instance and the icon number as the pointer value, so OIC_HAND becomes a
			// pointer holding 32513.
			return LoadIcon(IntPtr.Zero, new IntPtr((int)icon));
		}

		public static IntPtr LoadIcon(IdiIcon icon)
		{
			return LoadIcon(IntPtr.Zero, new IntPtr((int)icon));
		}
	}
}
