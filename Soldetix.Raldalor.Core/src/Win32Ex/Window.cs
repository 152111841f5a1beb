/*
 * Wraps a raw window handle in a value type that calls into the user library for visibility,
 * styles, geometry, class name and icon. It also provides a RECT wrapper with size and move
 * arithmetic. Window holds only the handle, and only the class-name and dialog tests check it for
 * zero. CenterAndMove combines both types: it reads the window's rectangle, centers it in a
 * reference rectangle with Rect, and moves the window there.
 */
using System;
using System.Windows.Forms;
using Soldetix.Raldalor.Win32;
using Soldetix.Raldalor.Win32.Enums;
using Soldetix.Raldalor.Win32.Libs;
using Soldetix.Raldalor.Win32.Structs;

namespace Soldetix.Raldalor.Win32Ex
{
	public static class Wrapper
	{
		public struct Window : System.Windows.Forms.IWin32Window
		{
			IntPtr hWnd;
			public IntPtr Handle
			{
				get
				{
					return hWnd;
				}
			}


			/// <summary>
			/// The constructor is private so that FromHandle is the way to wrap a handle;
			/// default(Window) still holds a zero handle.
			/// </summary>
			Window(IntPtr handle)
			{
				hWnd = handle;
			}

			public static Window FromHandle(IntPtr handle)
			{
				return new Window(handle);
			}


			public bool IsUserVisible()
			{
				// A window counts as user-visible only when it is shown and not minimized.
				return this.IsVisible() && (!this.IsIconic());
			}


			public bool IsIconic()
			{
				return LibUserEx.IsIconic(hWnd);
			}

			public bool IsVisible()
			{
				return LibUserEx.IsWindowVisible(hWnd);
			}
			
			public void ChangeTreeViewStyle(TvsStyles stylesToAdd, TvsStyles stylesToRemove)
			{
				// Tree-view style bits are cast to window styles so they go through the same
				// read-modify-write as ChangeWindowStyle.
				this.ChangeWindowStyle((WsStyles)stylesToAdd, (WsStyles)stylesToRemove);
			}

			public WsStyles GetWindowStyle()
			{
				return LibUserEx.GetWindowStyle(hWnd);
			}

			public WsExStyles GetWindowExStyle()
			{
				return LibUserEx.GetWindowExStyle(hWnd);
			}

			public void SetWindowStyle(WsStyles style)
			{
				LibUserEx.SetWindowStyle(hWnd, style);
			}

			public void SetWindowExStyle(WsExStyles style)
			{
				LibUserEx.SetWindowExStyle(hWnd, style);
			}

			public void ChangeWindowStyle(WsStyles stylesToAdd, WsStyles stylesToRemove)
			{
				WsStyles newStyle = GetWindowStyle();
				// Adding happens before removing, so a flag present in both sets ends up removed.
				// For example, style 0101 with add 0010 and remove 0011 becomes 0111 and then
				// 0100.
				newStyle |= stylesToAdd;
				newStyle &= ~stylesToRemove;

				SetWindowStyle(newStyle);
			}

			public void ChangeWindowExStyle(WsExStyles stylesToAdd, WsExStyles stylesToRemove)
			{
				WsExStyles newStyle = GetWindowExStyle();
				newStyle |= stylesToAdd;
				newStyle &= ~stylesToRemove;

				SetWindowExStyle(newStyle);
			}


			public void GetClientRect(out RECT rect)
			{
				LibUserEx.GetClientRect(hWnd, out rect);
			}
			
			public void GetWindowRect(out RECT rect)
			{
				LibUserEx.GetWindowRect(hWnd, out rect);
			}

			// Description: MoveWindow tells Windows what the new size of each window is and says that it should redraw the screen.
			// When you move a window it is your responsibility to make sure the screen gets redrawn and this function is one way you can do it.
			public void MoveWindow(RECT rect, bool fRepaint)
			{
				// The native call takes a width and height, so the edges are converted. For
				// example, left 10 and right 110 give a width of 100.
				LibUserEx.MoveWindow(hWnd, rect.left, rect.top, rect.right - rect.left, rect.bottom - rect.top, fRepaint);
			}

			public bool ShowWindow(ShowWindowStyles swStyle)
			{
				return LibUserEx.ShowWindow(hWnd, swStyle);
			}

			public Window GetTopLevelOwner()
			{
				return FromHandle(LibUserEx.GetTopLevelOwner(hWnd));
			}

			public void CenterAndMove(RECT referenceRect)
			{
				RECT r;
				this.GetWindowRect(out r);

				Wrapper.Rect rEx = (Wrapper.Rect)r;
				// The window is moved without repainting. The message-box hook calls this while
				// the dialog handles WM_INITDIALOG.
				this.MoveWindow((RECT)rEx.CenterIn((Wrapper.Rect)referenceRect), false);  // move to reference center without repainting
			}

			public string GetWindowClassName()
			{
				// A zero handle yields an empty name without any native call.
				return (hWnd != IntPtr.Zero) ? LibUserEx.GetClassName(hWnd) : string.Empty;
			}

			public bool IsDialog()
			{
				// Dialog detection rests solely on the predefined dialog class name.
				return (hWnd != IntPtr.Zero) && (GetWindowClassName() == WindowClassNames.DialogBoxClass);  // every internal dialog is instance of the class "#32770"
			}

			public void SetIcon(SetIconType iconType, IntPtr iconHandle)
			{
				LibUserEx.SendMessage(hWnd, WmMessage.WM_SETICON, new IntPtr((int)iconType), iconHandle);
			}
		}



		/// <summary>
		/// Immutable wrapper over RECT. The move methods return new values, and explicit casts
		/// convert in both directions.
		/// </summary>
		public struct Rect
		{
			Rect(RECT native)
			{
				this.native = native;
			}


			RECT native;

			public static explicit operator RECT(Rect r)
			{
				return r.native;
			}

			public static explicit operator Rect(RECT native)
			{
				return new Rect(native);
			}


			public int Right
			{
				get
				{
					return native.right;
				}
			}
			
			public int Left
			{
				get
				{
					return native.left;
				}
			}
			
			public int Top
			{
				get
				{
					return native.top;
				}
			}
			
			public int Bottom
			{
				get
				{
					return native.bottom;
				}
			}
			
			public int Width
			{
				get
				{
					return native.right - native.left;
				}
			}
			
			public int Height
			{
				get
				{
					return native.bottom - native.top;
				}
			}



			public Rect CenterIn(Wrapper.Rect referenceRectangle)
			{
				// Centers by midpoints. A reference span of 0..200 and a width of 50 give x = (200
				// + 0 − 50) / 2 = 75, so the box spans 75..125. Integer division truncates toward
				// zero when the sum is odd.
				return this.MoveTo((referenceRectangle.Right + referenceRectangle.Left - Width) / 2, (referenceRectangle.Top + referenceRectangle.Bottom - Height) / 2);  // x = (right + left - width) / 2
			}

			public Rect MoveTo(int targetLeft, int targetTop)
			{
				// Absolute targets become offsets, so MoveBy keeps the width and height unchanged.
				return this.MoveBy(targetLeft - this.Left, targetTop - this.Top);
			}

			public Rect MoveBy(int horzOffset, int vertOffset)
			{
				RECT r;
				// Every edge shifts by the same offset, so the width and height are preserved.
				r.left = this.Left + horzOffset;
				r.right = this.Right + horzOffset;
				r.top = this.Top + vertOffset;
				r.bottom = this.Bottom + vertOffset;

				return (Rect)r;
			}
		}
	}
}
