using System;

namespace CyroRo.App
{
  internal static class AppVersion
  {
    /// <summary>
    /// All four version constants share this single value, so changing it updates every one of
    /// them.
    /// </summary>
    private const String DefaultVersion = "1.5.0.0";

    internal const String VerExe = DefaultVersion;
    internal const String VerCore = DefaultVersion;
    internal const String VerClient = DefaultVersion;
    internal const String VerOld = DefaultVersion;
  }
}
