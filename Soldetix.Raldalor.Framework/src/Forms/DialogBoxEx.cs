#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;

using Soldetix.Raldalor.Framework.Components;
#endregion

namespace Soldetix.Raldalor.Framework.Forms {
	/// <summary>
	/// A dialog with OK, Cancel and Help buttons in a ButtonPanel docked at the bottom; the panel
	/// centres the visible buttons in one row. A subclass puts its controls above the panel (or
	/// docks one with Fill at child index 0) and sets the buttons' texts from its resources.
	/// OK closes with DialogResult.OK, Cancel with Cancel; Help raises HelpClicked.
	/// </summary>
	public class DialogBoxEx : DialogBox {
		private ButtonPanel buttonPanel;
		protected Button btnOk;
		protected Button btnCancel;
		protected Button btnHelp;

		// The flags are kept apart from Button.Visible, which reads false until the form is shown.
		private Boolean cancelButtonVisible = true;
		private Boolean helpButtonVisible = false;

		public event EventHandler HelpClicked;

		public DialogBoxEx() {
			InitializeComponent();
		}

		/// <summary>
		/// Shown by default.
		/// </summary>
		[Category(RaldalorFrameworkConst.ComponentsCategoryName)]
		[Browsable(true)]
		[Description("Cancel button visibility")]
		public Boolean CancelButtonVisible {
			get {
				return cancelButtonVisible;
			}
			set {
				cancelButtonVisible = value;
				btnCancel.Visible = value;
			}
		}

		/// <summary>
		/// Hidden by default.
		/// </summary>
		[Category(RaldalorFrameworkConst.ComponentsCategoryName)]
		[Browsable(true)]
		[Description("Help button visibility")]
		public Boolean HelpButtonVisible {
			get {
				return helpButtonVisible;
			}
			set {
				helpButtonVisible = value;
				btnHelp.Visible = value;
			}
		}

		protected virtual void OnHelpClicked() {
			if (HelpClicked != null) {
				HelpClicked(this, EventArgs.Empty);
			}
		}

		private void btnHelp_Click(Object sender, EventArgs e) {
			OnHelpClicked();
		}

		private void InitializeComponent() {
			buttonPanel = new ButtonPanel();
			btnOk = new Button();
			btnCancel = new Button();
			btnHelp = new Button();
			buttonPanel.SuspendLayout();
			SuspendLayout();
			// 
			// btnOk
			// 
			btnOk.DialogResult = DialogResult.OK;
			btnOk.Name = "btnOk";
			btnOk.TabIndex = 0;
			btnOk.Text = "OK";
			btnOk.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Name = "btnCancel";
			btnCancel.TabIndex = 1;
			btnCancel.Text = "Cancel";
			btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnHelp
			// 
			btnHelp.Name = "btnHelp";
			btnHelp.TabIndex = 2;
			btnHelp.Text = "Help";
			btnHelp.UseVisualStyleBackColor = true;
			btnHelp.Visible = false;
			btnHelp.Click += new EventHandler(btnHelp_Click);
			// 
			// buttonPanel
			// 
			buttonPanel.Controls.Add(btnOk);
			buttonPanel.Controls.Add(btnCancel);
			buttonPanel.Controls.Add(btnHelp);
			buttonPanel.Height = 48;
			buttonPanel.Name = "buttonPanel";
			buttonPanel.TabIndex = 100;
			buttonPanel.EndInit();
			// 
			// DialogBoxEx
			// 
			AcceptButton = btnOk;
			CancelButton = btnCancel;
			ClientSize = new System.Drawing.Size(360, 200);
			Controls.Add(buttonPanel);
			Name = "DialogBoxEx";
			buttonPanel.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
