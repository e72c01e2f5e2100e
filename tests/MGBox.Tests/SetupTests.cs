/*
 * Opens the Setup dialog from the main window and checks what its controls do. OK saves units and
 * port to Settings and applies them to the provider, while Cancel leaves them as they were. The
 * reboot buttons follow the device type the box reports and send their commands. The mount
 * checkbox sends its command and then ignores the box's reported flag for five seconds. Open
 * clicks Setup through BeginInvoke because the dialog is modal, and the small helpers reach the
 * dialog's controls by name on the UI thread.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Norvetor.Common.Device;
using Norvetor.MGBox;
using Norvetor.MGBox.Properties;
using Xunit;

namespace MGBox.Tests
{
    /// <summary>
    /// The Setup dialog, opened with the main window's Setup button.
    /// </summary>
    public class SetupTests
    {
        private static SetupDialog Open()
        {
            MainForm.Form.BeginInvoke(new MethodInvoker(() => MainForm.Find<Button>("btnSetup").PerformClick()));
            return LiveReadingTests.OpenDialog<SetupDialog>();
        }

        /// <summary>
        /// Find searches nested containers, and Single throws unless exactly one control has the
        /// name.
        /// </summary>
        private static T Child<T>(Form dialog, string name) where T : Control => MainForm.OnUi(() => (T)dialog.Controls.Find(name, true).Single());

        private static void Click(Form dialog, string button) => MainForm.OnUi(() => Child<Button>(dialog, button).PerformClick());

        private static bool Enabled(Form dialog, string control) => MainForm.OnUi(() => Child<Control>(dialog, control).Enabled);

        [Fact]
        public void OkSavesAndAppliesUnitsAndPortCancelLeavesThem()
        {
            using (var box = new Box("MGBox"))
            {
                DataUnits units = Settings.Default.dataUnits;
                string port = Settings.Default.connectionPort;
                SetupDialog dialog = Open();
                MainForm.OnUi(() => Child<ComboBox>(dialog, "cbUnitsSelect").SelectedItem = DataUnits.Imperial);
                // Imperial is chosen and then cancelled, so nothing may be saved or applied.
                Click(dialog, "btnCancel");

                // Expects Metric both saved and applied, so the run relies on the settings
                // starting in Metric.
                Assert.Equal(DataUnits.Metric, Settings.Default.dataUnits);
                Assert.Equal(DataUnits.Metric, Box.Provider.GetDataUnits());

                dialog = Open();
                try
                {
                    MainForm.OnUi(() => Child<ComboBox>(dialog, "cbUnitsSelect").SelectedItem = DataUnits.Imperial);
                    // The box's port is chosen without connecting first; OK must then make the
                    // provider connect to it.
                    MainForm.OnUi(() => Child<ComboBox>(dialog, "cbComPort").SelectedItem = box.Port);
                    Click(dialog, "btnOk");

                    Assert.Equal(DataUnits.Imperial, Settings.Default.dataUnits);
                    Assert.Equal(box.Port, Settings.Default.connectionPort);
                    Assert.Equal(DataUnits.Imperial, Box.Provider.GetDataUnits());
                    // Box.Until is given the condition that the provider is connected and on the
                    // chosen port.
                    Assert.True(Box.Until(() => Box.Provider.IsConnected() && Box.Provider.GetConnectionPortName() == box.Port));
                    Box.Receive();
                    // The reading after OK shows in Fahrenheit: 21.5 °C gives 70.7 °F.
                    Assert.True(MainForm.WaitFor(() => MainForm.Text("lTemperature") == "70.7°F"));
                }
                finally
                {
                    // Settings, their saved copy and the provider's units are all put back for
                    // later tests.
                    Settings.Default.dataUnits = units;
                    Settings.Default.connectionPort = port;
                    Settings.Default.Save();
                    Box.Provider.SetDataUnits(units);
                }
            }
        }

        [Fact]
        public void RebootFollowsTheDeviceTypeAndReachesTheBox()
        {
            using (var box = new Box("MGBoxV2"))
            {
                box.Connect();
                SetupDialog dialog = Open();
                try
                {
                    // Before the box has sent anything, only firmware update is enabled.
                    Assert.True(Enabled(dialog, "btnUpdateFirmware"));
                    Assert.False(Enabled(dialog, "btnReboot"));
                    Assert.False(Enabled(dialog, "btnRebootGPS"));

                    Box.Receive();
                    // Once MGBoxV2 data has arrived, both reboot buttons are expected to enable.
                    Assert.True(MainForm.WaitFor(() => Enabled(dialog, "btnReboot") && Enabled(dialog, "btnRebootGPS")));
                    Click(dialog, "btnReboot");
                    Click(dialog, "btnRebootGPS");
                    // Each click must have sent its command to the box.
                    Assert.True(box.Received(MGBoxCommands.Reboot.GetCommand()));
                    Assert.True(box.Received(MGBoxCommands.RebootGPS.GetCommand()));
                }
                finally
                {
                    MainForm.OnUi(() => dialog.Close());
                }
            }
        }

        [Fact]
        public void MountBoxSendsItsCommandAndFollowsTheBoxFiveSecondsAfterAClick()
        {
            using (var box = new Box("MGBoxV2"))
            {
                box.Connect();
                Box.Receive();
                SetupDialog dialog = Open();
                try
                {
                    CheckBox gps = Child<CheckBox>(dialog, "cbGPSToMount");
                    // The checkbox is expected to enable only after the reading received above.
                    Assert.True(MainForm.WaitFor(() => gps.Enabled));

                    MainForm.OnUi(() => gps.Checked = true);
                    // Marks the start of the five-second window in which the box's own report is
                    // ignored.
                    DateTime clicked = DateTime.Now;
                    // Ticking sends SendGPSToMount with the argument 1.
                    Assert.True(box.Received(MGBoxCommands.SendGPSToMount.GetCommand(1)));

                    // The box still reports the flag off: within five seconds it is ignored, then applied.
                    Box.Receive();
                    // The receive must fall inside the five seconds, or the still-ticked check
                    // below would prove nothing.
                    Assert.True(DateTime.Now - clicked < TimeSpan.FromSeconds(5));
                    Assert.True(MainForm.OnUi(() => gps.Checked));
                    // Sleeps until five seconds after the click.
                    Thread.Sleep(clicked.AddSeconds(5) - DateTime.Now);
                    Box.Receive();
                    // Past the window, the box's reported off flag unticks the checkbox.
                    Assert.True(MainForm.WaitFor(() => !gps.Checked));
                }
                finally
                {
                    MainForm.OnUi(() => dialog.Close());
                }
            }
        }
    }
}
