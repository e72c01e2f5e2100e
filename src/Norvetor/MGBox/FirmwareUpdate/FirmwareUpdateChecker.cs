using System;
using System.Threading;
using System.Windows.Forms;
using Norvetor.Common.Device;
using Norvetor.Common.Device.UpdateInformation;
using Norvetor.Common.Factories;
using Norvetor.Common.LoggerUtility;
using Norvetor.Common.UI;
using Norvetor.Common.Update;
using Norvetor.Common.Utilities;

namespace Norvetor.MGBox.FirmwareUpdate
{
    /// <summary>
    /// Compares the connected box's firmware with the newest one published for its type and
    /// offers the update.
    /// </summary>
    internal class FirmwareUpdateChecker
    {
        /// <summary>
        /// Milliseconds to wait for the box to report its type and firmware.
        /// </summary>
        private const int Timeout = 30000;

        private const int PollInterval = 500;

        /// <summary>
        /// 1 while a check runs. Each connection starts one, and a check whose connection ended
        /// goes on with the next box, so a second check at the same time would ask again.
        /// </summary>
        private static int running;

        /// <summary>
        /// Runs on a background task: it waits for the device type and firmware, and asks the user
        /// before opening the firmware dialog, unless another check is already doing so.
        /// </summary>
        internal void CheckForUpdate()
        {
            if (Interlocked.Exchange(ref running, 1) == 1)
            {
                return;
            }

            try
            {
                this.Check();
            }
            finally
            {
                running = 0;
            }
        }

        private void Check()
        {
            DataProvider provider = SingletonFactory<DataProvider>.GetInstance();

            for (int waited = 0; DeviceType.None.Equals(provider.GetConnectedDeviceType()) || provider.GetFirmwareInformation() == null; waited += PollInterval)
            {
                if (waited >= Timeout)
                {
                    Logger.LogDebug("Firmware check skipped: device type or firmware unknown", LogCategory.Updater);
                    return;
                }

                Thread.Sleep(PollInterval);
            }

            DeviceType type = provider.GetConnectedDeviceType();
            Version current = provider.GetFirmwareInformation().Version();
            DeviceUpdateInformation information = new DeviceUpdateInformation(type.GetAttribute<UpdatePrefixAttribute>().Prefix);
            string latest = SingletonFactory<Updater>.GetInstance().GetLatestFirmwareVersion(information.FirmwareVersionStandard);

            if (current == null || !Version.TryParse(latest, out Version latestVersion) || latestVersion <= current)
            {
                Logger.LogInfo("No newer firmware for " + type.GetDescriptionFromEnum(), LogCategory.Updater);
                return;
            }

            Logger.LogInfo("Firmware " + latest + " is available for " + type.GetDescriptionFromEnum(), LogCategory.Updater);

            if (MessageBox.Show("Firmware " + latest + " is available, installed is " + current + ". Update now?", "Firmware update", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                FirmwareUpdateDialog dialog = new FirmwareUpdateDialog();
                dialog.Init();
                dialog.ShowDialog();
            }
        }
    }
}
