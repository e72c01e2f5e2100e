using Norvetor.Common.LoggerUtility;

namespace Norvetor.Common.Device {
    /// <summary>
    /// Provides a pre-defined interface for PPS serial connection, GPS connection and WPTI connection.
    /// </summary>
    internal abstract class AbstractDeviceConnection {

        #region Public Methods

        /// <summary>
        /// Close connection of these serial ports.
        /// </summary>
        internal abstract void Disconnect();


        /// <summary>
        /// Dispose all of the instance registered.
        /// </summary>
        internal abstract void DisposeInstance();


        /// <summary>
        /// Returns the port name the implementation is configured to search on; the base class does
        /// not define what an unset value looks like.
        /// </summary>
        internal abstract string GetConfiguredSearchPort();


        /// <summary>
        /// Get port name of any serial port class. If it's null, found none.
        /// </summary>
        /// <returns>port name of serial port</returns>
        internal abstract string GetPortName();


        /// <summary>
        /// Reports the live connection state, so callers can check it before calling SendCommand.
        /// </summary>
        internal abstract bool IsConnected();


        internal abstract void SendCommand(string command);


        /// <summary>
        /// Instantiates serial port object and calls search method.
        /// </summary>
        internal abstract void StartSearch();


        /// <summary>
        /// Counterpart of StartSearch; ends a search that StartSearch began.
        /// </summary>
        internal abstract void StopSearch();

        #endregion // Public Methods


        #region Protected Constructors

        /// <summary>
        /// Every concrete connection logs an Info entry when it is built, so each new instance adds
        /// one queued log item.
        /// </summary>
        protected AbstractDeviceConnection() {
            Logger.LogInfo( "Device connection mechanism initialization started.", LogCategory.Communication );
        }

        #endregion // Protected Constructors


        #region Internal Methods

        /// <summary>
        /// Does nothing by default; only subclasses that support switching modes need to override
        /// it.
        /// </summary>
        internal virtual void SetConnectionMode( ConnectionMode newMode, string port ) {
        }

        #endregion // Internal Methods

    }
}
