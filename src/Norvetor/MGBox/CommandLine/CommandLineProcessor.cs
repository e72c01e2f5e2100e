using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Norvetor.Common.Device;
using Norvetor.Common.Device.DeviceCommands;
using Norvetor.Common.Factories;
using Norvetor.Common.LoggerUtility;
using Norvetor.Common.Utilities;
using Norvetor.MGBox.Properties;

namespace Norvetor.MGBox.CommandLine
{
    /// <summary>
    /// Sends the device commands named on the command line to the box, without a window.
    /// </summary>
    internal class CommandLineProcessor
    {
        /// <summary>
        /// Milliseconds to wait for the box to be found, and again for the queue to send.
        /// </summary>
        private const int Timeout = 30000;

        private const int PollInterval = 100;

        /// <summary>
        /// args[0] is the program; every further argument is <c>Name</c> or <c>Name=value</c>, where
        /// Name is a DeviceCommand field of MGBoxCommands or of CommonCommands. The commands are
        /// queued in order once the box is connected, and the call returns when they have been
        /// sent. An unknown name is logged and skipped; with no box, nothing is sent.
        /// </summary>
        internal void ProcessCommandLine(string[] args)
        {
            DataProvider provider = SingletonFactory<DataProvider>.GetInstance();
            provider.Init(Settings.Default.dataUnits, Settings.Default.connectionMode, Settings.Default.connectionPort);

            if (!this.WaitFor(provider.IsConnected))
            {
                Logger.LogError("No device found, no command sent", LogCategory.General);
                return;
            }

            CommandQueue queue = SingletonFactory<CommandQueue>.GetInstance();

            foreach (string argument in args.Skip(1))
            {
                string[] parts = argument.Split(new[] { '=' }, 2);
                DeviceCommand command = GetDeviceCommand(parts[0]);

                if (command == null)
                {
                    Logger.LogError("Unknown command: " + parts[0], LogCategory.General);
                    continue;
                }

                queue.AddCommand(parts.Length > 1 ? command.GetCommand(ParseUtility.ParseDouble(parts[1])) : command.GetCommand());
            }

            this.WaitFor(() => !queue.HasPendingCommands());
        }

        /// <summary>
        /// Returns the named command field of MGBoxCommands or CommonCommands, or null.
        /// </summary>
        private static DeviceCommand GetDeviceCommand(string name)
        {
            const BindingFlags Flags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
            FieldInfo field = typeof(MGBoxCommands).GetField(name, Flags) ?? typeof(CommonCommands).GetField(name, Flags);

            return field?.GetValue(null) as DeviceCommand;
        }

        /// <summary>
        /// Polls the condition until it holds or the timeout passes; returns its last value.
        /// </summary>
        private bool WaitFor(Func<bool> condition)
        {
            for (int waited = 0; waited < Timeout; waited += PollInterval)
            {
                if (condition())
                {
                    return true;
                }

                Thread.Sleep(PollInterval);
            }

            return condition();
        }
    }
}
