/*
 * Holds the application's folder paths and the name of the day's log file. The defaults are built
 * from the user's Personal folder: Norvetor/application name/Export and Logs, plus the Personal
 * folder itself for Boltwood output. CheckProgramDirectories first applies overrides from
 * Paths.config in the program's base directory and then creates each folder. Getters called before
 * it return the defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace Norvetor.Common.Utilities
{
    internal static class FolderInformation
    {
        public const string LogEnding = ".log";
        public const string LogName = "MGBox";
        /// <summary>
        /// Both values are set once in the static constructor from the date when the class is first
        /// used, in yyyy-MM-dd form. A process that runs past midnight keeps the earlier date in
        /// LogFilename, which is MGBox plus that date plus .log.
        /// </summary>
        public static readonly string LogDate;
        public static readonly string LogFilename;

        /// <summary>
        /// These keys are the only names Paths.config can override, and entries it does not replace
        /// keep the defaults built here.
        /// </summary>
        private static readonly Dictionary<string, string> AppFolders = new Dictionary<string, string>
        {
            {
                "ExportFolderPath",
                Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    "Norvetor",
                    AssemblyInfo.GetApplicationName(),
                    "Export")
            },
            {
                "LogFolderPath",
                Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    "Norvetor",
                    AssemblyInfo.GetApplicationName(),
                    "Logs")
            },
            {
                "BoltwoodFolderPath",
                Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.Personal))
            }
        };

        static FolderInformation()
        {
            DateTime updateDateTime;
            updateDateTime = DateTime.Now;
            LogDate = updateDateTime.ToString("yyyy-MM-dd");
            LogFilename = LogName + LogDate + LogEnding;
        }

        public static void CheckProgramDirectories()
        {
            LoadCustomDirectoryPaths();

            // Directory.CreateDirectory does nothing for a folder that already exists, so this can
            // run on every start.
            foreach (var key in AppFolders.Keys)
            {
                Directory.CreateDirectory(AppFolders[key]);
            }
        }

        public static string GetBoltwoodFolderPath()
        {
            return AppFolders["BoltwoodFolderPath"];
        }

        public static string GetExportFolderPath()
        {
            return AppFolders["ExportFolderPath"];
        }

        public static string GetLogFolderPath()
        {
            return AppFolders["LogFolderPath"];
        }

        /// <summary>
        /// Reads only the first line of Paths.config and splits it on '=', treating the pieces as
        /// alternating key and path. "LogFolderPath=D:\Logs" sets the log folder, and further pairs
        /// can follow on the same line, as in "ExportFolderPath=X=LogFolderPath=Y". Keys that are
        /// not already in AppFolders are ignored. Because the split is on '=', a path that contains
        /// '=' is broken into separate pieces.
        /// </summary>
        private static void LoadCustomDirectoryPaths()
        {
            if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Paths.config")))
            {
                using (TextReader reader = new StreamReader(File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Paths.config"))))
                {
                    var lines = (reader.ReadLine() ?? string.Empty).Split('=').ToList();
                    for (int index = 0; index < lines.Count; index += 2)
                    {
                        if (AppFolders.ContainsKey(lines[index]))
                        {
                            AppFolders[lines[index]] = lines[index + 1];
                        }
                    }
                }
            }
        }
    }
}
