namespace Norvetor.Common.Update
{
    /// <summary>
    /// Data-information that is needed to access the right file
    /// </summary>
    internal class UpdaterDownloadInformation
    {
        /// <summary>
        /// The direction to where the Archive will be extracted
        /// </summary>
        internal string DownloadDestination { get; set; }

        /// <summary>
        /// The MD5 hash provided by the server we are downloading from
        /// </summary>
        internal string ExpectedMD5 { get; set; }

        /// <summary>
        /// The File to download that relates to the Hash and Destination
        /// </summary>
        internal string FileToDownload { get; set; }

        /// <summary>
        /// Initializes an instance of this class
        /// </summary>
        internal UpdaterDownloadInformation()
        {

        }


        /// <summary>
        /// Initializes an instance of this class
        /// </summary>
        /// <param name="toDownload">The file to download from the Server</param>
        /// <param name="md5">The hash value of the file to download</param>
        /// <param name="destination">The directory where we will download and extract the file</param>
        internal UpdaterDownloadInformation(string toDownload, string md5, string destination)
        {
            // The values are stored exactly as given, with no null or format check. A hash
            // compared against ExpectedMD5 must match its letter case and hex layout unless the
            // comparison ignores case.
            FileToDownload = toDownload;
            ExpectedMD5 = md5;
            // DownloadDestination holds a directory for both download and extraction. The
            // parameterless constructor leaves all three properties null until set.
            DownloadDestination = destination;
        }
    }
}
