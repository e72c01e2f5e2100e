using System.Reflection;

[assembly: AssemblyProduct("MGBox")]
[assembly: AssemblyTitle("MGBox Utility")]
[assembly: AssemblyVersion("1.0.0.0")]
