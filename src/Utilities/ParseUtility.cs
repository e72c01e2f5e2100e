/*
 * Converts text to bool and double, turning blank or unparseable numbers into 0.0 rather than
 * throwing.
 */
using System.Runtime.CompilerServices;
using System.Threading;
using Norvetor.Common.LoggerUtility;

namespace Norvetor.Common.Utilities
{
    internal static class ParseUtility
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ParseBool(string value)
        {
            // True for an exact match of one string or a lower-cased match of another; any other
            // text gives false, and null throws.
            return value.Equals(GetString(5344)) || value.ToLower().Equals(GetString(7692));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double ParseDouble(string value)
        {
            string decimalChar = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            if (string.IsNullOrWhiteSpace(value))
            {
                return 0.0;
            }

            // Substitution runs only when the culture's separator is absent, so text already in
            // culture form is untouched.
            if (!value.Contains(decimalChar))
            {
                value = value.Replace(GetString(6474), decimalChar);
                value = value.Replace(GetString(7172), decimalChar);
            }

            try
            {
                return double.Parse(value);
            }
            catch
            {
                // Failures are logged with the offending text and return 0.0, indistinguishable
                // from a real zero.
                Logger.LogError(GetString(7704) + value, LogCategory.General);
                return 0.0;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetString(int id)
        {
            return btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(id);
        }
    }
}
