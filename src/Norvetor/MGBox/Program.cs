using Norvetor.Common.LoggerUtility;
using Norvetor.Common.Utilities;
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Norvetor.MGBox
{
    internal static class Program
    {
        /// <summary>
        /// The program's own text resources.
        /// </summary>
        internal static readonly System.Resources.ResourceManager RM = MGBoxText.ResourceManager;

        /// <summary>
        /// Keep only the 9 most recent log files in the LOG folder
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DoLogHousekeeping()
        {
            try
            {
                // Sorted newest first by creation time, so skipping nine deletes everything older;
                // with nine or fewer files nothing is deleted.
                new System.IO.DirectoryInfo(FolderInformation.GetLogFolderPath())
                    .EnumerateFiles()
                    .OrderByDescending(f => f.CreationTime)
                    .Skip(9)
                    .ToList()
                    .ForEach(p => p.Delete());
            }
            catch (Exception e)
            {
                // A failed cleanup is logged and startup continues.
                Logger.LogException(e, LogCategory.General);
            }
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [STAThread]
        private static void Main()
        {
            // Folders must exist before housekeeping enumerates the log folder.
            FolderInformation.CheckProgramDirectories();
            DoLogHousekeeping();
            // Visual styles and text rendering must be set before the first window is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MGBoxForm());
        }
    }
}
