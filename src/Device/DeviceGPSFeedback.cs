/*
 * Two plain data holders for GPS feedback: one keeps the module's current mode as a number, a
 * string of modes and the time of its last update, the other keeps a list of satellites with its
 * own update time. Neither constructor sets anything, so each field stays at its default (0, null
 * or DateTime.MinValue) until a caller assigns it.
 */
using System;
using System.Collections.Generic;

using Norvetor.Common.Device.NMEA;

namespace Norvetor.Common.Device {
    internal class GPSModuleDataDto {

        #region Private Fields

        private int currentGPSMode;
        private string gpsModes;
        private DateTime lastUpdateTime;

        #endregion // Private Fields

        #region Public Constructors

        public GPSModuleDataDto() {
        }

        #endregion // Public Constructors

        #region Internal Properties

        internal int CurrentGPSMode {
            get => currentGPSMode; set => currentGPSMode = value;
        }

        internal string GPSModes {
            get => gpsModes; set => gpsModes = value;
        }

        internal DateTime LastUpdateTime {
            get => lastUpdateTime; set => lastUpdateTime = value;
        }

        #endregion // Internal Properties

    }

    /// <summary>
    /// The type is public but its properties are internal, so only code in the same assembly can
    /// read or set them.
    /// </summary>
    public class GPGSVDto {
        #region Private Fields

        private DateTime lastUpdateTime;
        private List<GSVSatellite> satelliteList;

        #endregion // Private Fields

        #region Public Constructors

        public GPGSVDto() {
        }

        #endregion // Public Constructors

        #region Internal Properties

        internal DateTime LastUpdateTime {
            get => lastUpdateTime; set => lastUpdateTime = value;
        }

        /// <summary>
        /// The setter stores the caller's list reference itself, so later changes to that list show
        /// through here.
        /// </summary>
        internal List<GSVSatellite> SatelliteList {
            get => satelliteList; set => satelliteList = value;
        }

        #endregion // Internal Properties


    }
}
