/*
 * Holds a fix type string, stamped with local time when created unless overwritten.
 */
using System;

namespace Norvetor.Common.Device
{
    internal class GPGSADto
    {
        internal string FixType { get; set; }
        internal DateTime LastUpdateTime { get; set; }

        public GPGSADto()
        {
            LastUpdateTime = DateTime.Now;
        }
    }
}
