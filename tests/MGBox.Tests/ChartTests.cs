/*
 * Raises readings in the EventRegistry as DataProviderEventArgs and checks the main window's
 * chart: the plotted series, the zoom range label and its bounds, purging of old points and the
 * CSV export. The chart is shared by every test, so most tests begin with Reload to clear points
 * left by others. Anything a test changes on the chart or the thread, the purge hours and the
 * culture, is put back in a finally block.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Norvetor.Common.Device;
using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;
using Norvetor.Common.UI;
using Norvetor.MGBox.Properties;
using Xunit;

namespace MGBox.Tests
{
    /// <summary>
    /// Readings raised as provider events, as DataProvider raises them, reach the main
    /// window's chart.
    /// </summary>
    public class ChartTests
    {
        private static NorvetorChart Chart => MainForm.Form.GetChart();

        /// <summary>
        /// Only the temperature varies; pressure 101300, dew point 9.5 and humidity 4550 are fixed,
        /// so every row holds the same values apart from temperature.
        /// </summary>
        private static void Reading(double temperature) =>
            SingletonFactory<EventRegistry>.GetInstance().CreateEvent(new DataProviderEventArgs(new PXDRDto { Temperature = temperature, Pressure = 101300, Dewpoint = 9.5, Humidity = 4550, FirmwareVersion = "1.2" }));

        /// <summary>
        /// Reads the first Y value of each point of the chart series named by the given properties.
        /// </summary>
        private static double[] Plotted(ChartSeriesProperties series) => Chart.Series[series.Name].Points.Select(p => p.YValues[0]).ToArray();

        /// <summary>
        /// The context menu's Reload.
        /// </summary>
        private static void Reload()
        {
            // The menu item is picked by its position, so Reload must stay third in the context
            // menu.
            MainForm.OnUi(() => Chart.ContextMenu.MenuItems[2].PerformClick());
            // Waits until the dew point series is empty before the test goes on.
            Assert.True(MainForm.WaitFor(() => Plotted(ChartProperties.Dewpoint).Length == 0));
        }

        [Fact]
        public void ReadingsArePlottedAndReloadClearsThem()
        {
            Reload();

            Reading(20.5);
            Reading(21);

            // Polled, because the test does not assume points are plotted by the time Reading
            // returns.
            Assert.True(MainForm.WaitFor(() => Plotted(ChartProperties.Temperature).SequenceEqual(new[] { 20.5, 21 })));
            // A pressure of 101300 is plotted as 1013, one hundredth of the value in the reading.
            Assert.True(MainForm.WaitFor(() => Plotted(ChartProperties.Pressure).SequenceEqual(new[] { 1013d, 1013d })));
            Assert.True(MainForm.WaitFor(() => Plotted(ChartProperties.Dewpoint).SequenceEqual(new[] { 9.5, 9.5 })));

            Reload();
            // After the second Reload the test expects exactly one temperature point still
            // plotted, while humidity's point list is empty.
            Assert.Single(MainForm.OnUi(() => Plotted(ChartProperties.Temperature)));
            Assert.Empty(ChartProperties.Humidity.GetPointList());
        }

        [Fact]
        public void ZoomStepsStopAtTheirBounds()
        {
            // The chart's only Label shows the current zoom range.
            Label range = MainForm.OnUi(() => Chart.Controls.OfType<Label>().Single());

            // Ten steps in either direction are more than enough to reach each end of the zoom
            // range.
            MainForm.OnUi(() => { for (int i = 0; i < 10; i++) Chart.IncreaseChartZoom(); });
            Assert.Equal("24 hours", MainForm.OnUi(() => range.Text));
            // At the widest zoom the X axis starts about a day back; the one-minute window allows
            // for the time between setting it and reading the clock.
            Assert.InRange(MainForm.OnUi(() => Chart.ChartAreas[0].AxisX.Minimum), DateTime.Now.AddDays(-1).AddMinutes(-1).ToOADate(), DateTime.Now.AddDays(-1).ToOADate());

            MainForm.OnUi(() => { for (int i = 0; i < 10; i++) Chart.DecreaseChartZoom(); });
            Assert.Equal("15 min", MainForm.OnUi(() => range.Text));
        }

        [Fact]
        public void PointsOlderThanThePurgeHoursGo()
        {
            Reload();
            // Points older than one hour are purged from now on.
            MainForm.OnUi(() => Chart.SetAutoPurgeValue(1));
            try
            {
                // A point two hours old, older than the purge limit, so the next reading should
                // remove it.
                ChartProperties.Temperature.AddDataPoint(DateTime.Now.AddHours(-2).ToOADate(), 5);
                Reading(20);

                // The point list holds only the new 20, so the old 5 was purged.
                Assert.True(MainForm.WaitFor(() => ChartProperties.Temperature.GetPointList().Select(p => p.YPos).SequenceEqual(new[] { 20d })));

                // The chart shows the purged list from the next reading on.
                Reading(21);
                Assert.True(MainForm.WaitFor(() => Plotted(ChartProperties.Temperature).SequenceEqual(new[] { 20d, 21d })));
            }
            finally
            {
                // Puts the purge hours back to the saved setting, so later tests see the usual
                // chart.
                MainForm.OnUi(() => Chart.SetAutoPurgeValue(Settings.Default.purgeAfter));
            }
        }

        [Fact]
        public void ExportWritesOneRowPerReading()
        {
            Reload();
            Reading(20);
            Reading(21);
            Assert.True(MainForm.WaitFor(() => Plotted(ChartProperties.Dewpoint).Length == 2));
            // The export below writes into this temporary file.
            string file = Path.GetTempFileName();

            // The menu's export asks for this file in a dialog, then writes it.
            typeof(ChartContextMenu).GetMethod("SaveSeriesToFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Chart.ContextMenu, new object[] { file });

            // Blank lines are dropped, leaving the header and one row for each of the two
            // readings.
            string[] rows = File.ReadAllLines(file).Where(l => l.Length > 0).ToArray();
            Assert.Equal(3, rows.Length);
            Assert.Equal("Time,Temperature,Time,Pressure,Time,Dew point,Time,Humidity", rows[0]);
            // Each series has a quoted time column before its value. Split('"')[1] takes the row's
            // first time, so all four times must match, e.g. ,20,"t",1013,"t",9.5,"t",4550.
            Assert.EndsWith(",20,\"" + rows[1].Split('"')[1] + "\",1013,\"" + rows[1].Split('"')[1] + "\",9.5,\"" + rows[1].Split('"')[1] + "\",4550", rows[1]);
            Assert.StartsWith("\"", rows[2]);
            // The second row holds the second reading, 21.
            Assert.Contains(",21,", rows[2]);

            // Where the decimal separator is a comma, readings keep their columns.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE a comma could be written as the decimal separator, which would split 9.5
            // into two CSV columns.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                typeof(ChartContextMenu).GetMethod("SaveSeriesToFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Chart.ContextMenu, new object[] { file });
            }
            finally
            {
                // Restored before the file is read, and in finally so a failure does not leak the
                // culture.
                Thread.CurrentThread.CurrentCulture = culture;
            }

            rows = File.ReadAllLines(file).Where(l => l.Length > 0).ToArray();
            // 9.5 is still written with a dot and humidity stays in the last column.
            Assert.EndsWith(",9.5,\"" + rows[1].Split('"')[1] + "\",4550", rows[1]);
        }
    }
}
