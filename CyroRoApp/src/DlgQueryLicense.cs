using System;
using System.IO;
using System.Windows.Forms;

using Soldetix.Raldalor.Framework;
using Soldetix.Raldalor.Framework.Forms;
using Soldetix.Raldalor.Win32;

namespace CyroRo.App {
  /// <summary>
  /// Represents a dialog box for inputting license data.
  /// </summary>
  class DlgQueryLicense : DialogBoxEx {
    /// <summary>
    /// Specifies the max length of license file.
    /// </summary>
    private const int MaxLicenseFileLength = 10000;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button btnOpenLicenseFile;
    private System.Windows.Forms.Button btnPasteFromClipboard;
    private System.Windows.Forms.TextBox tbLicenseBody;
    private Soldetix.Raldalor.Framework.Components.TextTranslator txtOpOpen;
    private Soldetix.Raldalor.Framework.Components.TextTranslator txtPaste;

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
      global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(DlgQueryLicense));
      this.btnOpenLicenseFile = new System.Windows.Forms.Button();
      this.btnPasteFromClipboard = new System.Windows.Forms.Button();
      this.tbLicenseBody = new System.Windows.Forms.TextBox();
      this.txtOpOpen = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
      this.txtPaste = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
      this.SuspendLayout();
      // 
      // btnOk
      // 
      resources.ApplyResources(this.btnOk, "btnOk");
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      // 
      // btnHelp
      // 
      resources.ApplyResources(this.btnHelp, "btnHelp");
      // 
      // btnOpenLicenseFile
      // 
      resources.ApplyResources(this.btnOpenLicenseFile, "btnOpenLicenseFile");
      this.btnOpenLicenseFile.Name = "btnOpenLicenseFile";
      this.btnOpenLicenseFile.UseVisualStyleBackColor = true;
      this.btnOpenLicenseFile.Click += new System.EventHandler(this.btnOpenLicenseFile_Click);
      // 
      // btnPasteFromClipboard
      // 
      resources.ApplyResources(this.btnPasteFromClipboard, "btnPasteFromClipboard");
      this.btnPasteFromClipboard.Name = "btnPasteFromClipboard";
      this.btnPasteFromClipboard.UseVisualStyleBackColor = true;
      this.btnPasteFromClipboard.Click += new System.EventHandler(this.btnPasteFromClipboard_Click);
      // 
      // tbLicenseBody
      // 
      resources.ApplyResources(this.tbLicenseBody, "tbLicenseBody");
      this.tbLicenseBody.Name = "tbLicenseBody";
      this.tbLicenseBody.ReadOnly = true;
      // 
      // txtOpOpen
      // 
      resources.ApplyResources(this.txtOpOpen, "txtOpOpen");
      // 
      // txtPaste
      // 
      resources.ApplyResources(this.txtPaste, "txtPaste");
      // 
      // DlgQueryLicense
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tbLicenseBody);
      this.Controls.Add(this.btnOpenLicenseFile);
      this.Controls.Add(this.btnPasteFromClipboard);
      this.HelpButtonVisible = false;
      this.Name = "DlgQueryLicense";
      this.Controls.SetChildIndex(this.btnPasteFromClipboard, 0);
      this.Controls.SetChildIndex(this.btnOpenLicenseFile, 0);
      this.Controls.SetChildIndex(this.tbLicenseBody, 0);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="DlgQueryLicense"/> class.
    /// </summary>
    internal DlgQueryLicense() {
      InitializeComponent();
      // Going through the setter trims the value and disables OK until non-empty text is loaded.
      this.LicenseBodyText = string.Empty;
    }

    /// <summary>
    /// Handles the Click event of the btnOpenLicenseFile control.
    /// </summary>
    private void btnOpenLicenseFile_Click(object sender, EventArgs e) {
      OpExecutor.Execute(new System.Action(this.ReadLicenseFromFile), this.txtOpOpen.ResText);
    }

    /// <summary>
    /// Handles the Click event of the btnPasteFromClipboard control.
    /// </summary>
    private void btnPasteFromClipboard_Click(object sender, EventArgs e) {
      OpExecutor.Execute(new System.Action(this.PasteLisenseFromClipboard), this.txtPaste.ResText);
    }

    /// <summary>
    /// Reads the license from file.
    /// </summary>
    private void ReadLicenseFromFile() {
      string path;
      if (!DialogBoxCenter.StandardDialog(new DlgQueryLicenseSpec(), out path)) {
        return;
      }

      // Check the file length.
      FileInfo fi = new FileInfo(path);
      // The size is checked before reading, so an oversized file is never loaded. The limit is in
      // bytes: a 10001-byte file is rejected and 10000 passes.
      if (fi.Length > MaxLicenseFileLength) {
        throw ExceptionFactory.Lic_FileTooLong(fi.Length);
      }

      // Read the file.
      string content = File.ReadAllText(path);

      // Check the input.
      this.VerifyLicenseText(content);

      // Save license to our output var.
      LicenseBodyText = content;
    }

    /// <summary>
    /// Gets or sets the license body text.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    internal string LicenseBodyText {
      get { return this.tbLicenseBody.Text; }
      private set {
        // Trimming happens after verification, so a leading tab still fails the check even though
        // Trim would remove it. Text that is only whitespace ends up empty.
        this.tbLicenseBody.Text = value.Trim();
        // OK is enabled only for non-empty trimmed text.
        this.btnOk.Enabled = (this.tbLicenseBody.Text.Length > 0);
      }
    }

    /// <summary>
    /// Verifies the license body.
    /// </summary>
    private void VerifyLicenseText(string licenseBody) {
      foreach (char ch in licenseBody) {
        int code = (int) ch;
        // Only printable ASCII from 32 to 126 is allowed, plus LF (10) and CR (13). A tab (9) or
        // 'é' (233) throws.
        if ((code < 32) || (code > 126)) {
          switch (code) {
            case 10:
            // Inside the foreach, continue moves to the next character rather than leaving the
            // switch.
            case 13: continue;
          }
          throw ExceptionFactory.Lic_InvalidChar(ch);
        }
      }
    }

    /// <summary>
    /// Pastes the license from the clipboard.
    /// </summary>
    private void PasteLisenseFromClipboard() {
      // CanPaste support two formats.
      bool canPaste = Clipboard.ContainsText(TextDataFormat.Text);
      bool canPasteEx = Clipboard.ContainsText(TextDataFormat.UnicodeText);

      // Text in neither ANSI nor Unicode form is reported as an error instead of being thrown.
      if (!canPaste && !canPasteEx) {
        DialogBoxCenter.TextError(MessagesResx.Lic_NoTextInClipboard);
        return;
      }

      // Get the license body from the clipboard.
      string content = Clipboard.GetText((canPaste) ? TextDataFormat.Text : TextDataFormat.UnicodeText);

      // Check the text length.
      if (content.Length > MaxLicenseFileLength) {
        // This limit counts characters, while the file limit counts bytes.
        throw ExceptionFactory.Lic_ClipboardTooLong(content.Length);
      }

      // Check the input.
      this.VerifyLicenseText(content);

      // Save license to our output var.
      LicenseBodyText = content;
    }
  }
}
