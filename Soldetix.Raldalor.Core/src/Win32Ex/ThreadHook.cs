using System;
using Soldetix.Raldalor.Win32;
using Soldetix.Raldalor.Win32.Enums;
using Soldetix.Raldalor.Win32.Libs;
using Soldetix.Raldalor.Win32.Procs;

namespace Soldetix.Raldalor.Win32Ex
{
	/// <summary>
	/// Base for thread-local Windows hooks on the calling thread, with managed callback forwarding.
	/// </summary>
	abstract class ThreadHook : RaldalorDisposable
	{
		internal delegate void ThreadHookProc(int hookCode, IntPtr wParam, IntPtr lParam);

		IntPtr hookHandle;
		ThreadHookProc hookProcedureService;  // Procedure to be called within hook mechanism
		/// <summary>
		/// Kept in a field so the delegate passed to native code is not collected while the hook is
		/// installed.
		/// </summary>
		WindowsHookExProc hookProcedureInternal;  // Workaround for internal call


		public bool HookEnabled { get; set; }


		protected ThreadHook()
		{
			HookEnabled = false;
			InitializeVariables();
		}


		void InitializeVariables()
		{
			hookHandle = IntPtr.Zero;
			hookProcedureService = null;
			hookProcedureInternal = null;
		}


		protected override void DisposeNative()
		{
			UninstallHook();
			base.DisposeNative();
		}


		public void UninstallHook()
		{
			// Resets the handle and delegates, so repeated calls and the later dispose do nothing
			// more.
			if (hookHandle != IntPtr.Zero)  // call "UnhookWindowsHookEx" only if a hook was previously installed
			{				
				LibUserEx.UnhookWindowsHookEx(hookHandle);  // call unmanaged code, disable local hook
				InitializeVariables();  // reinit pointers/procedures
			}
		}


		protected void InstallHook(HookType hkType, ThreadHookProc hkProcedureService, bool hkEnabled)
		{
			EnsureNotDisposed();

			hookProcedureInternal = new WindowsHookExProc(InternalHookProc);  // set the unmanaged procedure from the first moment
			this.hookProcedureService = hkProcedureService;  // create the user defined procedure which is called by the unmanaged procedure
			this.HookEnabled = hkEnabled;  // enable or disable hook

			// Thread id plus a zero module handle make this a hook on the current thread only.
			hookHandle = LibUserEx.SetWindowsHookEx(hkType, hookProcedureInternal, IntPtr.Zero, LibKernelEx.GetCurrentThreadId());  // notify unmanaged code	
		}


		private int InternalHookProc(int hookCode, IntPtr procWParam, IntPtr procLParam)
		{
			// Negative codes must be passed on untouched; disabled hooks still forward to the next
			// hook.
			if (hookCode >= 0 && HookEnabled && hookProcedureService != null)  // the procedure is called each time without checks. Ignore calls if the hook is disabled or no user specified procedure is defined
			{
				hookProcedureService(hookCode, procWParam, procLParam);
			}

			// Always forwards so other hooks in the chain keep receiving the message.
			return LibUserEx.CallNextHookEx(hookHandle, hookCode, procWParam, procLParam);  // pass the current parameters to the next hook in the list (since all settings are stored inside a global list, internal and external hooks are treated the same way)
		}
	}
}
