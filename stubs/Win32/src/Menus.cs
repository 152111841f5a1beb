// A stand-in for the Windows API under Mono on Linux; it is not the real user32. Windows gives
// every menu a handle (HMENU), while Mono's Menu.Handle stays zero. The stand-in gives handles to
// the menus a window's owner holds before it hands that window a notification-area callback, and
// TrackPopupMenuEx shows such a menu with Windows Forms at the given screen point. As on Windows,
// the chosen item's command is posted to the window as WM_COMMAND (Mono's menu items have no
// command ids, so the stand-in gives one to the chosen item), and a WM_COMMAND sent on to a
// window runs it, as Windows Forms does on Windows.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Win32StandIn
{
	static class Menus
	{
		const int ERROR_INVALID_MENU_HANDLE = 1401;
		const int WM_COMMAND = 0x0111;
		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly FieldInfo menuHandle = typeof(Menu).GetField("menu_handle", BindingFlags.Instance | BindingFlags.NonPublic);
		static readonly PropertyInfo events = typeof(Component).GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic);
		static readonly object clickEvent = typeof(MenuItem).GetField("ClickEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		static readonly Dictionary<IntPtr, Menu> menus = new Dictionary<IntPtr, Menu>();
		static int lastHandle = 0x7E00;
		/// <summary>
		/// The posted commands, until a WM_COMMAND runs them.
		/// </summary>
		static readonly Dictionary<int, MenuItem> commands = new Dictionary<int, MenuItem>();
		static int lastCommand = 0x100;
		/// <summary>
		/// The window that owns a shown menu, as the popup needs a form on the screen.
		/// </summary>
		static Form menuHost;

		/// <summary>
		/// A borderless popup, which Mono makes override-redirect, so that no window manager moves
		/// it away from the point (e.g. out of a panel's strut) and the menu's pointer grab lines up.
		/// </summary>
		class MenuHost : Form
		{
			const int WS_POPUP = unchecked((int)0x80000000);
			const int WS_CAPTION = 0x00C00000;

			protected override CreateParams CreateParams
			{
				get
				{
					CreateParams cp = base.CreateParams;
					cp.Style = (cp.Style | WS_POPUP) & ~WS_CAPTION;
					return cp;
				}
			}
		}

		static void GiveHandle(Menu menu)
		{
			if ((menu == null) || (menu.Handle != IntPtr.Zero))
				return;
			IntPtr handle = new IntPtr(++lastHandle);
			menuHandle.SetValue(menu, handle);
			menus[handle] = menu;
		}

		/// <summary>
		/// Gives handles to the menus in the fields of the window's object (the control, or the
		/// NativeWindow subclass) and to the menus its fields' objects show as properties.
		/// </summary>
		internal static void GiveHandles(IntPtr hWnd)
		{
			object owner = (object)User32.ControlOf(hWnd) ?? NativeWindow.FromHandle(hWnd);
			for (Type t = (owner != null) ? owner.GetType() : null; (t != null) && (t.Assembly != typeof(Control).Assembly); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(AnyInstance))
				{
					object value = field.GetValue(owner);
					if ((value == null) || (value is Menu))
					{
						GiveHandle(value as Menu);
						continue;
					}
					foreach (PropertyInfo p in value.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
					{
						if (typeof(Menu).IsAssignableFrom(p.PropertyType) && p.CanRead && (p.GetIndexParameters().Length == 0))
							GiveHandle(p.GetValue(value, null) as Menu);
					}
				}
			}
		}

		/// <summary>
		/// Shows the context menu at the screen point and returns once it has closed. While it
		/// shows, its items' Click handlers only note the chosen item, whose command is then posted
		/// to the window.
		/// </summary>
		internal static int TrackPopupMenuEx(IntPtr hMenu, int flags, int x, int y, IntPtr hWnd, IntPtr tpm)
		{
			Menu menu;
			if (!menus.TryGetValue(hMenu, out menu) || !(menu is ContextMenu) || (menu.Handle != hMenu))
			{
				Exports.SetError(ERROR_INVALID_MENU_HANDLE);
				return 0;
			}
			if (!User32.IsWindow(hWnd))
			{
				Exports.SetError(Exports.ErrorInvalidWindowHandle);
				return 0;
			}

			if ((menuHost == null) || menuHost.IsDisposed)
			{
				menuHost = new MenuHost();
				menuHost.FormBorderStyle = FormBorderStyle.None;
				menuHost.ShowInTaskbar = false;
				menuHost.StartPosition = FormStartPosition.Manual;
				menuHost.TopMost = true;
				menuHost.Size = new Size(1, 1);
			}
			menuHost.Location = new Point(x, y);
			menuHost.Show();
			MenuItem chosen = null;
			Dictionary<MenuItem, Delegate> clicks = new Dictionary<MenuItem, Delegate>();
			HoldClicks(menu, clicks, (sender, e) => chosen = (MenuItem)sender);
			try
			{
				((ContextMenu)menu).Show(menuHost, menuHost.PointToClient(new Point(x, y)));
			}
			finally
			{
				menuHost.Hide();
				foreach (KeyValuePair<MenuItem, Delegate> click in clicks)
					((EventHandlerList)events.GetValue(click.Key, null))[clickEvent] = click.Value;
			}
			if (chosen != null)
			{
				commands[++lastCommand] = chosen;
				User32.PostMessage(hWnd, WM_COMMAND, new IntPtr(lastCommand), IntPtr.Zero);
			}
			return 1;
		}

		/// <summary>
		/// Puts the note in place of the Click handlers of the menu's items and of their submenus'
		/// items, keeping the handlers it takes.
		/// </summary>
		static void HoldClicks(Menu menu, Dictionary<MenuItem, Delegate> clicks, EventHandler note)
		{
			foreach (MenuItem item in menu.MenuItems)
			{
				EventHandlerList list = (EventHandlerList)events.GetValue(item, null);
				clicks[item] = list[clickEvent];
				list[clickEvent] = note;
				HoldClicks(item, clicks, note);
			}
		}

		/// <summary>
		/// Runs the posted command of the id; false for an id that is no posted command.
		/// </summary>
		internal static bool RunCommand(int id)
		{
			MenuItem item;
			if (!commands.TryGetValue(id, out item))
				return false;
			commands.Remove(id);
			item.PerformClick();
			return true;
		}
	}
}
