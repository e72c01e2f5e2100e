// Stands in for the part of the host that Mono lacks: Mono's SerialPort never raises
// DataReceived, so the program never reads what the box sends. This launcher runs MGBox.exe's own
// entry point in an AppDomain of MGBox.exe's folder and config file, so that MGBox stays the entry
// assembly with its own settings, and passes the user's arguments on unchanged. About every 200 ms,
// when the program's serial port is open and has bytes, it raises that port's DataReceived through
// Mono's internal SerialPort.OnDataReceived on a worker thread, as .NET does.
// Mono's settings provider also writes every setting still at its default as an empty value on
// Save, so the next start would search no port; SettingsKeeper makes it write each value as it stands.
using System;
using System.Configuration;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Launcher
{
    internal static class Program
    {
        /// <summary>
        /// MGBox.exe, as `dotnet build` places it, from this launcher's own bin folder.
        /// </summary>
        private static readonly string ProgramFile = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "src", "bin", "Debug", "net48", "MGBox.exe"));

        [STAThread]
        private static int Main(string[] args)
        {
            var setup = new AppDomainSetup
            {
                ApplicationBase = Path.GetDirectoryName(ProgramFile),
                ConfigurationFile = ProgramFile + ".config",
            };
            AppDomain domain = AppDomain.CreateDomain(Path.GetFileName(ProgramFile), null, setup);
            var raiser = (DataReceivedRaiser)domain.CreateInstanceFromAndUnwrap(typeof(DataReceivedRaiser).Assembly.Location, typeof(DataReceivedRaiser).FullName);
            raiser.Start();
            var keeper = (SettingsKeeper)domain.CreateInstanceFromAndUnwrap(typeof(SettingsKeeper).Assembly.Location, typeof(SettingsKeeper).FullName);
            keeper.Start(ProgramFile);
            return domain.ExecuteAssembly(ProgramFile, args);
        }
    }

    /// <summary>
    /// Lives in the program's AppDomain and raises DataReceived on the port the program holds.
    /// </summary>
    public sealed class DataReceivedRaiser : MarshalByRefObject
    {
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

        private static readonly MethodInfo OnDataReceived = typeof(SerialPort).GetMethod("OnDataReceived", Hidden, null, new[] { typeof(SerialDataReceivedEventArgs) }, null);

        private static readonly object Chars = typeof(SerialDataReceivedEventArgs).GetConstructor(Hidden, null, new[] { typeof(SerialData) }, null).Invoke(new object[] { SerialData.Chars });

        public void Start()
        {
            new Thread(Poll) { IsBackground = true }.Start();
        }

        private static void Poll()
        {
            while (true)
            {
                Thread.Sleep(200);
                SerialPort port = ProgramPort();
                bool hasBytes;
                try
                {
                    hasBytes = port != null && port.IsOpen && port.BytesToRead > 0;
                }
                catch (IOException)
                {
                    hasBytes = false;
                }

                if (hasBytes)
                {
                    OnDataReceived.Invoke(port, new[] { Chars });
                }
            }
        }

        /// <summary>
        /// DataProvider's connection's devicePort, read without creating the provider.
        /// </summary>
        private static SerialPort ProgramPort()
        {
            Assembly program = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "MGBox");
            Type provider = program?.GetType("Norvetor.Common.Device.DataProvider");
            if (provider == null)
            {
                return null;
            }

            object instance = program.GetType("Norvetor.Common.Factories.SingletonFactory`1").MakeGenericType(provider).GetField("theInstance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            object connection = instance == null ? null : provider.GetField("connection", Hidden).GetValue(instance);
            return connection?.GetType().GetField("devicePort", Hidden)?.GetValue(connection) as SerialPort;
        }
    }

    /// <summary>
    /// Meets Mono's settings provider, which on Save writes every setting still at its default, or
    /// never read, as an empty value: lives in the program's AppDomain and, before each Save of
    /// the program's two settings classes, gives every value its own value again, so that it is
    /// written as it stands.
    /// </summary>
    public sealed class SettingsKeeper : MarshalByRefObject
    {
        public void Start(string programFile)
        {
            Assembly program = Assembly.LoadFrom(programFile);
            foreach (string name in new[] { "Norvetor.Common.Properties.Settings", "Norvetor.MGBox.Properties.Settings" })
            {
                var settings = (ApplicationSettingsBase)program.GetType(name).GetProperty("Default").GetValue(null);
                settings.SettingsSaving += (sender, e) =>
                {
                    foreach (SettingsPropertyValue value in settings.PropertyValues)
                    {
                        value.PropertyValue = value.PropertyValue;
                    }
                };
            }
        }
    }
}
