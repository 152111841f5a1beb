using System;
using System.Runtime.InteropServices;
using Soldetix.Raldalor.Win32;
using Soldetix.Raldalor.Win32.Enums;
using Soldetix.Raldalor.Win32.Structs;

namespace Soldetix.Raldalor.Win32Ex
{
	/// <summary>
	/// WH_CALLWNDPROC hook that decodes CWPSTRUCT and filters by window and message.
	/// </summary>
	sealed class WndThreadHook : ThreadHook
	{
		internal delegate void WndThreadHookProc(CWPSTRUCT cwpMessage);

		WndThreadHookProc messageProcedure;  // Procedure to be called within hook mechanism


		/// <summary>
		/// Null disables the filter; an empty array lets nothing through.
		/// </summary>
		public WmMessage[] MessageFilter { get; set; }
		public IntPtr[] WindowFilter { get; set; }


		public WndThreadHook()
		{
			// Empty
		}


		public void InstallHook(WndThreadHookProc hkWndProcedure, bool hkEnabled)
		{
			messageProcedure = hkWndProcedure;  // create the user defined procedure which is called by the unmanaged procedure
			// The message procedure is stored before installing so the first hooked message
			// already finds it.
			InstallHook(HookType.WH_CALLWNDPROC, new ThreadHook.ThreadHookProc(InternalHookProc), hkEnabled);  // create shared helper procedure to call user defined procedure
		}


		protected override void DisposeManaged()
		{
			UninstallHook();
			messageProcedure = null;

			base.DisposeManaged();
		}


		private void InternalHookProc(int hookCode, IntPtr procWParam, IntPtr procLParam)
		{
			if (hookCode == 0 &&  // HC_ACTION: only process if the hook handling code tells to process the event
				procLParam != IntPtr.Zero)  // only process if a valid parameter is passed
			{
				// lParam points to a CWPSTRUCT only during this call, so it is copied into a
				// managed value.
				CWPSTRUCT hkStruct = (CWPSTRUCT)Marshal.PtrToStructure(procLParam, typeof(CWPSTRUCT));
				if (CheckFilterWindow(hkStruct.hwnd) &&  // only process if the event comes from requested window
					CheckFilterMessage((WmMessage)hkStruct.message))  // only process if the event is relevant for process
				{
					messageProcedure(hkStruct);  // pass the structure that contains the action to the subsequent procedure
				}
			}
		}

		private bool CheckFilterWindow(IntPtr hwnd)
		{
			if (this.WindowFilter == null)  // filtering is disabled
			{
				return true;
			}
			
			return (Array.IndexOf<IntPtr>(this.WindowFilter, hwnd) != -1);  // passes only if the window handle is found inside the filter array
		}

		private bool CheckFilterMessage(WmMessage message)
		{
			if (this.MessageFilter == null)  // filtering is disabled
			{
				return true;
			}

			return (Array.IndexOf<WmMessage>(this.MessageFilter, message) != -1);  // passes only if the message is found inside the filter array
		}
	}
}
