using System;

namespace Norvetor.Common.LoggerUtility {

    /// <summary>
    /// This class is implemented only for SRP and ease of access to Log item fields.
    /// </summary>
    internal class LogItem {
        #region Internal Constructors

        /// <summary>
        /// The timestamp uses the local clock and the current culture's format, and it is baked
        /// into LogText, so a LogText set later loses that prefix.
        /// </summary>
        internal LogItem( string logText, LogSeverity severity, LogCategory category ) {
            Time = $"{DateTime.Now}";
            LogText = $"{Time} [{severity}] : {logText}";
            Severity = severity;
            Category = category;
        }

        #endregion // Internal Constructors

        #region Internal Properties

        internal LogCategory Category { get; private set; }

        internal string LogText { get; set; }

        internal LogSeverity Severity { get; private set; }

        internal string Time { get; private set; }

        /// <summary>
        /// Starts false; the writer sets it so an item is not written twice.
        /// </summary>
        internal bool WrittenToFile { get; set; } = false;

        #endregion // Internal Properties
    }
}
