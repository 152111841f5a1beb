/*
 * Every assembly version constant is bound to the one private default, so changing DefaultVersion
 * moves all six together. Being const, the values are copied into callers when they are compiled.
 */
namespace Soldetix.Raldalor
{
	/// <summary>
	/// Contains the version numbers of Raldalor assemblies.
	/// </summary>
	internal static class RaldalorVersion
	{
		private const string DefaultVersion = "1.5.0.0";
		internal const string VerTypes = DefaultVersion;
		internal const string VerCore = DefaultVersion;
		internal const string VerData = DefaultVersion;
		internal const string VerFramework = DefaultVersion;
		internal const string VerWin32 = DefaultVersion;
		internal const string VerSerial = DefaultVersion;
	}
}
