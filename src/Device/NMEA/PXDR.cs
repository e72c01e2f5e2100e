using Norvetor.Common.Utilities;
using System;

namespace Norvetor.Common.Device.NMEA
{
    /// <summary>
    /// Reads weather readings and firmware version from the PXDR sentence; numeric fields go
    /// through ParseUtility.ParseDouble.
    /// </summary>
    internal class PXDR : AbstractTicketData
    {
        #region Constructors

        internal PXDR()
        {
            eventMessage = DataChangeEvents.NewPXDRDataAvailable;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// returns the calculated dewpoint
        /// </summary>
        public override double GetDewpoint()
        {
            // Dewpoint as reported by the device, not computed here.
            return ParseUtility.ParseDouble(GetData(PXDRStructure.Dewpoint));
        }

        /// <summary>
        /// returns the firmware version of the device
        /// </summary>
        public override string GetFirmwareVersion()
        {
            // Removes every "V", e.g. "V1.2" becomes "1.2".
            return GetData(PXDRStructure.Firmware).Replace("V", "");
        }

        /// <summary>
        /// returns the humidity
        /// </summary>
        public override double GetHumidity()
        {
            return ParseUtility.ParseDouble(GetData(PXDRStructure.Humidity));
        }

        /// <summary>
        ///	returns the pressure
        /// </summary>
        public override double GetPressure()
        {
            return ParseUtility.ParseDouble(GetData(PXDRStructure.Pressure));
        }

        /// <summary>
        ///	returns the temperature
        /// </summary>
        public override double GetTemperature()
        {
            return ParseUtility.ParseDouble(GetData(PXDRStructure.Temperature));
        }

        #endregion Methods
    }
}
