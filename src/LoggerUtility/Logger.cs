using System;

using System.Text;

using System.Windows.Forms;

using System.ComponentModel;

using System.Threading;

using System.Diagnostics;

using Norvetor.Common.Threading;

using Norvetor.Common.Factories;

using Norvetor.Common.Utilities;

using Norvetor.Common.Eventing;

using System.IO;

using System.Collections.Generic;

using System.Linq;

using System.Reflection;



namespace Norvetor.Common.LoggerUtility

{

    /// <summary>

    /// Manages a log (mechanism for storing log entries), by serving as a front end for logging, and providing 

    /// mechanism for adding and formatting log entries. Allows a log entry to be appended or replaced. 

    /// Supports UI output with the help of LogForm.

    /// </summary>

    /// <remarks>

    /// Logger is a singleton class.

    /// </remarks>

    internal class Logger : SingletonFactory<Logger>, IDisposable

    {

        #region Constants



        // The maximum number of debug log items allowed.

        internal static readonly int MAX_DEBUG_LOG_ITEMS = 500;



        #endregion



        #region Declarations and Constructor



        // Log file information:

        private static string LogFilePath { get; set; } // Path of log file to which the log should be written. Should ideally be the absolute path and not the relative path.



        /// <summary>
        /// Flushing makes GetLogEntriesAsString and GetAllLogItems return only entries not yet
        /// written to file.
        /// </summary>
        internal static bool FlushAfterWriting { get; set; } // Whether to remove log entries from the log once they are written to file.



        /// <summary>
        /// While this is false, entries are neither recorded nor written to file, but the worker
        /// keeps looping.
        /// </summary>
        internal static bool Enabled { get; set; } = true; // Whether the logger is enabled now.



        // Log form:

        private LogForm logForm;



        // Log contents:

        private List<LogItem> logItems;

        /// <summary>
        /// This guards changes to logItems that can come from caller threads and from the saver
        /// thread.
        /// </summary>
        private object logLock; // Used to lock log resources during multi-threaded access.



        // Writing to file:

        private AbortableBackgroundWorker logSaver; // Thread to handle writing log to file.



        // Constructor:

        protected Logger() : base()

        {

            // Get the log UI form.

            logForm = new LogForm();



            // Initialize the log entries.

            logItems = new List<LogItem>();



            // Initialize locking object.

            logLock = new object();



            // Create the logger thread.

            logSaver = new AbortableBackgroundWorker();

            // The worker runs SaveLogToFile for its whole lifetime. It starts in the constructor,
            // so the first GetInstance call starts the file loop.
            logSaver.DoWork += SaveLogToFile;

            logSaver.WorkerSupportsCancellation = true;



            // Start the logger thread.

            logSaver.RunWorkerAsync();

        }

        #endregion



        #region Logic



        /// <summary>

        /// Dispose resources used by Logger instance.

        /// </summary>

        public void Dispose()

        {

            logForm.Cleanup();

            // The form is disposed on its UI thread through BeginInvoke. This requires the form's
            // handle to exist, and the disposal runs after this method returns.
            logForm.BeginInvoke(new MethodInvoker(LogFormDispose));



            // Cleanup sets logSaver to null, so Dispose after Cleanup skips the worker.
            if (logSaver != null)

            {

                // SaveLogToFile ends its loop once it sees CancellationPending.
                logSaver.CancelAsync();

                logSaver.Dispose();

            }



            GC.SuppressFinalize(this);
        }



        /// <summary>

        /// Append the last log line with new text. Does not add a new line.

        /// </summary>

        /// <param name="toAppend">The text to append to the last log line.</param>

        /// <param name="category">Log category of new text.</param>

        internal static void AppendLastLogLine(string toAppend, LogCategory category = LogCategory.General)
        {
            // Enabled is checked before GetInstance, so a disabled logger never creates the
            // singleton, its form or its worker thread. The same applies to the other static entry
            // points.
            if (!Logger.Enabled) return;
            Logger instance = SingletonFactory<Logger>.GetInstance();
            instance.ModifyLastLogLine(toAppend, LineMode.AppendLine, category);
        }



        /// <summary>

        /// Normal application logging with Debug severity.

        /// </summary>

        /// <param name="text">The text to add.</param>

        /// <param name="category">Log category of text.</param>

        internal static void LogDebug(string text, LogCategory category = LogCategory.General)
        {
            if (!Logger.Enabled) return;
            Logger instance = SingletonFactory<Logger>.GetInstance();
            instance.CreateLogEntry(text, LogSeverity.Debug, category);
        }



        /// <summary>

        /// Normal application logging with Error severity.

        /// </summary>

        /// <param name="text">The text to add.</param>

        /// <param name="category">Log category of text.</param>

        internal static void LogError(string text, LogCategory category = LogCategory.General)
        {
            if (!Logger.Enabled) return;
            Logger instance = SingletonFactory<Logger>.GetInstance();
            instance.CreateLogEntry(text, LogSeverity.Error, category);
        }



        /// <summary>

        /// Normal application logging to log an exception.

        /// </summary>

        /// <param name="ex">The exception to log.</param>

        /// <param name="category">Log category of the exception.</param>

        internal static void LogException(Exception ex, LogCategory category = LogCategory.General)
        {
            StringBuilder logMessage;

            // When the logger is disabled, no string is built for the exception.
            if (!Logger.Enabled) return;

            // Get the complete log message.

            logMessage = new StringBuilder();

            logMessage.Append(ex.Message);

            logMessage.Append(System.Environment.NewLine);

            // ex.ToString() already repeats the message and includes the stack trace and inner
            // exceptions. The message therefore appears more than once in the entry.
            logMessage.Append(ex.ToString());

            if (ex.InnerException != null)
            {
                logMessage.Append(System.Environment.NewLine);

                logMessage.Append(ex.InnerException.Message);

            }

            // This goes through LogError, so exceptions are stored with Error severity and are
            // never trimmed by the debug cap.
            Logger.LogError(logMessage.ToString(), category);
        }



        /// <summary>

        /// Normal application logging with Info severity.

        /// </summary>

        /// <param name="text">The text to add.</param>

        /// <param name="category">Log category of text.</param>

        internal static void LogInfo(string text, LogCategory category = LogCategory.General)
        {
            if (!Logger.Enabled) return;
            Logger instance = SingletonFactory<Logger>.GetInstance();
            instance.CreateLogEntry(text, LogSeverity.Info, category);
        }



        /// <summary>

        /// Normal application logging with Notice severity.

        /// </summary>

        /// <param name="text">The text to add.</param>

        /// <param name="category">Log category of text.</param>

        internal static void LogNotice(string text, LogCategory category = LogCategory.General)
        {
            if (!Logger.Enabled) return;
            Logger instance = SingletonFactory<Logger>.GetInstance();
            instance.CreateLogEntry(text, LogSeverity.Notice, category);
        }



        /// <summary>

        /// Normal application logging with Warning severity.

        /// </summary>

        /// <param name="text">The text to add.</param>

        /// <param name="category">Log category of text.</param>

        internal static void LogWarning(string text, LogCategory category = LogCategory.General)
        {
            if (!Logger.Enabled) return;
            Logger instance = SingletonFactory<Logger>.GetInstance();
            instance.CreateLogEntry(text, LogSeverity.Warning, category);
        }



        /// <summary>

        /// Replace the last log line with new text.

        /// </summary>

        /// <param name="newText">The new text.</param>

        /// <param name="category">Log category of new text.</param>

        internal static void ReplaceLastLogLine(string newText, LogCategory category = LogCategory.General)
        {
            if (!Logger.Enabled) return;
            Logger instance = SingletonFactory<Logger>.GetInstance();
            instance.ModifyLastLogLine(newText, LineMode.ReplaceLine, category);
        }



        /// <summary>

        /// Set the path of log file to which the log should be written.

        /// </summary>

        /// <param name="fullPath">The FULL path of the log file to which the log should be written.</param>

        internal static void SetLogFilePath(string fullPath)
        {
            LogFilePath = fullPath;
        }
        #endregion



        #region Utility



        /// <summary>

        /// Frees resources used by the Logger instance and allows it to be garbage collected.

        /// </summary>

        internal void Cleanup()
        {
            // The worker is aborted before the handler is detached and the field is cleared, so no
            // write is running when the instance is invalidated.
            logSaver.Abort();
            logSaver.DoWork -= SaveLogToFile;

            logSaver = null;
            // After this, GetInstance is expected to provide a fresh Logger and with it a new
            // worker and form.
            Invalidate();
        }



        /// <summary>

        /// Retrieves all the log items.

        /// </summary>

        /// <param name="includeDebug">Include debug?</param>

        /// <returns>List of log items.</returns>

        internal List<LogItem> GetAllLogItems(bool includeDebug)
        {
            if (includeDebug)
            {
                // This returns the live list, not a copy, so callers see later inserts and must
                // not modify it.
                return logItems;
            }

            else
            {
                // FindAll returns a new list, so this result is a snapshot without Debug entries.
                return logItems.FindAll(i => i.Severity.Equals(LogSeverity.Debug) != true);

            }

        }



        /// <summary>

        /// Get the log as a string. Does NOT include a log entries that were already written to file.

        /// </summary>

        /// <returns>String containing the log entries, one per line.</returns>

        internal string GetLogEntriesAsString()

        {
            StringBuilder sb;

            lock (logLock)
            {
                // Get the complete log.

                sb = new StringBuilder();

                // This reads logItems under logLock. It lists entries newest first, and with
                // FlushAfterWriting only entries not yet written to file remain.
                logItems.ForEach(entry =>

                {
                    // Create the log entry string.

                    sb.Append(entry.LogText);

                    sb.Append(System.Environment.NewLine);

                });
                return sb.ToString();
            }

        }



        /// <summary>

        /// Get the log form.

        /// </summary>

        /// <returns>The log form.</returns>

        internal System.Windows.Forms.Form GetLogForm()
        {
            return logForm;
        }



        /// <summary>

        /// Show the log form.

        /// </summary>

        /// <param name="forceShow">Forces log to be shown if true. Toggles visibility if false.</param>

        internal void ShowLogWindow(bool forceShow = false)
        {
            // If forceShow is false, the form is shown when hidden and hidden when visible.
            logForm.ShowLogWindow(forceShow || !logForm.Visible);
        }



        /// <summary>

        /// Disposes the log form.

        /// </summary>

        private void LogFormDispose()
        {
            logForm.Dispose();
        }
        #endregion



        #region Log Entry Creation and Modification Logic



        /// <summary>

        /// Create and add a new LogItem to the log entries.

        /// </summary>

        /// <param name="text">The text to add to the log.</param>

        /// <param name="severity">The severity of log entry.</param>

        /// <param name="category">The log category.</param>

        private void CreateLogEntry(string text, LogSeverity severity, LogCategory category)
        {
            // Create the new log item.

            LogItem newItem = new LogItem(text, severity, category);



            // Only the insert and the trim are locked. The event and the console echo run outside
            // the lock, so listeners may see a list that has changed again.
            lock (logLock)
            {

                // Add new log entry to log entries.

                logItems.Insert(0, newItem);

                // If we have exceeded the maximum number of log items and the item at the limit is a debug item, remove it.

                if (logItems.Count > MAX_DEBUG_LOG_ITEMS && logItems[MAX_DEBUG_LOG_ITEMS].Severity.Equals(LogSeverity.Debug))
                {
                    // Entries are inserted at index 0, so index MAX_DEBUG_LOG_ITEMS holds the
                    // oldest entry once the count reaches 501. Only a debug entry there is
                    // dropped, and only one per call, so non-debug entries can grow the list past
                    // 500. For example, with 501 items and an Info entry at index 500, nothing is
                    // removed.
                    logItems.RemoveAt(MAX_DEBUG_LOG_ITEMS);
                }
            }



            // Raise the event notifying of a new log entry.

            this.RaiseLogEvent(new LogEventArgs(LogChangeEvents.LogNewEntry, newItem));



            // Every entry is also echoed to standard output as it is created.
            Console.WriteLine(newItem.LogText);
        }



        /// <summary>

        /// Retrieves the log entries that were not yet written to file. The log saver thread calls this function and appends the result to the log file.

        /// </summary>

        /// <returns>String containing all newly added log entries.</returns>

        private string GetNewLogEntriesAsString()

        {
            StringBuilder sb;

            lock (logLock)
            {
                sb = new StringBuilder();

                // Get the log entries which were not yet written to file.

                List<LogItem> newEntries = logItems.FindAll(i => i.WrittenToFile == false);

                // Reverse the new entries list, because we want to add items on oldest first basis.

                newEntries.Reverse();

                // This assumes LogText starts with Time followed by one separator character. The
                // category description is inserted right after that separator, and a shorter
                // LogText makes Insert throw.
                newEntries.ForEach(entry =>

                {
                    // Insert the category description after the time stamp.

                    sb.Append(entry.LogText.Insert(entry.Time.Length + 1, EnumUtility.GetDescriptionFromEnum(entry.Category) + " "));

                    sb.Append(System.Environment.NewLine);

                    // Update existing log items to indicate that they were written to the file.

                    entry.WrittenToFile = true;

                });

                if (FlushAfterWriting)
                {
                    // Remove the newly written entries from log.

                    lock (logLock)
                    {
                        // Except works by item equality and also removes duplicates. The list is
                        // rebuilt from the entries that were just collected, so entries inserted
                        // meanwhile are kept.
                        logItems = logItems.Except(newEntries).ToList();
                    }
                }

                return sb.ToString();
            }

        }



        /// <summary>

        /// Immediately updates the last non-debug log line of the specified category.

        /// </summary>

        /// <param name="newText">Updated text.</param>

        /// <param name="mode">Whether to append to or replace the line.</param>

        /// <param name="category">Category of the last log line.</param>

        private void ModifyLastLogLine(string newText, LineMode mode, LogCategory category)
        {
            // Get the last line.

            LogItem lastLine;
            lock (logLock)
            {
                lastLine = logItems.Find(e => !e.Severity.Equals(LogSeverity.Debug) && e.Category == category);
            }
            // logItems is kept newest first, so Find returns the most recent non-debug entry of
            // this category. When there is none, nothing is changed and no event is raised.
            if (lastLine != null)
            {
                // Append/Modify the new text to line.

                ModifyLogLine(mode, ref lastLine, newText);

                // Notify listeners.

                RaiseLogEvent(new LogEventArgs(LogChangeEvents.LogModified, lastLine));
            }
        }



        /// <summary>

        /// Changes the log line in the specified mode.

        /// </summary>

        /// <param name="mode">Mode of modification</param>

        /// <param name="item">Line item to modify</param>

        /// <param name="newText">New text</param>

        private void ModifyLogLine(LineMode mode, ref LogItem item, string newText)
        {
            StringBuilder sb;

            sb = new StringBuilder();

            // Replace the text after the last '-' or append to the existing text?

            if (LineMode.ReplaceLine.Equals(mode))
            {
                // This keeps everything up to and including the last '-' and then appends a space
                // and the new text. For example, "12:00 - Loading" with "Done" becomes "12:00 -
                // Done". Without a '-', LastIndexOf returns -1 and Remove(0) clears the whole line
                // first.
                sb.Append(item.LogText.Remove(item.LogText.LastIndexOf('-') + 1));

            }

            else
            {
                sb.Append(item.LogText);
            }

            // A single space always separates the old part from the new text, in both modes.
            sb.Append(' ');

            sb.Append(newText);



            // Modify the log line.

            item.LogText = sb.ToString();
        }


        #endregion



        #region Log Writing Loop Logic



        /// <summary>

        /// This method will run on a separate thread to maintain a loop that writes new log entries to the log file every second.

        /// </summary>

        /// <param name="sender">AbortableBackgroundWorker instance.</param>

        /// <param name="e">Event arguments.</param>

        private void SaveLogToFile(object sender, DoWorkEventArgs e)

        {

            // The loop ends when Dispose asks the worker to cancel, or when the worker thread is
            // aborted, as Cleanup does.
            while (!((BackgroundWorker)sender).CancellationPending)
            {
                // Save log every second.

                if (Logger.Enabled && !string.IsNullOrWhiteSpace(LogFilePath))
                {

                    // Entries are marked WrittenToFile while the string is built, before the
                    // append runs. If the append fails, the error is swallowed and those entries
                    // are not written again.
                    try
                    {
                        // Write the log to file.

                        File.AppendAllText(LogFilePath, GetNewLogEntriesAsString());

                    }

                    catch
                    {
                    }

                }



                // A write happens at most once per second, so entries reach the file up to about a
                // second after they are logged.
                Thread.Sleep(1000);

            }

        }



        #endregion
        #region Events



        /// <summary>

        /// Fire a log updated event to notify other packages that they need to update their respective log display components.

        /// </summary>

        /// <param name="args">The log event object containing event info.</param>
        private void RaiseLogEvent(LogEventArgs args)
        {
            // The log event goes through the shared EventRegistry, not a .NET event on Logger.
            EventRegistry registry = SingletonFactory<EventRegistry>.GetInstance();

            registry.CreateEvent(args);
        }



        #endregion

    }

}
