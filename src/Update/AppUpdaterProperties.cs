/*
 * Gathers the fixed strings of the app updater: the keys for items read from the update file, the
 * status texts for checking, downloading, extracting and verifying, and the temp location of the
 * downloaded package.
 */
using System.IO;

namespace Norvetor.Common.Update
{
    /// <summary>
    ///     Item names in app update file
    /// </summary>
    internal class AppUpdaterProperties
    {
        /// <summary>
        /// Joined by plain concatenation, which relies on Path.GetTempPath ending with a separator.
        /// </summary>
        internal static readonly string DownloadFileName = Path.GetTempPath() + "Update.zip";

        /// <summary>
        /// The first four values are lookup keys; the rest are message text.
        /// </summary>
        internal const string
            AppChangelogURL      = "AppChangelog",
            AppDownloadMD5Hash   = "AppMD5",
            AppDownloadURL       = "AppDownload",
            AppVersionInfo       = "AppVersion",
            CheckingForUpdate    = "Checking for updates...",
            ExtractingZipFile    = "Exracting zip file",
            NoUpdateAvailable    = "No updates available",
            StartingUpdateDownload = "Starting download of update file",
            UpdateAvailable      = "Update is available, new version:",
            VerifyFailed         = "Failed to verify integrity of downloaded file!",
            VerifySuccessful     = "File verified",
            Verifying            = "Verifying downloaded file";
    }
}
