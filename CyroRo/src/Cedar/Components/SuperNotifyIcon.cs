/*
 * Shows an icon with a tooltip, a context menu and balloon messages in the Windows notification
 * area by calling Shell_NotifyIcon through a hidden NativeWindow that receives the shell's
 * callback messages. The property setters and balloon calls end in ShowNotification or
 * QueueBaloon. These build a NOTIFYICONDATA from the current icon and tooltip, then add, update or
 * remove the icon depending on whether the shell already holds it. HandleWndProc decodes incoming
 * callback messages into mouse events, context menu display and balloon-hide handling. Balloons
 * are shown one at a time; extra ones wait in a queue, and the next is shown when the current one
 * is hidden by the shell or by a timer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections.Generic;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;
using Soldetix.Raldalor.Win32;
using Soldetix.Raldalor.Win32.Enums;
using Soldetix.Raldalor.Win32.Libs;
using Soldetix.Raldalor.Win32.Structs;
using Soldetix.Raldalor.Framework;

namespace Cedar.Components
{
  /// <summary>A component that behave like standard Windows tray icon</summary>
  public sealed class SuperNotifyIcon : Component
  {
    /// <summary>
    /// Upper bound enforced by the Tooltip setter; a longer string throws rather than being cut.
    /// </summary>
    public const int MaxTooltipLength = 127;

    /// <summary>Directly occurs when the icon is clicked.</summary>
    public event EventHandler Click;
    /// <summary>Directly occurs when the icon is double-clicked.</summary>
    public event EventHandler DoubleClick;
    /// <summary>Directly occurs when the mouse is on the icon and a mouse button is pressed.</summary>
    public event MouseEventHandler MouseDown;
    /// <summary>Directly occurs when the mouse is on the icon and is moved.</summary>
    public event MouseEventHandler MouseMove;
    /// <summary>Directly occurs when the mouse is on the icon and a mouse button is released.</summary>
    public event MouseEventHandler MouseUp;
    /// <summary>Directly occurs before the context menu is shown.</summary>
    public event EventHandler ContextMenuAboutToShow;

    /// <summary>
    /// Private message id the shell posts back to the hidden window for this icon; its LParam
    /// carries the mouse or balloon notification that HandleWndProc decodes.
    /// </summary>
    private const int MsgCallback = 0x8000;
    /// <summary>
    /// Registered once per process; Windows broadcasts this message to top-level windows when the
    /// taskbar is recreated, and icons must then be added again.
    /// </summary>
    private static int MsgTaskbarCreated = LibUserEx.RegisterWindowMessage("TaskbarCreated");

    /// <summary>
    /// Shared counter that gives each instance its own uID; the first instance gets 1.
    /// </summary>
    private static int iconIdentifier = 0;

    /// <summary>
    /// True while the shell holds the icon; ApplyNotification uses it to choose add or update, and
    /// HandleTaskbarCreated resets it.
    /// </summary>
    private bool addedToArea = false;
    private int iconId;

    // Occured props
    private Icon icon = null;
    private bool visible = false;
    private bool balloonShowFlag = false;     // true, while we are showing a balloon
    /// <summary>
    /// Set by a double-click so that the following button-up raises MouseUp but not Click.
    /// </summary>
    private bool isDoubleClick = false;
    private string tooltip = null;
    private ContextMenu contextMenu = null;

    private NotificationWindow notificationWindow;
    /// <summary>
    /// Balloons that wait while another one is shown; RequeueBalloons drains them one at a time.
    /// </summary>
    private Queue<BalloonItem> balloonQueue;
    /// <summary>
    /// Created on first use; it hides the current balloon if the shell has not reported it gone.
    /// </summary>
    private Timer balloonTimer;
    /// <summary>
    /// Becomes true the first time the timer hides a balloon; from then on HandleBalloonHide
    /// ignores the shell's balloon notifications, and only the timer ends balloons.
    /// </summary>
    bool disposalManagedByTimer = false;

    /// <summary>
    /// The timer is started or stopped only on an actual change, so setting the same value again
    /// does not restart the countdown.
    /// </summary>
    private bool BalloonShowFlag {
      get {
        return balloonShowFlag;
      }
      set {
        if ( balloonShowFlag == value) return;

        balloonShowFlag = value;
        this.EnableBalloonTimer(balloonShowFlag);
      }
    }

    private void EnableBalloonTimer(bool enable)
    {
      if ( enable ) {
        EnsureBalloonTimer();
        balloonTimer.Enabled = true;
      } else if ( balloonTimer != null ) {
        balloonTimer.Enabled = false;
      }
    }

    /// <summary>
    /// Lazily builds a Windows Forms timer with a 25-second interval, left disabled until
    /// EnableBalloonTimer turns it on.
    /// </summary>
    private void EnsureBalloonTimer()
    {
      if ( balloonTimer == null ) {
        balloonTimer = new Timer();
        balloonTimer.Enabled = false;
        balloonTimer.Interval = 25000;
        balloonTimer.Tick += new EventHandler(balloonTimer_Tick);
      }
    }

    private void balloonTimer_Tick(object sender, EventArgs e)
    {
      // The tick counts as a hide, which also shows the next queued balloon and so restarts the
      // timer if there is one.
      HandleBalloonHide(true);
    }

    /// <summary>default Ctor</summary>
    public SuperNotifyIcon()
    {
      // The static counter is incremented before it is read, so ids start at 1.
      this.iconId = iconIdentifier = iconIdentifier + 1;
      this.icon = null;
      this.tooltip = null;
      this.contextMenu = null;
      this.isDoubleClick = false;

      // The window object exists from construction, but its native handle is created only when the
      // icon is first shown or a balloon is queued.
      this.notificationWindow = new NotificationWindow(this);
      this.balloonQueue = new Queue<BalloonItem>(5);
      this.balloonTimer = null;
      this.disposalManagedByTimer = false;
    }

    /// <summary>Convenience Ctor</summary>
    public SuperNotifyIcon(IContainer container) : this()
    {
      container.Add(this);
    }

    protected override void Dispose(bool disposing)
    {
      // With disposing true, the timer is stopped and disposed, the icon and tooltip are cleared,
      // and ShowNotification(false) removes the icon from the area before the handle is released;
      // otherwise a destroy message is only posted to the hidden window.
      if ( disposing ) {
        if ( balloonTimer != null ) {
          balloonTimer.Enabled = false;
          Disposer.Dispose(ref balloonTimer);
        }
        if ( notificationWindow != null ) {
          icon = null;
          tooltip = String.Empty;
          ShowNotification(false);
          // Released rather than destroyed: Mono destroys only windows that belong to a control,
          // and the hidden window ends with the process.
          notificationWindow.ReleaseHandle();
          notificationWindow = null;
          contextMenu = null;
        }
      } else {
        if ( notificationWindow != null && notificationWindow.Handle != IntPtr.Zero ) {
          LibUserEx.PostMessage(notificationWindow.Handle, WmMessage.Destroy);
          notificationWindow.ReleaseHandle();
        }
      }
      base.Dispose(disposing);
    }

    private void OnClick(EventArgs args)
    {
      if ( Click != null ) {
        Click(this, args);
      }
    }

    private void OnDoubleClick(EventArgs args)
    {
      if ( DoubleClick != null ) {
        DoubleClick(this, args);
      }
    }

    private void OnMouseDown(MouseEventArgs args)
    {
      if ( MouseDown != null ) {
        MouseDown(this, args);
      }
    }

    private void OnMouseMove(MouseEventArgs args)
    {
      if ( MouseMove != null ) {
        MouseMove(this, args);
      }
    }

    private void OnMouseUp(MouseEventArgs args)
    {
      if ( MouseUp != null ) {
        MouseUp(this, args);
      }
    }

    private void OnContextMenuAboutToShow()
    {
      if ( ContextMenuAboutToShow != null ) {
        ContextMenuAboutToShow(this, EventArgs.Empty);
      }
    }

    public ContextMenu ContextMenu {
      get { return contextMenu; }
      set { contextMenu = value; }
    }

    [ Localizable(true), DefaultValue(false) ]
    public bool Visible {
      get {
        return visible;
      }
      set {
        // The shell is called only when the effective visibility differs from what the area holds.
        visible = value;
        ReassureVisibility(false);
      }
    }

    [ Browsable(false) ]
    public bool EffectiveVisibility {
      // The icon stays in the area while a balloon is shown or waiting, even with Visible false,
      // so balloons can appear from a hidden icon.
      get { return visible || BalloonShowFlag || balloonQueue.Count > 0; }
    }

    private void ReassureVisibility(bool forceChange)
    {
      // forceChange re-sends the data even when presence is unchanged, so a new icon or tooltip
      // reaches the shell; otherwise the shell is called only to add or remove the icon.
      if ( forceChange || EffectiveVisibility != addedToArea) {
        ShowNotification(EffectiveVisibility);
      }
    }

    public Icon Icon {
      get {
        return icon;
      }
      set {
        // A new icon forces an update; the same icon only corrects presence.
        if ( icon != value ) {
          icon = value;
          ReassureVisibility(true);
          return;
        }
        ReassureVisibility(false);
      }
    }

    [ Localizable(true) ]
    public string Tooltip {
      get {
        return tooltip;
      }
      set {
        // null is stored as an empty string, which PrepareNotificationData sends without NIF_TIP.
        string newValue = value ?? String.Empty;
        if ( newValue != tooltip ) {
          // Only changed values are checked: a 128-character string throws and leaves the old
          // tooltip in place.
          if ( newValue.Length > MaxTooltipLength ) {
            throw new ApplicationException(string.Format("Max length of tooltip string is {0} characters.", MaxTooltipLength));
          }

          tooltip = newValue;
          ReassureVisibility(true);
          return;
        }
        ReassureVisibility(false);
      }
    }

    /// <summary>
    /// mouse down
    /// </summary>
    private void HandleMouseDown(MouseButtons button, int clicks)
    {
      // The shell sends a separate double-click message; it raises DoubleClick before MouseDown
      // and marks the click so that the next button-up does not raise Click.
      if ( clicks == 2 ) {
        OnDoubleClick(EventArgs.Empty);
        isDoubleClick = true;
      }
      OnMouseDown(new MouseEventArgs(button, clicks, 0, 0, 0));
    }

    /// <summary>
    /// mouse move
    /// </summary>
    private void HandleMouseMove()
    {
      // The callback carries no position, so the coordinates are zero and the buttons are read
      // from the current mouse state.
      OnMouseMove(new MouseEventArgs(Control.MouseButtons, 0, 0, 0, 0));
    }

    /// <summary>
    /// mouse up
    /// </summary>
    private void HandleMouseUp(MouseButtons button)
    {
      OnMouseUp(new MouseEventArgs(button, 0, 0, 0, 0));
      // Trace: down, then up raises Click; double-click raises DoubleClick and sets the flag; the
      // next up raises only MouseUp and clears it.
      if ( !isDoubleClick ) {
        OnClick(EventArgs.Empty);
      }
      isDoubleClick = false;
    }

    /// <summary>
    /// balloon hide
    /// </summary>
    private void HandleBalloonHide(bool calledByTimer)
    {
      // Once the timer has taken over, shell notifications are ignored; a timer tick always
      // proceeds.
      if ( disposalManagedByTimer && !calledByTimer ) {
        return;
      }
      if ( calledByTimer ) {
        disposalManagedByTimer = true;
      }

      // Clearing the flag first lets RequeueBalloons take the show path instead of queuing again;
      // the icon is then removed if nothing else keeps it visible.
      BalloonShowFlag = false;
      RequeueBalloons();
      ReassureVisibility(false);
    }

    private void HandleTaskbarCreated()
    {
      // the taskbar was recreated, so the icon has to be added again
      addedToArea = false;
      // With addedToArea cleared, either the next queued balloon or ReassureVisibility adds the
      // icon anew with a Shell_NotifyIcon add.
      BalloonShowFlag = false;
      RequeueBalloons();
      ReassureVisibility(false);
    }

    /// <summary>
    /// window procedure
    /// </summary>
    private bool HandleWndProc(ref Message msg)
    {
      // Returns true when the message is consumed, so NotificationWindow skips default processing;
      // for the callback message the shell puts the mouse message or balloon notification in
      // LParam.
      if ( msg.Msg == MsgCallback ) {
        switch ( (WmMessage) (int) msg.LParam ) {
          case WmMessage.MouseMove:
            HandleMouseMove();
            break;
          case WmMessage.LButtonDown:
            HandleMouseDown(MouseButtons.Left, 1);
            break;
          case WmMessage.LButtonUp:
            HandleMouseUp(MouseButtons.Left);
            break;
          case WmMessage.LButtonDblClk:
            HandleMouseDown(MouseButtons.Left, 2);
            break;
          case WmMessage.RButtonDown:
            HandleMouseDown(MouseButtons.Right, 1);
            break;
          case WmMessage.RButtonUp:
            // The menu is tracked before MouseUp and Click are raised, so those events follow the
            // menu's closing.
            ShowContextMenu();
            HandleMouseUp(MouseButtons.Right);
            break;
          case WmMessage.RButtonDblClk:
            HandleMouseDown(MouseButtons.Right, 2);
            break;
          default:
            // Not a mouse message, so it is read as a balloon notification: show is acknowledged,
            // while hide, timeout and click all end the balloon; anything else gets default
            // processing.
            switch ( (NinMessages)(int)msg.LParam ) {
            case NinMessages.NIN_BALLOONSHOW:
              break;
            case NinMessages.NIN_BALLOONHIDE:
            case NinMessages.NIN_BALLOONTIMEOUT:
            case NinMessages.NIN_BALLOONUSERCLICK:
              HandleBalloonHide(false);
              break;
            default:
              return false;
            }
            break;
        }
        return true;
      }

      // A WM_COMMAND with zero LParam comes from a menu, here the context menu tracked with this
      // window as owner, and is forwarded to the application form; it counts as handled even when
      // no form is set.
      if ( (msg.Msg == (int) WmMessage.Command) && (msg.LParam == IntPtr.Zero) ) {
        if ( FrameworkCtx.AppForm != null ) {
          LibUserEx.SendMessage(FrameworkCtx.AppForm.Handle, (WmMessage) msg.Msg, msg.WParam, msg.LParam);
        }
        return true;    // "handled"
      }

      if ( msg.Msg == MsgTaskbarCreated ) {
        HandleTaskbarCreated();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Shows the context menu at the cursor position.
    /// 
    /// http://support.microsoft.com/default.aspx?scid=http://support.microsoft.com:80/support/kb/articles/Q135/7/88.ASP
    /// </summary>
    private void ShowContextMenu()
    {
      if ( contextMenu == null ) {
        return;
      }

      // The cursor position is read before the window is brought to the foreground; if that fails,
      // no menu appears. The foreground switch and the null message posted after tracking let the
      // menu close when the user clicks elsewhere.
      POINT pt = LibUserEx.GetCursorPos();
      if ( LibUserEx.SetForegroundWindowEx(notificationWindow.Handle) == false ) {
        return;
      }

      // Raised just before tracking, so handlers can change the items.
      OnContextMenuAboutToShow();
      LibUserEx.TrackPopupMenuEx(contextMenu.Handle, TpmFlags.Vertical, pt, notificationWindow.Handle);
      LibUserEx.PostMessage(notificationWindow.Handle, WmMessage.Null);
    }

    public void QueueBaloon(string title, string body, NiifFlags iconType)
    {
      // Public entry point; the private overload validates the item.
      QueueBaloon(new BalloonItem() { 
        Title = title, Body = body, IconType = iconType
      });
    }

    #region class BalloonItem
    class BalloonItem
    {
      internal string Title;
      internal string Body;
      internal NiifFlags IconType;
    }
    #endregion class BalloonItem

    private void QueueBaloon(BalloonItem balloonItem)
    {
      // Title and body must be non-empty and the icon type must have a bit inside the icon mask;
      // otherwise it throws before anything is queued.
      if ( balloonItem == null ) {
        throw RaldalorAssert.ParameterIsNull("SuperNotifyIcon.QueueBaloon", "balloonItem");
      }
      if ( String.IsNullOrEmpty(balloonItem.Title) ) {
        throw RaldalorAssert.StringParameterIsNull("SuperNotifyIcon.QueueBaloon", "balloonItem.Title");
      }
      if ( String.IsNullOrEmpty(balloonItem.Body) ) {
        throw RaldalorAssert.StringParameterIsNull("SuperNotifyIcon.QueueBaloon", "balloonItem.Body");
      }
      if ( ( balloonItem.IconType & NiifFlags.NIIF_ICON_MASK ) == 0 ) {
        throw new ApplicationException("SuperNotifyIcon.QueueBaloon :: Invalid NiifFlag");
      }

      lock ( this ) {
        // If a balloon is already shown, the item waits; otherwise it is sent with NIF_INFO at
        // once, and the flag starts the 25-second timer.
        if ( BalloonShowFlag ) {
          balloonQueue.Enqueue(balloonItem);
        } else {
          // The handle must exist before PrepareNotificationData copies it into hwnd.
          MakeNotificationWindow();

          NOTIFYICONDATA nid = PrepareNotificationData();
          nid.szInfoTitle = balloonItem.Title;
          nid.szInfo = balloonItem.Body;
          nid.dwInfoFlags = balloonItem.IconType;
          // Requested display time in milliseconds, shorter than the timer's 25 seconds.
          nid.uTimeoutOrVersion = 18000;

          // http://msdn.microsoft.com/library/default.asp?url=/library/en-us/shellcc/platform/shell/reference/structures/notifyicondata.asp
          nid.uFlags |= NifFlags.NIF_INFO;

          // Sent as a show even when Visible is false; ApplyNotification adds or updates the icon
          // only if an icon is set.
          ApplyNotification(true, ref nid);
          BalloonShowFlag = true;
        }
      }
    }

    private void ShowNotification(bool fShow)
    {
      // No shell calls are made in the designer.
      if ( DesignMode ) {
        return;
      }

      lock ( this ) {
        MakeNotificationWindow();
        NOTIFYICONDATA nid = PrepareNotificationData();
        ApplyNotification(fShow, ref nid);
      }
    }

    /// <summary>Make Window for receiving the Notification Event </summary>
    private void MakeNotificationWindow()
    {
      if ( notificationWindow.Handle == IntPtr.Zero ) {
        // An empty caption, as Mono's window creation does not accept a null one.
        notificationWindow.CreateHandle(new CreateParams() { Caption = String.Empty });
      }
    }

    /// <summary> Apply Notification data </summary>
    private void ApplyNotification(bool fShow, ref NOTIFYICONDATA nid)
    {
      // addedToArea selects add on the first call and update afterwards; a show request without an
      // icon is treated like a hide.
      if ( fShow && icon != null ) {
        if ( addedToArea == false ) {
          LibShellEx.Shell_NotifyIcon_Add(ref nid);
        } else {
          LibShellEx.Shell_NotifyIcon_Update(ref nid);
        }
        addedToArea = true;
      } else {
        if ( addedToArea ) {
          LibShellEx.Shell_NotifyIcon_Remove(ref nid);
          addedToArea = false;
        }
      }
    }

    private NOTIFYICONDATA PrepareNotificationData()
    {
      NOTIFYICONDATA nid = new NOTIFYICONDATA();
      // cbSize gives the shell the structure size; hwnd and uID identify this icon in every add,
      // update and remove.
      nid.cbSize = Marshal.SizeOf(typeof(NOTIFYICONDATA));
      nid.hwnd = notificationWindow.Handle;
      nid.uID = iconId;
      nid.uCallbackMessage = MsgCallback;
      // NIF_MESSAGE is always set so that the shell keeps posting MsgCallback; the icon and tip
      // flags are added only for values that are present.
      nid.uFlags = NifFlags.NIF_MESSAGE;

      if ( icon != null ) {
        nid.hIcon = icon.Handle;
        nid.uFlags |= NifFlags.NIF_ICON;
      } else {
        nid.hIcon = IntPtr.Zero;
      }

      if ( tooltip != null && tooltip.Length != 0 ) {
        nid.szTip = tooltip;
        nid.uFlags |= NifFlags.NIF_TIP;
      }

      return nid;
    }

    private void RequeueBalloons()
    {
      // Moves at most one item: QueueBaloon shows it, and the next item waits for that balloon's
      // hide.
      if ( balloonQueue.Count > 0 ) {
        QueueBaloon(balloonQueue.Dequeue());
      }
    }


    #region class NotificationWindow
    /// <summary>
    /// Window to receive notification messages for SuperNotifyIcon.
    /// </summary>
    private class NotificationWindow : NativeWindow
    {
      /// <summary>
      /// Back reference used to route every message to the owning icon.
      /// </summary>
      private SuperNotifyIcon notifyIcon;

      /// <summary>Constructor.</summary>
      internal NotificationWindow(SuperNotifyIcon nIcon)
      {
        this.notifyIcon = nIcon;
      }

      ~NotificationWindow()
      {
        if ( Handle != IntPtr.Zero ) {
          // The window is destroyed by posting a message rather than directly, since a finalizer
          // runs on a different thread from the window.
          LibUserEx.PostMessage(Handle, WmMessage.Destroy);
        }
      }

      protected override void OnThreadException(Exception e)
      {
        // Exceptions from handlers reached through WndProc go to the application's ThreadException
        // handling.
        Application.OnThreadException(e);
      }

      protected override void WndProc(ref Message msg)
      {
        // Only messages that HandleWndProc did not consume get default processing.
        if ( notifyIcon.HandleWndProc(ref msg) == false ) {
          base.WndProc(ref msg);
        }
      }
    }
    #endregion class NotificationWindow
  }
}
