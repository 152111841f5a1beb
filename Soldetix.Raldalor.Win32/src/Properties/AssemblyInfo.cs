using System.Reflection;
using Soldetix.Raldalor;

[assembly: AssemblyTitle("Soldetix.Raldalor.Win32")]
[assembly: AssemblyVersion(RaldalorVersion.VerWin32)]
[assembly: AssemblyFileVersion(RaldalorVersion.VerWin32)]
