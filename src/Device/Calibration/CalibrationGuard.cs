using Norvetor.Common.Device.DeviceCommands;
using Norvetor.Common.Device.NMEA;
using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;
using Norvetor.Common.LoggerUtility;
using System;
using System.Collections.Generic;
using System.Globalization;


namespace Norvetor.Common.Device.Calibration
{
    /// <summary>
    /// Prevent the redundancy of the calibration command on the outgoing queue.
    /// </summary>
    /// <seealso cref="Norvetor.Common.Factories.SingletonFactory&lt;Norvetor.Common.Device.Calibration.CalibrationGuard&gt;" />
    /// <seealso cref="System.IDisposable" />
    class CalibrationGuard : SingletonFactory<CalibrationGuard>, IDisposable
    {
        private List<string> guardedSettings;
        private List<Action<string, IDataSource>> registeredGuards;

        /// <summary>
        /// Adds the guarded setting. If a setting for the same command is already guarded,
        /// it is replaced. Otherwise, the setting is added.
        /// </summary>
        /// <param name="value">The setting to be added.</param>
        public void AddGuardedSetting(string value)
        {
            // Settings are dropped until StartMonitoring creates the list, and again after
            // Dispose.
            if (guardedSettings == null)
            {
                return;
            }

            // Settings without a comma are silently ignored and never guarded.
            int indexOfComma = value.IndexOf(',');

            if (indexOfComma > -1)
            {
                string substring = value.Substring(0, indexOfComma);

                // Add or update the command
                var oldSettingFound = guardedSettings.Find(e => e.Contains(substring));
                int index = guardedSettings.IndexOf(oldSettingFound);

                if(index > -1)
                {
                    guardedSettings[index] = value;
                }
                else
                {
                    guardedSettings.Add(value);
                }
            }

        }


        /// <summary>
        /// Resets the guarded settings to null.
        /// </summary>
        public void Dispose()
        {
            registeredGuards = null;
            guardedSettings = null;
        }

        /// <summary>
        /// Registers the guard. The registered guard should be updating the device settings.
        /// </summary>
        /// <param name="action">The action associated with the device setting type.</param>
        public void RegisterGuard(Action<string, IDataSource> action)
        {
            if (registeredGuards == null)
            {
                registeredGuards = new List<Action<string, IDataSource>>();
            }

            // Delegate equality prevents the same method on the same target from being registered
            // twice.
            if (registeredGuards.Contains(action) == false)
            {
                registeredGuards.Add(action);
            }
        }

        /// <summary>
        /// Removes the command from the guard or sends the updated calibration.
        /// </summary>
        /// <param name="deviceValue">The device value.</param>
        /// <param name="command">The device command that issued an event.</param>
        public void RemoveOrResend(string deviceValue, string command)
        {
            string commandValue = GetValue(command);
            // Compares by substring of the device's ToString() text. With an empty command value
            // this always matches and removes the setting. Formatting differences such as "1.50"
            // against "1.5" cause endless resends.
            if (deviceValue.Contains(commandValue))
            {
                // Removes only an exact match of the stored string, so the same text that was
                // guarded must be passed back.
                guardedSettings.Remove(command);
                LogInfo("[Ready] Calibration setting confirmed by device.");
            }
            else
            {
                // Re-queues the command on every "@SETFLAGS" report until the device echoes the
                // value, with no retry limit.
                SingletonFactory<CommandQueue>.GetInstance().AddCommand(command);
                LogInfo("[Not Ready] " + "Add to Queue Again: " + command);
            }
        }

        /// <summary>
        /// Starts to monitor the device for temperature, pressure, and humidity offsets.
        /// </summary>
        public void StartMonitoring()
        {
            // Replaces any existing list, discarding pending settings. Calling this twice also
            // registers DataChanged twice.
            guardedSettings = new List<string>();
            SingletonFactory<EventRegistry>.GetInstance().RegisterEventConsumer(typeof(DataChangeEventArgs), DataChanged);
        }

        /// <summary>
        /// Verifies the calibration has been applied when a new data is receieved.
        /// </summary>
        /// <param name="e">The event args.</param>
        private void DataChanged(EventArgs e)
        {
            DataChangeEventArgs dataChangeEventArgs = (DataChangeEventArgs)e;
            if ("@SETFLAGS".Equals(dataChangeEventArgs.Message))
            {
                VerifyCalibrationApplied(dataChangeEventArgs.Source);
            }
        }

        private string GetValue(string command)
        {
            // Expects a layout like "KEY,value*...". The value is the text between the first comma
            // and the first "*". For "SETT,1.5*x" this gives "1.5". An empty string is returned if
            // either marker is missing.
            int indexOfStart = command.IndexOf(',');
            int indexOfEnd = command.IndexOf('*');

            if (indexOfStart > -1 && indexOfEnd > -1)
            {
                return command.Substring(indexOfStart + 1, indexOfEnd - indexOfStart - 1);
            }

            return string.Empty;
        }

        private void LogInfo(string message)
        {
            Logger.LogInfo(message, LogCategory.Calibration);
        }

        /// <summary>
        /// Verifies the calibration is applied.
        /// </summary>
        /// <param name="source">The device data source.</param>
        private void VerifyCalibrationApplied(IDataSource source)
        {
            // Iterates a copy because RemoveOrResend removes entries from guardedSettings during
            // the loop. This throws if guardedSettings is null, for example after Dispose.
            List<string> inOrderListOfGuardedSetting = new List<string>(guardedSettings);

            inOrderListOfGuardedSetting.ForEach(e =>
            {
                if (e.Contains(CommonCommands.SetHumidityCalibration.Command))
                {
                    RemoveOrResend(source.GetHumidityOffset().ToString(CultureInfo.InvariantCulture), e);
                }
                else if (e.Contains(CommonCommands.SetPressureCalibration.Command))
                {
                    RemoveOrResend(source.GetPressureOffset().ToString(CultureInfo.InvariantCulture), e);
                }
                else if (e.Contains(CommonCommands.SetTemperatureCalibration.Command))
                {
                    RemoveOrResend(source.GetTemperatureOffset().ToString(CultureInfo.InvariantCulture), e);
                }
                else if (registeredGuards != null)
                {
                    registeredGuards.ForEach(g => g.Invoke(e, source));
                }
            });
        }

    }
}
