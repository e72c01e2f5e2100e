/*
 * Base class for writers that turn each new PXDR data event into file output. StartWriting stores
 * the export location and subscribes DataChanged to data-provider events. StopWriting, which
 * Dispose also runs, removes that subscription. Subclasses implement CreateData and can use
 * WriteToFile and the throttled WriteLogEntry.
 */
namespace Norvetor.Common.Utilities
{
    using Norvetor.Common.Device;
    using Norvetor.Common.Eventing;
    using Norvetor.Common.Factories;
    using Norvetor.Common.LoggerUtility;
    using System;
    using System.IO;

    internal abstract class FileWriter : IDisposable
    {
        protected string exportLocation;

        /// <summary>
        /// Throttles WriteLogEntry; starting the counter at 10 makes the first call log.
        /// </summary>
        private int logCounter;

        protected FileWriter()
        {
            logCounter = 10;
        }

        public void Dispose()
        {
            StopWriting();
        }

        public void SetExportLocation(string location)
        {
            exportLocation = location;
        }

        /// <summary>
        /// exportLocation is set before subscribing, so CreateData can rely on it from the first
        /// event.
        /// </summary>
        internal void StartWriting(string location)
        {
            exportLocation = location;
            SingletonFactory<EventRegistry>.GetInstance().RegisterEventConsumer(typeof(DataProviderEventArgs), DataChanged);
        }

        internal void StopWriting()
        {
            SingletonFactory<EventRegistry>.GetInstance().UnregisterEventConsumer(typeof(DataProviderEventArgs), DataChanged);
        }

        /// <summary>
        /// Logs the first message and then every tenth one. The counter goes from 10 to 11, logs
        /// and resets to 0; the next nine calls reach 1 through 9 and are dropped, and the tenth
        /// reaches 10 and logs.
        /// </summary>
        protected void WriteLogEntry(string message)
        {
            logCounter++;

            if (logCounter >= 10)
            {
                Logger.LogDebug(message, LogCategory.FileWriter);

                logCounter = 0;
            }
        }

        protected void WriteToFile(string destination, string data)
        {
            try
            {
                // WriteAllLines replaces any existing file and writes data as one line followed by
                // a line break. IO errors, such as a locked file, are ignored, while other errors
                // are logged.
                File.WriteAllLines(destination, new[] { data });
            }
            catch (IOException)
            {
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, LogCategory.General);
            }
        }

        private void DataChanged(EventArgs e)
        {
            // The cast relies on DataChanged being registered only for DataProviderEventArgs, and
            // only NewPXDRDataAvailable messages reach CreateData.
            var eventArgs = (DataProviderEventArgs)e;

            if (DataProviderChangeEvents.NewPXDRDataAvailable.Equals(eventArgs.Message))
            {
                CreateData(eventArgs.PXDRData);
            }
        }

        protected abstract void CreateData(PXDRDto dto);
    }
}
