using System;
using System.Threading;
using Norvetor.Common.Device;
using Norvetor.Common.Device.DeviceCommands;
using Norvetor.Common.Device.Serial;
using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;
using Norvetor.MGBox;
using Xunit;

namespace MGBox.Tests
{
    /// <summary>
    /// The program finds the box stand-in, shows the connection, asks for the device type until
    /// it is known, and goes back to waiting when the port goes away.
    /// </summary>
    public class ConnectionTests
    {
        [Fact]
        public void AutoDetectFindsTheBoxAndTheWindowShowsIt()
        {
            using (var box = new Box("MGBox"))
            {
                box.Connect(SerialPortProperties.AutoDetectName);

                // Polled, as the label changes after the connection is made.
                Assert.True(MainForm.WaitFor(() => MainForm.Text("lConnectionState") == MGBoxConstants.DeviceConnected));
                // The details label shows the port the auto-detection found.
                Assert.Equal(box.Port, MainForm.Text("lConnectionDetails"));
                // After connecting, the program asks the box for its calibration values.
                Assert.True(box.Received(CommonCommands.GetCalibrationValues.GetCommand()));
            }
        }

        [Fact]
        public void TwoBoxesFoundTogetherMakeOneConnection()
        {
            using (var first = new Box("MGBox"))
            using (var second = new Box("MBox", 92))
            {
                int connections = 0;
                // Counts only DeviceConnected messages; Interlocked is used because the increment
                // may run on another thread.
                Action<EventArgs> count = e => { if (ConnectionChangeEvents.DeviceConnected.Equals(((ConnectionEventArgs)e).Message)) Interlocked.Increment(ref connections); };
                SingletonFactory<EventRegistry>.GetInstance().RegisterEventConsumer(typeof(ConnectionEventArgs), count);
                try
                {
                    Box.Provider.SetConnectionMode(ConnectionMode.Serial, SerialPortProperties.AutoDetectName);
                    Assert.True(Box.Until(Box.Provider.IsConnected));
                    // Leaves two seconds for a second connection to be reported before the count
                    // is checked.
                    Thread.Sleep(2000);
                }
                finally
                {
                    // Unregistered in finally so the counter outlives neither this test nor a
                    // failure.
                    SingletonFactory<EventRegistry>.GetInstance().UnregisterEventConsumer(typeof(ConnectionEventArgs), count);
                }

                // With both boxes present, auto-detection must report one connection, not one for
                // each box.
                Assert.Equal(1, connections);
            }
        }

        [Fact]
        public void DeviceTypeIsAskedUntilKnown()
        {
            using (var box = new Box("MGBox"))
            {
                box.Connect();
                string ask = CommonCommands.GetDeviceType.GetCommand();
                Assert.True(box.Received(ask));

                // The start-up sentence answers it.
                Box.Receive();
                Assert.Equal(DeviceType.MGBox, Box.Provider.GetConnectedDeviceType());
                // From here on the number of requests must stay the same.
                int asked = box.Count(ask);
                // Six seconds leaves time for repeated requests to show up, if the program kept
                // sending them.
                Thread.Sleep(6000);
                Assert.Equal(asked, box.Count(ask));
            }
        }

        [Fact]
        public void ClosedPortReturnsToWaitingAndDropsQueuedCommands()
        {
            using (var box = new Box("MGBox"))
            {
                box.Connect();
                Assert.True(MainForm.WaitFor(() => MainForm.Text("lConnectionState") == MGBoxConstants.DeviceConnected));
                var queue = SingletonFactory<CommandQueue>.GetInstance();
                for (int i = 1; i <= 5; i++)
                {
                    // Five commands with values 1 to 5 are queued just before the port is closed.
                    queue.AddCommand(CommonCommands.SetHumidityCalibration.GetCommand(i));
                }

                // Mono keeps a port open when its device goes away; Windows closes it.
                Box.OpenPort().Close();

                // Closing the port sends the window back to waiting for a device.
                Assert.True(MainForm.WaitFor(() => MainForm.Text("lConnectionState") == MGBoxConstants.WaitingForDevice));
                // The queued commands are dropped rather than kept for the next connection.
                Assert.True(Box.Until(() => !queue.HasPendingCommands()));
                box.Connect();
                // Gives any command still held time to arrive after reconnecting.
                Thread.Sleep(1500);
                for (int i = 1; i <= 5; i++)
                {
                    // Count covers every line the box printed since it started, so zero means none
                    // of the five was sent, before the close or after it.
                    Assert.Equal(0, box.Count(CommonCommands.SetHumidityCalibration.GetCommand(i)));
                }
            }
        }
    }
}
