using System;

namespace Norvetor.Common.Device.Serial
{
    /// <summary>
    /// Represents event arguments for a connection event.
    /// </summary>
    internal class ConnectionEventArgs : EventArgs
    {
        /// <summary>
        /// Both values are set only by the constructors, so an instance does not change once built.
        /// </summary>
        private string message;
        private string portName;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionEventArgs"/> class with the specified message.
        /// </summary>
        /// <param name="message">The connection event message.</param>
        internal ConnectionEventArgs(string message)
        {
            // This overload leaves PortName null. Handlers that read it must allow for an event
            // with no port.
            this.Message = message;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionEventArgs"/> class with the specified message and port name.
        /// </summary>
        /// <param name="message">The connection event message.</param>
        /// <param name="portName">The port name associated with the connection event.</param>
        internal ConnectionEventArgs(string message, string portName)
        {
            // Both arguments are stored as given, and null is accepted for either one.
            this.Message = message;
            this.PortName = portName;
        }

        /// <summary>
        /// The connection event message.
        /// </summary>
        internal string Message { get => message; private set => message = value; }

        /// <summary>
        /// The port name associated with the connection event.
        /// </summary>
        internal string PortName { get => portName; private set => portName = value; }
    }
}
