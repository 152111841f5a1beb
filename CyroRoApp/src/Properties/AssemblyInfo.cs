using System.Reflection;
using System.Runtime.CompilerServices;
using CyroRo.App;

[assembly: AssemblyTitle("CyroRoApp")]
[assembly: AssemblyProduct(CoreConstants.ProductName)]
[assembly: AssemblyCompany(CoreConstants.CompanyName)]
[assembly: AssemblyCopyright("Copyright (C) " + CoreConstants.CompanyName)]
[assembly: AssemblyVersion(AppVersion.VerExe)]
[assembly: AssemblyFileVersion(AppVersion.VerExe)]
[assembly: InternalsVisibleTo("App.Tests")]
