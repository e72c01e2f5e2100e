using System;
using System.Globalization;
using System.Reflection;

namespace Norvetor.Common.Device.ASCOM
{
    /// <summary>
    /// Provides access to ASCOM COM objects.
    /// </summary>
    class AscomCOM
    {
        private object comObject;

        private Type objType;


        /// <summary>
        /// Gets or sets the connected.
        /// </summary>
        internal bool Connected
        {
            get
            {
                try
                {
                    // Failures such as a missing driver or a COM error are swallowed and read as
                    // false, so "not connected" and "error" look the same.
                    return Convert.ToBoolean(objType.InvokeMember("Connected", BindingFlags.GetProperty, null, comObject, new object[] { }, CultureInfo.InvariantCulture));
                }
                catch
                {
                    return default;
                }
            }

            set
            {
                try
                {
                    objType.InvokeMember("Connected", BindingFlags.SetProperty, null, comObject, new object[] { value }, CultureInfo.InvariantCulture);
                }
                catch { }
            }

        }


        /// <summary>
        /// Gets the dewpoint.
        /// </summary>
        internal double DewPoint
        {
            get => GetDoubleValue("DewPoint");

        }


        /// <summary>
        /// Gets the humidity.
        /// </summary>
        internal double Humidity
        {
            get => GetDoubleValue("Humidity");

        }


        /// <summary>
        /// Gets the pressure.
        /// </summary>
        internal double Pressure
        {
            get => GetDoubleValue("Pressure");

        }


        /// <summary>
        /// Gets the temperature.
        /// </summary>
        internal double Temperature
        {
            get => GetDoubleValue("Temperature");

        }


        /// <summary>
        /// Initializes a new instance of the <see cref="AscomCOM"/> class.
        /// </summary>
        /// <param name="progID">The prog identifier.</param>
        internal AscomCOM(string progID)
        {
            objType = Type.GetTypeFromProgID(progID);
            // Unlike the members, construction is not guarded. An unregistered ProgID makes
            // objType null, and CreateInstance then throws.
            comObject = Activator.CreateInstance(objType);
        }



        /// <summary>
        /// Commands the string.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="raw">Indicates the commands are raw strings.</param>
        /// <returns>The command results.</returns>
        internal string CommandString(string command, bool raw)
        {
            try
            {
                // CommandString is invoked as a method with two arguments. Any failure returns an
                // empty string, which cannot be told apart from an empty reply.
                return Convert.ToString(objType.InvokeMember("CommandString", BindingFlags.InvokeMethod, null, comObject, new object[] { command, raw }, CultureInfo.InvariantCulture));
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Commands the blind.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="raw">Indicates the commands are raw strings.</param>
        internal void CommandBlind(string command, bool raw)
        {
            try
            {
                objType.InvokeMember("CommandBlind", BindingFlags.InvokeMethod, null, comObject, new object[] { command, raw }, CultureInfo.InvariantCulture);
            }
            catch { }
        }


        /// <summary>
        /// Gets the double value of the specified value.
        /// </summary>
        /// <param name="value">The value to get.</param>
        /// <returns>The double value.</returns>
        private double GetDoubleValue(string value)
        {
            try
            {
                // Any COM or conversion failure yields 0.0, so a genuine zero reading cannot be
                // distinguished from an error.
                return Convert.ToDouble(objType.InvokeMember(value, BindingFlags.GetProperty, null, comObject, new object[] { }, CultureInfo.InvariantCulture));
            }
            catch
            {
                return default;
            }
        }
    }
}
