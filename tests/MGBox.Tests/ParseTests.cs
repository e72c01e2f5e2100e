/*
 * Feeds the NMEAProcessor one PXDR sentence with a corrupted checksum and checks that no
 * DataProviderEventArgs reaches a consumer registered just around the call.
 */
using System;
using System.Collections.Generic;
using Norvetor.Common.Device;
using Norvetor.Common.Device.NMEA;
using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;
using Xunit;

namespace MGBox.Tests
{
    /// <summary>
    /// The live readings rest on the NMEAProcessor: a sentence whose checksum does not match
    /// raises no provider event.
    /// </summary>
    public class ParseTests
    {
        [Fact]
        public void TicketWithWrongChecksumRaisesNothing()
        {
            // Inserting '1' after '*' turns the two hex digits into three, for example *AB into
            // *1AB, so the checksum cannot match.
            string ticket = Nmea.Sentence("PXDR,P,101340,P,0,C,21.5,C,1,H,4550,P,2,C,9.8,C,3,V1.2").Replace("*", "*1");
            var received = new List<EventArgs>();
            Action<EventArgs> consumer = received.Add;
            var registry = SingletonFactory<EventRegistry>.GetInstance();
            registry.RegisterEventConsumer(typeof(DataProviderEventArgs), consumer);
            try
            {
                SingletonFactory<NMEAProcessor>.GetInstance().ProcessTicket(ticket);
            }
            finally
            {
                // Unregistered in finally so the consumer does not keep collecting during later
                // tests.
                registry.UnregisterEventConsumer(typeof(DataProviderEventArgs), consumer);
            }

            Assert.Empty(received);
        }
    }
}
