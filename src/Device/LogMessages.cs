/*
 * Holds shared log message texts as static readonly fields that the static constructor fills once,
 * before any of them is first read.
 */
namespace Norvetor.Common.Device
{
    internal static class LogMessages
    {
        /// <summary>
        /// Readonly static fields can be assigned only in an initializer or the static constructor,
        /// so these values cannot change afterwards.
        /// </summary>
        internal readonly static string AddingWorker;
        internal readonly static string ConnectingToDevice;
        internal readonly static string DeviceDisconnected;
        internal readonly static string EndingSearch;
        internal readonly static string FindingOnPort;
        internal readonly static string FoundDeviceOnPort;
        internal readonly static string RemovingWorker;
        internal readonly static string SearchErrorReceivingData;
        internal readonly static string SearchReceiveData;
        internal readonly static string SearchReplyTimeout;
        internal readonly static string SendingCommandToDevice;

        /// <summary>
        /// The order of assignment here does not matter because each field is set on its own. A new
        /// field needs its own line here, or it stays null.
        /// </summary>
        static LogMessages()
        {
            ConnectingToDevice = "";
            DeviceDisconnected = "";
            AddingWorker = "";
            RemovingWorker = "";
            EndingSearch = "";
            FindingOnPort = "";
            FoundDeviceOnPort = "";
            SearchErrorReceivingData = "";
            SearchReceiveData = "";
            SearchReplyTimeout = "";
            SendingCommandToDevice = "";
        }
    }
}
