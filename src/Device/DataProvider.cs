using Norvetor.Common.Device.ASCOM;
using Norvetor.Common.Device.DeviceCommands;
using Norvetor.Common.Device.NMEA;
using Norvetor.Common.Device.Serial;
using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;
using Norvetor.Common.LoggerUtility;
using Norvetor.Common.Utilities;
using System;
using System.Threading;
using System.Threading.Tasks;
using AssemblyInfo = Norvetor.Common.AssemblyInfo;

namespace Norvetor.Common.Device
{
    /// <summary>
    /// A class that provides data to the pages
    /// </summary>
    class DataProvider : SingletonFactory<DataProvider>, IDisposable
    {
        private DeviceType connectedDeviceType;
        private AbstractDeviceConnection connection;
        private ConnectionMode connectionMode;
        private DataUnits dataUnits;
        private FirmwareInformation firmwareInformation;
        private PCALDto lastPCALData;

        /// <summary>
        /// Constructs the instance of the DataProvider
        /// </summary>
        private DataProvider()
        {
        }

        /// <summary>
        /// Frees up resources
        /// </summary>
        public void Dispose()
        {
            // The field is cleared after disposal, so later calls see no connection and do
            // nothing.
            if (connection != null)
            {
                connection.DisposeInstance();
            }

            connection = null;
        }

        /// <summary>
        /// Sets the connected device type
        /// <param name="type">The type of the connected device</param>
        /// </summary>
        public void SetConnectedDeviceType(DeviceType type)
        {
            connectedDeviceType = type;
        }

        /// <summary>
        /// Disconnects the device from any connection devices
        /// </summary>
        internal void DisconnectDevice()
        {
            // The connector is kept after disconnecting so it can search again.
            if (connection != null)
            {
                connection.Disconnect();
            }
        }

        /// <summary>
        /// Gets the currently configured nection port for connecting.  This only matters to serial connections.
        /// </summary>
        /// <returns>The connection port, will be empty string if the connection port is not configured</returns>
        internal string GetConfiguredConnectionPortName()
        {
            if (connection != null)
            {
                // The configured port is returned even when not connected.
                return connection.GetConfiguredSearchPort();
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the devie type that is connected
        /// </summary>
        /// <returns>A device type</returns>
        internal DeviceType GetConnectedDeviceType()
        {
            return connectedDeviceType;
        }

        /// <summary>
        /// Returns the current connection mode of the system
        /// </summary>
        /// <returns>The connection mode</returns>
        internal ConnectionMode GetConnectionMode()
        {
            return connectionMode;
        }

        /// <summary>
        /// Returns the port name of the current connection
        /// </summary>
        /// <returns>A port name or empty string</returns>
        internal string GetConnectionPortName()
        {
            // The port name is returned only while connected, unlike
            // GetConfiguredConnectionPortName.
            if (IsConnected())
            {
                return connection.GetPortName();
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the data units currently being used
        /// </summary>
        /// <returns>The data units</returns>
        internal DataUnits GetDataUnits()
        {
            return dataUnits;
        }

        /// <summary>
        /// Returns the firmware version of the attached device if known
        /// </summary>
        /// <returns>A firmware information object</returns>
        internal FirmwareInformation GetFirmwareInformation()
        {
            return firmwareInformation;
        }

        /// <summary>
        /// Returns the last received PCAL data from the device
        /// </summary>
        /// <returns>A PCAL data object or null if none received</returns>
        internal PCALDto GetLastPCALData()
        {
            return lastPCALData;
        }

        /// <summary>
        /// Initializes this instance
        /// </summary>
        /// <param name="units">The data units to use</param>
        /// <param name="connectionMode">The connection mode to use</param>
        /// <param name="connectionPort">The connection port</param>
        internal void Init(DataUnits units, ConnectionMode connectionMode, string connectionPort)
        {
            dataUnits = units;

            // ASCOM is replaced by serial when this application's device type, parsed from the
            // assembly name, does not allow it.
            if (ConnectionMode.Ascom.Equals(connectionMode))
            {
                if (!AscomUtility.AscomConnectionAllowed(EnumUtility.GetEnumFromString<DeviceType>(AssemblyInfo.GetApplicationName())))
                {
                    connectionMode = ConnectionMode.Serial;
                    SetConnectionMode(ConnectionMode.Serial, "PORT_PLACEHOLDER");
                }
            }

            // Setup the serial connection
            SetConnectionMode(connectionMode, connectionPort);

            // Register for events
            EventRegistry eventRegistry = SingletonFactory<EventRegistry>.GetInstance();
            // Handlers are registered after the connection is set up. Each call to Init registers
            // them again.
            eventRegistry.RegisterEventConsumer(typeof(DataChangeEventArgs), DataChanged);
            eventRegistry.RegisterEventConsumer(typeof(DeviceTypeEventArgs), DeviceTypeChanged);
            eventRegistry.RegisterEventConsumer(typeof(ConnectionEventArgs), ConnectionChanged);
        }

        /// <summary>
        /// Returns true if connected to a device
        /// </summary>
        /// <returns></returns>
        internal bool IsConnected()
        {
            return connection != null && connection.IsConnected();
        }

        /// <summary>
        /// Sends a command
        /// </summary>
        /// <param name="command">The command string to send</param>
        internal void SendCommand(string command)
        {
            // Commands are silently dropped while disconnected.
            if (connection != null && connection.IsConnected())
            {
                connection.SendCommand(command);
            }
        }

        /// <summary>
        /// Changes the connection mode
        /// <param name="newMode">The new connection mode</param>
        /// <param name="port">The port the mode should use.  Only matters for serial connections</param>
        /// </summary>
        internal void SetConnectionMode(ConnectionMode newMode, string port)
        {
            InitializeConnection(newMode, port);

            // InitializeConnection guarantees that a connection exists at this point. Either the
            // current one is kept or a new one is created.
            connection.SetConnectionMode(newMode, port);
        }

        /// <summary>
        /// Changes the data units
        /// <param name="units">The new connection mode</param>
        /// </summary>
        internal void SetDataUnits(DataUnits units)
        {
            dataUnits = units;
        }

        /// <summary>
        /// Starts the device search
        /// </summary>
        internal void StartSearch()
        {
            if (connection != null)
            {
                connection.StartSearch();
            }
        }

        /// <summary>
        /// Stops the device search
        /// </summary>
        internal void StopSearch()
        {
            if (connection != null)
            {
                connection.StopSearch();
            }
        }

        /// <summary>
        /// Handles connection related events
        /// </summary>
        /// <param name="e">The associated event arguments</param>
        private void ConnectionChanged(EventArgs e)
        {
            ConnectionEventArgs args = (ConnectionEventArgs)e;

            if (ConnectionChangeEvents.DeviceConnected.Equals(args.Message))
            {
                // Get device type after a connection
                Task.Factory.StartNew(() =>
                {
                    // The device type is polled every 5 seconds until a DeviceTypeEventArgs sets
                    // it or the link drops. The loop runs on a background task, so the fields it
                    // reads are shared with event handlers.
                    while (DeviceType.None.Equals(connectedDeviceType) && IsConnected())
                    {
                        SingletonFactory<CommandQueue>.GetInstance().AddCommand(CommonCommands.GetDeviceType.GetCommand());

                        Thread.Sleep(5000);
                    }
                });
            }
            else
            {
                // Clear stale data
                connectedDeviceType = DeviceType.None;
                firmwareInformation = null;
                // Pending commands are dropped so they are not sent to a different device after
                // reconnection.
                SingletonFactory<CommandQueue>.GetInstance().ClearCommands();
            }
        }

        /// <summary>
        /// Converts the antenna altitude.  The NMEA GPGGA sentence always reports using meters, but you can switch units for the display
        /// </summary>
        /// <param name="toConvert">The antenna altitude as reported</param>
        /// <returns></returns>
        private string ConvertAltitude(string toConvert)
        {
            // Altitude is converted only for Imperial units. Any other unit setting passes the
            // meter value through unchanged.
            if (!DataUnits.Imperial.Equals(dataUnits))
            {
                return toConvert;
            }

            // If the reported altitude is not numeric, the raw text is returned unconverted.
            // Parsing uses the current culture.
            if (double.TryParse(toConvert, out double altitude))
            {
                altitude = UnitConversions.MetersToFeet(altitude);

                return altitude.ToString();
            }

            return toConvert;
        }

        /// <summary>
        /// Converts the temperature between Celsius and Fahrenheit
        /// </summary>
        /// <param name="toConvert">The temperature to convert</param>
        /// <param name="offset">The offset to apply to the temperature</param>
        /// <returns></returns>
        private double ConvertTemperature(double toConvert, double offset)
        {
            // Metric means the device's Celsius values are shown as is. Every other unit setting
            // is converted to Fahrenheit.
            if (DataUnits.Metric.Equals(dataUnits))
            {
                return toConvert;
            }

            // NaN means no offset applies, as used for dewpoint. The value is then converted
            // directly.
            if (double.IsNaN(offset))
            {
                return UnitConversions.ConvertCelsiusToFahrenheit(toConvert);
            }

            // The offset is removed before conversion and added back afterwards. The calibration
            // offset therefore stays a fixed number of degrees and is not scaled by 9/5. For
            // example, 21.5 with offset 1.5 becomes 20.0, then 68.0 °F, then 69.5.
            toConvert -= offset;
            toConvert = UnitConversions.ConvertCelsiusToFahrenheit(toConvert);

            return toConvert + offset;
        }

        /// <summary>
        /// Converts the temperature string, based on the currently selected units
        /// <param name="toConvert">The double to convert</param>
        /// </summary>
        /// <returns>A string value</returns>
        private string ConvertTemperatureString(double toConvert)
        {
            // Only the label changes here. The value must already be in the selected units.
            if (DataUnits.Metric.Equals(dataUnits))
            {
                return toConvert.ToString("0.0") + "°C";
            }
            else
            {
                return toConvert.ToString("0.0") + "°F";
            }
        }

        /// <summary>
        /// Creates the GPGGA event object
        /// </summary>
        /// <param name="source">The NMEA data source for this event</param>
        private void CreateGPGGAEvent(IDataSource source)
        {
            GPGGADto gpgga = new GPGGADto();
            // The unit label must match ConvertAltitude. It shows the device's own unit in Metric
            // and "F" otherwise.
            gpgga.AntennaAltitude = GPSTranslator.Altitude(ConvertAltitude(source.GetAntennaAltitude()), DataUnits.Metric.Equals(dataUnits) ? source.GetAntennaAltitudeUnits() : "F");
            gpgga.Latitude = GPSTranslator.Latitude(source.GetNSIndicator(), source.GetLatitude());
            gpgga.Longitude = GPSTranslator.Longitude(source.GetEWIndicator(), source.GetLongitude());
            gpgga.SatellitesUsed = source.GetSatellitesUsed();
            gpgga.UTCTime = source.GetUTCTime();
            gpgga.LastUpdateTime = source.GetLastUpdateTime();
            SingletonFactory<EventRegistry>.GetInstance().CreateEvent(new DataProviderEventArgs(gpgga));
        }

        /// <summary>
        /// Creates the GPGSA event object
        /// </summary>
        /// <param name="source">The NMEA data source for this event</param>
        private void CreateGPGSAEvent(IDataSource source)
        {
            GPGSADto gpgsa = new GPGSADto();
            gpgsa.LastUpdateTime = source.GetLastUpdateTime();
            gpgsa.FixType = GPSTranslator.FixType(source.GetFixType());
            SingletonFactory<EventRegistry>.GetInstance().CreateEvent(new DataProviderEventArgs(gpgsa));
        }

        /// <summary>
        /// Creates the GPGSV event object
        /// </summary>
        /// <param name="source">The NMEA data source for this event</param>
        private void CreateGPGSVEvent(IDataSource source)
        {
            GPGSVDto gpgsv = new GPGSVDto();
            gpgsv.LastUpdateTime = source.GetLastUpdateTime();
            gpgsv.SatelliteList = source.GetSatelliteDetails();
            SingletonFactory<EventRegistry>.GetInstance().CreateEvent(new DataProviderEventArgs(gpgsv));
        }

        /// <summary>
        /// Creates the GPS module event object
        /// </summary>
        /// <param name="source">The NMEA data source for this event</param>
        private void CreateGPSModuleEvent(IDataSource source)
        {
            GPSModuleDataDto gps = new GPSModuleDataDto();
            gps.CurrentGPSMode = source.GetCurrentGPSMode();
            gps.GPSModes = source.GetGPSModes();
            gps.LastUpdateTime = source.GetLastUpdateTime();
            SingletonFactory<EventRegistry>.GetInstance().CreateEvent(new DataProviderEventArgs(gps));
        }

        /// <summary>
        /// Creates the PCAL event object
        /// </summary>
        /// <param name="source">The NMEA data source for this event</param>
        private void CreatePCALEvent(IDataSource source)
        {
            double humidity = source.GetHumidityOffset();
            double temperature = source.GetTemperatureOffset();
            double pressure = source.GetPressureOffset();

            PCALDto pcal = new PCALDto();

            pcal.HumidityOffset = humidity;
            // Calibration offsets are in tenths of a unit. For example, a humidity offset of 25
            // gives "2.5%", and a pressure offset of -12 gives "-1.2 hPa".
            pcal.HumidityOffsetString = string.Format("{0}%", humidity / 10);
            pcal.TemperatureOffset = temperature;
            // The temperature offset is formatted with the current unit label but not converted.
            // It shows the stored tenths divided by 10.
            pcal.TemperatureOffsetString = ConvertTemperatureString(temperature / 10);
            pcal.PressureOffset = pressure;
            pcal.PressureOffsetString = (pressure / 10).ToString("#0.0") + " hPa";

            // The mount-forwarding flags are read only for device types ordered after MGBox
            // in the enum. This depends on the declaration order of DeviceType.
            if (connectedDeviceType > DeviceType.MGBox)
            {
                pcal.SendGPSToMount = source.GetSendGPSToMount();
                pcal.SendMeteoToMount = source.GetSendMeteoToMount();
            }

            pcal.LastUpdateTime = source.GetLastUpdateTime();
            SingletonFactory<EventRegistry>.GetInstance().CreateEvent(new DataProviderEventArgs(pcal));
            // The event is raised before the cached copy is updated. A handler that calls
            // GetLastPCALData during the event still sees the previous calibration.
            lastPCALData = pcal;
        }

        /// <summary>
        /// Creates the PXDR event object
        /// </summary>
        /// <param name="source">The NMEA data source for this event</param>
        private void CreatePXDREvent(IDataSource source)
        {
            PXDRDto pxdr = new PXDRDto();
            pxdr.Dewpoint = ConvertTemperature(source.GetDewpoint(), double.NaN);
            // The raw temperature offset is in tenths of a degree. For example, 15 gives an offset
            // of 1.5.
            pxdr.Temperature = ConvertTemperature(source.GetTemperature(), source.GetTemperatureOffset() / 10.0);
            pxdr.Humidity = source.GetHumidity();
            pxdr.Pressure = source.GetPressure();
            // Humidity is reported in hundredths of a percent. For example, 4550 gives "45.5%".
            pxdr.HumidityString = (pxdr.Humidity / 100).ToString("0.0") + "%";
            // Pressure is reported in hundredths of a hectopascal. For example, 101325 gives
            // "1013.3 hPa".
            pxdr.PressureString = (pxdr.Pressure / 100.0).ToString("#0.0") + " hPa";
            pxdr.TemperatureString = ConvertTemperatureString(pxdr.Temperature);
            pxdr.DewpointString = ConvertTemperatureString(pxdr.Dewpoint);

            pxdr.FirmwareVersion = string.Format("{0}", source.GetFirmwareVersion());

            pxdr.LastUpdateTime = source.GetLastUpdateTime();
            SingletonFactory<EventRegistry>.GetInstance().CreateEvent(new DataProviderEventArgs(pxdr));

            // Firmware information is built once from the first PXDR after it is cleared.
            // ConnectionChanged clears it on any non-connected message, so the next connection
            // reports it again.
            if (firmwareInformation == null)
            {
                firmwareInformation = new FirmwareInformation(source.GetFirmwareVersion());

                SingletonFactory<EventRegistry>.GetInstance().CreateEvent(new DataProviderEventArgs(firmwareInformation));
            }
        }

        /// <summary>
        /// Handles data events
        /// </summary>
        /// <param name="e">The associated event arguments</param>
        private void DataChanged(EventArgs e)
        {
            DataChangeEventArgs args = (DataChangeEventArgs)e;

            // Message types not listed here are ignored.
            switch(args.Message)
            {
                case DataChangeEvents.NewPXDRDataAvailable:
                    CreatePXDREvent(args.Source);
                    break;
                case DataChangeEvents.NewGPGGADataAvailable:
                    CreateGPGGAEvent(args.Source);
                    break;
                case DataChangeEvents.NewGPGSADataAvailable:
                    CreateGPGSAEvent(args.Source);
                    break;
                case DataChangeEvents.NewGPGSVDataAvailable:
                    CreateGPGSVEvent(args.Source);
                    break;
                case DataChangeEvents.NewGPSDataAvailable:
                    CreateGPSModuleEvent(args.Source);
                    break;
                case DataChangeEvents.NewPCALDataAvailable:
                    CreatePCALEvent(args.Source);
                    break;
            }
        }

        /// <summary>
        /// Handles device type events
        /// </summary>
        /// <param name="e">The associated event arguments</param>
        private void DeviceTypeChanged(EventArgs e)
        {
            DeviceTypeEventArgs args = (DeviceTypeEventArgs)e;

            Logger.LogInfo("Connected device: " + EnumUtility.GetDescriptionFromEnum(args.Type), LogCategory.General);

            connectedDeviceType = args.Type;
        }

        /// <summary>
        /// Initializes the connection instance
        /// </summary>
        /// <param name="newMode">The new connection mode to switch to</param>
        /// <param name="newPort">The new port to use for serial connections</param>
        private void InitializeConnection(ConnectionMode newMode, string newPort)
        {
            if (connection != null)
            {
                // An existing ASCOM connection is reused whenever ASCOM is requested again. No
                // port comparison is made because the port only matters to serial connections.
                if (ConnectionMode.Ascom.Equals(connectionMode) && ConnectionMode.Ascom.Equals(newMode))
                {
                    return;
                }

                // A serial connection is rebuilt only when the configured search port differs. The
                // comparison is exact and case-sensitive, so "COM3" and "com3" count as different
                // ports.
                if (ConnectionMode.Serial.Equals(connectionMode) && ConnectionMode.Serial.Equals(newMode))
                {
                    if (connection.GetConfiguredSearchPort().Equals(newPort))
                    {
                        return;
                    }
                }

                // The old connection is disconnected and disposed before it is replaced. This
                // keeps two connectors from holding the same port or driver at once.
                connection.Disconnect();
                connection.DisposeInstance();
                connection = null;
            }

            if (ConnectionMode.Serial.Equals(newMode))
            {
                connection = new SerialPortConnector();
            }
            else
            {
                connection = new AscomConnector();
            }

            // The search is started on the new instance before connectionMode is updated. Callers
            // such as SetConnectionMode then call SetConnectionMode on this same instance.
            connection.StartSearch(); // Has to go here or starting port scan before init the connection has issues
            connectionMode = newMode;
        }
    }
}
