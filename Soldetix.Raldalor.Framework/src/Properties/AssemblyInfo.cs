using System.Reflection;
using System.Runtime.CompilerServices;
using Soldetix.Raldalor;

[assembly: AssemblyTitle("Soldetix.Raldalor.Framework")]
[assembly: AssemblyVersion(RaldalorVersion.VerFramework)]
[assembly: AssemblyFileVersion(RaldalorVersion.VerFramework)]
[assembly: InternalsVisibleTo("Framework.Tests")]
