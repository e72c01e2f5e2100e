/*
 * Event payload for a data change that carries a message and the IDataSource that changed.
 * Handlers can query the source's getters directly. Both values are fixed at construction because
 * the setters are private.
 */
namespace Norvetor.Common.Device.NMEA
{
    using System;
    
    internal class DataChangeEventArgs : EventArgs
    {
        private string message;
        private IDataSource source;
        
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
        
        internal IDataSource Source
        {
            get
            {
                return source;
            }
            private set
            {
                source = value;
            }
        }
        
        internal DataChangeEventArgs(string message, IDataSource source)
        {
            Message = message;
            Source = source;
        }
    }
}
