using Norvetor.Common.Device;
using Norvetor.Common.Device.UpdateInformation;
using Norvetor.Common.Factories;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Norvetor.Common.Utilities;

namespace Norvetor.Common.Update
{
    /// <summary>
    ///     Class for updating Device firmware
    /// </summary>
    internal class DeviceFirmwareUpdater
    {
        /// <summary>
        ///     Warning message that update process should not be interrupt.
        /// </summary>
        internal static readonly string WarningDoNotInterruptMessage = string.Format("Do not interrupt firmware update process.{0}" +
            "This can lead to loss of all device functions!{0}{0}" +
            "Click Cancel to stop operation.{0}If you want to update firmware, make sure that your device is turned on and maybe it would be necessary to restart it " +
            "before firmware update start.{0}Then click OK.",Environment.NewLine);

        #region constants

        /// <summary>
        ///     AVRDude configuration file name
        /// </summary>
        private static readonly string AVRDudeConf = Path.Combine(Path.GetTempPath(), "avrdude.conf");

        /// <summary>
        ///    AVRDude executable file name
        /// </summary>
        private static readonly string AVRDudeExe = Path.Combine(Path.GetTempPath(), "avrdude.exe");

        /// <summary>
        ///    AVRDude process name
        /// </summary>
        private static readonly string AVRDudeProcessName = "avrdude";

        private static readonly string Error = "Error";
        private static readonly string FWUpdateFailed = "Firmware update failed!";
        private static readonly string FWUpdateSuccess = "Firmware update successfull";
        private static readonly string Info = "Info";

        /// <summary>
        ///     LibUSB file name
        /// </summary>
        private static readonly string LibUSB = Path.Combine(Path.GetTempPath(), "libusb0_x86.dll");
        #endregion constants

        /// <summary>
        ///     Port where device is connected.
        /// </summary>
        private string DevicePort { get; set; }

        /// <summary>
        ///     Device type
        /// </summary>
        private DeviceType DeviceType { get; set; }

        /// <summary>
        ///     Path to downloaded update firmware
        /// </summary>
        private string FirmwarePath { get; set; }

        /// <summary>
        ///     Class for processing firmware for device update
        /// </summary>
        /// <param name="fwpath">Path to update firmware</param>
        /// <param name="type">Device type</param>
        /// <param name="devicePort">Port where device is connected</param>
        internal DeviceFirmwareUpdater(string fwpath, DeviceType type, string devicePort)
        {
            FirmwarePath = fwpath;
            DeviceType = type;
            DevicePort = devicePort;
        }

        /// <summary>
        ///     Start the firmware update process 
        /// </summary>
        internal void StartUpdate()
        {
            // Cancel returns before any file is written or the device is disconnected. The
            // dialog's default button is Cancel.
            if (WarningDoNotInterrupt() == DialogResult.Cancel)
            {
                return;
            }
            
            // Order matters. The tool files must exist before the process starts, and the device
            // is released before flashing. Searching resumes only after the temp files are
            // removed.
            ExtractAVRDude();
            DisconnectDevice();
            StartProcess(); 
            Cleanup();
            SingletonFactory<DataProvider>.GetInstance().StartSearch();
        }

        /// <summary>
        ///     Delete files created in Temp directory
        /// </summary>
        private void Cleanup()
        {
            // This runs after both success and failure, because StartProcess returns normally
            // either way. The firmware file is deleted too, so each downloaded file can be flashed
            // only once. File.Delete does not throw for a missing file.
            File.Delete(AVRDudeExe);
            File.Delete(AVRDudeConf);
            File.Delete(LibUSB);
            File.Delete(FirmwarePath);
        }

        /// <summary>
        ///     Disconnet device, because launching AVRDude while device is connected
        ///     can cause firmware update failure.
        /// </summary>
        private void DisconnectDevice()
        {
            SingletonFactory<DataProvider>.GetInstance().StopSearch();
            SingletonFactory<DataProvider>.GetInstance().DisconnectDevice();
            // Short pause after disconnecting, before AVRDude opens the port.
            Thread.Sleep(250);
        }

        /// <summary>
        ///     Extract AVRDude files from Application embeded resources.
        /// </summary>
        private void ExtractAVRDude()
        {
            // Any existing copies in the temp folder are overwritten.
            File.WriteAllBytes(AVRDudeExe, Properties.Resources.avrdudeexe);
            File.WriteAllBytes(AVRDudeConf, Properties.Resources.avrdudeconf);
            File.WriteAllBytes(LibUSB, Properties.Resources.libusb);
        }

        /// <summary>
        ///     Creating arguments for AVRDude executable.
        /// </summary>
        private string GetStartArguments(DeviceType deviceType)
        {
            // The baud rate and processor type come from attributes on the DeviceType value. Every
            // value passed here needs both attributes.
            string baudRate = EnumUtility.GetAttribute<BaudRateAttribute>(deviceType).BaudRate;
            
            // Example: -C "<temp>avrdude.conf" -p <cpu> -P "COM3" -b 115200 -U flash:w:"<fw>":i.
            // The paths are quoted so spaces survive, and ":i" reads the file as Intel HEX.
            return "-C \"" + AVRDudeConf + "\" -p " + EnumUtility.GetAttribute<ProcessorTypeAttribute>(deviceType).ProcessorType + " -P \"" + DevicePort + "\" -b " + baudRate + " -U flash:w:\"" + FirmwarePath + "\":i";
        }

        /// <summary>
        ///     Start AVRDude process and start firmware update process
        /// </summary>
        private void StartProcess()
        {
            ProcessStartInfo p = new ProcessStartInfo(AVRDudeExe);
            p.Arguments = GetStartArguments(DeviceType);

            using (Process process = Process.Start(p))
            {
                process.WaitForExit();
                // After this process exits, keep polling once a second until no process named
                // avrdude remains, including unrelated ones.
                WaitUntilFinished();

                // A non-zero exit code shows only the failure message. The success message is
                // skipped.
                if (process.ExitCode !=0)
                {
                    MessageBox.Show(FWUpdateFailed, Error, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    return;
                }
            }

            MessageBox.Show(FWUpdateSuccess, Info, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
        }

        /// <summary>
        ///     Wait until firmware update process is finished.
        /// </summary>
        private void WaitUntilFinished()
        {
            var Cont = true;
            while (Cont)
            {
                if (Process.GetProcessesByName(AVRDudeProcessName).Length > 0)
                {
                    Console.WriteLine("avrdude Process Start");
                    Thread.Sleep(1000);
                }
                else
                {
                    Console.WriteLine("avrdude Process End");
                    Cont = false;
                }
            }
        }

        /// <summary>
        ///     Show message box before starting the firmware update process.
        /// </summary>
        /// <returns>Dialog result</returns>
        private DialogResult WarningDoNotInterrupt()
        {
            // Button2 makes Cancel the default, so pressing Enter aborts the update.
            return MessageBox.Show(WarningDoNotInterruptMessage, "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
        }
    }
}
