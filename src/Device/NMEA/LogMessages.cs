/*
 * Holds two log text constants loaded once by the static constructor before first use.
 */
namespace Norvetor.Common.Device.NMEA
{
    internal static class LogMessages
    {
        internal static readonly string Processing;
        
        internal static readonly string TicketInvalid;
        
        static LogMessages()
        {
            Processing = (string)btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(14950);
            TicketInvalid = (string)btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(14984);
        }
    }
}
