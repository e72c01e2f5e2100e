using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using Norvetor.Common.Device.DeviceCommands;
using Norvetor.Common.Device.NMEA;
using Norvetor.Common.Device.Serial;
using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;
using Norvetor.Common.LoggerUtility;
using Norvetor.Common.Utilities;

namespace Norvetor.Common.Device.ASCOM
{
    /// <summary>
    /// The class is core component for the ASCOM related communication
    /// </summary>
    internal sealed class AscomConnector : AbstractDeviceConnection, IDataSource, IDisposable
    {
        #region Fields
        /// <summary>
        /// The driver variable for the ASCOM Driver
        /// </summary>
        private AscomCOM ascomDriver;

        /// <summary>
        /// When a connection has been made, collect data on a multiple thread
        /// </summary>
        private bool collectData;

        /// <summary>
        /// Check the last time an update has been sent to the listeners
        /// </summary>
        private DateTime lastUpdate;

        /// <summary>
        /// The number of times the PXDR has been created
        /// </summary>
        private short refractionCount;

        /// <summary>
        /// The timer object that checks the connection to the ASCOM driver
        /// </summary>
        private System.Timers.Timer secondTimer;

        /// <summary>
        /// The dictionary that fills with data from the device
        /// </summary>
        private ConcurrentDictionary<string, string> sensorData;

        #endregion Fields

        #region Constructors
        /// <summary>
        /// Creates the driver found by AscomUtility and the one-second timer that connects to it
        /// and starts polling.
        /// </summary>
        internal AscomConnector()
        {
            sensorData = new ConcurrentDictionary<string, string>();
            secondTimer = new System.Timers.Timer(1000);
            secondTimer.Elapsed += SecondTimer;
            ascomDriver = new AscomCOM(AscomUtility.GetFoundDriverName());
        }
        #endregion Constructors

        #region Methods
        #region Public Methods
        /// <inheritdoc />
        /// <summary>
        /// Dispose of unneeded resources
        /// </summary>
        public void Dispose()
        {
            // The Elapsed handler is detached before disposal so a pending tick does not run
            // against a released timer.
            if (secondTimer != null)
            {
                secondTimer.Stop();
                secondTimer.Elapsed -= SecondTimer;
                secondTimer.Dispose();
                secondTimer = null;
            }

            // The poll loop ends on its next pass, as the timer that would end it is gone.
            collectData = false;

            if (ascomDriver != null)
            {
                // The driver is disconnected before the reference is dropped; a poll loop still
                // running sees a null driver through IsConnected and stops reading.
                if (ascomDriver.Connected)
                {
                    ascomDriver.Connected = false;
                }

                ascomDriver = null;
            }
        }

        /// <summary>
        /// Returns the current antenna altitude
        /// </summary>
        /// <returns></returns>
        public string GetAntennaAltitude()
        {
            // The altitude is stored lower-cased by the poller, so it is upper-cased here before
            // comparing against "XDR"; a missing key throws KeyNotFoundException because the
            // indexer is used, not TryGetValue.
            string result = sensorData[DataConstants.Altitude].ToUpper();

            if (result.Equals("XDR") || string.Equals(result, "na", StringComparison.OrdinalIgnoreCase))
            {
                return "N/A";
            }

            return result;
        }

        /// <summary>
        /// Returns the current antenna altitude units
        /// </summary>
        /// <returns>The altitude units</returns>
        public string GetAntennaAltitudeUnits()
        {
            return "M";
        }

        /// <summary>
        /// Returns the current GPS mode. Refer to Constants for more information
        /// </summary>
        /// <returns></returns>
        public int GetCurrentGPSMode()
        {
            try
            {
                // Any parse failure or missing key yields -1 instead of an exception.
                return int.Parse(sensorData[DataConstants.CurrentGPSMode]);
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Returns the current dewpoint
        /// </summary>
        /// <returns>The dewpoint.</returns>
        public double GetDewpoint()
        {
            return ParseUtility.ParseDouble(sensorData[DataConstants.Dewpoint]);
        }

        /// <summary>
        /// Returns the current EW indicator
        /// </summary>
        /// <returns>The EW indicator</returns>
        public string GetEWIndicator()
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns the current firmware version
        /// </summary>
        /// <returns>The firmware version.</returns>
        public string GetFirmwareVersion()
        {
            return sensorData[DataConstants.FirmwareVersion];
        }

        /// <summary>
        /// Returns the current fix type.
        /// </summary>
        /// <returns>The fix type.</returns>
        public string GetFixType()
        {
            return sensorData[DataConstants.FixType];
        }

        /// <summary>
        /// Returns the current GPS modes
        /// </summary>
        /// <returns>The GPS modes delimeted by a |</returns>
        public string GetGPSModes()
        {
            return sensorData[DataConstants.GPSModes];
        }

        /// <summary>
        /// Returns the current humidity
        /// </summary>
        /// <returns>he humidity</returns>
        public double GetHumidity()
        {
            return ParseUtility.ParseDouble(sensorData[DataConstants.Humidity]);
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets the humidity offset
        /// </summary>
        /// <returns>The humidity offset</returns>
        public double GetHumidityOffset()
        {
            // Offsets are scaled by 10; a driver reply of "-0.5" comes back as -5. The sentinel
            // -1000000 checked in PCALValid is compared against this scaled value.
            return ParseUtility.ParseDouble(sensorData[DataConstants.HumidityOffset]) * 10;
        }

        /// <summary>
        /// Returns the last time a value has been updated
        /// </summary>
        /// <returns>The time for the last update</returns>
        public DateTime GetLastUpdateTime()
        {
            return lastUpdate;
        }

        /// <summary>
        /// Returns the current latitude
        /// </summary>
        /// <returns>The latitude</returns>
        public string GetLatitude()
        {
            return sensorData[DataConstants.Latitude];
        }

        /// <summary>
        /// Returns the current longitude
        /// </summary>
        /// <returns>The longitude</returns>
        public string GetLongitude()
        {
            return sensorData[DataConstants.Longitude];
        }

        /// <summary>
        /// Returns the current NS indicator
        /// </summary>
        /// <returns>The NS indicator</returns>
        public string GetNSIndicator()
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns the current pressure
        /// </summary>
        /// <returns>The pressure</returns>
        public double GetPressure()
        {
            // The driver value is scaled by 100 before callers see it, so a reading of 10.13
            // becomes 1013.
            return ParseUtility.ParseDouble(sensorData[DataConstants.Pressure]) * 100;
        }

        /// <summary>
        /// Gets the pressure offset
        /// </summary>
        /// <returns>The pressure offset.</returns>
        public double GetPressureOffset()
        {
            return ParseUtility.ParseDouble(sensorData[DataConstants.PressureOffset]) * 10;
        }

        /// <summary>
        /// Returns the current satellite details retrieved from GSV
        /// </summary>
        /// <returns>The satellite details.</returns>
        public List<GSVSatellite> GetSatelliteDetails()
        {
            return null;
        }

        /// <summary>
        /// Returns the number of satellites used
        /// </summary>
        /// <returns>The number of satellites</returns>
        public string GetSatellitesUsed()
        {
            return sensorData[DataConstants.SatellitesUsed];
        }

        /// <summary>
        /// Returns if gps information is sent to the mount
        /// </summary>
        /// <returns>Returns if the GPS is sent to the mount</returns>
        public bool GetSendGPSToMount()
        {
            return ParseUtility.ParseBool(sensorData[DataConstants.GPSToMount]);
        }

        /// <summary>
        /// Returns if meteo information is sent to the mount
        /// </summary>
        /// <returns>Returns if the meteo is sent to the mount</returns>
        public bool GetSendMeteoToMount()
        {
            return ParseUtility.ParseBool(sensorData[DataConstants.MeteoToMount]);
        }

        /// <summary>
        /// Returns the current temperature
        /// </summary>
        /// <returns>The temperature</returns>
        public double GetTemperature()
        {
            return ParseUtility.ParseDouble(sensorData[DataConstants.Temperature]);
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets the temperature offset
        /// </summary>
        /// <returns>The temperature offset</returns>
        public double GetTemperatureOffset()
        {
            return ParseUtility.ParseDouble(sensorData[DataConstants.TemperatureOffset]) * 10;
        }

        /// <summary>
        /// Returns the UTC time in position report
        /// </summary>
        /// <returns>UTC Time</returns>
        public string GetUTCTime()
        {
            return sensorData[DataConstants.UTC];
        }
        #endregion Public Methods

        #region Internal Methods
        /// <summary>
        /// Disconnect abstract method
        /// </summary>
        internal override void Disconnect()
        {
            if (ascomDriver != null)
            {
                // Clearing the flag first lets the poll loop exit after its current pass and
                // sleep, before the driver is marked disconnected.
                collectData = false;

                ascomDriver.Connected = false;

                Logger.LogInfo("Closing COM connection", LogCategory.Ascom);

                EventRegistry.GetInstance().CreateEvent(new ConnectionEventArgs(DataConstants.Disconnected));
            }
        }

        /// <inheritdoc />
        internal override void DisposeInstance()
        {
            Dispose();
        }

        internal override string GetConfiguredSearchPort()
        {
            return DataConstants.ASCOM;
        }

        /// <inheritdoc />
        internal override string GetPortName()
        {
            return DataConstants.ASCOM;
        }

        /// <summary>
        /// Checks if the connection is open to the ASCOM driver
        /// </summary>
        /// <returns>If the driver connection is open</returns>
        internal override bool IsConnected()
        {
            return ascomDriver != null && ascomDriver.Connected;
        }

        /// <summary>
        /// Second timer method
        /// </summary>
        /// <param name="sender">The sender of the method</param>
        /// <param name="e">The event arguments</param>
        internal void SecondTimer(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread once per timer tick. With no driver it clears
            // collectData so any running poll loop ends on its next pass.
            if (ascomDriver == null)
            {
                collectData = false;
                return;
            }

            if (ascomDriver.Connected)
            {
                // The collectData flag keeps a single poll loop alive; without this check every
                // tick on a connected driver would start another UpdateData task.
                if (!collectData)
                {
                    collectData = true;
                    StartPolling();
                }

                return;
            }

            try
            {
                // Connecting is attempted only while no loop is running; if setting Connected
                // throws, the exception is swallowed and the next tick tries again because
                // collectData stays false.
                if (!collectData)
                {
                    // collectData is set only after the connect succeeds, so a failed attempt
                    // leaves the flag clear for a retry.
                    ascomDriver.Connected = true;
                    collectData = true;
                    StartPolling();
                }
            }
            catch
            {
            }
        }

        /// <inheritdoc />
        internal override void SendCommand(string command)
        {
            // Commands are dropped silently while the driver is not connected.
            if (!IsConnected()) return;

            // A device type query marks the device as MBox only when the product name contains
            // "MGBox"; in every case the command is still forwarded to the driver below.
            if (command.Contains(CommonCommands.GetDeviceType.GetCommand()))
            {
                if (Application.ProductName.Contains("MGBox"))
                {
                    DataProvider.GetInstance().SetConnectedDeviceType(DeviceType.MBox);
                    EventRegistry.GetInstance().CreateEvent(new DeviceTypeEventArgs(DeviceType.MBox));
                }
                else
                {
                    Logger.LogDebug("Unauthorized connection detected...Blocking command", LogCategory.Ascom);
                }
            }

            Logger.LogDebug(string.Format(LogMessages.SendingCommandToDevice, command), LogCategory.Ascom);
            ascomDriver.CommandBlind(command, true);
        }

        /// <inheritdoc />
        internal override void StartSearch()
        {
            // StartSearch and StopSearch assume secondTimer has been created and not yet disposed;
            // after Dispose it is null and these calls throw.
            secondTimer.Start();
        }

        /// <inheritdoc />
        internal override void StopSearch()
        {
            secondTimer.Stop();
        }
        #endregion Internal Methods

        #region Private Methods
        /// <summary>
        /// Creates events for meteo and PXDR data
        /// </summary>
        private void CreateCommonNewDataEvents()
        {
            if (PCALValid())
            {
                EventRegistry.GetInstance().CreateEvent(new DataChangeEventArgs(DataConstants.UpdateMeteoValues, this));
            }

            if (PXDRValid())
            {
                // Refraction listeners get one event per five valid PXDR readings: the counter is
                // reset to 0 after the event and then incremented to 1, so the next event fires
                // when it passes 4 again, roughly every five seconds at the one-second poll.
                if (refractionCount > 4)
                {
                    EventRegistry.GetInstance().CreateEvent(new DataChangeEventArgs(DataConstants.UpdateAtmosphericRefractionValues, this));
                    refractionCount = 0;
                }

                refractionCount++;
            }
        }

        /// <summary>
        /// Creates events for MGBox and PCAL data
        /// </summary>
        private void CreateNewMGBoxDataEvents()
        {
            CreateCommonNewDataEvents();

            EventRegistry.GetInstance().CreateEvent(new DataChangeEventArgs(DataConstants.UpdateGPSValues, this));
            EventRegistry.GetInstance().CreateEvent(new DataChangeEventArgs(DataConstants.UpdateDeviceValues, this));

            try
            {
                // A device type reply of "NA" means no type is reported, so no event is raised.
                if (!"NA".Equals(sensorData[DataConstants.ConnectedDeviceType]))
                {
                    // Check if the type of device is already set
                    if (DeviceType.None.Equals(DataProvider.GetInstance().GetConnectedDeviceType()))
                    {
                        DeviceTypeEventArgs args = new DeviceTypeEventArgs((DeviceType)EnumUtility.GetEnumFromDescription(sensorData[DataConstants.ConnectedDeviceType], typeof(DeviceType)));
                        EventRegistry.GetInstance().CreateEvent(args);
                    }
                }
            }
            catch
            {
                //Do nothing
            }
        }

        /// <summary>
        /// Gets ascom data
        /// </summary>
        /// <param name="what">What data to request from ascom</param>
        /// <param name="raw">If the information should be raw String.</param>
        /// <returns>The ASCOM data.</returns>
        private string GetCustomASCOMData(string what, bool raw = false)
        {
            return ascomDriver.CommandString(what, raw);
        }

        /// <summary>
        /// Logs the information through the logger
        /// </summary>
        /// <param name="message">The message to log</param>
        private void LogInfo(string message)
        {
            Logger.LogInfo(message, LogCategory.Ascom);
        }

        /// <summary>
        /// Checks if PCAL is valid
        /// </summary>
        /// <returns></returns>
        private bool PCALValid()
        {
            // Meteo listeners are notified only when all three scaled offsets differ from -1000000
            // and the firmware version is not "0.0"; the comparisons are exact, so a parsed value
            // near but not equal to the sentinel still counts as valid.
            if (GetPressureOffset() != InvalidData.InvalidValue && GetTemperatureOffset() != InvalidData.InvalidValue && GetHumidityOffset() != InvalidData.InvalidValue && !GetFirmwareVersion().Equals("0.0"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if the PXDR object is valid to recieve events
        /// </summary>
        /// <returns>If the PXDR is valid</returns>
        private bool PXDRValid()
        {
            // A reading counts as usable only when temperature and dew point are not exactly
            // -273.15 and pressure (after the ×100 scale) is not 0.
            if (GetTemperature() != InvalidData.InvalidTemperature && GetPressure() != InvalidData.InvalidPressure && GetDewpoint() != InvalidData.InvalidTemperature)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Create the data polling listener
        /// </summary>
        private void StartPolling()
        {
            EventRegistry.GetInstance().CreateEvent(new ConnectionEventArgs(DataConstants.ConnectedTo, DataConstants.ASCOM));
            LogInfo("Starting polling");

            // Create a task to continually poll for GPS data
            Task.Factory.StartNew(UpdateData);
        }

        /// <summary>
        /// Updates the data from the device
        /// </summary>
        private void UpdateData()
        {
            // The loop runs until collectData is cleared by Disconnect or SecondTimer; when the
            // driver drops it keeps sleeping one second per pass without reading.
            while (collectData)
            {
                if (IsConnected())
                {
                    // Readings are written into the concurrent dictionary from this background
                    // task while the getters may read it from other threads; a getter reads before
                    // the first pass throw for keys that were never added.
                    sensorData[DataConstants.Dewpoint] = ascomDriver.DewPoint.ToString();
                    sensorData[DataConstants.Temperature] = ascomDriver.Temperature.ToString();
                    sensorData[DataConstants.Pressure] = ascomDriver.Pressure.ToString();
                    sensorData[DataConstants.Humidity] = ascomDriver.Humidity.ToString();
                    sensorData[DataConstants.HumidityOffset] = GetCustomASCOMData(DataConstants.HumidityOffset, false);
                    sensorData[DataConstants.TemperatureOffset] = GetCustomASCOMData(DataConstants.TemperatureOffset, false);
                    sensorData[DataConstants.PressureOffset] = GetCustomASCOMData(DataConstants.PressureOffset, false);
                    sensorData[DataConstants.FirmwareVersion] = GetCustomASCOMData(DataConstants.FirmwareVersion, false);
                    lastUpdate = DateTime.Now;

                    // GPS, position and device values are read only when the product name contains
                    // "Manager"; otherwise those dictionary entries are never refreshed.
                    if (Application.ProductName.Contains("Manager"))
                    {
                        sensorData[DataConstants.ConnectedDeviceType] = GetCustomASCOMData(DataConstants.ConnectedDeviceType, false);
                        sensorData[DataConstants.Latitude] = GetCustomASCOMData(DataConstants.Latitude, false);
                        sensorData[DataConstants.Longitude] = GetCustomASCOMData(DataConstants.Longitude, false);
                        // The driver reply is lower-cased before its unit suffix "m" is stripped.
                        sensorData[DataConstants.Altitude] = GetCustomASCOMData(DataConstants.Altitude, false).ToLower().Replace("m", string.Empty);
                        sensorData[DataConstants.SatellitesUsed] = GetCustomASCOMData(DataConstants.SatellitesUsed, false);
                        sensorData[DataConstants.FixType] = GetCustomASCOMData(DataConstants.FixType, false);
                        sensorData[DataConstants.UTC] = GetCustomASCOMData(DataConstants.UTC, false);
                        sensorData[DataConstants.GPSToMount] = GetCustomASCOMData(DataConstants.GPSToMount, false);
                        sensorData[DataConstants.MeteoToMount] = GetCustomASCOMData(DataConstants.MeteoToMount, false);
                        CreateNewMGBoxDataEvents();
                    }
                    else
                    {
                        CreateCommonNewDataEvents();
                    }
                }

                Thread.Sleep(1000);
            }
        }
        #endregion Private Methods
        #endregion Methods
    }
}
