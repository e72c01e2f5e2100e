/*
 * Event payload announcing a DeviceType. Both properties are set only in the constructor.
 */
namespace Norvetor.Common.Device.NMEA
{
    using System;
    
    internal class DeviceTypeEventArgs : EventArgs
    {
        private string message;
        private DeviceType type;
        
        internal string Message
        {
            get
            {
                return message;
            }
            private set
            {
                message = value;
            }
        }
        
        internal DeviceType Type
        {
            get
            {
                return type;
            }
            private set
            {
                type = value;
            }
        }
        
        internal DeviceTypeEventArgs(DeviceType type)
        {
            Type = type;
            // The message comes from a fixed lookup call and does not vary with type, so it is the
            // same text for every device type.
            Message = (string)btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(14920);
        }
    }
}
