/*
 * Builds one fixed-layout text line from a PXDRDto reading and writes it to aux-file.txt through
 * the inherited FileWriter step. CreateData is an override, so the base class decides when it
 * runs, and exportLocation, WriteLogEntry and WriteToFile come from that base. When exportLocation
 * is empty, the folder comes from FolderInformation.
 */
using Norvetor.Common.Device;
using Norvetor.Common.Factories;
using Norvetor.Common.LoggerUtility;
using System;
using System.Globalization;
using System.IO;

namespace Norvetor.Common.Utilities
{
    internal class BoltwoodWriter : FileWriter
    {
        private readonly string boltwoodFileName = "aux-file.txt";

        /// <summary>
        /// Each field is padded on the left to a fixed width with PadLeft. PadLeft only adds spaces
        /// and never trims, so a longer value widens the line. Decimal commas are replaced with
        /// dots, so a comma-decimal culture still writes 12,5 as "  12.5" at width 6.
        /// </summary>
        protected override void CreateData(PXDRDto dto)
        {
            WriteLogEntry("Writing...");

            // The unit letter is C when the DataProvider singleton reports metric units, and F
            // otherwise. The age field is the whole seconds since dto.LastUpdateTime, truncated by
            // the int cast, so 90.7 seconds becomes "   90".
            var formattedString = String.Format("{0}&{1}{2}{3}{4}+00:00{5}{6}{7}{8}{9}000000000{10}{11}{12}{13}{14}{15}",
                 DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture).PadLeft(10),
                 DateTime.Now.ToString("MM/dd/yy", CultureInfo.InvariantCulture).PadLeft(11),
                 DataUnits.Metric.Equals(SingletonFactory<DataProvider>.GetInstance().GetDataUnits()) ? "C" : "F",
                 "@00000",
                 "24.0V".PadLeft(6),
                 dto.Temperature.ToString().Replace(",", ".").PadLeft(6),
                 "24.0V".PadLeft(7),
                 ",+00.0".PadLeft(6),
                 dto.Humidity.ToString().Replace(",", ".").PadLeft(3),
                 dto.Dewpoint.ToString().Replace(",", ".").PadLeft(6),
                 "-0000.0-0000.000000000".PadLeft(3),
                 "0",
                 "0",
                 ((int)DateTime.Now.Subtract(dto.LastUpdateTime).TotalSeconds).ToString().PadLeft(5),
                 "0".PadLeft(12),
                 "0",
                 "0",
                 "0",
                 "0",
                 "0",
                 "0");

            // With no export location set, the file goes into the program's Boltwood folder.
            string logFileName = GetExportPath();
            Logger.LogDebug("Boltwood Filename " + logFileName, LogCategory.FileWriter);
            WriteToFile(logFileName, formattedString);
        }

        private string GetExportPath()
        {
            return Path.Combine(string.IsNullOrEmpty(exportLocation) ?
                               FolderInformation.GetBoltwoodFolderPath() :
                               exportLocation,
                               boltwoodFileName);
        }
    }
}
