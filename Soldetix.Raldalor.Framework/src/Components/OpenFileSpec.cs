/*
 * Describes one open-file dialog as a component placed on a form. Filter and Title are
 * localizable, so the designer reads them from the form's resources per language, while DefaultExt
 * and CheckFileExists stay in code.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
#endregion

namespace Soldetix.Raldalor.Framework.Components {
	/// <summary>
	/// Holds the settings that StandardDialog copies onto an OpenFileDialog. The defaults are empty
	/// strings, not null, and the chosen file must exist.
	/// </summary>
	public class OpenFileSpec
		: LocalizableComponent {
		public OpenFileSpec() {
			DefaultExt = string.Empty;
			Title = string.Empty;
			Filter = string.Empty;
			// This matches DefaultValue(true) on the property, so the designer writes
			// CheckFileExists into code only when it is set to false.
			CheckFileExists = true;
		}

		[Category(RaldalorFrameworkConst.ComponentsCategoryName)]
		[Browsable(true)]
		[Description("Default file extenstion")]
		[Localizable(false)]
		public String DefaultExt { get; set; }

		/// <summary>
		/// An empty filter adds no file-type restriction.
		/// </summary>
		[Category(RaldalorFrameworkConst.ComponentsCategoryName)]
		[Browsable(true)]
		[Description("Open file dialog box file filter")]
		[Localizable(true)]
		public String Filter { get; set; }

		[Category(RaldalorFrameworkConst.ComponentsCategoryName)]
		[Browsable(true)]
		[Description("Open File dialog box title")]
		[Localizable(true)]
		public String Title { get; set; }

		[Category(RaldalorFrameworkConst.ComponentsCategoryName)]
		[Browsable(true)]
		[DefaultValue(true)]
		[Localizable(false)]
		[Description("Flag whether the chosen file must exists")]
		public Boolean CheckFileExists { get; set; }
	}
}
