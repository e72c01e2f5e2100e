/*
 * Gathers the fixed serial settings and the strings the serial connector uses for events and
 * logging. The port settings are 8 data bits, no parity, one stop bit, no handshake and DTR off,
 * with a read timeout of 1500.
 */
namespace Norvetor.Common.Device.Serial
{
	using System.IO.Ports;

	internal static class ConnectionChangeEvents
	{
		internal const string DeviceConnected = "DeviceConnected";
		internal const string DeviceDisconnected = "DeviceDisconnected";
	}

	/// <summary>
	/// Texts the serial connector uses for its search port, its connection events and its log.
	/// </summary>
	internal static class StringConstants
	{
		/// <summary>
		/// These are aliases of other constants, so the search-port name and the connection event
		/// names stay in step with SerialPortProperties and ConnectionChangeEvents.
		/// </summary>
		internal const string USB_SEARCH = SerialPortProperties.AutoDetectName;
		internal const string CONNECTED = ConnectionChangeEvents.DeviceConnected;
		internal const string DISCONNECTED = ConnectionChangeEvents.DeviceDisconnected;
		internal const string CONNECTION_MODE = "Connection mode: ";
		internal const string SEARCH_PORT = ", search port: ";
	}

	internal static class SerialPortProperties
	{
		internal const string AutoDetectName = "AutoDetect";
		internal const bool DtrEnable = false;
		internal const int ReadTimeout = 1500;
		/// <summary>
		/// DeviceType's BaudRate attributes give per-model rates from 38400 to 115200; this value
		/// equals only the lowest of them.
		/// </summary>
		internal const int SerialBaudRate = 38400;
		internal const int SerialDataBits = 8;
		internal const Handshake SerialHandShake = Handshake.None;
		internal const Parity SerialParity = Parity.None;
		internal const StopBits SerialStopBits = StopBits.One;
	}
}
