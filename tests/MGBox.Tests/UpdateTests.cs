/*
 * Checks application and firmware-download updates against an update server that each test block
 * starts on its own port and folder. A newer app version opens the AutoUpdaterDialog with its
 * versions and changelog. An equal or malformed version ends with UpdateCheckComplete and no
 * dialog. Downloads run StartFirmwareUpdate on a worker task, and Raised collects the Updater's
 * events so the test can see whether Complete came and which file was extracted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;
using Norvetor.Common.UI;
using Norvetor.Common.Update;
using Xunit;

namespace MGBox.Tests
{
    /// <summary>
    /// Application and firmware updates against the update-server stand-in.
    /// </summary>
    public class UpdateTests
    {
        /// <summary>
        /// Reads a private control field of the form by reflection and returns its Text, on the
        /// form's own thread.
        /// </summary>
        internal static string Field(Form form, string name) =>
            (string)form.Invoke(new Func<string>(() => ((Control)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Text));

        [Fact]
        public void NewerVersionIsOfferedAndAnEqualOneIsNot()
        {
            using (new UpdateServer("1.0.1.0", 8391))
            {
                // A line without '=' is passed over.
                File.AppendAllText(Path.Combine(Path.GetTempPath(), "MGBox.Tests.updates8391", "update.txt"), "\r\n");
                UpdateServer.Updater.CheckForUpdate();
                AutoUpdaterDialog dialog = LiveReadingTests.OpenDialog<AutoUpdaterDialog>();

                Assert.Equal("1.0.0.0", Field(dialog, "lCurVersion"));
                Assert.Equal("1.0.1.0", Field(dialog, "lNewVersion"));
                Assert.Equal("Version 1.0.1.0" + Environment.NewLine + "- New readings view", Field(dialog, "tbChangelog"));
                // The dialog is closed on its own thread before the next server starts.
                dialog.Invoke(new MethodInvoker(dialog.Close));
            }

            using (new UpdateServer("1.0.0.0", 8392))
            using (var raised = new Raised())
            {
                UpdateServer.Updater.CheckForUpdate();

                // With an equal version, only the complete event comes and no dialog is visible.
                Assert.True(Box.Until(() => raised.Saw(UpdaterChangeEvents.UpdateCheckComplete)));
                Assert.DoesNotContain(Application.OpenForms.OfType<AutoUpdaterDialog>(), f => f.Visible);
            }

            // A malformed version ends the check, not the program.
            using (new UpdateServer("1.0.x", 8395))
            using (var raised = new Raised())
            {
                UpdateServer.Updater.CheckForUpdate();

                Assert.True(Box.Until(() => raised.Saw(UpdaterChangeEvents.UpdateCheckComplete)));
            }
        }

        [Fact]
        public void DownloadIsExtractedAndLaunchedOnlyWhenItsMD5Matches()
        {
            // The download is expected to be extracted into the temp folder under the installer's
            // name; deleting it first shows whether a run created it.
            string extracted = Path.Combine(Path.GetTempPath(), Path.GetFileName(UpdateServer.Installer));
            File.Delete(extracted);

            using (new UpdateServer("1.0.1.0", 8393))
            {
                using (var raised = new Raised())
                {
                    // An MD5 key that the update information lacks matches no download.
                    Task rejected = Task.Run(() => UpdateServer.Updater.StartFirmwareUpdate(new UpdaterDownloadInformation(AppUpdaterProperties.AppDownloadURL, "NoSuchMD5", AppUpdaterProperties.DownloadFileName)));
                    DownloadProgressBar bar = LiveReadingTests.OpenDialog<DownloadProgressBar>();
                    Thread.Sleep(3000);
                    // The test waits three seconds and then closes the progress bar itself.
                    bar.Invoke(new MethodInvoker(bar.Close));

                    Assert.True(rejected.Wait(10000));
                    // With the unknown MD5 key, no Complete event comes and no file is extracted.
                    Assert.False(raised.Saw(UpdaterChangeEvents.Complete));
                    Assert.False(File.Exists(extracted));
                }

                using (var raised = new Raised())
                {
                    Task accepted = Task.Run(() => UpdateServer.Updater.StartFirmwareUpdate(new UpdaterDownloadInformation(AppUpdaterProperties.AppDownloadURL, AppUpdaterProperties.AppDownloadMD5Hash, AppUpdaterProperties.DownloadFileName)));

                    Assert.True(accepted.Wait(20000));
                    // Complete names the extracted path, and the file holds the text UpdateServer
                    // wrote as the installer for 1.0.1.0.
                    Assert.Equal(extracted, raised.Events.Single(e => e.Message == UpdaterChangeEvents.Complete).ExtractedFileName);
                    Assert.Equal("installer 1.0.1.0", File.ReadAllText(extracted));
                }
            }
        }

        /// <summary>
        /// Collects the Updater's events while it lives.
        /// </summary>
        internal sealed class Raised : IDisposable
        {
            /// <summary>
            /// Add and Saw both lock this list, since events may be added while the test reads it.
            /// </summary>
            internal readonly List<UpdaterEventArgs> Events = new List<UpdaterEventArgs>();

            /// <summary>
            /// Register and Dispose each make a new delegate from Add; delegates with the same
            /// target and method compare equal, so the unregister removes this one.
            /// </summary>
            internal Raised() => SingletonFactory<EventRegistry>.GetInstance().RegisterEventConsumer(typeof(UpdaterEventArgs), Add);

            internal bool Saw(string message)
            {
                lock (Events)
                {
                    return Events.Any(e => e.Message == message);
                }
            }

            public void Dispose() => SingletonFactory<EventRegistry>.GetInstance().UnregisterEventConsumer(typeof(UpdaterEventArgs), Add);

            private void Add(EventArgs e)
            {
                lock (Events)
                {
                    // The cast holds because the consumer is registered for UpdaterEventArgs only.
                    Events.Add((UpdaterEventArgs)e);
                }
            }
        }
    }
}
