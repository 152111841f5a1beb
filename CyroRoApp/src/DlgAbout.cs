using System;
using System.Reflection;
using System.Windows.Forms;

using Soldetix.Raldalor;
using Soldetix.Raldalor.Framework;
using Soldetix.Raldalor.Win32;

namespace CyroRo.App {
  /// <summary>
  /// Represents the about dialog box.
  /// </summary>
  class DlgAbout : Form {
    private const int WM_PARENTNOTIFY = 0x0210;
    private const int WM_LBUTTONDOWN = 0x0201;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.GroupBox gbFrame;
    private System.Windows.Forms.LinkLabel cyroroSiteLink;
    private System.Windows.Forms.PictureBox appLogo;
    private System.Windows.Forms.Label labelCopyright;
    private System.Windows.Forms.Label labelDescription;
    private System.Windows.Forms.Label labelVersion;
    private System.Windows.Forms.Label labelProduct;
    private Soldetix.Raldalor.Framework.Components.TextTranslator txtProductDescription;
    private Soldetix.Raldalor.Framework.Components.TextTranslator versionText;
    private Soldetix.Raldalor.Framework.Components.TextTranslator titleFormatter;
    private TableLayoutPanel tableLayout;

    /// <summary>
    /// Initializes the <see cref="DlgAbout"/> class.
    /// </summary>
    public DlgAbout() {
      // Initialize the UI.
      InitializeComponent();
      // titleFormatter's resource text is a format string, and the application name fills its {0}
      // slot.
      this.Text = string.Format(titleFormatter.ResText, FrameworkCtx.AppName);
      this.labelProduct.Text = "CyroRo Express";
      this.labelDescription.Text = txtProductDescription.ResText;
      this.labelCopyright.Text = GetProductCopyright();
      // The version label is the translated prefix, one space, then the application version.
      this.labelVersion.Text =
        string.Format("{0} {1}", this.versionText.ResText, FrameworkCtx.AppVersion.ToAutoString());
    }
    
    /// <summary>
    /// Gets the product copyright string.
    /// </summary>
    private string GetProductCopyright() {
      // The attributes come from the assembly that started the process, so they describe the
      // application rather than this library.
      Assembly entryAssembly = Assembly.GetEntryAssembly();

      AssemblyCopyrightAttribute copyrightAttribute =
        entryAssembly.GetSingleAttribute<AssemblyCopyrightAttribute>(false);

      AssemblyCompanyAttribute companyAttribute =
        entryAssembly.GetSingleAttribute<AssemblyCompanyAttribute>(false);

      return string.Format("{0}\n{1}", copyrightAttribute != null ? copyrightAttribute.Copyright : string.Empty,
                           companyAttribute != null ? companyAttribute.Company : string.Empty);
    }

    /// <summary>
    /// Handles the LinkClicked event of the cyroroSiteLink control.
    /// </summary>
    private void cyroroSiteLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
      InternetCenter.GoCyroRoWebsite();
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.Click"/> event.
    /// </summary>
    protected override void OnClick(EventArgs e) {
      this.Close();
    }

    /// <summary>
    /// Processes a command key.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
      // Escape closes the dialog, but the key is still passed to the base so normal command-key
      // handling continues.
      if (keyData == Keys.Escape) {
        this.Close();
      }

      return base.ProcessCmdKey(ref msg, keyData);
    }

    /// <summary>
    /// Processes Windows messages.
    /// </summary>
    protected override void WndProc(ref Message msg) {
      // Presses on child controls do not raise the form's OnClick, so the parent notification is
      // used to catch them as well.
      if (msg.Msg == WM_PARENTNOTIFY) {
        if (msg.WParam.ToInt32() == WM_LBUTTONDOWN) {

          // Get the mouse pos.
          System.Drawing.Point popupCursorP = PointToClient(MousePosition);
          // The cursor is taken in form client coordinates (under Mono, LParam holds those of the
          // clicked child), then converted to screen coordinates to compare with the link's screen
          // rectangle. A click on the link falls through so LinkClicked can fire.
          if (!cyroroSiteLink.RectangleToScreen(cyroroSiteLink.ClientRectangle).Contains(PointToScreen(popupCursorP))) {
            // Close the popup.
            this.Close();
            // Returning here keeps the closed form from passing the notification to base handling.
            return;
          }
        }
      }

      base.WndProc(ref msg);
    }

    /// <summary>
    /// Releases the unmanaged resources used by the Form and optionally releases the managed resources.
    /// </summary>
    protected override void Dispose(bool disposing) {
      // The components container owns the three TextTranslator instances created with it, so
      // disposing it releases them too.
      if (disposing && (this.components != null)) {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Native Windows Form designer code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(DlgAbout));
      this.gbFrame = new System.Windows.Forms.GroupBox();
      this.appLogo = new System.Windows.Forms.PictureBox();
      this.tableLayout = new System.Windows.Forms.TableLayoutPanel();
      this.labelProduct = new System.Windows.Forms.Label();
      this.labelCopyright = new System.Windows.Forms.Label();
      this.labelVersion = new System.Windows.Forms.Label();
      this.labelDescription = new System.Windows.Forms.Label();
      this.cyroroSiteLink = new System.Windows.Forms.LinkLabel();
      this.txtProductDescription = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
      this.versionText = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
      this.titleFormatter = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
      this.gbFrame.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize) (this.appLogo)).BeginInit();
      this.tableLayout.SuspendLayout();
      this.SuspendLayout();
      // 
      // gbFrame
      // 
      this.gbFrame.Controls.Add(this.appLogo);
      this.gbFrame.Controls.Add(this.tableLayout);
      this.gbFrame.Controls.Add(this.cyroroSiteLink);
      resources.ApplyResources(this.gbFrame, "gbFrame");
      this.gbFrame.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.gbFrame.Name = "gbFrame";
      this.gbFrame.TabStop = false;
      // 
      // appLogo
      // 
      resources.ApplyResources(this.appLogo, "appLogo");
      this.appLogo.Name = "appLogo";
      this.appLogo.TabStop = false;
      // 
      // tableLayout
      // 
      resources.ApplyResources(this.tableLayout, "tableLayout");
      this.tableLayout.Controls.Add(this.labelProduct, 0, 0);
      this.tableLayout.Controls.Add(this.labelCopyright, 0, 3);
      this.tableLayout.Controls.Add(this.labelVersion, 0, 1);
      this.tableLayout.Controls.Add(this.labelDescription, 0, 2);
      this.tableLayout.Name = "tableLayout";
      // 
      // labelProduct
      // 
      resources.ApplyResources(this.labelProduct, "labelProduct");
      this.labelProduct.Name = "labelProduct";
      // 
      // labelCopyright
      // 
      resources.ApplyResources(this.labelCopyright, "labelCopyright");
      this.labelCopyright.Name = "labelCopyright";
      // 
      // labelVersion
      // 
      resources.ApplyResources(this.labelVersion, "labelVersion");
      this.labelVersion.Name = "labelVersion";
      // 
      // labelDescription
      // 
      resources.ApplyResources(this.labelDescription, "labelDescription");
      this.labelDescription.Name = "labelDescription";
      // 
      // cyroroSiteLink
      // 
      resources.ApplyResources(this.cyroroSiteLink, "cyroroSiteLink");
      this.cyroroSiteLink.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.cyroroSiteLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
      this.cyroroSiteLink.LinkColor = System.Drawing.Color.Navy;
      this.cyroroSiteLink.Name = "cyroroSiteLink";
      this.cyroroSiteLink.TabStop = true;
      this.cyroroSiteLink.UseCompatibleTextRendering = true;
      this.cyroroSiteLink.VisitedLinkColor = System.Drawing.Color.Navy;
      this.cyroroSiteLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.cyroroSiteLink_LinkClicked);
      // 
      // txtProductDescription
      // 
      resources.ApplyResources(this.txtProductDescription, "txtProductDescription");
      // 
      // versionText
      // 
      resources.ApplyResources(this.versionText, "versionText");
      // 
      // titleFormatter
      // 
      resources.ApplyResources(this.titleFormatter, "titleFormatter");
      // 
      // DlgAbout
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.gbFrame);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DlgAbout";
      this.ShowInTaskbar = false;
      this.gbFrame.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize) (this.appLogo)).EndInit();
      this.tableLayout.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
