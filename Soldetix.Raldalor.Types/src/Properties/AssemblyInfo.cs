using System.Reflection;
using Soldetix.Raldalor;

[assembly: AssemblyTitle("Soldetix.Raldalor.Types")]
[assembly: AssemblyVersion(RaldalorVersion.VerTypes)]
[assembly: AssemblyFileVersion(RaldalorVersion.VerTypes)]
