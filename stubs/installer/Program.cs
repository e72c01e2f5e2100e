// Stands in for the application's installer, which the update zip carries and the program starts
// before it exits: it installs nothing and only reports, on its output and in a file beside
// itself, that it was started.
using System;
using System.IO;

namespace Installer
{
    internal static class Program
    {
        private static void Main()
        {
            string report = "MGBoxSetup started at " + DateTime.Now;
            Console.WriteLine(report);
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MGBoxSetup.log"), report);
        }
    }
}
