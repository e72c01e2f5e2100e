/*
 * Exercises the firmware paths. A connected box reporting firmware 1.2, with the update server on
 * port 8394 offering 1.3, leads through queued clicks to the Setup dialog and then the firmware
 * dialog. The firmware updater is run against a script named avrdude that is put first on PATH.
 * Dialogs are modal, so clicks go through BeginInvoke and the test then polls for the dialog with
 * OpenDialog. Message boxes the program raises are answered by their caption through
 * UpdateServer.Answer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Norvetor.Common.Device;
using Norvetor.Common.UI;
using Norvetor.Common.Update;
using Norvetor.MGBox;
using Xunit;

namespace MGBox.Tests
{
    /// <summary>
    /// The firmware check on connection, the firmware dialog, and the firmware updater.
    /// </summary>
    public class FirmwareTests
    {
        [Fact]
        public void NewerFirmwareIsOfferedAndTheDialogShowsItsVersionAndChangelog()
        {
            using (new UpdateServer("1.0.0.0", 8394))
            using (var box = new Box("MGBox"))
            {
                box.Connect();
                Box.Receive();

                // The box reports firmware 1.2, the server has 1.3 for its type.
                UpdateServer.Answer("Firmware update", DialogResult.No);

                // BeginInvoke, not Invoke: PerformClick opens the modal Setup dialog, and a
                // blocking UI call would not return until it closed.
                MainForm.Form.BeginInvoke(new MethodInvoker(() => MainForm.Find<Button>("btnSetup").PerformClick()));
                SetupDialog setup = LiveReadingTests.OpenDialog<SetupDialog>();
                // The firmware button belongs to the Setup dialog just found; it opens a second
                // modal dialog on top of it.
                MainForm.Form.BeginInvoke(new MethodInvoker(() => ((Button)setup.Controls.Find("btnUpdateFirmware", true)[0]).PerformClick()));
                FirmwareUpdateDialog dialog = LiveReadingTests.OpenDialog<FirmwareUpdateDialog>();
                try
                {
                    // Field reads each private control of the dialog by reflection; the
                    // changelog's lines are expected to be joined by Environment.NewLine.
                    Assert.Equal("MGBox", UpdateTests.Field(dialog, "lDeviceType"));
                    Assert.Equal("1.2", UpdateTests.Field(dialog, "lCurVersion"));
                    Assert.Equal("1.3", UpdateTests.Field(dialog, "lNewVersion"));
                    Assert.Equal("MGBox firmware 1.3" + Environment.NewLine + "- Faster start-up", UpdateTests.Field(dialog, "tbChangelog"));
                }
                finally
                {
                    // Both dialogs are closed in one UI call, the firmware dialog first since it
                    // sits on top.
                    MainForm.OnUi(() => { dialog.Close(); setup.Close(); });
                }
            }
        }

        [Fact]
        public void UpdaterRunsAvrdudeForTheTypeOnThePortAndReportsFailure()
        {
            // Debian's avrdude is replaced by one that records its arguments and fails.
            string bin = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "MGBox.Tests.bin")).FullName;
            string arguments = Path.Combine(bin, "arguments");
            File.Delete(arguments);
            // The script writes all its arguments to the arguments file and exits with 1, so the
            // updater sees a failed run; chmod then makes it executable.
            File.WriteAllText(Path.Combine(bin, "avrdude"), "#!/bin/sh\necho \"$@\" > " + arguments + "\nexit 1\n");
            Process.Start("chmod", "+x " + Path.Combine(bin, "avrdude")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // Putting bin first on PATH lets the updater's avrdude call reach this script; the
            // finally block restores the old PATH.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            string firmware = Path.Combine(Path.GetTempPath(), "MGBoxV2.hex");
            File.WriteAllText(firmware, ":00000001FF\n");
            try
            {
                // StartUpdate runs on a worker task because it waits on the Warning and Error
                // message boxes answered next.
                Task update = Task.Run(() => new DeviceFirmwareUpdater(firmware, DeviceType.MGBoxV2, "/dev/ttyUSB93").StartUpdate());
                UpdateServer.Answer("Warning", DialogResult.OK);
                UpdateServer.Answer("Error", DialogResult.OK);
                Assert.True(update.Wait(10000));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }

            string avrdudeConf = Path.Combine(Path.GetTempPath(), "avrdude.conf");
            // Expects the temp-folder avrdude.conf, part atmega2560 for MGBoxV2, the port passed
            // to the updater, 57600 baud and a flash write of the file as Intel HEX.
            Assert.Equal($"-C {avrdudeConf} -p atmega2560 -P /dev/ttyUSB93 -b 57600 -U flash:w:{firmware}:i", File.ReadAllText(arguments).Trim());
        }
    }
}
