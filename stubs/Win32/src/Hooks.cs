// A stand-in for the Windows API under Mono on Linux; it is not the real user32. Window hooks:
// the stand-in keeps the chain itself, and a WH_CALLWNDPROC hook sees the messages that the
// stand-in's SendMessage delivers (Mono's own messages do not pass through it).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Win32StandIn
{
	static class Hooks
	{
		const int WH_CALLWNDPROC = 4;
		const int HC_ACTION = 0;

		delegate int HookProc(int code, IntPtr wParam, IntPtr lParam);

		class Hook
		{
			internal int Type;
			internal IntPtr Proc;
			internal uint ThreadId;
			internal IntPtr Handle;
		}

		/// <summary>
		/// Newest first, the order in which Windows calls the hooks of a chain.
		/// </summary>
		static readonly List<Hook> chain = new List<Hook>();
		static int lastHandle = 0x4B00;

		internal static IntPtr SetWindowsHookEx(int type, IntPtr proc, IntPtr module, uint threadId)
		{
			if (proc == IntPtr.Zero)
			{
				Exports.SetError(Exports.ErrorInvalidParameter);
				return IntPtr.Zero;
			}
			lock (chain)
			{
				Hook hook = new Hook();
				hook.Type = type;
				hook.Proc = proc;
				hook.ThreadId = threadId;
				hook.Handle = new IntPtr(++lastHandle);
				chain.Insert(0, hook);
				return hook.Handle;
			}
		}

		internal static bool UnhookWindowsHookEx(IntPtr hook)
		{
			lock (chain)
			{
				int i = chain.FindIndex(h => h.Handle == hook);
				if (i < 0)
				{
					Exports.SetError(Exports.ErrorInvalidHookHandle);
					return false;
				}
				chain.RemoveAt(i);
				return true;
			}
		}

		/// <summary>
		/// The first hook of the type for the calling thread after the given one (or from the start
		/// for a zero handle).
		/// </summary>
		static Hook Next(int type, IntPtr after)
		{
			uint thread = Exports.GetCurrentThreadId();
			lock (chain)
			{
				int i = 0;
				if (after != IntPtr.Zero)
				{
					i = chain.FindIndex(h => h.Handle == after);
					if (i < 0)
						return null;
					i++;
				}
				for (; i < chain.Count; i++)
				{
					if ((chain[i].Type == type) && ((chain[i].ThreadId == 0) || (chain[i].ThreadId == thread)))
						return chain[i];
				}
				return null;
			}
		}

		internal static int CallNextHookEx(IntPtr hook, int code, IntPtr wParam, IntPtr lParam)
		{
			Hook current;
			lock (chain)
				current = chain.Find(h => h.Handle == hook);
			Hook next = (current != null) ? Next(current.Type, hook) : null;
			return (next != null) ? (int)Exports.CallBack(next.Proc, typeof(HookProc), code, wParam, lParam) : 0;
		}

		/// <summary>
		/// Hands the message to the thread's WH_CALLWNDPROC chain as a CWPSTRUCT.
		/// </summary>
		internal static void CallWndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
		{
			Hook first = Next(WH_CALLWNDPROC, IntPtr.Zero);
			if (first == null)
				return;
			IntPtr cwp = Marshal.AllocHGlobal(4 * IntPtr.Size);
			try
			{
				Marshal.WriteIntPtr(cwp, 0, lParam);
				Marshal.WriteIntPtr(cwp, IntPtr.Size, wParam);
				Marshal.WriteInt32(cwp, 2 * IntPtr.Size, msg);
				Marshal.WriteIntPtr(cwp, 3 * IntPtr.Size, hWnd);
				Exports.CallBack(first.Proc, typeof(HookProc), HC_ACTION, new IntPtr(1), cwp);  // sent by the current thread
			}
			finally
			{
				Marshal.FreeHGlobal(cwp);
			}
		}
	}
}
