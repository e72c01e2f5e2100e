using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Norvetor.Common.Device;
using Norvetor.Common.Factories;
using Norvetor.Common.Utilities;
using Norvetor.MGBox;
using Xunit;

[assembly: AssemblyFixture(typeof(MGBox.Tests.MainForm))]

namespace MGBox.Tests
{
    /// <summary>
    /// Starts the program's main window on its own UI thread, as Program.Main does, before any
    /// test runs; tests reach its controls by name through that thread.
    /// </summary>
    public sealed class MainForm : IDisposable
    {
        private readonly Thread thread;

        internal static MGBoxForm Form { get; private set; }

        public MainForm()
        {
            FolderInformation.CheckProgramDirectories();
            var shown = new ManualResetEventSlim();
            Exception failure = null;
            // Mono ends a UI loop at the first exception in a window procedure, such as
            // libgdiplus's when two threads paint at once; .NET's exception dialog lets the user go
            // on, and so do the tests.
            Application.ThreadException += (s, e) => Console.WriteLine(e.Exception);
            thread = new Thread(() =>
            {
                try
                {
                    Form = new MGBoxForm();
                    Form.Shown += (s, e) => shown.Set();
                    Application.Run(Form);
                }
                catch (Exception e)
                {
                    failure = e;
                    shown.Set();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            shown.Wait();
            if (failure != null)
            {
                throw failure;
            }

            // Tests connect to a box of their own; between them the program searches no port.
            SingletonFactory<DataProvider>.GetInstance().SetConnectionMode(ConnectionMode.Serial, "NoPort");
        }

        /// <summary>
        /// Ends the UI thread's message loop: Mono cannot end the process while that thread waits
        /// for X events.
        /// </summary>
        public void Dispose()
        {
            Form.BeginInvoke(new MethodInvoker(Application.ExitThread));
            thread.Join(10000);
        }

        internal static T OnUi<T>(Func<T> read) => (T)Form.Invoke(read);

        internal static void OnUi(Action act) => Form.Invoke(act);

        internal static T Find<T>(string name) where T : Control => OnUi(() => (T)Form.Controls.Find(name, true).Single());

        internal static string Text(string name) => OnUi(() => Find<Control>(name).Text);

        /// <summary>
        /// Waits for what the UI thread shows to meet the condition; false after ten seconds.
        /// </summary>
        internal static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200; i++)
            {
                if (OnUi(condition))
                {
                    return true;
                }

                Thread.Sleep(50);
            }

            return false;
        }
    }
}
