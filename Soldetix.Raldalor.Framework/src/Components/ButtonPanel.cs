/*
 * Bottom-docked panel that arranges its visible buttons in one centered row of equal-sized
 * buttons. Changes to the panel's size or visibility, to the set of buttons, to a button's
 * visibility or to either property all call Relayout. Relayout does nothing until EndInit has
 * marked the panel initialized. With AutoExpandButtons on, the shared width grows to fit the
 * widest measured caption.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
#endregion
namespace Soldetix.Raldalor.Framework.Components {
	public class ButtonPanel : Panel, ISupportInitialize {
		/// <summary>
		/// Added to the button height to give the panel height; the rest is split evenly above and
		/// below the row.
		/// </summary>
		private const int extraMarginInHorzAutoLayout = 25;
		private const int btnHorizontalSpace = 10;

		private Size btnSize = new Size(75, 23);
		private IContainer components;
		private Boolean autoExpandButtons;
		/// <summary>
		/// Set only by EndInit, so panels built without ISupportInitialize never arrange their
		/// buttons.
		/// </summary>
		private Boolean panelInitialized;

		public ButtonPanel() {
			InitializeComponent();
			Relayout();
		}

		public ButtonPanel(IContainer container) {
			container.Add(this as IComponent);
			InitializeComponent();
			Relayout();
		}

		protected override void Dispose(Boolean disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			SuspendLayout();
			// Default
			Dock = DockStyle.Bottom;
			ResumeLayout(false);
		}

		#region ISupportInitialize implementation

		public void BeginInit() {
		}

		public void EndInit() {
			panelInitialized = true;
			Relayout();
		}
		#endregion

		#region Protected Methods
		protected override void OnSizeChanged(EventArgs e) {
			base.OnSizeChanged(e);
			Relayout();
		}

		protected override void OnVisibleChanged(EventArgs e) {
			base.OnVisibleChanged(e);
			Relayout();
		}

		protected override void OnControlAdded(ControlEventArgs e) {
			if (e.Control is Button) {
				(e.Control as Button).VisibleChanged += buttonVisibilityChanged;
				Relayout();
			}
			base.OnControlAdded(e);
		}

		protected override void OnControlRemoved(ControlEventArgs e) {
			if (e.Control is Button) {
				(e.Control as Button).VisibleChanged -= buttonVisibilityChanged;
				Relayout();
			}
			base.OnControlRemoved(e);
		}
		#endregion

		private void buttonVisibilityChanged(Object sender, EventArgs e) {
			Relayout();
		}

		private IEnumerable<Button> EnumVisibleButtons() {
			foreach (Control control in Controls) {
				if (control is Button && control.Visible) {
					yield return (control as Button);
				}
			}
		}

		private void Relayout() {
			if (!panelInitialized) {
				return;
			}
			Int32 toolbarBtnCountVisible = 0,
				 newButtonSizeWidth = btnSize.Width;

			toolbarBtnCountVisible = EnumVisibleButtons().Count();
			if (toolbarBtnCountVisible == 0) {
				return;
			}
			if (autoExpandButtons) {
				using (Graphics g = Graphics.FromHwnd(Handle)) {
					foreach (Button btn in EnumVisibleButtons()) {
						// Adds 15 pixels of padding to the caption width, and never goes below
						// ButtonSize.Width.
						newButtonSizeWidth = Math.Max(15 + (Int32)g.MeasureString(btn.Text, btn.Font).Width, newButtonSizeWidth);
					}
				}
			}

			SuspendLayout();
			// The panel height is forced on every layout, whatever was set before.
			Height = btnSize.Height + extraMarginInHorzAutoLayout;

			// Worked case: a 400-wide panel with three 75-wide buttons and two 10-pixel gaps
			// starts at (400 - 225 - 20) / 2 = 77, so the buttons sit at x 77, 162 and 247. When
			// the row is wider than the panel, the start is negative.
			Point newLocation = new Point((ClientRectangle.Width - toolbarBtnCountVisible * newButtonSizeWidth - (toolbarBtnCountVisible - 1) * btnHorizontalSpace) / 2,
				(ClientRectangle.Height - btnSize.Height) / 2);

			foreach (Button btn in EnumVisibleButtons()) {
				btn.Location = newLocation;
				btn.Size = new Size(newButtonSizeWidth, btnSize.Height);
				newLocation.Offset(newButtonSizeWidth + btnHorizontalSpace, 0);
			}
			ResumeLayout();
		}

		#region Properties
		[Category(RaldalorFrameworkConst.ComponentsCategoryName)]
		[Browsable(true)]
		[DefaultValue(typeof(Size), "75,23")]
		[Description("Buttons Size")]
		public Size ButtonSize {
			get {
				return btnSize;
			}
			set {
				if (btnSize != value) {
					btnSize = value;
					Relayout();
				}
			}
		}

		[Category(RaldalorFrameworkConst.ComponentsCategoryName)]
		[Browsable(true)]
		[DefaultValue(false)]
		[Description("Button Autoexpansion Flag")]
		public Boolean AutoExpandButtons {
			get {
				return autoExpandButtons;
			}
			set {
				if (autoExpandButtons != value) {
					autoExpandButtons = value;
					Relayout();
				}
			}
		}
		#endregion
	}
}
