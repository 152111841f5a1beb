using System.Reflection;
using System.Runtime.CompilerServices;
using CyroRo.App;

[assembly: AssemblyTitle("CyroRo.App.Client")]
[assembly: AssemblyVersion(AppVersion.VerClient)]
[assembly: AssemblyFileVersion(AppVersion.VerClient)]
[assembly: InternalsVisibleTo("App.Tests")]
