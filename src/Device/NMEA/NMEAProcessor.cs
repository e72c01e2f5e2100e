/*
 * Checks incoming NMEA-style text sentences ("tickets") and routes them to parsers. ProcessTicket
 * logs each ticket, verifies its XOR checksum with IsTicketValid and GetChecksum, and cuts the
 * checksum off with StripChecksum. It then matches the sentence prefix and either hands the text
 * to one of the six parser objects, raises a device-type event, or only logs it. The parsers are
 * created once in the private constructor and shared across calls, and LOCKOBJ serializes dispatch
 * against Cleanup, which drops them.
 */
using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;
using System;
using System.Linq;

namespace Norvetor.Common.Device.NMEA
{
    internal class NMEAProcessor : SingletonFactory<NMEAProcessor>
    {
        /// <summary>
        /// Guards the parser fields so Cleanup cannot null them in the middle of a dispatch.
        /// </summary>
        private object LOCKOBJ;
        private GGA theGGA;
        private GPS theGPS;
        private GSA theGSA;
        private PCAL thePCAL;
        private PXDR thePXDR;
        private GSV theGSV;

        #region Constructors

        private NMEAProcessor()
        {
            LOCKOBJ = new object();

            theGGA = new GGA();
            thePXDR = new PXDR();
            thePCAL = new PCAL();
            theGSA = new GSA();
            theGSV = new GSV();
            theGPS = new GPS();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Call only once no more tickets will arrive, because after this any ticket matching a
        /// parser prefix reaches a null field.
        /// </summary>
        internal void Cleanup()
        {
            lock (LOCKOBJ)
            {
                theGGA = null;
                thePXDR = null;
                thePCAL = null;
                theGSA = null;
                theGSV = null;
                theGPS = null;
            }
        }

        internal void ProcessTicket(string ticket)
        {
            // The ticket is logged before validation, so invalid tickets also appear in the debug
            // log, and its last two characters are dropped just as IsTicketValid ignores them.
            LogDebug(String.Format(LogMessages.Processing, ticket.Substring(0, ticket.Length - 2)));

            if (!IsTicketValid(ticket))
            {
                LogDebug(LogMessages.TicketInvalid);
                return;
            }

            ticket = StripChecksum(ticket);

            lock (LOCKOBJ)
            {
                // GGA, GSA and GSV are matched after skipping the first three characters, so any
                // three leading characters are accepted; the later prefixes must start the ticket
                // itself.
                if (ticket.Substring(3).IndexOf(NMEA.QueueGGA) == 0)
                {
                    theGGA.ProcessData(ticket);

                    return;
                }

                if (ticket.Substring(3).IndexOf(NMEA.QueueGSA) == 0)
                {
                    theGSA.ProcessData(ticket);

                    return;
                }

                if (ticket.Substring(3).IndexOf(NMEA.QueueGSV) == 0)
                {
                    theGSV.ProcessData(ticket);

                    return;
                }

                if (ticket.IndexOf(NMEA.QueuePXDR) == 0)
                {
                    thePXDR.ProcessData(ticket);

                    return;
                }

                if (ticket.IndexOf(NMEA.QueuePCAL) == 0)
                {
                    thePCAL.ProcessData(ticket);

                    return;
                }

                if (ticket.IndexOf(NMEA.QueueGPS) == 0)
                {
                    theGPS.ProcessData(ticket);

                    return;
                }

                // SEND_GPS tickets pass validation but are dropped here.
                if (ticket.IndexOf(NMEA.QueueSEND_GPS) == 0)
                    return;

                // DeviceStartUp may appear anywhere in the text, but only tickets not already
                // claimed by an earlier prefix reach this test.
                if (ticket.IndexOf(NMEA.QueueGMS) == 0 || ticket.IndexOf(NMEA.DeviceStartUp) >= 0)
                {
                    if (ticket.IndexOf(NMEA.DeviceStartUp) >= 0)
                    {
                        try
                        {
                            // The type name starts two characters after the last '-', so a ticket
                            // ending in "- Foo" parses "Foo"; a name that is not a DeviceType
                            // member makes Enum.Parse throw, and the catch drops the ticket
                            // without raising an event.
                            DeviceTypeEventArgs args = new DeviceTypeEventArgs((DeviceType)Enum.Parse(typeof(DeviceType), ticket.Substring(ticket.LastIndexOf('-') + 2)));
                            SingletonFactory<EventRegistry>.GetInstance().CreateEvent(args);
                        }
                        catch
                        {
                            // invalid device type
                        }

                        return;
                    }

                    if (ticket.Contains(NMEA.MeteoStartUp))
                    {
                        LogInfo(ticket.Substring(NMEA.QueueGMS.Length));

                        return;
                    }

                    LogInfo(ticket.Substring(NMEA.QueueGMS.Length));

                    return;
                }

                // Tickets matching none of the prefixes fall through and are dropped without
                // logging.
                if (ticket.IndexOf(NMEA.QueueALLEXT) == 0)
                {
                    LogDebug(ticket.Substring(NMEA.QueueALLEXT.Length));

                    return;
                }
            }
        }

        /// <summary>
        /// gets the checksum, computed from a given 'clean' sentence
        /// </summary>
        private string GetChecksum(string sentence)
        {
            // XORs each character after '$' up to but not including '*'; for example, "$GP*" gives
            // 0x47 ^ 0x50 = 0x17.
            byte checksum = Convert.ToByte(sentence[sentence.IndexOf('$') + 1]);
            for (int i = sentence.IndexOf('$') + 2; i < sentence.IndexOf('*'); i++)
                checksum ^= Convert.ToByte(sentence[i]);

            // Two digits, as NMEA sends them, so 0x03 becomes "03"; the comparison in
            // IsTicketValid is against this form.
            return checksum.ToString("X2");
        }

        /// <summary>
        /// calculates the checksum of a given sentence and compares it 
        /// against the computed checksum
        /// </summary>
        private bool IsTicketValid(string ticket)
        {
            int sStart = 0,
                sEnd = 0;

            // the checksum starts right after the '*' character
            sStart = ticket.IndexOf('*') + 1;

            // we want to ignore the trailing 2 characters
            sEnd = ticket.Length - 2;

            // A ticket without '*' gives sStart 0 and is rejected. For "$GP*17" plus two trailing
            // characters, sStart is 4 and sEnd is 6, so "17" is compared; the comparison is
            // case-sensitive, so lowercase hex digits fail.
            if (sStart > 0 && sEnd > 0 && sEnd - sStart > 0)
            {
                return ((ticket.Substring(sStart, sEnd - sStart)) == GetChecksum(ticket)) ? true : false;
            }

            return false;
        }

        private void LogDebug(string message)
        {
            LoggerUtility.Logger.LogDebug(message, LoggerUtility.LogCategory.NMEA);
        }

        private void LogInfo(string message)
        {
            LoggerUtility.Logger.LogInfo(message, LoggerUtility.LogCategory.NMEA);
        }

        /// <summary>
        /// Private method, for striping the ticket from checksum
        /// </summary>
        private string StripChecksum(string ticket)
        {
            // Keeps everything before '*', which IsTicketValid has already confirmed exists.
            return ticket.Substring(0, ticket.IndexOf('*'));
        }

        #endregion Methods
    }
}
