#region Using Directives

using System;
using System.ComponentModel;
#endregion

namespace Soldetix.Raldalor.Framework.Components {
	/// <summary>
	/// Holds one localized text of a form, set from the form's resources (key "name.ResText") and
	/// read by the form's code.
	/// </summary>
	public class TextTranslator
		: LocalizableComponent {

		public TextTranslator(IContainer container) {
			// Registering with the container ties this component's disposal to its owner.
			container.Add(this as IComponent);
			ResText = string.Empty;
		}

		[Category(RaldalorFrameworkConst.ComponentsCategoryName)]
		[Browsable(true)]
		[Description("Localized text")]
		[Localizable(true)]
		public String ResText { get; set; }
	}
}
