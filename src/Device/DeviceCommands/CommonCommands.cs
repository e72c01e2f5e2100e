namespace Norvetor.Common.Device.DeviceCommands
{
    /// <summary>
    /// This class contains regular commands that we use to control the device
    /// </summary>
    internal class CommonCommands
    {
        #region Fields

        /// <summary>
        /// Command used to get all the values for calibration
        /// </summary>
        internal static DeviceCommand GetCalibrationValues;

        /// <summary>
        ///	Command used to retrieve device type
        /// </summary>
        internal static DeviceCommand GetDeviceType;

        /// <summary>
        ///	Command used to Set Calibration to the default factory values
        /// </summary>
        internal static DeviceCommand ResetCalibration;

        /// <summary>
        ///	Command used to Set Humidity Value			
        /// </summary>
        internal static DeviceCommand SetHumidityCalibration;

        /// <summary>	
        ///	Command used to Set Pressure Value
        /// </summary>
        internal static DeviceCommand SetPressureCalibration;

        /// <summary>
        ///	Command used to Set Temperature Value
        /// </summary>
        internal static DeviceCommand SetTemperatureCalibration;

        #endregion Fields

        #region Constructors

        public CommonCommands()
        {
        }

        /// <summary>
        /// Command objects are created once per process and shared; the names are the identifiers
        /// handed to DeviceCommand.
        /// </summary>
        static CommonCommands()
        {
            // The reply to this arrives as a PCAL sentence.
            GetCalibrationValues = new DeviceCommand("GET_CALIBRATION_VALUES");
            // The reply is the start-up sentence that ProcessTicket turns into a
            // DeviceTypeEventArgs event.
            GetDeviceType = new DeviceCommand("GET_DEVICE_TYPE");
            // Returns all offsets to factory values; re-read with GetCalibrationValues to see the
            // result.
            ResetCalibration = new DeviceCommand("RESET_CALIBRATION");
            SetHumidityCalibration = new DeviceCommand("SET_HUMIDITY_CALIBRATION");
            SetPressureCalibration = new DeviceCommand("SET_PRESSURE_CALIBRATION");
            SetTemperatureCalibration = new DeviceCommand("SET_TEMPERATURE_CALIBRATION");
        }

        #endregion Constructors
    }
}
