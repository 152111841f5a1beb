using System.Reflection;
using Soldetix.Raldalor;

[assembly: AssemblyTitle("Soldetix.Raldalor.Data")]
[assembly: AssemblyVersion(RaldalorVersion.VerData)]
[assembly: AssemblyFileVersion(RaldalorVersion.VerData)]
