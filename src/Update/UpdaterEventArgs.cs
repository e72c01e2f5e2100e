using System;

namespace Norvetor.Common.Update
{
    /// <summary>
    /// Eventargs informing about the Automatic Update Status
    /// </summary>
    internal class UpdaterEventArgs : EventArgs
    {
        /// <summary>
        /// The datainformation containing the Percentage
        /// </summary>
        internal int DownloadPercentage { get; private set; }
        /// <summary>
        /// The Updated File that was extracted
        /// </summary>
        internal string ExtractedFileName { get; private set; }
        /// <summary>
        /// The Message or some other information about the event
        /// </summary>
        internal string Message { get; private set; }

        /// <summary>
        /// Initailizes an instance of this class
        /// </summary>
        internal UpdaterEventArgs(string message)
        {
            // Only Message is set here. DownloadPercentage defaults to 0 and ExtractedFileName to
            // null.
            Message = message;
        }

        /// <summary>
        /// Initailizes an instance of this class
        /// </summary>
        /// <param name="message">The comment on the update</param>
        /// <param name="percentage">The percentage of update</param>
        internal UpdaterEventArgs(string message, int percentage)
        {
            Message = message;
            // Only this constructor sets a percentage, so events built from the other two report
            // 0. A listener cannot tell "not a progress event" from "0 percent" by this value
            // alone.
            DownloadPercentage = percentage;
        }

        /// <summary>
        /// Initailizes an instance of this class
        /// </summary>
        /// <param name="message">The comment on the update</param>
        /// <param name="fileName">The Filename that was Extracted</param>
        internal UpdaterEventArgs(string message, string fileName)
        {
            // ExtractedFileName stays null unless this constructor is used, and all properties
            // have private setters. Listeners should check it for null before use.
            Message = message;
            ExtractedFileName = fileName;
        }
    }
}
