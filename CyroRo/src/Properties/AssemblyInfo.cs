using System.Reflection;
using System.Runtime.CompilerServices;
using CyroRo.App;

[assembly: AssemblyTitle("CyroRo")]
[assembly: AssemblyVersion(AppVersion.VerOld)]
[assembly: AssemblyFileVersion(AppVersion.VerOld)]
[assembly: InternalsVisibleTo("UI.Tests")]
[assembly: InternalsVisibleTo("Dialogs.Tests")]
