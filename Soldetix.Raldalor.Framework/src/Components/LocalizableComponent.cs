#region Using Directives

using System;
using System.ComponentModel;
#endregion

namespace Soldetix.Raldalor.Framework.Components {
	/// <summary>
	/// Base of the framework's non-visual components whose texts the designer localizes: they sit
	/// in a form's components container and take their texts from the form's resources.
	/// </summary>
	public class LocalizableComponent : Component {
		public LocalizableComponent() {
		}
	}
}
