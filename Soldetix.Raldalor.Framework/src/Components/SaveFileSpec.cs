/*
 * Designer component holding the settings for a save-file dialog, which
 * DialogBoxCenter.StandardDialog copies onto a SaveFileDialog. Filter and Title are localizable;
 * DefaultExt and CheckPathExists are not. Both constructors start with empty strings and
 * CheckPathExists set to true, matching its DefaultValue. The container overload also registers
 * the component with that container.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
#endregion

namespace Soldetix.Raldalor.Framework.Components {
	public class SaveFileSpec
		: LocalizableComponent {
		private IContainer components;

		public SaveFileSpec() {
			InitializeComponent();
			SetDefaultValues();
		}

		public SaveFileSpec(IContainer container) {
			container.Add(this as IComponent);
			InitializeComponent();
			SetDefaultValues();
		}

		private void SetDefaultValues() {
			DefaultExt = string.Empty;
			Title = string.Empty;
			Filter = string.Empty;
			CheckPathExists = true;
		}

		[Category(RaldalorFrameworkConst.ComponentsCategoryName)]
		[Browsable(true)]
		[Description("Default file extenstion")]
		[Localizable(false)]
        public String DefaultExt { get; set; }

		[Category(RaldalorFrameworkConst.ComponentsCategoryName)]
		[Browsable(true)]
		[Description("Save file dialog box file filter")]
		[Localizable(true)]
        public String Filter { get; set; }

		[Category(RaldalorFrameworkConst.ComponentsCategoryName)]
		[Browsable(true)]
		[Description("Save File dialog box title")]
		[Localizable(true)]
        public String Title { get; set; }

		[Category(RaldalorFrameworkConst.ComponentsCategoryName)]
		[Browsable(true)]
		[DefaultValue(true)]
		[Localizable(false)]
		[Description("Flag whether the chosen path must exists")]
        public Boolean CheckPathExists { get; set; }

		protected override void Dispose(Boolean disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the container that Dispose releases; nothing is added to it here.
		/// </summary>
		private void InitializeComponent() {
			components = new Container();
		}
	}
}
