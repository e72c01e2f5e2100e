/*
 * Raises one fixed PXDR reading through the shared EventRegistry and checks what the main window's
 * writers put on disk: the Boltwood-style line, the daily CSV export and the 10M temp file. Each
 * test changes a writer that the running form owns. Its finally block therefore sets that writer
 * back to what Settings.Default holds, so later tests and the program do not keep writing into the
 * test folder. Tests run one at a time, because Nmea.cs turns off parallelization, and the shared
 * writers depend on that.
 */
using System;
using System.Globalization;
using System.IO;
using Norvetor.Common.Device;
using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;
using Norvetor.Common.Utilities;
using Norvetor.MGBox.Properties;
using Norvetor.MGBox.SensorMonitor;
using Xunit;

namespace MGBox.Tests
{
    /// <summary>
    /// Each PXDR reading the provider raises is written by the main window's writers.
    /// </summary>
    public class FileTests
    {
        /// <summary>
        /// Made once for the run under the system temp path; CreateDirectory returns the existing
        /// folder when it is already there, so reruns reuse it.
        /// </summary>
        private static readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "MGBox.Tests")).FullName;

        /// <summary>
        /// Every test raises these same values, so assertions can match fixed text: pressure 101340
        /// is expected as 1013.4 in the CSV and 1013.40 in the 10M file, and humidity 4550 as 4550
        /// in the CSV.
        /// </summary>
        private static void Reading() =>
            SingletonFactory<EventRegistry>.GetInstance().CreateEvent(new DataProviderEventArgs(new PXDRDto { Temperature = 21.5, Pressure = 101340, Dewpoint = 9.8, Humidity = 4550, FirmwareVersion = "1.2", LastUpdateTime = DateTime.Now }));

        [Fact]
        public void BoltwoodLineHasTheReadingAndTheUnits()
        {
            // Pointing the writer at Folder makes aux-file.txt land there instead of the
            // configured export location.
            var writer = MainForm.Form.GetBoltwoodWriter();
            writer.StartWriting(Folder);
            try
            {
                Reading();
            }
            finally
            {
                writer.StopWriting();
                // The writer is restarted only if the program's setting asks for it, which returns
                // it to the state the form set up.
                if (Settings.Default.writeBoltwoodFile)
                {
                    writer.StartWriting(Settings.Default.boltwoodExportLocation);
                }
            }

            string line = File.ReadAllText(Path.Combine(Folder, "aux-file.txt"));
            // The time is the 24-hour clock's.
            Assert.InRange(DateTime.Now - DateTime.Today.Add(TimeSpan.Parse(line.Substring(2, 8))), TimeSpan.Zero, TimeSpan.FromSeconds(5));
            // Substring(11) skips the time part checked above; the date is formatted with the
            // invariant culture and right-aligned in 11 characters, so the machine's culture does
            // not change the comparison.
            Assert.StartsWith(DateTime.Now.ToString("MM/dd/yy", CultureInfo.InvariantCulture).PadLeft(11) + "C@00000 24.0V+00:00  21.5  24.0V,+00.04550   9.8000000000", line.Substring(11));
        }

        [Fact]
        public void AutoExportWritesHeaderOnceThenOneLinePerReadingIntoTheExportFolderByDefault()
        {
            // The name carries today's date; both copies are deleted first so the line counts
            // below start from an empty file.
            string name = "TPHH_Log_for_" + DateTime.Now.ToString("yyyy_MM_dd") + ".csv";
            string file = Path.Combine(Folder, name);
            string exported = Path.Combine(FolderInformation.GetExportFolderPath(), name);
            File.Delete(file);
            File.Delete(exported);
            var writer = MainForm.Form.GetPointWriter();
            writer.SetExportLocation(Folder);
            try
            {
                // With export still off, a reading must create no file.
                Reading();
                Assert.False(File.Exists(file));

                // Two readings with export on give the header plus two lines, and the reading
                // after turning it off must add nothing, so three lines are expected.
                writer.SetDoExport(true);
                Reading();
                Reading();
                writer.SetDoExport(false);
                Reading();

                string[] lines = File.ReadAllLines(file);
                Assert.Equal(3, lines.Length);
                Assert.Equal("Time,Temperature,Pressure,Dew point,Humidity", lines[0]);
                Assert.EndsWith(",21.5,1013.4,9.8,4550", lines[1]);
                // The second line is checked only by length, since its timestamp can differ from
                // the first.
                Assert.Equal(lines[1].Length, lines[2].Length);

                // With no location set, the file goes into the program's Export folder.
                writer.SetExportLocation(string.Empty);
                writer.SetDoExport(true);
                Reading();
                Assert.Equal(2, File.ReadAllLines(exported).Length);
            }
            finally
            {
                // Restores both export settings from Settings.Default even when an assertion
                // failed.
                writer.SetDoExport(Settings.Default.autoExport);
                writer.SetExportLocation(Settings.Default.autoExportLocation);
            }
        }

        [Fact]
        public void TenMFileHasTimePressureAndTemperature()
        {
            Reading();

            // The file is read right after the reading with no wait; the pattern expects a dotted
            // day.month.year date, pressure in hPa and temperature, both with two decimals.
            Assert.Matches(@"^\d\d\.\d\d\.\d{4} \d\d:\d\d:\d\d 1013\.40 21\.50$", File.ReadAllText(Path.Combine(Path.GetTempPath(), Constants.TempFile10M)).TrimEnd());
        }
    }
}
