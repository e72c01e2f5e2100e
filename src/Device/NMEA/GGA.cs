using Norvetor.Common.LoggerUtility;
using Norvetor.Common.Utilities;
using System;

namespace Norvetor.Common.Device.NMEA
{
    /// <summary>
    /// Reads fields of a GGA fix sentence by the positions in GGAStructure; all values come back as
    /// the raw field text.
    /// </summary>
    internal class GGA : AbstractTicketData
    {
        #region Constructors

        internal GGA()
        {
            eventMessage = DataChangeEvents.NewGPGGADataAvailable;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns the antenna altitude
        /// </summary>
        public override string GetAntennaAltitude()
        {
            return GetData(GGAStructure.AntAltitude);
        }

        /// <summary>
        /// Returns the antenna altitude units in lower case
        /// </summary>
        public override string GetAntennaAltitudeUnits()
        {
            // Lower-cased so callers can compare units without caring about the device's case.
            return GetData(GGAStructure.AntAltitudeUnits).ToLower();
        }

        /// <summary>
        /// E or W
        /// </summary>
        public override string GetEWIndicator()
        {
            return GetData(GGAStructure.EWIndicator);
        }

        /// <summary>
        /// Raw NMEA latitude text, not converted to decimal degrees; pair with GetNSIndicator for
        /// the hemisphere.
        /// </summary>
        public override string GetLatitude()
        {
            return GetData(GGAStructure.Latitude);
        }

        /// <summary>
        /// Raw NMEA longitude text, not converted to decimal degrees; pair with GetEWIndicator for
        /// the hemisphere.
        /// </summary>
        public override string GetLongitude()
        {
            return GetData(GGAStructure.Longitude);
        }

        /// <summary>
        /// N or S
        /// </summary>
        public override string GetNSIndicator()
        {
            return GetData(GGAStructure.NSIndicator);
        }

        /// <summary>
        /// Returns the number of satellites used
        /// </summary>
        public override string GetSatellitesUsed()
        {
            return GetData(GGAStructure.SatellitesUsed);
        }

        /// <summary>
        /// UTC time of the fix as sent, unparsed.
        /// </summary>
        public override string GetUTCTime()
        {
            return GetData(GGAStructure.UTCTime);
        }

        #endregion Methods
    }
}
