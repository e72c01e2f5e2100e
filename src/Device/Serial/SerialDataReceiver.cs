using Norvetor.Common.Device.NMEA;
using Norvetor.Common.Factories;
using Norvetor.Common.LoggerUtility;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;

namespace Norvetor.Common.Device.Serial
{
    /// <summary>
    /// Represents a class responsible for receiving and processing serial data.
    /// </summary>
    internal class SerialDataReceiver
    {
        private NMEAProcessor processor;
        /// <summary>
        /// Holds incoming text between DataReceived events, because one read can end partway
        /// through a sentence.
        /// </summary>
        private StringBuilder receivedData;

        /// <summary>
        /// Processes the received serial data.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        internal void ProcessData(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // ReadExisting returns only what has arrived so far. Appending it lets a sentence
                // split across two events be rebuilt.
                receivedData.Append(((SerialPort)sender).ReadExisting());
                string data = receivedData.ToString();
                // Text before the first '$' cannot belong to a complete sentence, so it is dropped
                // from both the copy and the buffer. An index of 0 or -1 leaves both as they are.
                int firstIndex = data.IndexOf('$');
                if (firstIndex > 0)
                {
                    data = data.Remove(0, firstIndex);
                    receivedData.Remove(0, firstIndex);
                }
                // Cutting after the last newline passes on only whole lines. For example, "$A\n$B"
                // has its last newline at index 2, so "$A\n" is processed.
                int lastIndex = data.LastIndexOf('\n');
                if ((lastIndex > -1) && (data.Length > lastIndex))
                {
                    receivedData.Remove(0, lastIndex);
                    data = data.Substring(0, lastIndex + 1);
                }
                else if (data.Length == lastIndex)
                {
                    receivedData.Clear();
                }
                ProcessMessages(data);
            }
            catch (IOException) { }
            catch (Exception exc) { Logger.LogException(exc, LogCategory.Communication); }
        }

        /// <summary>
        /// Processes individual messages in the received data.
        /// </summary>
        /// <param name="data">The received data containing messages.</param>
        private void ProcessMessages(string data)
        {
            int messageStartIndex = -1;
            int i = 0;
            while (i < data.Length)
            {
                // Each '$' restarts the sentence, so an earlier start with no newline after it is
                // discarded. A newline seen before any '$' is ignored.
                if (data[i].Equals('$'))
                {
                    messageStartIndex = i;
                }
                else if (data[i].Equals('\n') && messageStartIndex > -1)
                {
                    // The sentence passed on runs from '$' through '\n', inclusive.
                    processor.ProcessTicket(data.Substring(messageStartIndex, i - messageStartIndex + 1));
                }
                i++;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SerialDataReceiver"/> class.
        /// </summary>
        public SerialDataReceiver()
        {
            // Every receiver hands its sentences to the one shared processor instance.
            this.processor = SingletonFactory<NMEAProcessor>.GetInstance();
            // 100 is only the starting capacity. The buffer grows as more text arrives.
            receivedData = new StringBuilder(100);
        }
    }
}
