using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Norvetor.Common.Factories;
using Norvetor.Common.Update;
using Norvetor.MGBox;
using Xunit;

namespace MGBox.Tests
{
    /// <summary>
    /// Runs the update-server stand-in (stubs/updates/serve.py) on loopback and points the
    /// program's Updater at it; on disposal the Updater goes back to the program's own source.
    /// </summary>
    internal sealed class UpdateServer : IDisposable
    {
        internal static readonly string Installer = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MGBoxSetup.exe");

        private readonly Process process;

        internal UpdateServer(string appVersion, int port)
        {
            File.WriteAllText(Installer, "installer " + appVersion);
            var start = new ProcessStartInfo("python3", $"serve.py --port {port} --folder {Path.Combine(Path.GetTempPath(), "MGBox.Tests.updates" + port)} --app-version {appVersion} --installer {Installer}")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            };
            process = Process.Start(start);
            Assert.StartsWith("serving", process.StandardOutput.ReadLine());
            PointAt($"http://127.0.0.1:{port}/update.txt");
        }

        internal static Updater Updater => SingletonFactory<Updater>.GetInstance();

        /// <summary>
        /// Answers the message boxes with the caption, shown on whichever thread asked, until none
        /// has come for two seconds: firmware checks still waiting from earlier connections ask too.
        /// </summary>
        internal static void Answer(string caption, DialogResult result)
        {
            Form box = null;
            bool Asked() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == caption && f.DialogResult == DialogResult.None)) != null;
            Assert.True(MainForm.WaitFor(Asked), caption);
            bool again;
            do
            {
                box.Invoke(new MethodInvoker(() => box.DialogResult = result));
                DateTime answered = DateTime.Now;
                while (!(again = MainForm.OnUi(Asked)) && DateTime.Now - answered < TimeSpan.FromSeconds(2))
                {
                    Thread.Sleep(50);
                }
            }
            while (again);
        }

        public void Dispose()
        {
            PointAt(MGBoxForm.UpdateSourceHTTPS);
            process.Kill();
            process.WaitForExit();
        }

        /// <summary>
        /// The Updater keeps the first update information it read; it is dropped with the source.
        /// </summary>
        private static void PointAt(string source)
        {
            typeof(Updater).GetField("updateInformation", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Updater.SetUpdateSource(source);
        }
    }
}
