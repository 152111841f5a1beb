using System.Reflection;
using CyroRo.Server;

[assembly: AssemblyTitle("CyroRo.Server.Logic")]
[assembly: AssemblyVersion(ServerVersion.VerLogicSu)]
[assembly: AssemblyFileVersion(ServerVersion.VerLogicSu)]
