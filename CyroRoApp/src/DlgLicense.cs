/*
 * Shows the license read from CoreCtx.License and lets the user manage private and shared license
 * files. Pressing Manage enlarges the dialog and, on the first press only, loads the status of
 * both files under a wait cursor. Install and delete buttons hand their work to OpExecutor with a
 * localized operation name, and install first asks for license text through DlgQueryLicense. Each
 * completed change refreshes its own panel, then the summary, and sets LicenseChanged, which stays
 * true for callers to read after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Soldetix.Raldalor.Framework.Components;
using Soldetix.Raldalor.Framework.Forms;
using Soldetix.Raldalor.Framework;
using Soldetix.Raldalor;

namespace CyroRo.App {
  internal class DlgLicense : DialogBox {
    /// <summary>
    /// Client size captured at construction and restored whenever the manage panels are hidden.
    /// </summary>
    private System.Drawing.Size oryginalSize;
    private Boolean stateOpen;
    /// <summary>
    /// Set on first expansion so the private and shared status queries run at most once per dialog.
    /// </summary>
    private Boolean detailsInitialized;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox gbLicense;
    private System.Windows.Forms.Panel panelNoLicense;
    private System.Windows.Forms.Panel panelLicense;
    private System.Windows.Forms.Button btnOk;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label lblRegistrantCompany;
    private System.Windows.Forms.Label lblRegistrantName;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label lblLicenseValidity;
    private System.Windows.Forms.Label lblLicenseType;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Button btnManage;
    private System.Windows.Forms.GroupBox panelPrivate;
    private System.Windows.Forms.GroupBox panelShared;
    private System.Windows.Forms.Label lblDetailsPrivate;
    private System.Windows.Forms.Label lblStatusPrivate;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Button btnDeletePrivate;
    private System.Windows.Forms.Button btnInstallPrivate;
    private System.Windows.Forms.Button btnDeleteShared;
    private System.Windows.Forms.Button btnInstallShared;
    private System.Windows.Forms.Label lblDetailsShared;
    private System.Windows.Forms.Label lblStatusShared;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.Label label9;
    private TextTranslator ttLicenseInvalid;
    private TextTranslator ttLicenseValid;
    private Color ColorError = Color.DarkRed;
    private Color ColorSuccess = Color.Navy;
    private TextTranslator txtOpInstallLicense;
    private TextTranslator txtOpDeleteLicense;
    /// <summary>
    /// Becomes true after any install or delete that reaches OnLicenseUpdated, and is never reset.
    /// </summary>
    internal Boolean LicenseChanged {
      get;
      private set;
    }

    internal DlgLicense() {
      InitializeComponent();
      stateOpen = false;
      detailsInitialized = false;
      // Read after InitializeComponent so it holds the size from the designer layout.
      oryginalSize = this.ClientSize;

      LicenseChanged = false;
      DisplayLicenseInfo();
    }

    /// <summary>
    /// Switches between the license and no-license panels by LicenseType; a license numbered 42
    /// shows as "0042 - " followed by the type name, and the validity label is cleared.
    /// </summary>
    private void DisplayLicenseInfo() {
      LicenseCenter.LicenseData li = CoreCtx.License.License;

      if (EnableLicenseView(li.LicenseType != LicenseCenter.LicenseType.None)) {
        lblRegistrantName.Text = li.RegistreeName;
        lblRegistrantCompany.Text = li.RegistreeCompany;
        lblLicenseType.Text = String.Format("{0:0000} - {1}", li.LicenseNumber, li.LicenseType.ToString());
        lblLicenseValidity.Text = String.Empty;
      }
    }

    /// <summary>
    /// Shows exactly one of the two panels and returns the flag so the caller can test and switch
    /// in one step.
    /// </summary>
    private Boolean EnableLicenseView(Boolean licenseView) {
      panelNoLicense.Visible = (!licenseView);
      panelLicense.Visible = (licenseView);
      return licenseView;
    }


    private void btnManage_Click(object sender, EventArgs e) {
      stateOpen = !stateOpen;
      panelPrivate.Visible = stateOpen;
      panelShared.Visible = stateOpen;
      // Expanded height ends 10 pixels below panelShared, e.g. a bottom of 300 gives a client
      // height of 310; width stays the original.
      ClientSize = stateOpen ? new Size(oryginalSize.Width, (panelShared.Bottom + 10)) : oryginalSize;

      if (stateOpen && !detailsInitialized) {
        // Repaints the enlarged dialog before the status queries run under the wait cursor.
        Update();
        detailsInitialized = true;

        using (WaitCursor.MakeInstance(this)) {
          DisplayLicenseDetailsPrivate();
          DisplayLicenseDetailsShared();
        }
      }

      // Once open, the button is disabled, so this handler never takes the collapse path
      // afterwards.
      if (stateOpen) { // disable an action on button (after in state open)
        btnManage.Enabled = false;
      }
    }

    private void DisplayLicenseDetailsPrivate() {
      DisplayLicenseDetails(LicenseInstaller.GetLicenseStatusPrivate(), lblStatusPrivate, lblDetailsPrivate, btnDeletePrivate);
    }

    private void DisplayLicenseDetailsShared() {
      DisplayLicenseDetails(LicenseInstaller.GetLicenseStatusShared(), lblStatusShared, lblDetailsShared, btnDeleteShared);
    }

    /// <summary>
    /// An error shows ErrNumber formatted into ttLicenseInvalid and ErrMessage in dark red;
    /// otherwise type, zero-padded number and registrant appear in navy. Delete depends only on
    /// HasFile, so a file that fails validation can still be removed.
    /// </summary>
    private void DisplayLicenseDetails(LicenseInstaller.LicenseStatus lDetails, Label lblStatus, Label lblDetails, Button btnDelete) {
      if (lDetails.IsError) {
        lblStatus.Text = String.Format(ttLicenseInvalid.ResText, lDetails.ErrNumber);
        lblDetails.Text = lDetails.ErrMessage;
        lblStatus.ForeColor = ColorError;
        lblDetails.ForeColor = ColorError;
      } else {
        lblStatus.Text = ttLicenseValid.ResText;
        lblDetails.Text = String.Format("{0} - {1:0000} - {2}",
          lDetails.LicenseData.LicenseType.ToString(), lDetails.LicenseData.LicenseNumber, lDetails.LicenseData.RegistreeName);
        lblStatus.ForeColor = ColorSuccess;
        lblDetails.ForeColor = ColorSuccess;
      }

      btnDelete.Enabled = lDetails.HasFile;
    }

    /// <summary>
    /// Work runs through OpExecutor with the localized operation name rather than directly in the
    /// handler.
    /// </summary>
    private void btnInstallPrivate_Click(object sender, EventArgs e) {
      OpExecutor.Execute(InstallPrivateLicense, txtOpInstallLicense.ResText);
    }

    private void btnInstallShared_Click(object sender, EventArgs e) {
      OpExecutor.Execute(InstallSharedLicense, txtOpInstallLicense.ResText);
    }

    private void btnDeletePrivate_Click(object sender, EventArgs e) {
      OpExecutor.Execute(DeletePrivateLicense, txtOpDeleteLicense.ResText);
    }

    private void btnDeleteShared_Click(object sender, EventArgs e) {
      OpExecutor.Execute(DeleteSharedLicense, txtOpDeleteLicense.ResText);
    }

    /// <summary>
    /// Refreshes its own panel before the summary; if the installer throws, neither refresh runs
    /// and LicenseChanged keeps its value.
    /// </summary>
    private void DeletePrivateLicense() {
      LicenseInstaller.DeletePrivateLicense();
      DisplayLicenseDetailsPrivate();
      OnLicenseUpdated();
    }

    private void DeleteSharedLicense() {
      LicenseInstaller.DeleteSharedLicense();
      DisplayLicenseDetailsShared();
      OnLicenseUpdated();
    }

    private void OnLicenseUpdated() {
      DisplayLicenseInfo();
      LicenseChanged = true;
    }

    /// <summary>
    /// Cancelling the query or supplying no text returns without installing, refreshing or marking
    /// a change.
    /// </summary>
    private void InstallPrivateLicense() {
      String data = QueryLicenseText();
      if (data.IsStringEmpty()) {
        return;
      }

      LicenseInstaller.InstallPrivateLicense(data);
      DisplayLicenseDetailsPrivate();
      OnLicenseUpdated();
    }



    private void InstallSharedLicense() {
      String data = QueryLicenseText();
      if (data.IsStringEmpty()) {
        return;
      }

      LicenseInstaller.InstallSharedLicense(data);
      DisplayLicenseDetailsShared();
      OnLicenseUpdated();
    }

    /// <summary>
    /// Any result other than OK yields String.Empty, which the install methods treat as a cancel;
    /// the query dialog is disposed either way.
    /// </summary>
    private String QueryLicenseText() {
      using (DlgQueryLicense dlg = new DlgQueryLicense()) {
        if (dlg.ShowDialog(this) != DialogResult.OK) {
          return String.Empty;
        }
        return dlg.LicenseBodyText;
      }
    }


    /// <summary>
    /// The container disposes the TextTranslator components created in InitializeComponent.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgLicense));
      this.gbLicense = new System.Windows.Forms.GroupBox();
      this.panelLicense = new System.Windows.Forms.Panel();
      this.lblLicenseValidity = new System.Windows.Forms.Label();
      this.lblLicenseType = new System.Windows.Forms.Label();
      this.label5 = new System.Windows.Forms.Label();
      this.lblRegistrantCompany = new System.Windows.Forms.Label();
      this.lblRegistrantName = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.panelNoLicense = new System.Windows.Forms.Panel();
      this.label1 = new System.Windows.Forms.Label();
      this.btnOk = new System.Windows.Forms.Button();
      this.btnManage = new System.Windows.Forms.Button();
      this.panelPrivate = new System.Windows.Forms.GroupBox();
      this.btnDeletePrivate = new System.Windows.Forms.Button();
      this.btnInstallPrivate = new System.Windows.Forms.Button();
      this.lblDetailsPrivate = new System.Windows.Forms.Label();
      this.lblStatusPrivate = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.panelShared = new System.Windows.Forms.GroupBox();
      this.btnDeleteShared = new System.Windows.Forms.Button();
      this.btnInstallShared = new System.Windows.Forms.Button();
      this.lblDetailsShared = new System.Windows.Forms.Label();
      this.lblStatusShared = new System.Windows.Forms.Label();
      this.label8 = new System.Windows.Forms.Label();
      this.label9 = new System.Windows.Forms.Label();
      this.ttLicenseInvalid = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
      this.ttLicenseValid = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
      this.txtOpInstallLicense = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
      this.txtOpDeleteLicense = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
      this.gbLicense.SuspendLayout();
      this.panelLicense.SuspendLayout();
      this.panelNoLicense.SuspendLayout();
      this.panelPrivate.SuspendLayout();
      this.panelShared.SuspendLayout();
      this.SuspendLayout();
      // 
      // gbLicense
      // 
      resources.ApplyResources(this.gbLicense, "gbLicense");
      this.gbLicense.Controls.Add(this.panelLicense);
      this.gbLicense.Controls.Add(this.panelNoLicense);
      this.gbLicense.Name = "gbLicense";
      this.gbLicense.TabStop = false;
      // 
      // panelLicense
      // 
      this.panelLicense.Controls.Add(this.lblLicenseValidity);
      this.panelLicense.Controls.Add(this.lblLicenseType);
      this.panelLicense.Controls.Add(this.label5);
      this.panelLicense.Controls.Add(this.lblRegistrantCompany);
      this.panelLicense.Controls.Add(this.lblRegistrantName);
      this.panelLicense.Controls.Add(this.label2);
      resources.ApplyResources(this.panelLicense, "panelLicense");
      this.panelLicense.Name = "panelLicense";
      // 
      // lblLicenseValidity
      // 
      resources.ApplyResources(this.lblLicenseValidity, "lblLicenseValidity");
      this.lblLicenseValidity.ForeColor = System.Drawing.Color.Navy;
      this.lblLicenseValidity.Name = "lblLicenseValidity";
      // 
      // lblLicenseType
      // 
      resources.ApplyResources(this.lblLicenseType, "lblLicenseType");
      this.lblLicenseType.ForeColor = System.Drawing.Color.Navy;
      this.lblLicenseType.Name = "lblLicenseType";
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // lblRegistrantCompany
      // 
      resources.ApplyResources(this.lblRegistrantCompany, "lblRegistrantCompany");
      this.lblRegistrantCompany.ForeColor = System.Drawing.Color.Navy;
      this.lblRegistrantCompany.Name = "lblRegistrantCompany";
      // 
      // lblRegistrantName
      // 
      resources.ApplyResources(this.lblRegistrantName, "lblRegistrantName");
      this.lblRegistrantName.ForeColor = System.Drawing.Color.Navy;
      this.lblRegistrantName.Name = "lblRegistrantName";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // panelNoLicense
      // 
      this.panelNoLicense.Controls.Add(this.label1);
      resources.ApplyResources(this.panelNoLicense, "panelNoLicense");
      this.panelNoLicense.Name = "panelNoLicense";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.ForeColor = System.Drawing.Color.Navy;
      this.label1.Name = "label1";
      // 
      // btnOk
      // 
      resources.ApplyResources(this.btnOk, "btnOk");
      this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOk.Name = "btnOk";
      this.btnOk.UseVisualStyleBackColor = true;
      // 
      // btnManage
      // 
      resources.ApplyResources(this.btnManage, "btnManage");
      this.btnManage.Name = "btnManage";
      this.btnManage.UseVisualStyleBackColor = true;
      this.btnManage.Click += new System.EventHandler(this.btnManage_Click);
      // 
      // panelPrivate
      // 
      resources.ApplyResources(this.panelPrivate, "panelPrivate");
      this.panelPrivate.Controls.Add(this.btnDeletePrivate);
      this.panelPrivate.Controls.Add(this.btnInstallPrivate);
      this.panelPrivate.Controls.Add(this.lblDetailsPrivate);
      this.panelPrivate.Controls.Add(this.lblStatusPrivate);
      this.panelPrivate.Controls.Add(this.label4);
      this.panelPrivate.Controls.Add(this.label3);
      this.panelPrivate.Name = "panelPrivate";
      this.panelPrivate.TabStop = false;
      // 
      // btnDeletePrivate
      // 
      resources.ApplyResources(this.btnDeletePrivate, "btnDeletePrivate");
      this.btnDeletePrivate.Name = "btnDeletePrivate";
      this.btnDeletePrivate.UseVisualStyleBackColor = true;
      this.btnDeletePrivate.Click += new System.EventHandler(this.btnDeletePrivate_Click);
      // 
      // btnInstallPrivate
      // 
      resources.ApplyResources(this.btnInstallPrivate, "btnInstallPrivate");
      this.btnInstallPrivate.Name = "btnInstallPrivate";
      this.btnInstallPrivate.UseVisualStyleBackColor = true;
      this.btnInstallPrivate.Click += new System.EventHandler(this.btnInstallPrivate_Click);
      // 
      // lblDetailsPrivate
      // 
      resources.ApplyResources(this.lblDetailsPrivate, "lblDetailsPrivate");
      this.lblDetailsPrivate.Name = "lblDetailsPrivate";
      // 
      // lblStatusPrivate
      // 
      resources.ApplyResources(this.lblStatusPrivate, "lblStatusPrivate");
      this.lblStatusPrivate.Name = "lblStatusPrivate";
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // panelShared
      // 
      resources.ApplyResources(this.panelShared, "panelShared");
      this.panelShared.Controls.Add(this.btnDeleteShared);
      this.panelShared.Controls.Add(this.btnInstallShared);
      this.panelShared.Controls.Add(this.lblDetailsShared);
      this.panelShared.Controls.Add(this.lblStatusShared);
      this.panelShared.Controls.Add(this.label8);
      this.panelShared.Controls.Add(this.label9);
      this.panelShared.Name = "panelShared";
      this.panelShared.TabStop = false;
      // 
      // btnDeleteShared
      // 
      resources.ApplyResources(this.btnDeleteShared, "btnDeleteShared");
      this.btnDeleteShared.Name = "btnDeleteShared";
      this.btnDeleteShared.UseVisualStyleBackColor = true;
      this.btnDeleteShared.Click += new System.EventHandler(this.btnDeleteShared_Click);
      // 
      // btnInstallShared
      // 
      resources.ApplyResources(this.btnInstallShared, "btnInstallShared");
      this.btnInstallShared.Name = "btnInstallShared";
      this.btnInstallShared.UseVisualStyleBackColor = true;
      this.btnInstallShared.Click += new System.EventHandler(this.btnInstallShared_Click);
      // 
      // lblDetailsShared
      // 
      resources.ApplyResources(this.lblDetailsShared, "lblDetailsShared");
      this.lblDetailsShared.Name = "lblDetailsShared";
      // 
      // lblStatusShared
      // 
      resources.ApplyResources(this.lblStatusShared, "lblStatusShared");
      this.lblStatusShared.Name = "lblStatusShared";
      // 
      // label8
      // 
      resources.ApplyResources(this.label8, "label8");
      this.label8.Name = "label8";
      // 
      // label9
      // 
      resources.ApplyResources(this.label9, "label9");
      this.label9.Name = "label9";
      // 
      // ttLicenseInvalid
      // 
      resources.ApplyResources(this.ttLicenseInvalid, "ttLicenseInvalid");
      // 
      // ttLicenseValid
      // 
      resources.ApplyResources(this.ttLicenseValid, "ttLicenseValid");
      // 
      // txtOpInstallLicense
      // 
      resources.ApplyResources(this.txtOpInstallLicense, "txtOpInstallLicense");
      // 
      // txtOpDeleteLicense
      // 
      resources.ApplyResources(this.txtOpDeleteLicense, "txtOpDeleteLicense");
      // 
      // DlgLicense
      // 
      this.AcceptButton = this.btnOk;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnOk;
      this.Controls.Add(this.gbLicense);
      this.Controls.Add(this.btnManage);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.panelPrivate);
      this.Controls.Add(this.panelShared);
      this.Name = "DlgLicense";
      this.gbLicense.ResumeLayout(false);
      this.panelLicense.ResumeLayout(false);
      this.panelLicense.PerformLayout();
      this.panelNoLicense.ResumeLayout(false);
      this.panelNoLicense.PerformLayout();
      this.panelPrivate.ResumeLayout(false);
      this.panelPrivate.PerformLayout();
      this.panelShared.ResumeLayout(false);
      this.panelShared.PerformLayout();
      this.ResumeLayout(false);

    }
  }
}
