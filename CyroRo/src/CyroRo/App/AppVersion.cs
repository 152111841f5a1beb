/*
 * Gives the executable, core, client and old version constants one shared default version string.
 */
namespace CyroRo.App
{
  internal static class AppVersion
  {
    private const string DefaultVersion = "1.5.0.0";
    internal const string VerExe = DefaultVersion;
    internal const string VerCore = DefaultVersion;
    internal const string VerClient = DefaultVersion;
    internal const string VerOld = DefaultVersion;
  }
}
