using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using Norvetor.Common.Device;
using Norvetor.Common.Device.Serial;
using Norvetor.Common.Factories;
using Xunit;

namespace MGBox.Tests
{
    /// <summary>
    /// Runs the box stand-in (stubs/box/box.py) on /dev/ttyUSB&lt;n&gt; and collects the commands
    /// it prints; the tests' mono process has ptyserial.so preloaded, so the program can open it.
    /// </summary>
    internal sealed class Box : IDisposable
    {
        private readonly List<string> commands = new List<string>();
        private readonly Process process;
        private readonly string previousPort = Provider.GetConfiguredConnectionPortName();

        internal Box(string type, int number = 91)
        {
            Port = "/dev/ttyUSB" + number;
            var start = new ProcessStartInfo("python3", $"box.py --port {number} --type {type}")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            };
            process = Process.Start(start);
            process.OutputDataReceived += (s, e) => { lock (commands) commands.Add(e.Data); };
            process.BeginOutputReadLine();
            Assert.True(Until(() => File.Exists(Port)));
        }

        internal static DataProvider Provider => SingletonFactory<DataProvider>.GetInstance();

        internal string Port { get; }

        /// <summary>
        /// Polls the condition for up to ten seconds.
        /// </summary>
        internal static bool Until(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
            {
                Thread.Sleep(50);
            }

            return condition();
        }

        /// <summary>
        /// The connector's open port, as the program holds it.
        /// </summary>
        internal static SerialPort OpenPort()
        {
            object connector = typeof(DataProvider).GetField("connection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Provider);
            return (SerialPort)typeof(SerialPortConnector).GetField("devicePort", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(connector);
        }

        /// <summary>
        /// Hands what the box sent in the last second to SerialDataReceiver, as the port's
        /// DataReceived event would; Mono never raises it.
        /// </summary>
        internal static void Receive()
        {
            Thread.Sleep(1100);
            new SerialDataReceiver().ProcessData(OpenPort(), null);
        }

        internal int IndexOf(string command)
        {
            lock (commands)
            {
                return commands.IndexOf(command);
            }
        }

        internal int Count(string command)
        {
            lock (commands)
            {
                return commands.Count(c => c == command);
            }
        }

        /// <summary>
        /// Connects the program to this box through its named port, or AutoDetect; on disposal the
        /// program goes back to the port it had before.
        /// </summary>
        internal void Connect(string port = null)
        {
            Provider.SetConnectionMode(ConnectionMode.Serial, port ?? Port);
            Assert.True(Until(() => Provider.IsConnected() && Provider.GetConnectionPortName() == Port));
        }

        internal bool Received(string command) => Until(() => Count(command) > 0);

        public void Dispose()
        {
            Provider.SetConnectionMode(ConnectionMode.Serial, previousPort);
            process.Kill();
            process.WaitForExit();
            File.Delete(Port);
        }
    }
}
