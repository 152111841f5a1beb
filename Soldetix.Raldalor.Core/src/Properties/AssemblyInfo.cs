using System.Reflection;
using Soldetix.Raldalor;

[assembly: AssemblyTitle("Soldetix.Raldalor.Core")]
[assembly: AssemblyVersion(RaldalorVersion.VerCore)]
[assembly: AssemblyFileVersion(RaldalorVersion.VerCore)]
