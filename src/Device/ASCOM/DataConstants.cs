using Norvetor.Common.Device.NMEA;
using Norvetor.Common.Device.Serial;

namespace Norvetor.Common.Device.ASCOM
{
    /// <summary>
    /// Keys of the sensor dictionary, which are also the names passed to the driver's
    /// CommandString, and the messages the connector raises.
    /// </summary>
    internal static class DataConstants
    {
        internal const string
            Altitude = "Altitude",
            ConnectedDeviceType = "ConnectedDeviceType",
            CurrentGPSMode = "CurrentGPSMode",
            Dewpoint = "Dewpoint",
            FirmwareVersion = "FirmwareVersion",
            FixType = "FixType",
            GPSModes = "GPSModes",
            GPSToMount = "GPSToMount",
            Humidity = "Humidity",
            HumidityOffset = "HumidityOffset",
            Latitude = "Latitude",
            Longitude = "Longitude",
            MeteoToMount = "MeteoToMount",
            Pressure = "Pressure",
            PressureOffset = "PressureOffset",
            SatellitesUsed = "SatellitesUsed",
            Temperature = "Temperature",
            TemperatureOffset = "TemperatureOffset",
            UTC = "UTC";

        /// <summary>
        /// The port name shown for an ASCOM connection.
        /// </summary>
        internal const string ASCOM = "ASCOM";

        internal const string
            ConnectedTo = ConnectionChangeEvents.DeviceConnected,
            Disconnected = ConnectionChangeEvents.DeviceDisconnected;

        /// <summary>
        /// The messages DataProvider turns into display events, and the refraction update, which
        /// has no display.
        /// </summary>
        internal const string
            UpdateAtmosphericRefractionValues = "UpdateAtmosphericRefractionValues",
            UpdateDeviceValues = DataChangeEvents.NewPCALDataAvailable,
            UpdateGPSValues = DataChangeEvents.NewGPGGADataAvailable,
            UpdateMeteoValues = DataChangeEvents.NewPXDRDataAvailable;
    }
}
