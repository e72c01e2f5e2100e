/*
 * Checks the command-line processor, which sends named commands to the box in the order given and
 * logs an unknown name, and the provider's Init in ASCOM mode, which falls back to serial when no
 * usable ASCOM platform is found. The ASCOM test changes the private ApplicationName, the
 * provider's units and connection, and the registry, and restores all of them in finally.
 */
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using Norvetor.Common;
using Norvetor.Common.Device;
using Norvetor.Common.Device.Serial;
using Norvetor.Common.Factories;
using Norvetor.Common.LoggerUtility;
using Norvetor.Common.Utilities;
using Norvetor.MGBox.CommandLine;
using Xunit;

namespace MGBox.Tests
{
    /// <summary>
    /// Commands named on the command line, and the ASCOM source without its platform.
    /// </summary>
    public class CommandLineTests
    {
        [Fact]
        public void NamedCommandsReachTheBoxInOrderAndAnUnknownNameIsLogged()
        {
            using (var box = new Box("MGBox"))
            {
                // The first element is the program's file name, followed by command names; "Bogus"
                // names no command.
                new CommandLineProcessor().ProcessCommandLine(new[] { "MGBox.exe", "Reboot", "Bogus", "SetPressureCalibration=-12" });

                // Reboot is printed as @750# and must come before the pressure calibration. If
                // either is missing its index is -1 and the range check fails.
                Assert.InRange(box.IndexOf("@750#"), 0, box.IndexOf("@SET_PRESSURE_CALIBRATION*-12#") - 1);
                // The unknown name is logged as an error and does not stop the commands after it.
                Assert.Contains(SingletonFactory<Logger>.GetInstance().GetAllLogItems(false).ToArray(), i => i.Severity == LogSeverity.Error && i.LogText.EndsWith("Unknown command: Bogus"));
            }
        }

        [Fact]
        public void AscomWithoutItsPlatformFallsBackToSerial()
        {
            // Whether ASCOM is allowed rests on the program's name, MGBox; the tests run under theirs.
            PropertyInfo name = typeof(AssemblyInfo).GetProperty("ApplicationName", BindingFlags.NonPublic | BindingFlags.Static);
            // The test's own name, the provider's units and its configured port are saved here for
            // the finally block.
            object testName = name.GetValue(null);
            DataUnits units = Box.Provider.GetDataUnits();
            string port = Box.Provider.GetConfiguredConnectionPortName();
            name.SetValue(null, "MGBox");
            try
            {
                // No ASCOM platform is in the registry at this point.
                Box.Provider.Init(DataUnits.Metric, ConnectionMode.Ascom, "NoPort");

                Assert.Equal(ConnectionMode.Serial, Box.Provider.GetConnectionMode());
                // The connection object must be a SerialPortConnector, not just the reported mode.
                Assert.IsType<SerialPortConnector>(typeof(DataProvider).GetField("connection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Box.Provider));
                // The given port name is kept through the fallback.
                Assert.Equal("NoPort", Box.Provider.GetConfiguredConnectionPortName());

                // A platform whose version text is no version counts as too old.
                using (RegistryKey platform = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\WOW6432Node\ASCOM\Common Drivers\Platform"))
                {
                    platform.SetValue("ProgId", "ASCOM.Platform.Telescope");
                    // "6.6 SP2" is not a plain version number.
                    platform.SetValue("ProductVersion", "6.6 SP2");
                }

                // Clears the cached check so the next Init looks at the registry again.
                typeof(AscomUtility).GetField("checkedAscomVersion", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
                Box.Provider.Init(DataUnits.Metric, ConnectionMode.Ascom, "NoPort");

                Assert.Equal(ConnectionMode.Serial, Box.Provider.GetConnectionMode());
            }
            finally
            {
                // With false as the second argument no exception is thrown when the key is already
                // gone.
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\WOW6432Node\ASCOM", false);
                name.SetValue(null, testName);
                Box.Provider.SetDataUnits(units);
                Box.Provider.SetConnectionMode(ConnectionMode.Serial, port);
            }
        }
    }
}
