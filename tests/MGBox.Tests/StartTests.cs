/*
 * Checks the main window's idle state and the log-file pruning done at start. A DeviceDisconnected
 * event is raised first, so the window is in its waiting state whatever earlier tests did. The
 * housekeeping test fills the log folder with twelve files written one after another and calls
 * Program.DoLogHousekeeping directly.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Norvetor.Common.Device.Serial;
using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;
using Norvetor.Common.Utilities;
using Norvetor.MGBox;
using Xunit;

namespace MGBox.Tests
{
    /// <summary>
    /// The main window at start, and the log housekeeping that precedes it.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// Labels expected to show NotAvailable while no box is connected.
        /// </summary>
        internal static readonly string[] LiveLabels =
        {
            "lTemperature", "lPressure", "lHumidity", "lDewpoint", "lTemperatureOffset", "lPressureOffset", "lHumidityOffset",
            "lGPSLat", "lGPSLong", "lGPSElev", "lGPSFix", "lGPSUTC", "lSatellites",
        };

        [Fact]
        public void WindowShowsItsVersionAndWaitsForTheBox()
        {
            // The constructor ends in the disconnected state; other tests may have connected since.
            SingletonFactory<EventRegistry>.GetInstance().CreateEvent(new ConnectionEventArgs(ConnectionChangeEvents.DeviceDisconnected));

            Assert.Equal("MGBox v1.0.0.0", MainForm.OnUi(() => MainForm.Form.Text));
            // Polled because the labels change after the disconnect event above.
            Assert.True(MainForm.WaitFor(() => LiveLabels.All(l => MainForm.Text(l) == MGBoxConstants.NotAvailable)));
            Assert.Equal(MGBoxConstants.WaitingForDevice, MainForm.Text("lConnectionState"));
            Assert.True(MainForm.OnUi(() => MainForm.Find<Button>("btnLog").Visible));
            Assert.False(MainForm.OnUi(() => MainForm.Find<Button>("btnPulse").Visible));
        }

        [Fact]
        public void HousekeepingKeepsTheNineNewestLogFiles()
        {
            var folder = new DirectoryInfo(FolderInformation.GetLogFolderPath());
            // The folder is emptied first so that only the twelve files below count.
            folder.GetFiles().ToList().ForEach(f => f.Delete());
            for (int i = 0; i < 12; i++)
            {
                File.WriteAllText(Path.Combine(folder.FullName, i + ".log"), string.Empty);
                // 20 ms between files gives each one a later write time than the one before.
                Thread.Sleep(20);
            }

            Program.DoLogHousekeeping();

            // Files 0, 1 and 2 are the oldest and must be gone; Range(3, 9) is 3 to 11, the nine
            // newest.
            Assert.Equal(Enumerable.Range(3, 9), folder.GetFiles().Select(f => int.Parse(Path.GetFileNameWithoutExtension(f.Name))).OrderBy(n => n));
        }
    }
}
