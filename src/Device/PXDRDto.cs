using System;

namespace Norvetor.Common.Device
{
    /// <summary>
    /// Represents a data transfer object for PXDR data.
    /// </summary>
    internal class PXDRDto
    {
        /// <summary>
        /// Each reading is held twice, as a double and as a string, and nothing here keeps the two
        /// in step. A setter changes only its own field, so callers must update both forms when
        /// they need them to agree.
        /// </summary>
        private double dewpoint;
        private string dewpointString;
        private string firmwareVersion;
        private double humidity;
        private string humidityString;
        /// <summary>
        /// Until it is set, this stays DateTime.MinValue. Check for that value to tell "never
        /// updated" from a real time.
        /// </summary>
        private DateTime lastUpdateTime;
        private double pressure;
        private string pressureString;
        /// <summary>
        /// Unset numeric fields read as 0, which looks the same as a real reading of zero.
        /// </summary>
        private double temperature;
        private string temperatureString;

        /// <summary>
        /// Gets or sets the 'Dewpoint' value of the PXDR data.
        /// </summary>
        internal double Dewpoint { get => dewpoint; set => dewpoint = value; }

        /// <summary>
        /// Gets or sets the 'DewpointString' value of the PXDR data.
        /// </summary>
        internal string DewpointString { get => dewpointString; set => dewpointString = value; }

        /// <summary>
        /// Gets or sets the 'FirmwareVersion' value of the PXDR data.
        /// </summary>
        internal string FirmwareVersion { get => firmwareVersion; set => firmwareVersion = value; }

        /// <summary>
        /// Gets or sets the 'Humidity' value of the PXDR data.
        /// </summary>
        internal double Humidity { get => humidity; set => humidity = value; }

        /// <summary>
        /// Gets or sets the 'HumidityString' value of the PXDR data.
        /// </summary>
        internal string HumidityString { get => humidityString; set => humidityString = value; }

        /// <summary>
        /// Gets or sets the 'LastUpdateTime' value of the PXDR data.
        /// </summary>
        internal DateTime LastUpdateTime { get => lastUpdateTime; set => lastUpdateTime = value; }

        /// <summary>
        /// Gets or sets the 'Pressure' value of the PXDR data.
        /// </summary>
        internal double Pressure { get => pressure; set => pressure = value; }

        /// <summary>
        /// Gets or sets the 'PressureString' value of the PXDR data.
        /// </summary>
        internal string PressureString { get => pressureString; set => pressureString = value; }

        /// <summary>
        /// Gets or sets the 'Temperature' value of the PXDR data.
        /// </summary>
        internal double Temperature { get => temperature; set => temperature = value; }

        /// <summary>
        /// Gets or sets the 'TemperatureString' value of the PXDR data.
        /// </summary>
        internal string TemperatureString { get => temperatureString; set => temperatureString = value; }
    }
}
