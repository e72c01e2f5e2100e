/*
 * Decides whether an ASCOM connection may be made by reading the Windows registry. The installed
 * ASCOM Platform must be version 7 or higher, or 6.5 or above with a revision of at least 3234,
 * and a telescope driver for the requested device must be registered. Each check runs once, and
 * its result is cached in static fields, so later calls return the stored answer. The driver check
 * also records the name of the driver it found, which GetFoundDriverName returns.
 */
namespace Norvetor.Common.Utilities
{
    using Norvetor.Common.Device;
    using Norvetor.Common.LoggerUtility;
    using Microsoft.Win32;
    using System;

    internal static class AscomUtility
    {
        /// <summary>
        /// These are the cached outcomes of the two registry checks; once a checked flag is true,
        /// its matching result field is final.
        /// </summary>
        private static bool ascomDriverPresent;
        private static bool checkedAscomDriver;
        private static bool checkedAscomVersion;
        private static bool minimumVersionMet;
        /// <summary>
        /// Stays empty until the driver check finds a registered driver key.
        /// </summary>
        private static string foundDriverName;

        static AscomUtility()
        {
            ascomDriverPresent = false;

            minimumVersionMet = false;
            checkedAscomDriver = false;
            checkedAscomVersion = false;

            foundDriverName = string.Empty;
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so the driver lookup runs only when the version check
        /// passes; otherwise foundDriverName stays empty.
        /// </summary>
        internal static bool AscomConnectionAllowed(DeviceType device)
        {
            return IsMinimumAscomVersionMet() && MGBoxAscomDriverPresent(device);
        }

        private static bool CheckInstalledAscomVersion()
        {
            LogDebug("Checking the installed ASCOM Platform version");

            // Opens the 32-bit view of HKLM and looks for the platform's telescope entry under the
            // WOW6432Node common drivers key.
            RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);

            ApplicationDetail details = GetASCOMDetails(localKey.OpenSubKey("SOFTWARE\\WOW6432Node\\ASCOM\\Common Drivers\\"));

            if (details == null)
            {
                localKey.Close();

                localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

                details = GetASCOMDetails(localKey.OpenSubKey("SOFTWARE\\ASCOM\\Common Drivers\\"));

                LogDebug("Checking for 64bit registry area because 32bit ascom not found");

                localKey.Close();

                return false;
            }

            localKey.Close();

            LogDebug("Found ASCOM Platform details");

            // Worked cases: 5.x fails and 7.x passes; 6.4.x fails; 6.5.0.3234 passes and
            // 6.5.0.3000 fails. A three-part version has Revision -1, so it fails.
            if (details.Version.Major < 6)
            {
                LogNotice(string.Format("ASCOM Platform is {0} the MG Box needs 6.5 SP2 or higher", details.Version));
            }
            else if (details.Version.Major > 6)
            {
                LogDebug(string.Format("ASCOM Platform is {0}", details.Version));

                return true;
            }
            else if (details.Version.Minor < 5)
            {
                LogNotice(string.Format("ASCOM Platform is {0} the MG Box needs 6.5 SP2 or higher", details.Version));
            }
            else if (details.Version.Revision < 3234)
            {
                LogNotice(string.Format("ASCOM Platform is {0} the MG Box needs 6.5 SP2 or higher", details.Version));
            }
            else
            {
                LogDebug(string.Format("ASCOM Platform is {0}", details.Version));

                return true;
            }

            return false;
        }

        /// <summary>
        /// Scans the child keys in order and returns details for the first one whose ProgId
        /// contains "Platform.Telescope", ignoring case. The path comes from that key's
        /// InprocServer32 value. Returns null for a null key or when no child matches.
        /// </summary>
        private static ApplicationDetail GetASCOMDetails(RegistryKey subKey)
        {
            if (subKey == null)
            {
                return null;
            }

            var subKeynames = subKey.GetSubKeyNames();

            for (int i = 0; i < subKeynames.Length; i++)
            {
                var s = subKeynames[i];

                RegistryKey key = subKey.OpenSubKey(s);

                if (key == null)
                {
                    continue;
                }

                // Convert.ToString turns a missing (null) value into an empty string, so keys
                // without a ProgId are skipped instead of throwing.
                string comProgId = Convert.ToString(key.GetValue("ProgId"));

                if (comProgId.IndexOf("Platform.Telescope", StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    Version productVersion = GetProductVersion(key);

                    return new ApplicationDetail(Convert.ToString(key.GetValue("InprocServer32")), productVersion);
                }
            }

            return null;
        }

        private static Version GetProductVersion(RegistryKey key)
        {
            Version productVersion = new Version("0.0.0.0");

            try
            {
                // Any "x86" text is removed before parsing, and a missing value parses as 0.0.0.0.
                Version.TryParse((key.GetValue("ProductVersion") != null ? key.GetValue("ProductVersion").ToString() : "0.0.0.0").Replace("x86", string.Empty).Replace(".", "."), out productVersion);
                // TryParse leaves null for text that is no version; that counts as 0.0.0.0.
                productVersion = productVersion ?? new Version("0.0.0.0");
            }
            catch
            {
            }

            return productVersion;
        }

        private static bool IsMinimumAscomVersionMet()
        {
            if (!checkedAscomVersion)
            {
                // The flag is set before the registry read, so every later call returns the stored
                // result without reading the registry again.
                checkedAscomVersion = true;

                minimumVersionMet = CheckInstalledAscomVersion();
            }

            return minimumVersionMet;
        }

        private static void LogDebug(string message)
        {
            Logger.LogDebug(message, LogCategory.Ascom);
        }

        private static void LogNotice(string message)
        {
            Logger.LogNotice(message, LogCategory.Ascom);
        }

        /// <summary>
        /// Returns an empty string until MGBoxAscomDriverPresent has found a driver key.
        /// </summary>
        public static string GetFoundDriverName()
        {
            return foundDriverName;
        }

        private static bool MGBoxAscomDriverPresent(DeviceType device)
        {
            if (checkedAscomDriver)
            {
                return ascomDriverPresent;
            }

            checkedAscomDriver = true;

            LogDebug("Checking if ASCOM driver is installed.");

            try
            {
                // The driver name comes from the AscomDriverNameAttribute on the device enum
                // value. Any exception thrown here lands in the outer catch, and the method
                // returns false.
                string devName = EnumUtility.GetAttribute<AscomDriverNameAttribute>(device).DriverName;

                string keyName = string.Empty;

                try
                {
                    // OpenSubKey returns null for a missing key, so reading Name throws
                    // NullReferenceException, which triggers the fallback to the simulator driver
                    // name.
                    keyName = Registry.LocalMachine.OpenSubKey("SOFTWARE\\WOW6432Node\\ASCOM\\Telescope\\" + devName).Name;
                }
                catch (NullReferenceException)
                {
                    try
                    {
                        devName = "ASCOM.Simulator.Telescope";

                        keyName = Registry.LocalMachine.OpenSubKey("SOFTWARE\\WOW6432Node\\ASCOM\\Telescope\\" + devName).Name;
                    }
                    catch
                    {
                        // The outer catch also swallows this exception, so a missing simulator key
                        // ends in false instead of reaching the caller.
                        throw new NotSupportedException("Compatible mount not found");
                    }
                }

                if (!string.IsNullOrEmpty(keyName))
                {
                    LogDebug("Found ASCOM telescope driver key:" + devName);

                    // Both result fields are set only here; every other path leaves
                    // ascomDriverPresent false and foundDriverName empty.
                    ascomDriverPresent = true;

                    foundDriverName = devName;

                    return true;
                }
                else
                {
                    LogDebug("Driver key has returned " + (string.IsNullOrEmpty(keyName) ? "Empty" : keyName));
                }
            }
            catch
            {
                LogDebug("Doesn't look like an ASCOM driver key is installed");
            }

            return false;
        }
    }
}
