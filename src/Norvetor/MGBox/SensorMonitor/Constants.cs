namespace Norvetor.MGBox.SensorMonitor
{
    internal static class Constants
    {
        /// <summary>
        /// Name of the 10M file in the user's temp folder.
        /// </summary>
        internal const string TempFile10M = "10M.txt";
    }
}
