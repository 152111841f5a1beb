/*
 * Properties window category shared by the framework's designer components.
 */
namespace Soldetix.Raldalor.Framework {
	internal static class RaldalorFrameworkConst {
		internal const string ComponentsCategoryName = "Raldalor Framework";
	}
}
