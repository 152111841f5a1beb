using System.Reflection;
using CyroRo.Server;

[assembly: AssemblyTitle("CyroRo.Server.Interface")]
[assembly: AssemblyVersion(ServerVersion.VerInterface)]
[assembly: AssemblyFileVersion(ServerVersion.VerInterface)]
