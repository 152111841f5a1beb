using System.Reflection;
using System.Runtime.CompilerServices;
using CyroRo.App;

[assembly: AssemblyTitle("CyroRo.App.Core")]
[assembly: AssemblyVersion(AppVersion.VerCore)]
[assembly: AssemblyFileVersion(AppVersion.VerCore)]
[assembly: InternalsVisibleTo("App.Tests")]
