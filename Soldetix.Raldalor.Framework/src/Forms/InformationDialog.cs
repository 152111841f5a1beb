#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Soldetix.Raldalor.Framework.Components;
using Soldetix.Raldalor.Win32.Enums;
using Soldetix.Raldalor.Win32.Libs;
#endregion

namespace Soldetix.Raldalor.Framework.Forms {
	/// <summary>
	/// A question or notice: an icon, a message, optional name/value detail rows and one set of
	/// answer buttons (Yes/No or four buttons), with an optional help button that raises
	/// HelpRequest without closing. The dialog has no close box, so it ends with an answer.
	/// </summary>
	public class InformationDialog : DialogBox {
		public enum ResButton {
			_NoButton,
			Yes,
			No,
			OkButton,
			CancelButton,
			Retry
		}

		public class HelpRequestEventHandler : EventArgs {
			internal HelpRequestEventHandler(Int32 helpId) {
				HelpId = helpId;
			}

			public Int32 HelpId { get; private set; }
		}

		private const Int32 margin = 12;
		private const Int32 textLeft = 56;
		private const Int32 minClientWidth = 400;
		private const Int32 minButtonWidth = 75;

		private IdiIcon icon;
		private PictureBox pbIcon;
		private Label lblMessage;
		private ButtonPanel buttonPanel;
		private List<Label[]> detailRows = new List<Label[]>();
		private Boolean buttonsAdded;
		private Button btnHelp;
		private Int32 helpId;
		private ResButton result = ResButton._NoButton;

		public event EventHandler<HelpRequestEventHandler> HelpRequest;

		private InformationDialog(String caption, String message, IdiIcon icon) {
			this.icon = icon;
			InitializeComponent();
			Text = caption;
			lblMessage.Text = message;
		}

		public static InformationDialog MakeInstance(String caption, String message, IdiIcon icon) {
			return new InformationDialog(caption, message, icon);
		}

		/// <summary>
		/// Yes is the default button and Escape answers No.
		/// </summary>
		public void AddYesNoButtons(String yesText, String noText) {
			if (buttonsAdded) {
				throw ExceptionFactory.InfoDialog_ButtonsAdded("InformationDialog.AddYesNoButtons");
			}
			AcceptButton = AddButton(yesText, ResButton.Yes, DialogResult.Yes);
			CancelButton = AddButton(noText, ResButton.No, DialogResult.No);
			buttonsAdded = true;
		}

		/// <summary>
		/// The buttons answer OkButton, CancelButton, Retry and No, in this order. The first is
		/// the default button and Escape answers with the last.
		/// </summary>
		public void AddButtons(String okText, String cancelText, String retryText, String noText) {
			if (buttonsAdded) {
				throw ExceptionFactory.InfoDialog_ButtonsAdded("InformationDialog.AddButtons");
			}
			AcceptButton = AddButton(okText, ResButton.OkButton, DialogResult.OK);
			AddButton(cancelText, ResButton.CancelButton, DialogResult.Cancel);
			AddButton(retryText, ResButton.Retry, DialogResult.Retry);
			CancelButton = AddButton(noText, ResButton.No, DialogResult.No);
			buttonsAdded = true;
		}

		public void AddHelpButton(Int32 helpId) {
			if (btnHelp != null) {
				throw ExceptionFactory.InfoDialog_HelpAdded("InformationDialog.AddHelpButton");
			}
			this.helpId = helpId;
			btnHelp = new Button();
			btnHelp.Name = "btnHelp";
			btnHelp.Text = "Help";
			btnHelp.UseVisualStyleBackColor = true;
			btnHelp.Click += new EventHandler(btnHelp_Click);
			buttonPanel.Controls.Add(btnHelp);
		}

		public void AddDetailsPair(String name, String value) {
			Label lblName = new Label();
			lblName.Text = name;
			Label lblValue = new Label();
			lblValue.Text = value;
			Controls.Add(lblName);
			Controls.Add(lblValue);
			detailRows.Add(new Label[] { lblName, lblValue });
		}

		/// <summary>
		/// Shows the dialog and returns the answer; _NoButton when it was closed otherwise.
		/// </summary>
		public ResButton ExecuteDialog() {
			if (!buttonsAdded) {
				throw ExceptionFactory.InfoDialog_NoButtons("InformationDialog.ExecuteDialog");
			}
			if (String.IsNullOrEmpty(lblMessage.Text) && detailRows.Count == 0) {
				throw ExceptionFactory.InfoDialog_NoInformation("InformationDialog.ExecuteDialog");
			}
			// %0, %1, ... in the message stand for the detail values in the order they were added;
			// the highest first, so that %1 does not take the start of %10.
			for (Int32 i = detailRows.Count - 1; i >= 0; i--) {
				lblMessage.Text = lblMessage.Text.Replace("%" + i, detailRows[i][1].Text);
			}
			pbIcon.Image = Icon.FromHandle(LibUserEx.LoadIcon(icon)).ToBitmap();
			LayoutDialog();
			DialogBoxCenter.CenteredDialog(this);
			return result;
		}

		private Button AddButton(String text, ResButton answer, DialogResult dialogResult) {
			Button btn = new Button();
			btn.Name = "btn" + answer.ToString();
			btn.Text = text;
			btn.Tag = answer;
			btn.UseVisualStyleBackColor = true;
			btn.Click += new EventHandler(btnAnswer_Click);
			btn.DialogResult = dialogResult;
			buttonPanel.Controls.Add(btn);
			// The help button stays last in the row.
			if (btnHelp != null) {
				buttonPanel.Controls.SetChildIndex(btnHelp, buttonPanel.Controls.Count - 1);
			}
			return btn;
		}

		private void btnAnswer_Click(Object sender, EventArgs e) {
			result = (ResButton)((Button)sender).Tag;
		}

		private void btnHelp_Click(Object sender, EventArgs e) {
			if (HelpRequest != null) {
				HelpRequest(this, new HelpRequestEventHandler(helpId));
			}
		}

		/// <summary>
		/// Places the message and the detail rows right of the icon, each as high as its wrapped
		/// text, makes the buttons as wide as the widest caption and the dialog as large as its
		/// content.
		/// </summary>
		private void LayoutDialog() {
			Int32 buttonWidth = minButtonWidth;
			foreach (Control btn in buttonPanel.Controls) {
				buttonWidth = Math.Max(buttonWidth, TextRenderer.MeasureText(btn.Text, btn.Font).Width + 20);
			}
			Int32 rowWidth = buttonPanel.Controls.Count * (buttonWidth + 10) - 10;
			Int32 clientWidth = Math.Max(minClientWidth, rowWidth + 2 * margin);
			Int32 textWidth = clientWidth - textLeft - margin;

			SuspendLayout();
			lblMessage.Location = new Point(textLeft, margin);
			lblMessage.Size = new Size(textWidth, MeasureHeight(lblMessage, textWidth));
			Int32 y = lblMessage.Bottom + margin;

			Int32 nameWidth = 0;
			foreach (Label[] row in detailRows) {
				nameWidth = Math.Max(nameWidth, TextRenderer.MeasureText(row[0].Text, row[0].Font).Width + 4);
			}
			nameWidth = Math.Min(nameWidth, textWidth / 2);
			foreach (Label[] row in detailRows) {
				Int32 valueWidth = textWidth - nameWidth - 8;
				Int32 height = Math.Max(MeasureHeight(row[0], nameWidth), MeasureHeight(row[1], valueWidth));
				row[0].Location = new Point(textLeft, y);
				row[0].Size = new Size(nameWidth, height);
				row[1].Location = new Point(textLeft + nameWidth + 8, y);
				row[1].Size = new Size(valueWidth, height);
				y += height + 4;
			}

			y = Math.Max(y, pbIcon.Bottom + margin);
			ClientSize = new Size(clientWidth, y + buttonPanel.Height);
			buttonPanel.ButtonSize = new Size(buttonWidth, 23);
			ResumeLayout();
		}

		private static Int32 MeasureHeight(Label label, Int32 width) {
			return TextRenderer.MeasureText(label.Text, label.Font, new Size(width, 0), TextFormatFlags.WordBreak).Height + 2;
		}

		private void InitializeComponent() {
			pbIcon = new PictureBox();
			lblMessage = new Label();
			buttonPanel = new ButtonPanel();
			SuspendLayout();
			// 
			// pbIcon
			// 
			pbIcon.Location = new Point(margin, margin);
			pbIcon.Name = "pbIcon";
			pbIcon.Size = new Size(32, 32);
			pbIcon.SizeMode = PictureBoxSizeMode.StretchImage;
			pbIcon.TabStop = false;
			// 
			// lblMessage
			// 
			lblMessage.Name = "lblMessage";
			lblMessage.Location = new Point(textLeft, margin);
			// 
			// buttonPanel
			// 
			buttonPanel.Height = 48;
			buttonPanel.Name = "buttonPanel";
			buttonPanel.EndInit();
			// 
			// InformationDialog
			// 
			ControlBox = false;
			ShowIcon = false;
			ClientSize = new Size(minClientWidth, 150);
			Controls.Add(buttonPanel);
			Controls.Add(pbIcon);
			Controls.Add(lblMessage);
			Name = "InformationDialog";
			ResumeLayout(false);
		}
	}
}
