/*
 * Holds humidity, pressure and temperature offsets in both string and double form, plus two flags
 * for sending data to the mount, stamped with local creation time.
 */
using System;

namespace Norvetor.Common.Device
{
    /// <summary>
    /// The class is public but its members are internal, so code outside the assembly can only
    /// construct it.
    /// </summary>
    public class PCALDto
    {
        /// <summary>
        /// Nothing here keeps the string and double forms of an offset in step; whoever sets one
        /// must set the other.
        /// </summary>
        internal string HumidityOffsetString { get; set; }
        internal double HumidityOffset { get; set; }
        internal DateTime LastUpdateTime { get; set; }
        internal string PressureOffsetString { get; set; }
        internal double PressureOffset { get; set; }
        internal bool SendGPSToMount { get; set; }
        internal bool SendMeteoToMount { get; set; }
        internal string TemperatureOffsetString { get; set; }
        internal double TemperatureOffset { get; set; }

        public PCALDto()
        {
            LastUpdateTime = DateTime.Now;
        }
    }
}
