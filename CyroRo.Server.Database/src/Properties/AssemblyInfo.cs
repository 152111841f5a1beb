using System.Reflection;
using CyroRo.Server;

[assembly: AssemblyTitle("CyroRo.Server.Database")]
[assembly: AssemblyVersion(ServerVersion.VerDatabase)]
[assembly: AssemblyFileVersion(ServerVersion.VerDatabase)]
