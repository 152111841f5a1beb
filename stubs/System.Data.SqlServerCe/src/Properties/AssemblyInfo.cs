using System.Reflection;

// Stand-in for SQL Server Compact 3.5 on SQLite. The version is the one the program links
// (3.5.1.0); no strong name, since the original key is not ours.
[assembly: AssemblyTitle("System.Data.SqlServerCe (SQL Server Compact stand-in on SQLite)")]
[assembly: AssemblyVersion("3.5.1.0")]
[assembly: AssemblyFileVersion("3.5.1.0")]
