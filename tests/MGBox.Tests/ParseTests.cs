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
    /// J4 and J5 rest on the NMEAProcessor: a sentence whose checksum does not match raises no
    /// provider event, and one whose checksum does, two-digit as NMEA sends it, raises its own.
    /// </summary>
    public class ParseTests
    {
        private static List<DataProviderEventArgs> Process(string ticket)
        {
            var received = new List<DataProviderEventArgs>();
            Action<EventArgs> consumer = e => received.Add((DataProviderEventArgs)e);
            var registry = SingletonFactory<EventRegistry>.GetInstance();
            registry.RegisterEventConsumer(typeof(DataProviderEventArgs), consumer);
            try
            {
                SingletonFactory<NMEAProcessor>.GetInstance().ProcessTicket(ticket);
            }
            finally
            {
                registry.UnregisterEventConsumer(typeof(DataProviderEventArgs), consumer);
            }

            return received;
        }

        [Fact]
        public void OnlyTicketsWithTheirChecksumRaiseEvents()
        {
            Assert.Empty(Process(Nmea.Sentence("PXDR,P,101340,P,0,C,21.5,C,1,H,4550,P,2,C,9.8,C,3,V1.2").Replace("*", "*1")));

            string ticket = Nmea.Sentence("GPGSA,A,2,04,05,,09,12,,,24,,,,,10.0,1.2,9.9");
            Assert.EndsWith("*0C\r\n", ticket);
            Assert.Equal(DataProviderChangeEvents.NewGSADataAvailable, Assert.Single(Process(ticket)).Message);
        }
    }
}
