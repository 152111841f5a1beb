// A stand-in for the Windows API under Mono on Linux; it is not the real user32, shell32 or
// kernel32. The native library libwin32standin.so exports the functions that
// Soldetix.Raldalor.Win32 imports and forwards each of them to the methods bound here.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace Win32StandIn
{
	public static class Exports
	{
		internal const int ErrorInvalidParameter = 87;
		internal const int ErrorInvalidWindowHandle = 1400;
		internal const int ErrorInvalidHookHandle = 1404;
		internal const int ErrorResourceTypeNotFound = 1813;
		internal const int ErrorFileNotFound = 2;

		delegate void ErrorProc(uint error);
		delegate void ForgetProc();
		delegate bool HwndBoolProc(IntPtr hWnd);
		delegate bool HwndIntBoolProc(IntPtr hWnd, int value);
		delegate bool HwndPtrBoolProc(IntPtr hWnd, IntPtr ptr);
		delegate bool MoveProc(IntPtr hWnd, int x, int y, int width, int height, bool repaint);
		delegate int GetLongProc(IntPtr hWnd, int index);
		delegate int SetLongProc(IntPtr hWnd, int index, int value);
		delegate IntPtr GetWindowProc(IntPtr hWnd, uint cmd);
		delegate int ClassNameProc(IntPtr hWnd, IntPtr buffer, int max);
		delegate IntPtr SendProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
		delegate bool PostProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
		delegate bool EnumProc(uint threadId, IntPtr proc, IntPtr lParam);
		delegate bool NotifyProc(uint message, IntPtr data);
		delegate int TrackProc(IntPtr hMenu, int flags, int x, int y, IntPtr hWnd, IntPtr tpm);
		delegate bool PointProc(IntPtr point);
		delegate int StringProc(IntPtr text);
		delegate IntPtr LoadIconProc(IntPtr hInstance, IntPtr name);
		delegate int MessageBoxProc(IntPtr hWnd, IntPtr text, IntPtr caption, int type);
		delegate uint ThreadIdProc();
		delegate IntPtr SetHookProc(int type, IntPtr proc, IntPtr module, uint threadId);
		delegate int NextHookProc(IntPtr hook, int code, IntPtr wParam, IntPtr lParam);

		static ErrorProc setError;
		// Kept referenced: the native table holds their function pointers while the domain lives.
		static Delegate[] bound;

		/// <summary>
		/// Called once per application domain by the native library: slots 0 and 1 of the table
		/// hold its error setter and the call that drops the table when the domain unloads, the
		/// other slots receive the functions in the order of the native enum.
		/// </summary>
		public static void Bind(IntPtr table)
		{
			setError = (ErrorProc)Marshal.GetDelegateForFunctionPointer(Marshal.ReadIntPtr(table), typeof(ErrorProc));
			ForgetProc forget = (ForgetProc)Marshal.GetDelegateForFunctionPointer(Marshal.ReadIntPtr(table, IntPtr.Size), typeof(ForgetProc));
			AppDomain.CurrentDomain.DomainUnload += (sender, e) => forget();
			bound = new Delegate[]
			{
				new HwndBoolProc(User32.IsWindowVisible),
				new HwndBoolProc(User32.IsIconic),
				new HwndIntBoolProc(User32.ShowWindow),
				new HwndPtrBoolProc(User32.GetWindowRect),
				new HwndPtrBoolProc(User32.GetClientRect),
				new MoveProc(User32.MoveWindow),
				new GetLongProc(User32.GetWindowLong),
				new SetLongProc(User32.SetWindowLong),
				new GetWindowProc(User32.GetWindow),
				new ClassNameProc(User32.GetClassName),
				new HwndBoolProc(User32.SetForegroundWindow),
				new SendProc(User32.SendMessage),
				new PostProc(User32.PostMessage),
				new EnumProc(User32.EnumThreadWindows),
				new NotifyProc(Shell32.Shell_NotifyIcon),
				new TrackProc(Menus.TrackPopupMenuEx),
				new PointProc(User32.GetCursorPos),
				new StringProc(User32.RegisterWindowMessage),
				new LoadIconProc(User32.LoadIcon),
				new MessageBoxProc(User32.MessageBox),
				new ThreadIdProc(GetCurrentThreadId),
				new SetHookProc(Hooks.SetWindowsHookEx),
				new NextHookProc(Hooks.CallNextHookEx),
				new HwndBoolProc(Hooks.UnhookWindowsHookEx)
			};
			for (int i = 0; i < bound.Length; i++)
				Marshal.WriteIntPtr(table, (i + 2) * IntPtr.Size, Marshal.GetFunctionPointerForDelegate(bound[i]));
		}

		/// <summary>
		/// Sets the calling thread's last error, which the native side hands back to the caller.
		/// </summary>
		internal static void SetError(int error)
		{
			setError((uint)error);
		}

		/// <summary>
		/// Calls a native callback pointer with the signature of the delegate type. Mono hands back
		/// the caller's own delegate (of the caller's type) for a pointer that came from one, so the
		/// call goes through DynamicInvoke.
		/// </summary>
		internal static object CallBack(IntPtr proc, Type delegateType, params object[] args)
		{
			try
			{
				return Marshal.GetDelegateForFunctionPointer(proc, delegateType).DynamicInvoke(args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		/// <summary>
		/// The managed thread id stands for the Windows thread id.
		/// </summary>
		internal static uint GetCurrentThreadId()
		{
			return (uint)Thread.CurrentThread.ManagedThreadId;
		}
	}
}
