/*
 * Checks a remote key=value update list for a newer application version, asks the user, and then
 * downloads, MD5-checks and unpacks the update file, reporting progress through EventRegistry
 * events. Most lookups go through GetUpdateInfo, which fetches the list from UpdateSource on first
 * use and caches it in a static dictionary, so SetUpdateSource must be called before any check or
 * download. Downloads run on a background WebClient while a modal progress dialog blocks the
 * caller. Callbacks pass the extracted path on through a Complete event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Security;
using System.Threading;
using System.Windows.Forms;
using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;
using Norvetor.Common.LoggerUtility;
using Norvetor.Common.UI;

namespace Norvetor.Common.Update
{
    /// <summary>
    /// A single shared instance comes from SingletonFactory; the private constructor keeps other
    /// code from creating more.
    /// </summary>
    internal class Updater : SingletonFactory<Updater>
    {
        /// <summary>
        /// Static key/value cache parsed from the update source; it is fetched again only while it
        /// is null or empty.
        /// </summary>
        private static Dictionary<string, string> updateInformation;

        /// <summary>
        /// Progress counters written by the WebClient progress callback and reset to zero at the
        /// start of each download.
        /// </summary>
        private double bytesReceived;
        /// <summary>
        /// FileToDownload and ExpectedMD5 are used as keys into the update information, not as a
        /// URL or hash, while DownloadDestination is used directly as a file path.
        /// </summary>
        private UpdaterDownloadInformation downloadInformation { get; set; }
        private string UpdateSource { get; set; }
        private double totalBytes;

        private Updater()
        {
        }

        internal void CheckForUpdate()
        {
            try
            {
                LogInfo("LOG_update_check_for_update");
                // The comparison runs on its own thread, and UpdateCheckComplete is raised after
                // it whether it finished normally or threw.
                new Thread(() =>
                {
                    try
                    {
                        CompareVersions();
                    }
                    catch
                    {
                        LogError("LOG_update_check_for_update_failed");
                    }
                    EventRegistry.GetInstance().CreateEvent(new UpdaterEventArgs(UpdaterChangeEvents.UpdateCheckComplete));
                }).Start();
            }
            catch
            {
                LogError("LOG_update_check_for_update_failed");
            }
        }

        internal string GetChangelog(string url)
        {
            using (var wb = new WebClient())
            {
                try
                {
                    // The url argument is a key; its looked-up value is the address actually read.
                    using (var reader = new StreamReader(wb.OpenRead(GetUpdateInfo(url))))
                    {
                        // Turns the two-character sequence backslash-n in the text into real line
                        // breaks; any failure yields an empty string.
                        return reader.ReadToEnd().Replace("\\n", Environment.NewLine);
                    }
                }
                catch (Exception ex)
                {
                    LogException(ex);
                }

                return string.Empty;
            }
        }

        internal string GetLatestFirmwareVersion(string information)
        {
            // Returns null when the key is absent and an empty string when no update information
            // could be loaded.
            return GetUpdateInfo(information);
        }

        internal void SetUpdateSource(string source)
        {
            UpdateSource = source;
        }

        internal void StartFirmwareUpdate(UpdaterDownloadInformation information)
        {
            downloadInformation = information;

            // DownloadFile returns at once because its work runs on another thread, so the modal
            // progress dialog opens while the download is under way.
            DownloadFile();
            ShowProgressBar();
        }

        private void CompareVersions()
        {
            string remoteVersionRaw = GetUpdateInfo(AppUpdaterProperties.AppVersionInfo);

            if (string.IsNullOrWhiteSpace(remoteVersionRaw))
            {
                return;
            }

            // Keeps the text after the first '=', so "v=1.4.0" becomes "1.4.0"; without an '='
            // IndexOf gives -1 and the whole string is kept.
            remoteVersionRaw = remoteVersionRaw.Substring(remoteVersionRaw.IndexOf('=') + 1);
            // A malformed version string throws here, and the catch in CheckForUpdate's thread
            // logs it.
            Version availableRemoteVersion = new Version(remoteVersionRaw);
            Version currentVersion = new Version(Application.ProductVersion);

            // An equal or older remote version stops here, e.g. 2.1.0 against 2.1.0 compares as 0.
            if (availableRemoteVersion.CompareTo(currentVersion) <= 0)
            {
                LogInfo("LOG_update_no_new_version");
                return;
            }

            LogInfo("LOG_update_no_new_version" + availableRemoteVersion);

            // The dialog is shown modally from the background thread started by CheckForUpdate.
            var dialogResult = new AutoUpdaterDialog(currentVersion.ToString(),
                availableRemoteVersion.ToString(), GetChangelog(AppUpdaterProperties.AppChangelogURL)).ShowDialog();

            if (dialogResult == DialogResult.Yes)
            {
                StartApplicationUpdate();
                ShowProgressBar();
            }
        }

        private Dictionary<string, string> CreateUpdateDictionary(List<string> text)
        {
            var values = new Dictionary<string, string>(text.Count);

            text.ForEach(t =>
            {
                // Only the first two pieces are kept, so "a=b=c" maps a to b; lines with no '=',
                // an empty key or an empty value are skipped.
                var parts = t.Split('=');
                if (parts.Length < 2 || string.IsNullOrEmpty(parts[0]))
                    return;
                if (string.IsNullOrEmpty(parts[1]))
                    return;

                // Add throws on a duplicate key, which aborts the whole parse;
                // DownloadUpdateInformation then logs it and leaves the cache unassigned.
                values.Add(parts[0], parts[1]);
            });

            return values;
        }

        private void DownloadFile()
        {
            bytesReceived = 0.0;
            totalBytes = 0.0;

            LogInfo("LOG_update_start_files_download");

            new Thread(() =>
            {
                WebClient wbClient = new WebClient();
                wbClient.DownloadProgressChanged += DownloadProgressChanged;
                wbClient.DownloadFileCompleted += DownloadFileCompleted;
                // DownloadFileAsync returns immediately; the two handlers above do the rest, and
                // the completion handler disposes the client.
                wbClient.DownloadFileAsync(new Uri(GetUpdateInfo(downloadInformation.FileToDownload)), GetDestinationPath());
            }).Start();
        }

        private void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            string path = string.Empty;

            ((WebClient)sender).Dispose();
            LogInfo("LOG_update_downloaded_and_extracted");

            // A failed or cancelled download ends without raising any event.
            if (e.Error != null || e.Cancelled)
            {
                LogError("LOG_update_download_failed");
                return;
            }

            // A hash mismatch also returns silently, before anything is extracted.
            if (!MD5Verifier.Verify(GetDestinationPath(), GetUpdateInfo(downloadInformation.ExpectedMD5)))
            {
                return;
            }

            path = ExtractFile(GetDestinationPath());
            // An empty path means extraction threw or the archive had no entries.
            if (string.IsNullOrWhiteSpace(path))
            {
                Logger.LogError("LOG_update_hashes_mismatch", LogCategory.General);
                return;
            }

            EventRegistry.GetInstance().CreateEvent(new UpdaterEventArgs(UpdaterChangeEvents.Complete, path));
        }

        private void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // TotalBytesToReceive is -1 when the server sends no length, which makes
            // GetDownloadPercentage report 0.
            bytesReceived = double.Parse(e.BytesReceived.ToString());
            totalBytes = double.Parse(e.TotalBytesToReceive.ToString());
            EventRegistry.GetInstance().CreateEvent(new UpdaterEventArgs(UpdaterChangeEvents.Changed, GetDownloadPercentage()));
        }

        private string ExtractFile(string path)
        {
            LogDebug("LOG_update_new_update_extracting");
            try
            {
                string tempFolder = Path.GetFullPath(Path.GetTempPath());
                // The trailing separator keeps the prefix check below from accepting a sibling
                // folder whose name merely begins with the temp folder's name.
                if (!tempFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    tempFolder += Path.DirectorySeparatorChar;
                }

                using (ZipArchive archive = ZipFile.OpenRead(path))
                {
                    foreach (ZipArchiveEntry file in archive.Entries)
                    {
                        // GetFullPath resolves ".." segments, so an entry such as "../x.exe" lands
                        // outside the temp folder and is rejected by the check; the throw is
                        // caught below and yields an empty path.
                        var extractPath = Path.GetFullPath(Path.Combine(tempFolder, file.FullName));
                        if (!extractPath.StartsWith(tempFolder, StringComparison.OrdinalIgnoreCase))
                        {
                            throw new IOException("Archive entry is outside the extraction folder: " + file.FullName);
                        }
                        if (File.Exists(extractPath))
                        {
                            File.Delete(extractPath);
                        }
                        file.ExtractToFile(extractPath);

                        // Returns inside the loop, so only the first archive entry is ever
                        // extracted.
                        return extractPath;
                    }
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }

            return string.Empty;
        }

        private string GetDestinationPath()
        {
            string path = downloadInformation.DownloadDestination;

            if (string.IsNullOrEmpty(downloadInformation.DownloadDestination))
            {
                // Falls back to a fixed file name, which as a relative path resolves against the
                // current directory.
                path = AppUpdaterProperties.DownloadFileName;
            }

            return path;
        }

        private int GetDownloadPercentage()
        {
            // For example, 512 of 2048 bytes gives 25; with an unknown or zero total it gives 0.
            return totalBytes > 0 ? (int)Math.Truncate((bytesReceived / totalBytes) * 100) : 0;
        }

        private string GetUpdateInfo(string key)
        {
            string value;
            // If fetching fails the cache stays null, so every later lookup tries the download
            // again.
            if (updateInformation == null || updateInformation.Count == 0)
            {
                DownloadUpdateInformation();
            }

            if (updateInformation != null)
            {
                // TryGetValue leaves value null for a missing key.
                updateInformation.TryGetValue(key, out value);
                return value;
            }

            return string.Empty;
        }

        private void LogDebug(string message)
        {
            Logger.LogDebug(message, LogCategory.Updater);
        }

        private void LogError(string message)
        {
            Logger.LogError(message, LogCategory.Updater);
        }

        private void LogException(Exception ex)
        {
            Logger.LogException(ex, LogCategory.Updater);
        }

        private void LogInfo(string message)
        {
            Logger.LogInfo(message, LogCategory.Updater);
        }

        private void ShowProgressBar()
        {
            new DownloadProgressBar().ShowDialog();
        }

        private void StartApplicationUpdate()
        {
            downloadInformation = new UpdaterDownloadInformation(AppUpdaterProperties.AppDownloadURL, AppUpdaterProperties.AppDownloadMD5Hash, AppUpdaterProperties.DownloadFileName);
            DownloadFile();
        }

        private void DownloadUpdateInformation()
        {
            using (WebClient wbClient = new WebClient())
            {
                try
                {
                    // This replaces the process-wide validation callback, so it applies to every
                    // later HTTPS request through ServicePointManager. A certificate passes only
                    // with no policy errors and a successful chain check by Verify.
                    ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) =>
                    {
                        var cert2 = new System.Security.Cryptography.X509Certificates.X509Certificate2(certificate);
                        var res = sslPolicyErrors == SslPolicyErrors.None && cert2.Verify();
                        if (!res)
                        {
                            LogError("LOG_update_invalid_ssl_cert");
                        }
                        return res;
                    };
                    // Also a process-wide setting, restricting later connections to TLS 1.2.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                    // Splits on '\n' only, so lines ending in CRLF keep their '\r' in the stored
                    // values.
                    string[] text = wbClient.DownloadString(this.UpdateSource).Split('\n');
                    updateInformation = this.CreateUpdateDictionary(new List<string>(text));
                }
                catch (Exception ex)
                {
                    this.LogException(ex);
                }
            }
        }
    }
}
