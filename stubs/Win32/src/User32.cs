// A stand-in for the Windows API under Mono on Linux; it is not the real user32. The window
// functions act on the real Windows Forms windows (Control.FromHandle, NativeWindow.FromHandle),
// and messages go through Mono's own message handling (its internal XplatUI.SendMessage and
// PostMessage), which hands them to the window's WndProc.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Win32StandIn
{
	static class User32
	{
		const int GWL_STYLE = -16;
		const int GWL_EXSTYLE = -20;
		const int ERROR_INVALID_INDEX = 1413;
		const int WS_VISIBLE = 0x10000000;
		const int WS_MINIMIZE = 0x20000000;
		const int TVS_NOSCROLL = 0x2000;
		const int GW_OWNER = 4;
		const int WM_COMMAND = 0x0111;
		const int IDI_QUESTION = 32514;

		const BindingFlags AnyStatic = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Type xplatUI = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI", true);
		static readonly Type msgType = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg", true);
		static readonly MethodInfo xSendMessage = xplatUI.GetMethod("SendMessage", AnyStatic, null, new Type[] { typeof(IntPtr), msgType, typeof(IntPtr), typeof(IntPtr) }, null);
		static readonly MethodInfo xPostMessage = xplatUI.GetMethod("PostMessage", AnyStatic, null, new Type[] { typeof(IntPtr), msgType, typeof(IntPtr), typeof(IntPtr) }, null);
		static readonly MethodInfo xIsVisible = xplatUI.GetMethod("IsVisible", AnyStatic, null, new Type[] { typeof(IntPtr) }, null);
		static readonly Type controlWindow = typeof(Control).GetNestedType("ControlNativeWindow", BindingFlags.NonPublic);
		static readonly FieldInfo x11Display = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11", true).GetField("DisplayHandle", AnyStatic);
		static readonly Type hwndType = typeof(Control).Assembly.GetType("System.Windows.Forms.Hwnd", true);
		static readonly MethodInfo hwndOf = hwndType.GetMethod("ObjectFromHandle", AnyStatic);
		static readonly FieldInfo wholeWindow = hwndType.GetField("whole_window", BindingFlags.Instance | BindingFlags.NonPublic);
		static readonly PropertyInfo createParams = typeof(Control).GetProperty("CreateParams", BindingFlags.Instance | BindingFlags.NonPublic);

		/// <summary>
		/// GWL_STYLE and GWL_EXSTYLE per window, so a value set is the value read.
		/// </summary>
		static readonly Dictionary<IntPtr, int[]> styles = new Dictionary<IntPtr, int[]>();
		static readonly Dictionary<string, int> registeredMessages = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

		#region windows

		/// <summary>
		/// The control of a window handle; null for a window of a NativeWindow subclass (Mono's
		/// Control.FromHandle fails on those) and for a handle that is no window.
		/// </summary>
		internal static Control ControlOf(IntPtr hWnd)
		{
			NativeWindow window = (hWnd == IntPtr.Zero) ? null : NativeWindow.FromHandle(hWnd);
			return controlWindow.IsInstanceOfType(window) ? Control.FromHandle(hWnd) : null;
		}

		internal static bool IsWindow(IntPtr hWnd)
		{
			return (hWnd != IntPtr.Zero) && (NativeWindow.FromHandle(hWnd) != null);
		}

		/// <summary>
		/// The control of a window handle, or null with ERROR_INVALID_WINDOW_HANDLE set.
		/// </summary>
		static Control ValidControl(IntPtr hWnd)
		{
			Control c = ControlOf(hWnd);
			if (c == null)
				Exports.SetError(Exports.ErrorInvalidWindowHandle);
			return c;
		}

		static object Invoke(MethodInfo method, params object[] args)
		{
			try
			{
				return method.Invoke(null, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		internal static bool IsWindowVisible(IntPtr hWnd)
		{
			Control c = ControlOf(hWnd);
			if (c != null)
				return c.Visible;
			return IsWindow(hWnd) && (bool)Invoke(xIsVisible, hWnd);
		}

		internal static bool IsIconic(IntPtr hWnd)
		{
			Form f = ControlOf(hWnd) as Form;
			return (f != null) && (f.WindowState == FormWindowState.Minimized);
		}

		/// <summary>
		/// Returns whether the window was visible before. SW_HIDE (0) hides the window, SW_SHOW
		/// shows it.
		/// </summary>
		internal static bool ShowWindow(IntPtr hWnd, int nCmdShow)
		{
			Control c = ValidControl(hWnd);
			if (c == null)
				return false;
			bool wasVisible = c.Visible;
			c.Visible = nCmdShow != 0;
			if ((c is Form) && (c.Parent == null) && (wasVisible != c.Visible))
				WaitForWindowManager(c.Handle, c.Visible);
			return wasVisible;
		}

		/// <summary>
		/// Waits, a second at most, until the window manager has taken up a shown top-level window
		/// or let go of a hidden one, as ShowWindow on Windows returns once that is done. Without
		/// the wait, a hide that follows a show reaches the X server before the window manager maps
		/// the window, which it then maps all the same.
		/// </summary>
		static void WaitForWindowManager(IntPtr hWnd, bool shown)
		{
			IntPtr display = (IntPtr)x11Display.GetValue(null);
			if (XGetSelectionOwner(display, XInternAtom(display, "WM_S0", false)) == IntPtr.Zero)
				return;
			IntPtr window = (IntPtr)wholeWindow.GetValue(hwndOf.Invoke(null, new object[] { hWnd }));
			IntPtr wmState = XInternAtom(display, "WM_STATE", false);
			for (int i = 0; (i < 100) && ((WmState(display, window, wmState) != 0) != shown); i++)
				System.Threading.Thread.Sleep(10);
		}

		/// <summary>
		/// The ICCCM WM_STATE of the window: 0 withdrawn (or none), 1 normal, 3 iconic.
		/// </summary>
		static int WmState(IntPtr display, IntPtr window, IntPtr wmState)
		{
			IntPtr type, items, after, data;
			int format;
			if ((XGetWindowProperty(display, window, wmState, IntPtr.Zero, new IntPtr(1), false, wmState,
				out type, out format, out items, out after, out data) != 0) || (data == IntPtr.Zero))
				return 0;
			int state = (items != IntPtr.Zero) ? Marshal.ReadInt32(data) : 0;
			XFree(data);
			return state;
		}

		[DllImport("libX11")]
		static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
		[DllImport("libX11")]
		static extern IntPtr XGetSelectionOwner(IntPtr display, IntPtr selection);
		[DllImport("libX11")]
		static extern int XGetWindowProperty(IntPtr display, IntPtr window, IntPtr property, IntPtr offset, IntPtr length,
			bool delete, IntPtr type, out IntPtr actualType, out int actualFormat, out IntPtr items, out IntPtr bytesAfter, out IntPtr data);
		[DllImport("libX11")]
		static extern int XFree(IntPtr data);

		static void WriteRect(IntPtr rect, Rectangle r)
		{
			Marshal.WriteInt32(rect, 0, r.Left);
			Marshal.WriteInt32(rect, 4, r.Top);
			Marshal.WriteInt32(rect, 8, r.Right);
			Marshal.WriteInt32(rect, 12, r.Bottom);
		}

		/// <summary>
		/// The window's bounds in screen coordinates.
		/// </summary>
		internal static bool GetWindowRect(IntPtr hWnd, IntPtr rect)
		{
			Control c = ValidControl(hWnd);
			if (c == null)
				return false;
			WriteRect(rect, (c.Parent == null) ? c.Bounds : c.Parent.RectangleToScreen(c.Bounds));
			return true;
		}

		internal static bool GetClientRect(IntPtr hWnd, IntPtr rect)
		{
			Control c = ValidControl(hWnd);
			if (c == null)
				return false;
			WriteRect(rect, new Rectangle(Point.Empty, c.ClientSize));
			return true;
		}

		/// <summary>
		/// Top-level windows move in screen coordinates, child windows in their parent's client
		/// coordinates, as Control.Bounds does.
		/// </summary>
		internal static bool MoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint)
		{
			Control c = ValidControl(hWnd);
			if (c == null)
				return false;
			c.Bounds = new Rectangle(x, y, width, height);
			if (repaint)
				c.Refresh();
			return true;
		}

		/// <summary>
		/// The styles a window starts with are those of its CreateParams; the visible and minimised
		/// bits of GWL_STYLE always follow the window's real state.
		/// </summary>
		static int[] StylesOf(Control c)
		{
			int[] s;
			if (!styles.TryGetValue(c.Handle, out s))
			{
				CreateParams cp = (CreateParams)createParams.GetValue(c, null);
				s = new int[] { cp.Style, cp.ExStyle };
				IntPtr handle = c.Handle;
				styles[handle] = s;
				c.HandleDestroyed += (sender, e) => styles.Remove(handle);
			}
			s[0] = (s[0] & ~(WS_VISIBLE | WS_MINIMIZE)) | (c.Visible ? WS_VISIBLE : 0) | (IsIconic(c.Handle) ? WS_MINIMIZE : 0);
			return s;
		}

		internal static int GetWindowLong(IntPtr hWnd, int nIndex)
		{
			Control c = ValidControl(hWnd);
			if (c == null)
				return 0;
			if ((nIndex != GWL_STYLE) && (nIndex != GWL_EXSTYLE))
			{
				Exports.SetError(ERROR_INVALID_INDEX);
				return 0;
			}
			return StylesOf(c)[(nIndex == GWL_STYLE) ? 0 : 1];
		}

		/// <summary>
		/// Returns the previous value. A tree view's TVS_NOSCROLL turns its scrolling off, as it does
		/// on Windows.
		/// </summary>
		internal static int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong)
		{
			Control c = ValidControl(hWnd);
			if (c == null)
				return 0;
			if ((nIndex != GWL_STYLE) && (nIndex != GWL_EXSTYLE))
			{
				Exports.SetError(ERROR_INVALID_INDEX);
				return 0;
			}
			int[] s = StylesOf(c);
			int i = (nIndex == GWL_STYLE) ? 0 : 1;
			int previous = s[i];
			s[i] = dwNewLong;
			TreeView tree = c as TreeView;
			if ((tree != null) && (nIndex == GWL_STYLE))
				tree.Scrollable = (dwNewLong & TVS_NOSCROLL) == 0;
			return previous;
		}

		/// <summary>
		/// GW_OWNER gives a form's owner form.
		/// </summary>
		internal static IntPtr GetWindow(IntPtr hWnd, uint uCmd)
		{
			Control c = ValidControl(hWnd);
			if (c == null)
				return IntPtr.Zero;
			if (uCmd == GW_OWNER)
			{
				Form f = c as Form;
				return ((f != null) && (f.Owner != null)) ? f.Owner.Handle : IntPtr.Zero;
			}
			Exports.SetError(Exports.ErrorInvalidParameter);
			return IntPtr.Zero;
		}

		/// <summary>
		/// A Windows Forms message box has the Windows dialog class "#32770"; every other window the
		/// Windows Forms window class.
		/// </summary>
		internal static int GetClassName(IntPtr hWnd, IntPtr buffer, int max)
		{
			if (!IsWindow(hWnd))
			{
				Exports.SetError(Exports.ErrorInvalidWindowHandle);
				return 0;
			}
			Control c = ControlOf(hWnd);
			string name = ((c != null) && (c.GetType().FullName == "System.Windows.Forms.MessageBox+MessageBoxForm")) ? "#32770" : "WindowsForms10.Window.8.app.0";
			if (max <= 0)
			{
				Exports.SetError(Exports.ErrorInvalidParameter);
				return 0;
			}
			int count = Math.Min(name.Length, max - 1);
			for (int i = 0; i < count; i++)
				Marshal.WriteInt16(buffer, 2 * i, name[i]);
			Marshal.WriteInt16(buffer, 2 * count, 0);
			return count;
		}

		internal static bool SetForegroundWindow(IntPtr hWnd)
		{
			if (!IsWindow(hWnd))
				return false;
			Control c = ControlOf(hWnd);
			Form f = (c != null) ? c.FindForm() : null;
			if (f != null)
				f.Activate();
			return true;
		}

		delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

		/// <summary>
		/// Enumerates the open forms of the calling thread (a form of another thread is invoke
		/// required from here) until the callback returns false.
		/// </summary>
		internal static bool EnumThreadWindows(uint threadId, IntPtr proc, IntPtr lParam)
		{
			if (threadId != Exports.GetCurrentThreadId())
				return true;
			List<Form> forms = new List<Form>();
			foreach (Form f in Application.OpenForms)
				if (!f.InvokeRequired && f.IsHandleCreated)
					forms.Add(f);
			foreach (Form f in forms)
				if (!(bool)Exports.CallBack(proc, typeof(EnumWindowsProc), f.Handle, lParam))
					return false;
			return true;
		}

		#endregion windows

		#region messages

		/// <summary>
		/// Delivers the message to the window's WndProc, after the WH_CALLWNDPROC hooks of the
		/// thread; a WM_COMMAND with a zero lParam that carries a posted menu command runs that
		/// command instead.
		/// </summary>
		internal static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
		{
			if (!IsWindow(hWnd))
			{
				Exports.SetError(Exports.ErrorInvalidWindowHandle);
				return IntPtr.Zero;
			}
			Hooks.CallWndProc(hWnd, msg, wParam, lParam);
			if ((msg == WM_COMMAND) && (lParam == IntPtr.Zero) && Menus.RunCommand(wParam.ToInt32() & 0xFFFF))
				return IntPtr.Zero;
			return (IntPtr)Invoke(xSendMessage, hWnd, Enum.ToObject(msgType, msg), wParam, lParam);
		}

		/// <summary>
		/// Queues the message for the window's thread; a zero handle queues it for the calling
		/// thread.
		/// </summary>
		internal static bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
		{
			if ((hWnd != IntPtr.Zero) && !IsWindow(hWnd))
			{
				Exports.SetError(Exports.ErrorInvalidWindowHandle);
				return false;
			}
			return (bool)Invoke(xPostMessage, hWnd, Enum.ToObject(msgType, msg), wParam, lParam);
		}

		/// <summary>
		/// One number per name (case-insensitive), counting up from 0xC000.
		/// </summary>
		internal static int RegisterWindowMessage(IntPtr text)
		{
			string name = (text == IntPtr.Zero) ? null : Marshal.PtrToStringUni(text);
			if (String.IsNullOrEmpty(name))
			{
				Exports.SetError(Exports.ErrorInvalidParameter);
				return 0;
			}
			lock (registeredMessages)
			{
				int id;
				if (!registeredMessages.TryGetValue(name, out id))
				{
					id = 0xC000 + registeredMessages.Count;
					registeredMessages.Add(name, id);
				}
				return id;
			}
		}

		#endregion messages

		#region cursor, icons, message boxes

		internal static bool GetCursorPos(IntPtr point)
		{
			Point p = Control.MousePosition;
			Marshal.WriteInt32(point, 0, p.X);
			Marshal.WriteInt32(point, 4, p.Y);
			return true;
		}

		/// <summary>
		/// Only the system icon the program loads (a zero instance with IDI_QUESTION) is there to
		/// load.
		/// </summary>
		internal static IntPtr LoadIcon(IntPtr hInstance, IntPtr name)
		{
			if ((hInstance != IntPtr.Zero) || (name.ToInt32() != IDI_QUESTION))
			{
				Exports.SetError(Exports.ErrorResourceTypeNotFound);
				return IntPtr.Zero;
			}
			return SystemIcons.Question.Handle;
		}

		/// <summary>
		/// A Windows Forms message box with the buttons, icon and default button of the MB_ flags;
		/// returns the IDOK..IDNO number of the button pressed.
		/// </summary>
		internal static int MessageBox(IntPtr hWnd, IntPtr text, IntPtr caption, int type)
		{
			int buttons = type & 0xF;
			int defaultButton = (type & 0xF00) >> 8;
			if ((buttons > 5) || (defaultButton > 2))
			{
				Exports.SetError(Exports.ErrorInvalidParameter);
				return 0;
			}
			MessageBoxIcon icon;
			switch (type & 0xF0)
			{
				case 0x10: icon = MessageBoxIcon.Hand; break;
				case 0x20: icon = MessageBoxIcon.Question; break;
				case 0x30: icon = MessageBoxIcon.Exclamation; break;
				case 0x40: icon = MessageBoxIcon.Asterisk; break;
				default: icon = MessageBoxIcon.None; break;
			}
			DialogResult result = System.Windows.Forms.MessageBox.Show(ControlOf(hWnd), Marshal.PtrToStringUni(text), Marshal.PtrToStringUni(caption),
				(MessageBoxButtons)buttons, icon, (MessageBoxDefaultButton)(defaultButton << 8));
			switch (result)
			{
				case DialogResult.OK: return 1;
				case DialogResult.Cancel: return 2;
				case DialogResult.Abort: return 3;
				case DialogResult.Retry: return 4;
				case DialogResult.Ignore: return 5;
				case DialogResult.Yes: return 6;
				case DialogResult.No: return 7;
				default: return 2;
			}
		}

		#endregion cursor, icons, message boxes
	}
}
