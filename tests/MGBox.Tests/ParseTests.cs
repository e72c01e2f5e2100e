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
    /// J4 and J5: sentences given to the NMEAProcessor reach the DataProvider, which raises the
    /// provider events that MGBoxForm reads.
    /// </summary>
    public class ParseTests
    {
        private const string PXDR = "PXDR,P,101340,P,0,C,21.5,C,1,H,4550,P,2,C,9.8,C,3,V1.2";

        private static List<DataProviderEventArgs> Process(DataUnits units, params string[] tickets)
        {
            var provider = SingletonFactory<DataProvider>.GetInstance();
            provider.Init(units, ConnectionMode.Serial, "NoPort");
            var received = new List<DataProviderEventArgs>();
            Action<EventArgs> consumer = e => received.Add((DataProviderEventArgs)e);
            var registry = SingletonFactory<EventRegistry>.GetInstance();
            registry.RegisterEventConsumer(typeof(DataProviderEventArgs), consumer);
            try
            {
                foreach (var ticket in tickets)
                {
                    SingletonFactory<NMEAProcessor>.GetInstance().ProcessTicket(ticket);
                }
            }
            finally
            {
                registry.UnregisterEventConsumer(typeof(DataProviderEventArgs), consumer);
            }

            return received.FindAll(e => e.Message != DataProviderChangeEvents.NewFirmwareDataAvailable);
        }

        [Fact]
        public void PXDRReadingReachesTheFormInMetricAndImperial()
        {
            var metric = Assert.Single(Process(DataUnits.Metric, Nmea.Sentence(PXDR)));
            Assert.Equal(DataProviderChangeEvents.NewPXDRDataAvailable, metric.Message);
            Assert.Equal("21.5°C", metric.PXDRData.TemperatureString);
            Assert.Equal("1013.4 hPa", metric.PXDRData.PressureString);
            Assert.Equal("45.5%", metric.PXDRData.HumidityString);
            Assert.Equal("9.8°C", metric.PXDRData.DewpointString);
            Assert.Equal("1.2", metric.PXDRData.FirmwareVersion);

            var imperial = Assert.Single(Process(DataUnits.Imperial, Nmea.Sentence(PXDR)));
            Assert.Equal("70.7°F", imperial.PXDRData.TemperatureString);
            Assert.Equal("49.6°F", imperial.PXDRData.DewpointString);
            Assert.Equal("1013.4 hPa", imperial.PXDRData.PressureString);
        }

        [Fact]
        public void TicketWithWrongChecksumRaisesNothing()
        {
            string ticket = Nmea.Sentence(PXDR).Replace("*", "*1");

            Assert.Empty(Process(DataUnits.Metric, ticket));
        }

        [Fact]
        public void GGAAndGSATicketsRaiseTheGPSEvents()
        {
            var events = Process(DataUnits.Metric,
                Nmea.Sentence("GPGGA,123519,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,"),
                Nmea.Sentence("GPGSA,A,3,04,05,,09,12,,,24,,,,,2.5,1.3,2.1"));

            Assert.Equal(2, events.Count);
            Assert.Equal(DataProviderChangeEvents.NewGGADataAvailable, events[0].Message);
            Assert.Equal("08", events[0].GPGGAData.SatellitesUsed);
            Assert.Equal("123519", events[0].GPGGAData.UTCTime);
            Assert.Equal("545.4m", events[0].GPGGAData.AntennaAltitude);
            Assert.Equal(DataProviderChangeEvents.NewGSADataAvailable, events[1].Message);
            Assert.NotNull(events[1].GPGSAData.FixType);
        }
    }
}
