/*
 * Per-assembly Raldalor version strings, each equal to DefaultVersion. Because they are const,
 * their values are compiled into any code that uses them.
 */
using System;

namespace Soldetix.Raldalor {
	internal static class RaldalorVersion {
		private const String DefaultVersion = "1.5.0.0";

		internal const String VerTypes = "1.5.0.0";
		internal const String VerCore = "1.5.0.0";
		internal const String VerData = "1.5.0.0";
		internal const String VerFramework = "1.5.0.0";
		internal const String VerWin32 = "1.5.0.0";
		internal const String VerSerial = "1.5.0.0";
	}
}
