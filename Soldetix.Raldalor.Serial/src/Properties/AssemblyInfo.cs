using System.Reflection;
using Soldetix.Raldalor;

[assembly: AssemblyTitle("Soldetix.Raldalor.Serial")]
[assembly: AssemblyVersion(RaldalorVersion.VerSerial)]
[assembly: AssemblyFileVersion(RaldalorVersion.VerSerial)]
