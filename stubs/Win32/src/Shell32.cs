// A stand-in for the Windows API under Mono on Linux; it is not the real shell32. Each window and
// id that Shell_NotifyIcon adds has one Windows Forms NotifyIcon with the icon, tooltip and
// balloon of the NOTIFYICONDATA, shown while the icon is added and hidden once it is deleted (a
// disposed NotifyIcon stays in the tray as a dead icon); the user's clicks on it and the
// balloon's events are posted to the icon's window as its callback message (wParam the icon's
// id, lParam the mouse message or NIN_ code), as the shell does.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Win32StandIn
{
	static class Shell32
	{
		const uint NIM_ADD = 0;
		const uint NIM_MODIFY = 1;
		const uint NIM_DELETE = 2;
		const int NIF_MESSAGE = 0x01;
		const int NIF_ICON = 0x02;
		const int NIF_TIP = 0x04;
		const int NIF_INFO = 0x10;
		const int WM_MOUSEMOVE = 0x0200;
		const int WM_LBUTTONDOWN = 0x0201;
		const int WM_LBUTTONUP = 0x0202;
		const int WM_LBUTTONDBLCLK = 0x0203;
		const int WM_RBUTTONDOWN = 0x0204;
		const int WM_RBUTTONUP = 0x0205;
		const int WM_RBUTTONDBLCLK = 0x0206;
		const int NIN_BALLOONSHOW = 0x0402;
		const int NIN_BALLOONTIMEOUT = 0x0404;
		const int NIN_BALLOONUSERCLICK = 0x0405;
		/// <summary>
		/// Windows Forms refuses longer NotifyIcon texts.
		/// </summary>
		const int MaxNotifyIconText = 63;

		/// <summary>
		/// NOTIFYICONDATAW up to dwInfoFlags.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		struct NOTIFYICONDATAW
		{
			public int cbSize;
			public IntPtr hWnd;
			public uint uID;
			public int uFlags;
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
			public int dwInfoFlags;
		}

		class TrayIcon
		{
			internal NotifyIcon Icon;
			internal IntPtr Window;
			internal uint Id;
			internal int CallbackMessage;
			internal bool Added;
			/// <summary>
			/// Whether a balloon shows: Windows Forms reports a balloon's close again when the next
			/// one takes its place, the shell only once.
			/// </summary>
			internal bool Balloon;
		}

		static readonly Dictionary<KeyValuePair<IntPtr, uint>, TrayIcon> icons = new Dictionary<KeyValuePair<IntPtr, uint>, TrayIcon>();

		internal static bool Shell_NotifyIcon(uint message, IntPtr data)
		{
			if ((data == IntPtr.Zero) || (Marshal.ReadInt32(data) < Marshal.SizeOf(typeof(NOTIFYICONDATAW))))
			{
				Exports.SetError(Exports.ErrorInvalidParameter);
				return false;
			}
			NOTIFYICONDATAW nid = (NOTIFYICONDATAW)Marshal.PtrToStructure(data, typeof(NOTIFYICONDATAW));
			KeyValuePair<IntPtr, uint> key = new KeyValuePair<IntPtr, uint>(nid.hWnd, nid.uID);
			TrayIcon tray;
			bool known = icons.TryGetValue(key, out tray) && tray.Added;

			switch (message)
			{
				case NIM_ADD:
					if (known || !User32.IsWindow(nid.hWnd))
					{
						Exports.SetError(known ? 0 : Exports.ErrorInvalidWindowHandle);
						return false;
					}
					if (tray == null)
					{
						tray = Create(nid.hWnd, nid.uID);
						icons.Add(key, tray);
					}
					tray.Added = true;
					Apply(tray, ref nid);
					tray.Icon.Visible = true;
					return true;
				case NIM_MODIFY:
					if (!known)
						break;
					Apply(tray, ref nid);
					return true;
				case NIM_DELETE:
					if (!known)
						break;
					tray.Added = false;
					tray.Icon.Visible = false;
					return true;
				default:
					Exports.SetError(Exports.ErrorInvalidParameter);
					return false;
			}
			Exports.SetError(Exports.ErrorFileNotFound);
			return false;
		}

		static TrayIcon Create(IntPtr hWnd, uint id)
		{
			TrayIcon tray = new TrayIcon();
			tray.Window = hWnd;
			tray.Id = id;
			tray.Icon = new NotifyIcon();
			// Mono's NotifyIcon finalizer fails once the display is gone, so an icon left at exit
			// is not finalized.
			GC.SuppressFinalize(tray.Icon);

			tray.Icon.MouseMove += (sender, e) => Callback(tray, WM_MOUSEMOVE);
			tray.Icon.MouseDown += (sender, e) => Callback(tray, (e.Button == MouseButtons.Right) ? WM_RBUTTONDOWN : WM_LBUTTONDOWN);
			tray.Icon.MouseUp += (sender, e) => Callback(tray, (e.Button == MouseButtons.Right) ? WM_RBUTTONUP : WM_LBUTTONUP);
			tray.Icon.MouseDoubleClick += (sender, e) => Callback(tray, (e.Button == MouseButtons.Right) ? WM_RBUTTONDBLCLK : WM_LBUTTONDBLCLK);
			tray.Icon.BalloonTipShown += (sender, e) => { tray.Balloon = true; Callback(tray, NIN_BALLOONSHOW); };
			tray.Icon.BalloonTipClosed += (sender, e) => { if (tray.Balloon) Callback(tray, NIN_BALLOONTIMEOUT); tray.Balloon = false; };
			tray.Icon.BalloonTipClicked += (sender, e) => { tray.Balloon = false; Callback(tray, NIN_BALLOONUSERCLICK); };
			return tray;
		}

		/// <summary>
		/// Takes the fields that uFlags names; NIF_INFO with a text raises the balloon.
		/// </summary>
		static void Apply(TrayIcon tray, ref NOTIFYICONDATAW nid)
		{
			if ((nid.uFlags & NIF_MESSAGE) != 0)
				tray.CallbackMessage = nid.uCallbackMessage;
			if ((nid.uFlags & NIF_ICON) != 0)
				tray.Icon.Icon = (nid.hIcon != IntPtr.Zero) ? Icon.FromHandle(nid.hIcon) : null;
			if ((nid.uFlags & NIF_TIP) != 0)
			{
				string tip = nid.szTip ?? String.Empty;
				tray.Icon.Text = (tip.Length > MaxNotifyIconText) ? tip.Substring(0, MaxNotifyIconText) : tip;
			}
			if (((nid.uFlags & NIF_INFO) != 0) && !String.IsNullOrEmpty(nid.szInfo))
			{
				ToolTipIcon icon;
				switch (nid.dwInfoFlags & 0xF)
				{
					case 1: icon = ToolTipIcon.Info; break;
					case 2: icon = ToolTipIcon.Warning; break;
					case 3: icon = ToolTipIcon.Error; break;
					default: icon = ToolTipIcon.None; break;
				}
				tray.Icon.ShowBalloonTip(nid.uTimeoutOrVersion, nid.szInfoTitle ?? String.Empty, nid.szInfo, icon);
			}
		}

		static void Callback(TrayIcon tray, int what)
		{
			if ((tray.CallbackMessage == 0) || !User32.IsWindow(tray.Window))
				return;
			if (what != WM_MOUSEMOVE)
				Menus.GiveHandles(tray.Window);
			User32.PostMessage(tray.Window, tray.CallbackMessage, new IntPtr(tray.Id), new IntPtr(what));
		}
	}
}
