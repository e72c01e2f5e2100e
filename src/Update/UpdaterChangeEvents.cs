/*
 * Names update events as string constants so raisers and listeners compare identical text.
 */
namespace Norvetor.Common.Update
{
    /// <summary>
    ///     Update events.
    /// </summary>
    internal class UpdaterChangeEvents
    {
        /// <summary>
        /// Values differ from the constant names, so match on the value.
        /// </summary>
        internal const string
            Changed = "ProgressChanged",
            Complete = "DownloadComplete",
            UpdateCheckComplete = "UpdateCheckComplete";
    }
}
