/*
 * Attaches a driver name string to a field, which code can read back through DriverName.
 */
using System;

namespace Norvetor.Common.Device
{
    [AttributeUsage(AttributeTargets.Field)]
    public class AscomDriverNameAttribute : Attribute
    {
        public string DriverName { get; private set; }

        public AscomDriverNameAttribute(string driverName)
        {
            DriverName = driverName;
        }
    }
}
