namespace Norvetor.Common.Utilities
{
    /// <summary>
    /// Formats of the 10M file: local time, pressure in hPa and temperature, two decimals each.
    /// </summary>
    internal static class HardwareCommunicationProperties
    {
        internal const string
            DateTimeFormatWithDot4 = "dd.MM.yyyy HH:mm:ss",
            Float2dotFormat = "0.00",
            Log10MDataFormat = "{0} {1} {2}",
            NoMessageWarning = "Writing 10M file";
    }
}
