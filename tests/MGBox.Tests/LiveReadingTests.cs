/*
 * Checks that readings sent by a connected box reach the main window's labels and the satellites
 * dialog. It also provides the DoubleClick and OpenDialog helpers that other test classes use.
 * Each test connects a Box, has it send with Box.Receive, and polls the UI with MainForm.WaitFor
 * instead of reading once. Units are changed on the shared provider and restored in finally
 * blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Norvetor.Common.Device;
using Norvetor.Common.Device.NMEA;
using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;
using Norvetor.Common.UI;
using Xunit;

namespace MGBox.Tests
{
    /// <summary>
    /// What the box stand-in sends reaches the main window's labels and the satellites
    /// dialog.
    /// </summary>
    public class LiveReadingTests
    {
        /// <summary>
        /// Double-clicks a control of the main window, as the user does; a dialog it opens is modal,
        /// so the click is queued on the UI thread.
        /// </summary>
        internal static void DoubleClick(string name)
        {
            Control control = MainForm.Find<Control>(name);
            // OnMouseDoubleClick is protected, so it is found by reflection and invoked with a
            // left-button, two-click event.
            MethodInfo raise = typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance);
            MainForm.Form.BeginInvoke(new MethodInvoker(() => raise.Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 1, 1, 0) })));
        }

        internal static T OpenDialog<T>() where T : Form
        {
            T dialog = null;
            // Polls Application.OpenForms for up to ten seconds; the lambda keeps the found form
            // in dialog, and only a visible instance of T counts.
            Assert.True(MainForm.WaitFor(() => (dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible)) != null));
            return dialog;
        }

        [Fact]
        public void MeteoReadingsShowInTheChosenUnitsWithTheFirmwareOnce()
        {
            using (var box = new Box("MGBox"))
            {
                box.Connect();
                Box.Receive();
                Box.Receive();

                // Metric: 21.5 and 9.8 are shown in °C as sent, 101340 as 1013.4 hPa and 4550 as
                // 45.5%.
                Assert.True(MainForm.WaitFor(() => MainForm.Text("lTemperature") == "21.5°C"));
                Assert.Equal("1013.4 hPa", MainForm.Text("lPressure"));
                Assert.Equal("45.5%", MainForm.Text("lHumidity"));
                Assert.Equal("9.8°C", MainForm.Text("lDewpoint"));
                // The connection label joins the box's port and the reported firmware version.
                Assert.Equal(box.Port + " / 1.2", MainForm.Text("lConnectionDetails"));

                // The old units are kept so the finally block can put them back for later tests.
                DataUnits units = Box.Provider.GetDataUnits();
                Box.Provider.SetDataUnits(DataUnits.Imperial);
                try
                {
                    Box.Receive();
                    // After a new reading in Imperial, 21.5 °C is 21.5 × 9/5 + 32 = 70.7 °F and
                    // 9.8 °C is 49.64, shown as 49.6 °F.
                    Assert.True(MainForm.WaitFor(() => MainForm.Text("lTemperature") == "70.7°F"));
                    Assert.Equal("49.6°F", MainForm.Text("lDewpoint"));
                }
                finally
                {
                    Box.Provider.SetDataUnits(units);
                }
            }
        }

        [Fact]
        public void GPSReadingsShow()
        {
            using (var box = new Box("MGBox"))
            {
                box.Connect();
                Box.Receive();

                // The satellite count is expected as two digits, the elevation with an m suffix,
                // and UTC as hhmmss text.
                Assert.True(MainForm.WaitFor(() => MainForm.Text("lSatellites") == "08"));
                Assert.Equal("545.4m", MainForm.Text("lGPSElev"));
                Assert.Equal("123519", MainForm.Text("lGPSUTC"));
            }
        }

        [Fact]
        public void SatellitesDialogListsTheLastCompleteSet()
        {
            using (var box = new Box("MGBox"))
            {
                box.Connect();
                // The dialog is opened before any reading arrives, so the list it shows comes from
                // the Receive below.
                DoubleClick("lSatellites");
                SatellitesDialog dialog = OpenDialog<SatellitesDialog>();
                try
                {
                    ListView list = MainForm.OnUi(() => (ListView)dialog.Controls.Find("lvSatellites", true).Single());
                    // Each row becomes its subitem texts joined by ':', so rows compare as plain
                    // strings such as 01:40:083:46.
                    string[] Listed() => MainForm.OnUi(() => list.Items.Cast<ListViewItem>().Select(i => string.Join(":", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray());

                    Box.Receive();
                    // The box's set yields seven rows; only the first and last are checked.
                    Assert.True(MainForm.WaitFor(() => Listed().Length == 7));
                    Assert.Equal("01:40:083:46", Listed()[0]);
                    Assert.Equal("22:33:270:38", Listed()[6]);

                    // The first of two messages alone completes nothing.
                    var raised = new List<DataProviderEventArgs>();
                    Action<EventArgs> consumer = e => raised.Add((DataProviderEventArgs)e);
                    // The consumer is registered only around this single call, so it sees only
                    // events this sentence raises; Nmea.Sentence adds a valid checksum, so the
                    // sentence is not dropped for that reason.
                    SingletonFactory<EventRegistry>.GetInstance().RegisterEventConsumer(typeof(DataProviderEventArgs), consumer);
                    SingletonFactory<NMEAProcessor>.GetInstance().ProcessTicket(Nmea.Sentence("GPGSV,2,1,05,03,10,100,20,04,11,101,21,05,12,102,22,06,13,103,23"));
                    SingletonFactory<EventRegistry>.GetInstance().UnregisterEventConsumer(typeof(DataProviderEventArgs), consumer);
                    Assert.DoesNotContain(raised, e => e.Message == DataProviderChangeEvents.NewGSVDataAvailable);
                }
                finally
                {
                    // The dialog is closed on the UI thread even when an assertion failed.
                    MainForm.OnUi(() => dialog.Close());
                }
            }
        }
    }
}
