/*
 * Keeps the main MDI form, its taskbar and Alt+Tab presence and the tray icon in line with the
 * PolicySysTray setting. Initialize must run first: it stores the form, the tray object and the
 * policy, restores the saved window bounds and state, subscribes to the form's Resize, the tray's
 * open and quit requests and the policy-change event, and applies the open-window configuration.
 * Each later change goes through Reconfigure, with windowOpen true for reopening or a policy
 * change and false for minimizing. Reconfigure sets the form's taskbar presence and state, then
 * shows or hides the tray icon.
 */
using System;
using System.Windows.Forms;
using CyroRo.App;
using Soldetix.Raldalor;

namespace CyroRo
{
  /// <summary>SysTrayManager.</summary>
	public class SysTrayManager : RaldalorQuasiDisposable
  {
    private MapleMdiForm controlledForm;
    private MapleNotify notificationArea;
    private App.Settings.PolicySysTray sysTrayConfig;
    /// <summary>
    /// Last non-minimized window state, restored when the window is reopened.
    /// </summary>
    private FormWindowState lastFormState;

    public SysTrayManager()
		{}

    public void Initialize(MapleMdiForm controlledForm, MapleNotify notificationArea, App.Settings.PolicySysTray sts)
    {
      if ( controlledForm == null ) {
        throw RaldalorAssert.ParameterIsNull("SysTrayManager.Initialize", "controlledForm");
      }
      if ( notificationArea == null ) {
        throw RaldalorAssert.ParameterIsNull("SysTrayManager.Initialize", "notificationArea");
      }

      this.controlledForm = controlledForm;
      this.notificationArea = notificationArea;
      this.sysTrayConfig = sts;

      if ( CoreCtx.Settings.WinCfgMain.ValidCore ) {
        controlledForm.Location = CoreCtx.Settings.WinCfgMain.Location;
        controlledForm.Size = CoreCtx.Settings.WinCfgMain.ClientSize;
        // Manual makes the form keep the assigned location instead of one the system chooses.
        controlledForm.StartPosition = FormStartPosition.Manual;
        lastFormState = CoreCtx.Settings.WinCfgMain.State;
      }

      controlledForm.Resize += new EventHandler(controlledForm_Resize);
      notificationArea.OpenWindow += new EventHandler(notificationArea_OpenWindow);
      notificationArea.QuitApplication += new EventHandler(notificationArea_QuitApplication);

      App.EventProvider.Settings.SysTrayPolicy += new Action(SettingsStat_SysTraySupportChanged);

      Reconfigure(true);
      // Reconfigure(true) opens the window in lastFormState with Minimized replaced by Normal;
      // afterwards the saved state is applied again, or for Normal the saved bounds.
      if ( CoreCtx.Settings.WinCfgMain.ValidCore ) {
        if ( CoreCtx.Settings.WinCfgMain.State != FormWindowState.Normal ) {
          controlledForm.WindowState = CoreCtx.Settings.WinCfgMain.State;
        } else {
          controlledForm.Location = CoreCtx.Settings.WinCfgMain.Location;
          controlledForm.Size = CoreCtx.Settings.WinCfgMain.ClientSize;
        }
      }
    }

    protected override void DisposeManaged()
    {
      // Removing a new delegate for the same method works because delegates compare by target and
      // method.
      App.EventProvider.Settings.SysTrayPolicy -= new Action(SettingsStat_SysTraySupportChanged);
      base.DisposeManaged();
    }

    private bool fInReconfigure = false;
    /// <summary>
    /// fInReconfigure is set only around ShowInTaskbarEx, so a Reconfigure reached from within that
    /// call does nothing.
    /// </summary>
    private void Reconfigure(bool windowOpen)
    {
      if ( fInReconfigure == false ) {           // never make parallel call
        ReconfigureMainWindow(windowOpen);
        // The tray icon follows the state asked for here, as the window may report its new
        // state only later.
        ReconfigureSysTray(windowOpen);
      }
    }

    private void ReconfigureMainWindow(bool windowOpen)
    {
      bool yesTaskbar, yesAltTab;
      FormWindowState currentState;
      if ( windowOpen ) {
        // When open, the window has a taskbar button unless the policy is TrayAlwaysNoTaskBar, is
        // always in Alt+Tab, and is never restored as Minimized.
        yesTaskbar = (sysTrayConfig != App.Settings.PolicySysTray.TrayAlwaysNoTaskBar);
        yesAltTab = true;
        currentState = (lastFormState == FormWindowState.Minimized) ? FormWindowState.Normal : lastFormState;
      } else {
        // When minimized, the window stays in the taskbar and Alt+Tab only for NoSysTraySupport
        // and TrayAlwaysTaskBarAlways.
        yesTaskbar = ( sysTrayConfig == App.Settings.PolicySysTray.NoSysTraySupport ||
                       sysTrayConfig == App.Settings.PolicySysTray.TrayAlwaysTaskBarAlways );
        yesAltTab = ( sysTrayConfig == App.Settings.PolicySysTray.NoSysTraySupport ||
                      sysTrayConfig == App.Settings.PolicySysTray.TrayAlwaysTaskBarAlways );
        // When closed, the current minimized state is kept.
        currentState = controlledForm.WindowState;
      }

      try {
        fInReconfigure = true;
        this.controlledForm.ShowInTaskbarEx(yesTaskbar, yesAltTab);
      } finally {
        fInReconfigure = false;
      }
      // Example: with SysTrayOrTaskBar, minimizing gives no taskbar button, no Alt+Tab entry and a
      // tray icon; reopening gives a taskbar button, Alt+Tab, lastFormState and no tray icon.
      if ( controlledForm.WindowState != currentState ) {
        controlledForm.WindowState = currentState;
      }
    }

    private void ReconfigureSysTray(bool windowOpen)
    {
      // Shown for TrayAlwaysTaskBarMin, TrayAlwaysNoTaskBar and TrayAlwaysTaskBarAlways at any
      // time; for SysTrayOrTaskBar only while the window is not open.
      notificationArea.ShowIcon(
        sysTrayConfig == App.Settings.PolicySysTray.TrayAlwaysTaskBarMin ||
        sysTrayConfig == App.Settings.PolicySysTray.TrayAlwaysNoTaskBar ||
        sysTrayConfig == App.Settings.PolicySysTray.TrayAlwaysTaskBarAlways ||
        (sysTrayConfig == App.Settings.PolicySysTray.SysTrayOrTaskBar && !windowOpen) );
    }

    private void controlledForm_Resize(object sender, EventArgs e)
    {
      // Only non-minimized states are remembered, so reopening never restores to Minimized. A
      // hidden window has already gone to the tray.
      if ( controlledForm.WindowState != FormWindowState.Minimized ) {
        lastFormState = controlledForm.WindowState;
      } else if ( controlledForm.Visible ) {
        // Minimizing a visible window switches it to the closed configuration.
        Reconfigure(false);
      }
    }

    private void notificationArea_OpenWindow(object sender, EventArgs e)
    {
      // An open window is only brought forward; otherwise the open configuration is applied again.
      if ( controlledForm.Visible && ( controlledForm.WindowState != FormWindowState.Minimized ) ) {
        controlledForm.Activate();
      } else {
        Reconfigure(true);
      }
    }

    private void notificationArea_QuitApplication(object sender, EventArgs e)
    {
      if ( controlledForm == null ) {
        throw RaldalorAssert.VariableIsNull("SysTrayManager.notificationArea_QuitApplication", "controlledForm");
      }
      // Quitting from the tray goes through the form's own close path.
      controlledForm.CloseForm();
    }

    private void SettingsStat_SysTraySupportChanged()
    {
      App.Settings.PolicySysTray newPolicy = CoreCtx.Settings.SysTraySupport;
      // Applied only on an actual change, and always as if the window were open.
      if ( newPolicy != sysTrayConfig ) {
        sysTrayConfig = newPolicy;
        Reconfigure(true);
      }
    }
  }
}
