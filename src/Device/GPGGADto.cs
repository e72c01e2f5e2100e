/*
 * Holds position fields from a fix as raw, unparsed strings, with LastUpdateTime stamped when the
 * object is created.
 */
using System;

namespace Norvetor.Common.Device
{
    internal class GPGGADto
    {
        internal string AntennaAltitude { get; set; }
        internal string GeodialSep { get; set; }
        internal DateTime LastUpdateTime { get; set; }
        internal string Latitude { get; set; }
        internal string Longitude { get; set; }
        internal string SatellitesUsed { get; set; }
        internal string UTCTime { get; set; }

        public GPGGADto()
        {
            // This is local time, not UTC like the UTCTime string, and callers may overwrite it.
            LastUpdateTime = DateTime.Now;
        }
    }
}
