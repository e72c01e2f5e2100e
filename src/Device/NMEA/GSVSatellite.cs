/*
 * Holds one satellite entry as four strings, which the constructor fills and the properties can
 * later replace. Nothing is parsed or checked, so empty or non-numeric text is kept exactly as
 * given.
 */
namespace Norvetor.Common.Device.NMEA
{
    internal class GSVSatellite
    {
        private string azimuth;
        private string elevation;
        private string id;
        private string snr;
        
        public string Azimuth
        {
            get
            {
                return azimuth;
            }
            set
            {
                azimuth = value;
            }
        }
        
        public string Elevation
        {
            get
            {
                return elevation;
            }
            set
            {
                elevation = value;
            }
        }
        
        public string ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }
        
        public string SNR
        {
            get
            {
                return snr;
            }
            set
            {
                snr = value;
            }
        }
        
        /// <summary>
        /// Arguments map by position: number becomes ID, then elevation, azimuth and SNR, so
        /// callers must pass them in this order.
        /// </summary>
        public GSVSatellite(string number, string elevation, string azimuth, string snr)
        {
            ID = number;
            Elevation = elevation;
            Azimuth = azimuth;
            SNR = snr;
        }
    }
}
