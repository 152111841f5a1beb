/*
 * A dialog that creates a task under a parent task, or updates an existing task once
 * SetupData(DtoTask) has filled it. Save validates the name and description and then calls
 * StandardOperations.UpdateTask or CreateTask, closing only when the call returns true. Checking
 * the container box clears and disables the quick-link box, and help topics follow the create or
 * modify mode.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using CyroRo;

using Soldetix.Raldalor.Types;
using Soldetix.Raldalor.Framework;

using CyroRo.App;

namespace Maple {
	public class FrmCreateTask : System.Windows.Forms.Form {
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
		/// <summary>
		/// Set by SetupData(RaldalorInt) and used only when a new task is created.
		/// </summary>
		private RaldalorInt						parentTaskId;
		private System.Windows.Forms.CheckBox chkContainer;
		/// <summary>
		/// The task FrmTaskInfo edits; null while a new task is created.
		/// </summary>
		private CyroRo.Server.DtoTask			editedTask;

		public FrmCreateTask() {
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

		#region Windows Form Designer generated code

		/// <summary>
		/// New tasks start with quick link checked, and the container rule is applied afterwards.
		/// </summary>
		private void SetupData( RaldalorInt ptId ) {
			this.parentTaskId	= ptId;

			this.chkQuickLink.Checked	= true;
			this.OnContainerChanged();
		}

		/// <summary>
		/// Fills the fields from an existing task for FrmTaskInfo, whose Save updates that task.
		/// </summary>
		protected void SetupData( CyroRo.Server.DtoTask task ) {
			this.editedTask				= task;
			this.tbName.Text			= task.Name.ValueNative;
			this.tbDescription.Text		= task.Description.IsNotNull ? task.Description.ValueNative : string.Empty;
			this.chkContainer.Checked	= task.IsContainer.IsNotNull && task.IsContainer.ValueNative;
			this.chkQuickLink.Checked	= task.IsPinned.IsNotNull && task.IsPinned.ValueNative;
			this.OnContainerChanged();
		}

		/// <summary>
		/// Copies the owner's font and shows the dialog centered over mdiForm; the using block
		/// disposes it afterwards.
		/// </summary>
		public static void CreateOneTask( Form mdiForm, RaldalorInt parentTaskId ) {
			using( FrmCreateTask frmData = new FrmCreateTask() ) {
				frmData.Font	= mdiForm.Font;
				frmData.SetupData( parentTaskId );
				DialogBoxCenter.CenteredDialog( frmData, mdiForm );
			}
		}		

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCreateTask));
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
			resources.ApplyResources(this.taskErrorProvider, "taskErrorProvider");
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
			// FrmCreateTask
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
			this.Name = "FrmCreateTask";
			this.ShowInTaskbar = false;
			this.gbInfo.ResumeLayout(false);
			this.gbInfo.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.taskErrorProvider)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
			

		private void btnSave_Click(object sender, System.EventArgs e) {	

			// Both validators run before either result is checked, so each invalid field gets its
			// error mark in the same click.
			bool bNameOk = UiValidator.TaskName( this.taskErrorProvider, this.tbName );
			bool bDescriptionOk = UiValidator.TaskDescription( this.taskErrorProvider, this.tbDescription );

			if( bNameOk == false ) {
				return;
			}

			if( bDescriptionOk == false ) {
				return;
			}

			if( this.editedTask != null ) {
				if( StandardOperations.UpdateTask( this.editedTask.Id, tbName.Text, tbDescription.Text
										, this.chkContainer.Checked, this.chkQuickLink.Checked ) ) {
					// On a false result the dialog stays open so the user can correct and retry.
					this.Close();
				}
				return;
			}

			if( StandardOperations.CreateTask( this.parentTaskId, tbName.Text, tbDescription.Text
									, this.chkContainer.Checked, this.chkQuickLink.Checked ) ) {
				this.Close();
			}
		}

		private void btnHelp_Click(object sender, System.EventArgs e) {
			HelpCenter.ShowTopic( this.editedTask != null ? HelpCenterId.DialogModifyOneTask : HelpCenterId.DialogCreateOneTask );
		}

		/// <summary>
		/// Shows the same mode-dependent topic as the Help button and marks the request handled.
		/// </summary>
		protected override void OnHelpRequested( HelpEventArgs hevent ) {
			HelpCenter.ShowTopic( this.editedTask != null ? HelpCenterId.DialogModifyOneTask : HelpCenterId.DialogCreateOneTask );
			hevent.Handled = true;
			base.OnHelpRequested( hevent );
		}

		private void chkContainer_CheckedChanged(object sender, System.EventArgs e) {
			this.OnContainerChanged();
		}

		/// <summary>
		/// A container task cannot be a quick link. Unchecking the container re-enables the box but
		/// does not re-check it.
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
