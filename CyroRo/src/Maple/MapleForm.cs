using System;
using System.Drawing;
using System.Windows.Forms;

using CyroRo;
using CyroRo.App;
using CyroRo.App.Settings;

namespace Maple
{
    /// <summary>
    /// Base of the MDI child windows of the main form (tasks, work items). It places the window
    /// from its WinConfig, records the place and the window's own settings when it closes, shows
    /// the window's help topic and refreshes the main status bar when the window is activated.
    /// </summary>
    internal abstract class MapleForm : Form
    {
        private readonly WinConfig winConfig;
        private Point normalLocation;
        private Size normalClientSize;

        protected MapleForm(WinConfig winConfig)
        {
            this.winConfig = winConfig;
        }

        /// <summary>
        /// Runs after InitializeComponent. A stored place replaces the designer's one; a window
        /// closed while minimized opens in the normal state.
        /// </summary>
        protected void InitializeComponentMaple()
        {
            if (winConfig.ValidCore)
            {
                StartPosition = FormStartPosition.Manual;
                Location = winConfig.Location;
                ClientSize = winConfig.ClientSize;
            }
        }

        /// <summary>
        /// A window closed while maximized is maximized again when it loads, once its MdiParent is
        /// set, so that the stored place is the one it is restored to.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (winConfig.ValidCore && winConfig.State == FormWindowState.Maximized)
            {
                WindowState = FormWindowState.Maximized;
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// Copies the window's own UI state into its WinConfig; called when the window closes.
        /// </summary>
        internal abstract void RememberSettings();

        /// <summary>
        /// Rebuilds the status bar text of the window without a change in its data.
        /// </summary>
        protected abstract void ForceStatusBarText();

        /// <summary>
        /// The help topic of the window.
        /// </summary>
        protected abstract HelpCenterId WndHelpEntry { get; }

        internal void RequestHelp()
        {
            HelpCenter.ShowTopic(WndHelpEntry);
        }

        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            RequestHelp();
            hevent.Handled = true;
            base.OnHelpRequested(hevent);
        }

        /// <summary>
        /// The main form shows the text of the active child only, so the text is set again each
        /// time this window becomes the active one.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            ForceStatusBarText();
        }

        /// <summary>
        /// The last normal location and size are stored, so a minimized or maximized window
        /// comes back in its last normal bounds; the state itself is always stored.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.Cancel)
            {
                return;
            }

            winConfig.State = WindowState;
            winConfig.Location = normalLocation;
            winConfig.ClientSize = normalClientSize;
            winConfig.ValidCore = true;

            RememberSettings();
            winConfig.ValidData = true;
        }

        protected override void OnMove(EventArgs e)
        {
            base.OnMove(e);
            KeepNormalPlace();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            KeepNormalPlace();
        }

        /// <summary>
        /// Follows the place while the window is in the normal state, for OnFormClosing.
        /// </summary>
        private void KeepNormalPlace()
        {
            if (WindowState == FormWindowState.Normal)
            {
                normalLocation = Location;
                normalClientSize = ClientSize;
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            MapleMdiForm mdiForm = MdiParent as MapleMdiForm;
            if (mdiForm != null && (mdiForm.ActiveMdiChild == this || mdiForm.ActiveMdiChild == null))
            {
                mdiForm.ClearStatusBarText();
            }
            base.OnFormClosed(e);
        }
    }
}
