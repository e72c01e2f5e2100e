namespace Norvetor.Common.Utilities
{
    /// <summary>
    /// Performs unit conversions.
    /// </summary>
    internal static class UnitConversions
    {
        /// <summary>
        /// Conversion from celsius to fahrenheit.
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        internal static double ConvertCelsiusToFahrenheit(double c)
        {
            // For example, 100 °C gives 212 °F and -40 stays -40.
            return (1.8 * c) + 32;
        }

        /// <summary>
        /// Conversion from fahrenheit to celsius
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        internal static double ConvertFahrenheitToCelsius(double f)
        {
            // Both operands are doubles; written as 5 / 9 in integer arithmetic, the factor would
            // be 0.
            return (5.0 / 9.0) * (f - 32);
        }

        /// <summary>
        /// Feet to meters.
        /// </summary>
        /// <param name="Feet"></param>
        /// <returns></returns>
        internal static double FeetToMeters(double Feet)
        {
            // For example, 100 ft gives 30.480061 m.
            return Feet * 0.30480061;
        }

        /// <summary>
        /// Meters to feet.
        /// </summary>
        /// <param name="Meters"></param>
        /// <returns></returns>
        internal static double MetersToFeet(double Meters)
        {
            // Dividing by the same factor makes this the exact inverse of FeetToMeters.
            return Meters / 0.30480061;
        }
    }
}
