/*
 * Centers the next dialog created on the current thread over a given rectangle by hooking window
 * procedure calls. The hook first waits for WM_CREATE. If the new window is a dialog, the filters
 * narrow to that window and WM_INITDIALOG, and then the hook is removed and the dialog moved.
 * Disposing releases the hook.
 */
using Soldetix.Raldalor.Win32.Enums;
using Soldetix.Raldalor.Win32.Structs;

namespace Soldetix.Raldalor.Win32Ex
{
	sealed class CenterMessageBoxHook : RaldalorDisposable
	{
		WndThreadHook wndProcHook;
		RECT centerRect;

		internal CenterMessageBoxHook(RECT centerRect)
		{
			this.centerRect = centerRect;

			wndProcHook = new WndThreadHook();
			wndProcHook.MessageFilter = new[] { WmMessage.WM_CREATE };
		}

		protected override void DisposeManaged()
		{
			Disposer.Dispose(ref wndProcHook);
			base.DisposeManaged();
		}

		internal void InstallHook()
		{
			EnsureNotDisposed();
			wndProcHook.InstallHook(InternalMessageHandler, true);
		}

		void InternalMessageHandler(CWPSTRUCT messageEx)
		{
			switch ((WmMessage)messageEx.message)
			{
				case WmMessage.WM_CREATE:
					Wrapper.Window win = Wrapper.Window.FromHandle(messageEx.hwnd);
					if (win.IsDialog())
					{
						// Both filters are replaced at once, so only that dialog's WM_INITDIALOG
						// passes from now on.
						wndProcHook.WindowFilter = new[] { messageEx.hwnd };
						wndProcHook.MessageFilter = new[] { WmMessage.WM_INITDIALOG };
					}
					else
					{
						// If a window that is not a dialog is created first, the hook ends and
						// nothing is centered.
						wndProcHook.UninstallHook();
					}
					break;

				case WmMessage.WM_INITDIALOG:
					// Removing the hook makes this one-shot: each installation centers at most one
					// dialog.
					wndProcHook.UninstallHook();
					Wrapper.Window dialog = Wrapper.Window.FromHandle(messageEx.hwnd);
					dialog.CenterAndMove(centerRect);
					break;
			}
		}
	}
}
