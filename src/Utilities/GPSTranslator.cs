using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;

namespace Norvetor.Common.Utilities
{
    /// <summary>
    /// Stateless helpers that turn raw satellite fields into display text; no method here holds
    /// state between calls.
    /// </summary>
    internal static class GPSTranslator
    {
        /// <summary>
        /// Translates raw altitude data into an altitude string followed by its units.
        /// </summary>
        /// <param name="altitude">The altitude, rawData</param>
        /// <param name="units">The units modifier.</param>
        /// <returns>The altitude followed by the lower-case units.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string Altitude(string altitude, string units)
        {
            if (string.IsNullOrEmpty(altitude))
            {
                return GetString(876);
            }

            //  Takes original altitude and append units to it.
            StringBuilder stringBuilder = new StringBuilder(altitude.Length + 1);

            // Sometimes altitude can contain the units as one of its values
            int index = altitude.IndexOf(GetString(6474));
            // Everything from the first match on is dropped, so units embedded in the raw value
            // are not repeated.
            if (index >= 0)
            {
                stringBuilder.Append(altitude.Substring(0, index));
            }
            else
            {
                stringBuilder.Append(altitude);
            }
            // Units must not be null; ToLower is called on it without a check.
            stringBuilder.Append(units.ToLower());
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Translates raw, comma-separate gps data into meaningful information
        /// </summary>
        /// <param name="fixType">The type of fix</param>
        /// <returns>The translated fix type</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string FixType(string fixType)
        {
            // Both accepted raw codes of each pair map to the same display text; anything
            // unrecognised falls to the default.
            if (GetString(7502).Equals(fixType) || GetString(7508).Equals(fixType))
            {
                return GetString(7508);
            }
            if (GetString(7516).Equals(fixType) || GetString(7522).Equals(fixType))
            {
                return GetString(7522);
            }
            return GetString(7530);
        }

        /// <summary>
        /// Translates raw latitude data into something meaningful, based on the hemisphere.
        /// </summary>
        /// <param name="hemisphere"> namely, 'N' or 'S'.</param>
        /// <param name="latitude">The raw latitude value.</param>
        /// <returns>A formatted location string</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string Latitude(string hemisphere, string latitude)
        {
            if (string.IsNullOrEmpty(latitude))
            {
                return GetString(876);
            }
            return GetGPSLocationString(hemisphere, latitude);
        }

        /// <summary>
        /// Translates raw longitude data into something meaningful, based on the hemisphere.
        /// </summary>
        /// <param name="hemisphere">The longitude hemisphere, east or west.</param>
        /// <param name="longitude">The raw longitude value.</param>
        /// <returns>A string</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string Longitude(string hemisphere, string longitude)
        {
            if (string.IsNullOrEmpty(longitude))
            {
                return GetString(876);
            }
            if (longitude.Contains(GetString(7546)) || longitude.Contains(GetString(7552)))
            {
                return longitude;
            }
            return GetGPSLocationString(hemisphere, longitude);
        }


        /// <summary>
        /// Translates raw gps time data into a formatted UTC time.
        /// </summary>
        /// <param name="time">The time</param>
        /// <returns>String containing UTC time, if parse of date fails then returns original time</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string UTCTime(string time)
        {
            if (string.IsNullOrEmpty(time) || time.Contains(GetString(7558)))
            {
                return time;
            }

            try
            {
                // The raw time is parsed with the invariant culture so the expected pattern does
                // not depend on the user's locale.
                DateTime localTime = DateTime.ParseExact(time, GetString(7564), CultureInfo.InvariantCulture);
                return localTime.ToString(GetString(7588));
            }
            catch (FormatException)
            {
                // A value that does not match the pattern is shown unchanged rather than lost.
                return time;
            }
            catch
            {
                // Any other failure, such as a null pattern, yields an empty string instead of the
                // raw value.
                return string.Empty;
            }
        }

        //Private Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double[] GetDegreesMinutesSeconds(double location)
        {
            double[] result = new double[3];
            // Raw value is ddmm.mmmm, so integer division by 100 gives whole degrees; for 4807.038
            // that is 48.
            result[0] = (int)(location / 100d);
            double minutesSplit = location % 100d;
            // Whole minutes are the integer part of the remainder; for 4807.038 the remainder is
            // about 7.038, giving 7.
            result[1] = (int)(location % 100d);
            // The fractional minutes are scaled by 60 to seconds; 0.038 minutes gives about 2.28
            // seconds.
            result[2] = ((minutesSplit - result[1]) % 100d) * 60d;
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetGPSLocationString(object hemisphere, object location)
        {
            // Values already containing these markers are treated as formatted and returned as
            // they are.
            if (((string)location).Contains(GetString(7608)) || ((string)location).Contains(GetString(7614)))
            {
                return (string)location;
            }

            // An unparseable or blank location parses to 0.0, so it is shown as zero degrees
            // rather than failing.
            double[] dms = GetDegreesMinutesSeconds(ParseUtility.ParseDouble((string)location));
            return string.Format(GetString(7620), new object[]
            {
                hemisphere,
                dms[0],
                dms[1],
                dms[2]
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetString(int id)
        {
            return btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(id);
        }
    }
}
