using System.Reflection;
using CyroRo.Server;

[assembly: AssemblyTitle("CyroRo.Server.DbManager")]
[assembly: AssemblyVersion(ServerVersion.VerDbManager)]
[assembly: AssemblyFileVersion(ServerVersion.VerDbManager)]
