namespace Norvetor.Common.Device.NMEA {
    /// <summary>
    /// One satellite entry from an NMEA GSV sentence.
    /// </summary>
    public class GSVSatellite {

        #region Public Constructors
        public GSVSatellite() {
        }

        /// <summary>
        /// Values are stored as given, without any range checks on elevation, azimuth or SR.
        /// </summary>
        public GSVSatellite(int satelliteID, int elevation, int azimuth, int sr) {
            SatelliteID = satelliteID;
            Elevation   = elevation;
            Azimuth     = azimuth;
            SR          = sr;
        }

        #endregion // Public Constructors

        #region Public Properties

        public int Azimuth      { get; set; }
        public int Elevation    { get; set; }
        public int SatelliteID  { get; set; }
        public int SR           { get; set; }

        #endregion // Public Properties
    }
}
