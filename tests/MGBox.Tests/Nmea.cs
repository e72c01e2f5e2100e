using System.Globalization;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MGBox.Tests
{
    /// <summary>
    /// Builds sentences as the box sends them: '$', the body, '*', the XOR checksum in two
    /// uppercase hex digits, and the line end.
    /// </summary>
    internal static class Nmea
    {
        internal static string Sentence(string body)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            byte checksum = 0;
            foreach (char c in body)
            {
                checksum ^= (byte)c;
            }

            return "$" + body + "*" + checksum.ToString("X2") + "\r\n";
        }
    }
}
