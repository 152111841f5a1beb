using System;
using System.Windows.Forms;

using Soldetix.Raldalor.Framework;
using Soldetix.Raldalor.Framework.Components;
using Soldetix.Raldalor.IO;

namespace CyroRo.App {
  /// <summary>
  /// Represents the initialization dialog in safe mode.
  /// </summary>
  class DlgSafeMode : Form {
    private System.ComponentModel.IContainer components = null;
    private TextTranslator txtError;
    private TextTranslator txtSuccess;
    private Label lblGuide;
    private GroupBox gbSafeMode;
    private Button btnDeleteConfiguration;
    private Button btnQuit;
    private Button btnRegular;
    private ComboBox cmbUiLangCombo;

    /// <summary>
    /// Determines whether the installation language combo is altering its items.
    /// </summary>
    /// <remarks>
    /// It is a very crucial switch. If it is toggled on, then the combo will ignore the
    /// selection changed event. This event is always thrown out before all items are repopulated.
    /// In the event handler, the selected item is getting accessed, which causes an exception.
    /// </remarks>
    private bool isReloadingCultures = false;

    /// <summary>
    /// Initializes the <see cref="DlgSafeMode"/> class.
    /// </summary>
    public DlgSafeMode() {
      InitializeComponent();

      InstallerCenter.Adapter.InitializeGuiLanguageCombo(cmbUiLangCombo);
      // The first selection is made before the handler is attached, so building the dialog does
      // not switch the language.
      cmbUiLangCombo.SelectedIndex = 0;
      cmbUiLangCombo.SelectedIndexChanged += new System.EventHandler(this.cmbUiLangCombo_SelectedIndexChanged);
    }

    /// <summary>
    /// Releases the unmanaged resources used by the Form and optionally releases the managed resources.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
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
      global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(DlgSafeMode));
      this.txtError = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
      this.txtSuccess = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
      this.lblGuide = new System.Windows.Forms.Label();
      this.cmbUiLangCombo = new System.Windows.Forms.ComboBox();
      this.gbSafeMode = new System.Windows.Forms.GroupBox();
      this.btnDeleteConfiguration = new System.Windows.Forms.Button();
      this.btnQuit = new System.Windows.Forms.Button();
      this.btnRegular = new System.Windows.Forms.Button();
      this.gbSafeMode.SuspendLayout();
      this.SuspendLayout();
      // 
      // txtError
      // 
      resources.ApplyResources(this.txtError, "txtError");
      // 
      // txtSuccess
      // 
      resources.ApplyResources(this.txtSuccess, "txtSuccess");
      // 
      // lblGuide
      // 
      this.lblGuide.FlatStyle = System.Windows.Forms.FlatStyle.System;
      resources.ApplyResources(this.lblGuide, "lblGuide");
      this.lblGuide.Name = "lblGuide";
      // 
      // cmbUiLangCombo
      // 
      this.cmbUiLangCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbUiLangCombo.FormattingEnabled = true;
      resources.ApplyResources(this.cmbUiLangCombo, "cmbUiLangCombo");
      this.cmbUiLangCombo.Name = "cmbUiLangCombo";
      // 
      // gbSafeMode
      // 
      this.gbSafeMode.Controls.Add(this.lblGuide);
      this.gbSafeMode.Controls.Add(this.btnDeleteConfiguration);
      this.gbSafeMode.FlatStyle = System.Windows.Forms.FlatStyle.System;
      resources.ApplyResources(this.gbSafeMode, "gbSafeMode");
      this.gbSafeMode.Name = "gbSafeMode";
      this.gbSafeMode.TabStop = false;
      // 
      // btnDeleteConfiguration
      // 
      resources.ApplyResources(this.btnDeleteConfiguration, "btnDeleteConfiguration");
      this.btnDeleteConfiguration.Name = "btnDeleteConfiguration";
      this.btnDeleteConfiguration.Click += new System.EventHandler(this.btnDeleteConfiguration_Click);
      // 
      // btnQuit
      // 
      this.btnQuit.DialogResult = System.Windows.Forms.DialogResult.No;
      resources.ApplyResources(this.btnQuit, "btnQuit");
      this.btnQuit.Name = "btnQuit";
      // 
      // btnRegular
      // 
      this.btnRegular.DialogResult = System.Windows.Forms.DialogResult.Yes;
      resources.ApplyResources(this.btnRegular, "btnRegular");
      this.btnRegular.Name = "btnRegular";
      // 
      // DlgSafeMode
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ControlBox = false;
      this.Controls.Add(this.cmbUiLangCombo);
      this.Controls.Add(this.gbSafeMode);
      this.Controls.Add(this.btnQuit);
      this.Controls.Add(this.btnRegular);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "SafeModeDialog";
      this.gbSafeMode.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    /// <summary>
    /// Handles the Click event of the btnDeleteConfiguration control.
    /// </summary>
    private void btnDeleteConfiguration_Click(object sender, EventArgs e) {
      // Removing the settings file resets the settings for the next start.
      FileEx.DeleteFileNoExc(LocationManager.FileSettings);
      MessageBoxEx.Show(this, this.txtSuccess.ResText, FrameworkCtx.AppName);
    }

    /// <summary>
    /// Handles the SelectedIndexChanged event of the cmbUiLangCombo control.
    /// </summary>
    private void cmbUiLangCombo_SelectedIndexChanged(object sender, EventArgs e) {
      // ChangeDialogLanguage clears and refills this combo, which raises this event again. Without
      // this guard the handler would re-enter itself and read a selection that no longer exists.
      if (this.isReloadingCultures) {
        return;
      }

      try {
        this.isReloadingCultures = true;
        this.ChangeDialogLanguage(InstallerCenter.Adapter.GetSelectedGuiLanguage(this.cmbUiLangCombo));
      } finally {
        // Reset in finally so a failed language switch does not leave the combo ignoring later
        // selections.
        this.isReloadingCultures = false;
      }
    }

    /// <summary>
    /// Changes the dialog language.
    /// </summary>
    private void ChangeDialogLanguage(string langCode) {
      // Set the runtime language before reading the texts below, because those lookups pass no
      // explicit culture.
      CoreCtx.Language.SetupRuntimeLc(langCode, null);

      // Use the current language.
      System.Resources.ResourceManager resManager
        = new System.Resources.ResourceManager(this.GetType());

      this.Text = resManager.GetString("$this.Text");
      this.btnDeleteConfiguration.Text = resManager.GetString("btnDeleteConfiguration.Text");
      this.btnRegular.Text = resManager.GetString("btnRegular.Text");
      this.btnQuit.Text = resManager.GetString("btnQuit.Text");

      this.lblGuide.Text = resManager.GetString("lblGuide.Text");
      this.gbSafeMode.Text = resManager.GetString("gbSafeMode.Text");

      this.txtError.ResText = resManager.GetString("txtError.ResText");
      this.txtSuccess.ResText = resManager.GetString("txtSuccess.ResText");

      // Repopulate the language combo.
      this.cmbUiLangCombo.Items.Clear();
      InstallerCenter.Adapter.InitializeGuiLanguageCombo(this.cmbUiLangCombo);
      // Select the chosen language again, because clearing the items dropped the selection.
      InstallerCenter.Adapter.SetSelectedGuiLanguage(this.cmbUiLangCombo, langCode);
    }

  }
}
