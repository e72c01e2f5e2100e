using Norvetor.Common.Utilities;
using System.Collections.Generic;

namespace Norvetor.Common.Device.NMEA
{
    /// <summary>
    /// This object extends the AbstractTicketData and is for
    /// NMEA messages which are GPGSV messages. The responsibility
    /// of this object is to:
    /// 1)intelligently parse the multiple messages (if any) of a GNSS and 
    /// store the cumulative, appropriate data.
    /// 2)event if all information has been gathered
    /// </summary>
    internal class GSV : AbstractTicketData
    {
        private int messageNumber;

        // For each ticket data instance, we have these thread safety items.
        private int MAX_SATELLITES_PER_MESSAGE = 4;
        private List<GSVSatellite> satelliteList = new List<GSVSatellite>();
        private object lockObject = new object();

        internal GSV()
        {
            eventMessage = DataChangeEvents.NewGPGSVDataAvailable;
        }

        internal override void ProcessData(string data)
        {
            // Replaces the previous sentence fields entirely; only the satellite list carries over
            // between messages.
            this.data = data.Split(Separator);

            ExtractSatellites();
        }

        /// <summary>
        /// Extracts satellites information from the internal
        /// string array and stores it in the object's internal
        /// satellite list.
        /// </summary>
        private void ExtractSatellites()
        {
            string numberOfMessages = GetData(GSVStructure.NumberOfMessages);
            if (string.IsNullOrWhiteSpace(numberOfMessages))
            {
                return;
            }

            int totalMessages;
            // Zero, negative or non-numeric totals drop the sentence without touching the list.
            if (!int.TryParse(numberOfMessages, out totalMessages) || totalMessages <= 0)
            {
                return;
            }

            int parsedMessageNumber;
            if (!int.TryParse(GetData(GSVStructure.MessageNumber), out parsedMessageNumber))
            {
                return;
            }

            messageNumber = parsedMessageNumber;

            lock (lockObject)
            {
                //The first message starts a new set of satellites.
                if (messageNumber == 1)
                {
                    satelliteList.Clear();
                }

                //Add the satellites.
                int i = 4;
                // Satellite blocks start at field 4 and take four fields each; a block is read
                // only when all four fields exist, so a short last block is skipped. Example: with
                // 4 per message, fields 4 to 19 are read.
                while (i < MAX_SATELLITES_PER_MESSAGE * 4 + 4 && data.Length >= i + 4)
                {
                    satelliteList.Add(
                        new GSVSatellite(
                            data[i],
                            data[++i],
                            data[++i],
                            data[++i]));
                    // The three pre-increments advance i by three, so this step moves it to the
                    // next block.
                    i++;
                }
            }

            //The last message of the set has been received.
            if (messageNumber == totalMessages && satelliteList.Count > 0)
            {
                CreateEvent();
            }
        }

        public override List<GSVSatellite> GetSatelliteDetails()
        {
            lock (lockObject)
            {
                // Returns a copy so callers can enumerate while new sentences change the list.
                return new List<GSVSatellite>(satelliteList);
            }
        }
    }
}
