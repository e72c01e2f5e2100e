using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Norvetor.Common.Device;
using Norvetor.Common.Device.DeviceCommands;
using Norvetor.Common.Factories;
using Norvetor.Common.UI;
using Norvetor.MGBox;
using Xunit;

namespace MGBox.Tests
{
    /// <summary>
    /// Offsets entered on the main window, and Pulse, reach the box stand-in.
    /// </summary>
    public class CalibrationTests
    {
        /// <summary>
        /// Finds the named control anywhere under the dialog, reading it through OnUi; Single
        /// throws if no control or more than one has that name.
        /// </summary>
        private static T Child<T>(Form dialog, string name) where T : Control => MainForm.OnUi(() => (T)dialog.Controls.Find(name, true).Single());

        [Fact]
        public void EmptyOffsetIsRefusedAndAnOffsetReachesTheBox()
        {
            using (var box = new Box("MGBox"))
            {
                box.Connect();

                // An empty entry is refused with a message, and the dialog stays for a value.
                LiveReadingTests.DoubleClick("lTemperatureOffset");
                InputDialog dialog = LiveReadingTests.OpenDialog<InputDialog>();
                MainForm.OnUi(() => Child<TextBox>(dialog, "tbInput").Text = string.Empty);
                // The click is posted with BeginInvoke, so this thread does not wait on it and can
                // go on to find and close the message it opens.
                MainForm.Form.BeginInvoke(new MethodInvoker(() => Child<Button>(dialog, "btnApply").PerformClick()));
                Form message = null;
                // The message is found by its localized title among the visible open forms and
                // captured in the lambda, so the next line can close it.
                Assert.True(MainForm.WaitFor(() => (message = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == Program.RM.GetString("titleEmptyOffset"))) != null));
                MainForm.OnUi(() => message.Close());

                MainForm.OnUi(() => Child<TextBox>(dialog, "tbInput").Text = "1.5");
                MainForm.OnUi(() => Child<Button>(dialog, "btnApply").PerformClick());

                // The box gets the offset times ten: 1.5 is sent as 15.
                Assert.True(box.Received("@SET_TEMPERATURE_CALIBRATION*15#"));
                // No calibration command carrying -10000 may have reached the box, so only the 1.5
                // entry produced a command.
                Assert.Equal(0, box.Count("@SET_TEMPERATURE_CALIBRATION*-10000#"));
                // The label changes only once the box's reply has been handed to the program.
                Box.Receive();
                Assert.True(MainForm.WaitFor(() => MainForm.Text("lTemperatureOffset") == "1.5°C"));

                // Where the decimal separator is a comma, the box still gets a dot. The double-click
                // runs on the UI thread with this thread's culture.
                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                // de-DE writes decimals with a comma, so "1,25" below is a valid entry under this
                // culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    LiveReadingTests.DoubleClick("lTemperatureOffset");
                    dialog = LiveReadingTests.OpenDialog<InputDialog>();
                    MainForm.OnUi(() => Child<TextBox>(dialog, "tbInput").Text = "1,25");
                    MainForm.OnUi(() => Child<Button>(dialog, "btnApply").PerformClick());

                    // "1,25" reads as 1.25, and times ten gives 12.5, sent with a dot.
                    Assert.True(box.Received("@SET_TEMPERATURE_CALIBRATION*12.5#"));
                }
                finally
                {
                    // Restored in finally so a failed assertion does not leave later tests running
                    // under de-DE.
                    Thread.CurrentThread.CurrentCulture = culture;
                }
            }
        }

        [Fact]
        public void DuplicateStillWaitingIsDropped()
        {
            using (var box = new Box("MGBox"))
            {
                box.Connect();
                // The command text is built once so that both queued copies are identical.
                string command = CommonCommands.SetPressureCalibration.GetCommand(-12);

                SingletonFactory<CommandQueue>.GetInstance().AddCommand(command);
                SingletonFactory<CommandQueue>.GetInstance().AddCommand(command);

                Assert.True(box.Received(command));
                // Gives a second copy time to reach the box before the count is taken.
                Thread.Sleep(1500);
                Assert.Equal(1, box.Count(command));
            }
        }

        [Fact]
        public void PulseIsOfferedForMGPBoxAndReachesIt()
        {
            using (var box = new Box("MGPBox"))
            {
                box.Connect();
                // Its start-up sentence's checksum is 03, in two digits as NMEA sends it.
                Box.Receive();

                Assert.True(MainForm.WaitFor(() => MainForm.Find<Button>("btnPulse").Visible));
                // InvokeRequired read through OnUi must be false, so the button belongs to the
                // thread OnUi uses.
                Assert.False(MainForm.OnUi(() => MainForm.Find<Button>("btnPulse").InvokeRequired));
                MainForm.OnUi(() => MainForm.Find<Button>("btnPulse").PerformClick());
                // Pulse is sent with 1500.
                Assert.True(box.Received(MGBoxCommands.Pulse.GetCommand(1500d)));
            }

            // A second box of type MBox, on port 92, is started only after the first has been
            // disposed.
            using (var box = new Box("MBox", 92))
            {
                box.Connect();
                Box.Receive();

                Assert.True(Box.Until(() => Box.Provider.GetConnectedDeviceType() == DeviceType.MBox));
                // For an MBox the button must be hidden.
                Assert.False(MainForm.OnUi(() => MainForm.Find<Button>("btnPulse").Visible));
            }
        }
    }
}
