/*
 * Declares the user32 functions the framework reaches through platform invoke, passing text as
 * Unicode. Only imports marked SetLastError leave an error code for Marshal.GetLastWin32Error.
 * Delegates passed to SetWindowsHookEx and EnumThreadWindows must stay referenced while Windows
 * can call them.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Soldetix.Raldalor.Win32.Procs;
using Soldetix.Raldalor.Win32.Structs;
using Soldetix.Raldalor.Win32.Enums;

namespace Soldetix.Raldalor.Win32.Libs
{
	/// <summary>
	/// Raw user32 imports; call them through LibUserEx, which checks the results.
	/// </summary>
	internal static class LibUser
	{
		/// <summary>
		/// Returns the pressed button's id, or 0 on failure; uType combines button and icon flags.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern int MessageBox(IntPtr hWnd, string lpText, string lpCaption, int uType);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool IsIconic(IntPtr hWnd);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool IsWindowVisible(IntPtr hWnd);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

		/// <summary>
		/// Client coordinates: left and top are always 0, so right and bottom give the size.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool GetClientRect(IntPtr hWnd, out RECT lpRect);

		/// <summary>
		/// nMaxCount counts the terminator; the result excludes it and is 0 on failure.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, [MarshalAs(UnmanagedType.Bool)] bool bRepaint);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool UnhookWindowsHookEx(IntPtr hhk);

		/// <summary>
		/// For a thread hook, hMod may be zero and dwThreadId names a thread of this process, such
		/// as one from GetCurrentThreadId.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern IntPtr SetWindowsHookEx(HookType idHook, WindowsHookExProc lpfn, IntPtr hMod, uint dwThreadId);

		[DllImport("user32.dll")]
		internal static extern int CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// A zero result is ambiguous; clearing the last error first tells a zero value from a
		/// failure.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

		/// <summary>
		/// The result tells whether the window was visible before, not whether the call succeeded.
		/// </summary>
		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll", SetLastError = true)]
		internal static extern IntPtr GetWindow(IntPtr hWnd, uint uCmd);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetTopWindow(IntPtr hWnd);

		/// <summary>
		/// Synchronous: returns only after the target window has handled the message.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool SetForegroundWindow(IntPtr hWnd);

		/// <summary>
		/// A zero hInstance with an IdiIcon value in lpIconName loads a shared system icon.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern IntPtr LoadIcon(IntPtr hInstance, IntPtr lpIconName);

		/// <summary>
		/// With TPM_RETURNCMD among the flags, returns the chosen command id, or 0 when none was
		/// chosen.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		internal static extern int TrackPopupMenuEx(IntPtr hmenu, int fuFlags, int x, int y, IntPtr hwnd, IntPtr lptpm);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool GetCursorPos(out POINT lpPoint);

		/// <summary>
		/// Returns the same id in every process for the same string, in the range 0xC000 to 0xFFFF,
		/// or 0 on failure.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		internal static extern int RegisterWindowMessage(string lpString);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool EnumThreadWindows(uint dwThreadId, EnumThreadWindowsProc lpfn, IntPtr lParam);
	}
}
