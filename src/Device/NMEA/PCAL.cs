using Norvetor.Common.Utilities;

namespace Norvetor.Common.Device.NMEA
{
    /// <summary>
    /// Reads the device's calibration reply; offsets are parsed to double and the mount flags to
    /// bool via ParseUtility.
    /// </summary>
    internal class PCAL : AbstractTicketData
    {
        #region Constructors

        internal PCAL()
        {
            eventMessage = DataChangeEvents.NewPCALDataAvailable;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// returns the humidity offset
        /// </summary>
        public override double GetHumidityOffset()
        {
            // Offset applied by the device to humidity readings; set with SetHumidityCalibration.
            return ParseUtility.ParseDouble(GetData(PCALStructure.HumidityOffset));
        }

        /// <summary>
        ///	returns the pressure offset 
        /// </summary>
        public override double GetPressureOffset()
        {
            // Offset applied by the device to pressure readings; set with SetPressureCalibration.
            return ParseUtility.ParseDouble(GetData(PCALStructure.PressureOffset));
        }

        /// <summary>
        /// true or false value
        /// </summary>
        public override bool GetSendGPSToMount()
        {
            // Whether the device forwards GPS data to the mount.
            return ParseUtility.ParseBool(GetData(PCALStructure.SendGPSToMount));
        }

        /// <summary>
        /// true or false value
        /// </summary>
        public override bool GetSendMeteoToMount()
        {
            // Whether the device forwards weather data to the mount.
            return ParseUtility.ParseBool(GetData(PCALStructure.SendMeteoToMount));
        }

        /// <summary>
        /// returns the temperature offset
        /// </summary>
        public override double GetTemperatureOffset()
        {
            // Offset applied by the device to temperature readings; set with
            // SetTemperatureCalibration.
            return ParseUtility.ParseDouble(GetData(PCALStructure.TemperatureOffset));
        }

        #endregion Methods
    }
}
