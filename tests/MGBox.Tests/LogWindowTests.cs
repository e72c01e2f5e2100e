/*
 * Shows the shared Logger's window and checks that entries logged afterwards appear in its list,
 * with Debug entries listed only while cbDebug is ticked. All control access goes through
 * window.Invoke. The debug setting and the window's visibility are restored at the end.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Norvetor.Common.Factories;
using Norvetor.Common.LoggerUtility;
using Norvetor.Common.Properties;
using Xunit;

namespace MGBox.Tests
{
    /// <summary>
    /// The log window lists new entries while it is shown, Debug ones only with its box ticked.
    /// </summary>
    public class LogWindowTests
    {
        [Fact]
        public void ShownWindowListsNewEntriesAndDebugOnlyWhenTicked()
        {
            Logger logger = SingletonFactory<Logger>.GetInstance();
            Form window = logger.GetLogForm();
            // Read before the test touches the checkbox, so the finally block can restore it.
            bool shownDebug = Settings.Default.showDebugMessagesInLogWindow;
            logger.ShowLogWindow(true);
            T On<T>(Func<T> read) => (T)window.Invoke(read);
            CheckBox debug = On(() => (CheckBox)window.Controls.Find("cbDebug", true).Single());
            try
            {
                ListBox list = On(() => (ListBox)window.Controls.Find("lbLog", true).Single());
                bool Listed(string text) => On(() => list.Items.Cast<LogItem>().Any(i => i.LogText.EndsWith(text)));
                // A fresh GUID in each message keeps entries from earlier runs or tests from
                // matching.
                string id = Guid.NewGuid().ToString();

                On(() => debug.Checked = false);
                Logger.LogDebug("hidden " + id);
                Logger.LogInfo("info " + id);
                Assert.True(MainForm.WaitFor(() => Listed("info " + id)));
                // Checked only after the later info entry is listed, so the debug entry logged
                // before it has had the same time to appear.
                Assert.False(Listed("hidden " + id));

                On(() => debug.Checked = true);
                Logger.LogDebug("debug " + id);
                Assert.True(MainForm.WaitFor(() => Listed("debug " + id)));
            }
            finally
            {
                // Restores the tick and hides the window even when an assertion failed.
                On(() => debug.Checked = shownDebug);
                logger.ShowLogWindow(false);
            }
        }
    }
}
