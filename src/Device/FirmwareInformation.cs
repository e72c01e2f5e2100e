/*
 * Parses a firmware version string once, in the constructor.
 */
using System;


namespace Norvetor.Common.Device {
    internal class FirmwareInformation {


        #region Internal Properties

        internal Version version;

        #endregion // Internal Properties



        #region Internal Constructors

        internal FirmwareInformation( string versionString ) {
            // On a null or malformed string, TryParse leaves version null, so Version() can return
            // null.
            _ = System.Version.TryParse( versionString, out version );
        }

        #endregion // Internal Constructors



        #region Internal Methods

        internal Version Version() {
            return version;
        }

        #endregion // Internal Methods



    }
}
