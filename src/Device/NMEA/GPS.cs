using Norvetor.Common.Utilities;
using System.Globalization;

namespace Norvetor.Common.Device.NMEA
{
    /// <summary>
    /// This object extends the AbstractTicketData and is for
    /// NMEA messages which have a talker ID and GP.
    /// </summary>
    internal class GPS : AbstractTicketData
    {
        internal GPS()
        {
            eventMessage = DataChangeEvents.NewGPSDataAvailable;
        }

        public override int GetCurrentGPSMode()
        {
            try
            {
                // Any parse failure, including an empty or missing field, returns -1 so callers
                // can tell an unknown mode from a real one.
                return int.Parse(GetData(GPSStructure.CurrentMode), NumberStyles.Integer);
            }
            catch
            {
                return -1;
            }
        }

        public override string GetGPSModes()
        {
            return GetData(GPSStructure.SupportedModes);
        }
    }
}
