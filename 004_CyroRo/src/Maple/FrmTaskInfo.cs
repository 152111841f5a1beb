using System;
using System.Windows.Forms;

using CyroRo;
using CyroRo.Server;

using Soldetix.Raldalor.Types;
using Soldetix.Raldalor.Framework;

using CyroRo.App;

namespace Maple {
	/// <summary>
	/// The task's properties dialog: name, description, pinned and container flags of an existing
	/// task, saved through StandardOperations.UpdateTask.
	/// </summary>
	public class FrmTaskInfo : System.Windows.Forms.Form {
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox gbInfo;
		private System.Windows.Forms.TextBox tbName;
		private System.Windows.Forms.TextBox tbDescription;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.CheckBox chkQuickLink;
		private System.Windows.Forms.ErrorProvider taskErrorProvider;
		private System.Windows.Forms.Button btnHelp;
		private RaldalorInt						taskId;
		private System.Windows.Forms.CheckBox chkContainer;

		public FrmTaskInfo() {
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing )  {
				if(components != null)  {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Fills the fields from the task, then applies the container rule as FrmCreateTask does.
		/// </summary>
		private void SetupData( DtoTask task ) {
			this.taskId					= task.Id;
			this.tbName.Text			= task.Name.ValueNative;
			this.tbDescription.Text		= task.Description.IsNotNull ? task.Description.ValueNative : string.Empty;
			this.chkContainer.Checked	= task.IsContainer.IsNotNull && task.IsContainer.ValueNative;
			this.chkQuickLink.Checked	= task.IsPinned.IsNotNull && task.IsPinned.ValueNative;
			this.OnContainerChanged();
		}

		/// <summary>
		/// Shows the dialog modally, centered on the given form, for the given task.
		/// </summary>
		public static void EditOneTask( Form mdiForm, DtoTask task ) {
			using( FrmTaskInfo frmData = new FrmTaskInfo() ) {
				frmData.Font	= mdiForm.Font;
				frmData.SetupData( task );
				DialogBoxCenter.CenteredDialog( frmData, mdiForm );
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmTaskInfo));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.tbName = new System.Windows.Forms.TextBox();
			this.tbDescription = new System.Windows.Forms.TextBox();
			this.chkQuickLink = new System.Windows.Forms.CheckBox();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.gbInfo = new System.Windows.Forms.GroupBox();
			this.taskErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.btnHelp = new System.Windows.Forms.Button();
			this.chkContainer = new System.Windows.Forms.CheckBox();
			this.gbInfo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.taskErrorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.Name = "label2";
			// 
			// tbName
			// 
			resources.ApplyResources(this.tbName, "tbName");
			this.tbName.Name = "tbName";
			// 
			// tbDescription
			// 
			resources.ApplyResources(this.tbDescription, "tbDescription");
			this.tbDescription.Name = "tbDescription";
			// 
			// chkQuickLink
			// 
			resources.ApplyResources(this.chkQuickLink, "chkQuickLink");
			this.chkQuickLink.Name = "chkQuickLink";
			this.chkQuickLink.UseVisualStyleBackColor = false;
			// 
			// btnSave
			// 
			resources.ApplyResources(this.btnSave, "btnSave");
			this.btnSave.Name = "btnSave";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			// 
			// gbInfo
			// 
			resources.ApplyResources(this.gbInfo, "gbInfo");
			this.gbInfo.Controls.Add(this.chkContainer);
			this.gbInfo.Controls.Add(this.tbName);
			this.gbInfo.Controls.Add(this.label1);
			this.gbInfo.Controls.Add(this.label2);
			this.gbInfo.Controls.Add(this.tbDescription);
			this.gbInfo.Controls.Add(this.chkQuickLink);
			this.gbInfo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbInfo.Name = "gbInfo";
			this.gbInfo.TabStop = false;
			// 
			// taskErrorProvider
			// 
			this.taskErrorProvider.ContainerControl = this;
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// chkContainer
			// 
			resources.ApplyResources(this.chkContainer, "chkContainer");
			this.chkContainer.Name = "chkContainer";
			this.chkContainer.UseVisualStyleBackColor = true;
			this.chkContainer.CheckedChanged += new System.EventHandler(this.chkContainer_CheckedChanged);
			// 
			// FrmTaskInfo
			// 
			this.AcceptButton = this.btnSave;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.gbInfo);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnSave);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmTaskInfo";
			this.ShowInTaskbar = false;
			this.gbInfo.ResumeLayout(false);
			this.gbInfo.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.taskErrorProvider)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Both validators run before either result is checked, so both fields get their error
		/// marks in one pass. The dialog closes only when the update succeeds.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e) {
			bool bNameOk = UiValidator.TaskName( this.taskErrorProvider, this.tbName );
			bool bDescriptionOk = UiValidator.TaskDescription( this.taskErrorProvider, this.tbDescription );

			if( bNameOk == false || bDescriptionOk == false ) {
				return;
			}

			if( StandardOperations.UpdateTask( this.taskId, tbName.Text, tbDescription.Text
									, this.chkContainer.Checked, this.chkQuickLink.Checked ) ) {
				this.Close();
			}
		}

		private void btnHelp_Click(object sender, System.EventArgs e) {
			HelpCenter.ShowTopic( HelpCenterId.DialogModifyOneTask );
		}

		protected override void OnHelpRequested( HelpEventArgs hevent ) {
			HelpCenter.ShowTopic( HelpCenterId.DialogModifyOneTask );
			hevent.Handled = true;
			base.OnHelpRequested( hevent );
		}

		private void chkContainer_CheckedChanged(object sender, System.EventArgs e) {
			this.OnContainerChanged();
		}

		/// <summary>
		/// A container task cannot be pinned, the same rule as in FrmCreateTask.
		/// </summary>
		private void OnContainerChanged() {
			if( this.chkContainer.Checked == true ) {
				this.chkQuickLink.Checked = false;
				this.chkQuickLink.Enabled = false;
			}
			else {
				this.chkQuickLink.Enabled = true;
			}
		}
	}
}
