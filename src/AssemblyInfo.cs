using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Norvetor.Common
{
	internal static class AssemblyInfo
	{
		private static string ApplicationName { get; set; }
		private static string Manufacturer { get; set; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string GetApplicationName()
		{
			if (string.IsNullOrEmpty(ApplicationName))
			{
				Assembly assy = Assembly.GetEntryAssembly();
				AssemblyName name = assy.GetName();
				ApplicationName = name.Name;
			}
			return ApplicationName;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string GetManufacturer()
		{
			if (string.IsNullOrEmpty(Manufacturer))
			{
				Assembly assy = Assembly.GetExecutingAssembly();
				AssemblyCompanyAttribute attribute = (AssemblyCompanyAttribute)Attribute.GetCustomAttribute(assy, typeof(AssemblyCompanyAttribute), false);
				Manufacturer = attribute.Company;
			}
			return Manufacturer;
		}
	}
}
