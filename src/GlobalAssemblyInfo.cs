using System.Reflection;

[assembly: AssemblyCompany("Norvetor")]
[assembly: AssemblyProduct("MGBox")]
[assembly: AssemblyTitle("MGBox Utility")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("MGBox.Tests")]
