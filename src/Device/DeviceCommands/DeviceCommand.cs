/*
 * Builds command strings for a device by wrapping a command name in fixed marker characters held
 * in static fields; one GetCommand overload inserts a numeric payload after a separator, the other
 * sends the name alone.
 */
using System.Globalization;
using System.Text;

namespace Norvetor.Common.Device.DeviceCommands
{
    internal class DeviceCommand
    {
        internal string Command { get; private set; }

        /// <summary>
        /// Leaves Command null; appending a null string adds nothing, so GetCommand then returns
        /// just the two markers.
        /// </summary>
        internal DeviceCommand()
        {
        }

        internal DeviceCommand(string command)
        {
            Command = command;
        }

        internal string GetCommand(double payload)
        {
            StringBuilder command = new StringBuilder();

            // Builds "@" + Command + "*" + payload + "#". Payload is formatted with the invariant
            // culture, so 1.5 is "1.5" on every system.
            command
                .Append(prefix)
                .Append(Command)
                .Append(separator)
                .Append(payload.ToString(CultureInfo.InvariantCulture))
                .Append(terminator);

            return command.ToString();
        }

        internal string GetCommand()
        {
            StringBuilder command = new StringBuilder();

            command
                .Append(prefix)
                .Append(Command)
                .Append(terminator);

            return command.ToString();
        }

        static string prefix;
        static string separator;
        static string terminator;

        static DeviceCommand()
        {
            prefix = "@";
            separator = "*";
            terminator = "#";
        }
    }
}
