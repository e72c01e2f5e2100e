/*
 * Abstract checkbox that follows the device connection state and shows new PCAL data, with
 * subclasses handling the user's changes and the refresh itself. Init subscribes two EventRegistry
 * consumers, sets the text, derives Enabled from the DataProvider singleton and hooks
 * CheckedChanged. Cleanup removes only the two consumers. Connection events toggle Enabled. Data
 * events call UpdateCheckboxState unless a recent click recorded in lastClick holds them back.
 */
using Norvetor.Common.Device;
using Norvetor.Common.Device.Serial;
using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norvetor.Common.UI
{
    public abstract class NorvetorCheckBox : CheckBox
    {
        /// <summary>
        /// DateTime.MinValue means no click is holding off refreshes. Any other value blocks data
        /// updates until more than 5000 ms after it.
        /// </summary>
        protected DateTime lastClick = DateTime.MinValue;
        protected string label;

        #region abstract methods
        protected abstract void CheckedStateChanged(object sender, EventArgs e);

        /// <summary>
        /// Called only from DataChanged, with the PCAL payload of a NewPCALDataAvailable event.
        /// </summary>
        protected abstract void UpdateCheckboxState(PCALDto dto);
        #endregion

        internal NorvetorCheckBox()
        {
            Set_ForeColor(this, NorvetorCheckBox.GetForeColor());
            Set_BackColor(this, GetBackColor());
        }

        #region public methods
        /// <summary>
        /// Text is copied from label here, so label must already hold its value before this call.
        /// </summary>
        public void Init()
        {
            SingletonFactory<EventRegistry>.GetInstance().RegisterEventConsumer(typeof(ConnectionEventArgs), ConnectionChanged);
            SingletonFactory<EventRegistry>.GetInstance().RegisterEventConsumer(typeof(DataProviderEventArgs), DataChanged);
            SetText(label);
            SetEnabledStatus(NorvetorCheckBox.IsDataProviderConnected(SingletonFactory<DataProvider>.GetInstance()));
            Add_CheckedChanged(this, new EventHandler(CheckedStateChanged));
        }

        /// <summary>
        /// The CheckedChanged handler added in Init stays attached after this call.
        /// </summary>
        public void Cleanup()
        {
            SingletonFactory<EventRegistry>.GetInstance().UnregisterEventConsumer(typeof(ConnectionEventArgs), ConnectionChanged);
            SingletonFactory<EventRegistry>.GetInstance().UnregisterEventConsumer(typeof(DataProviderEventArgs), DataChanged);
        }
        #endregion

        #region protected methods
        protected void SetCheckboxState(bool state)
        {
            // Unhooking first stops the programmatic Checked change from raising
            // CheckedStateChanged. A fresh delegate still matches the attached one, because
            // delegate equality compares the target and the method.
            Remove_CheckedChanged(this, new EventHandler(CheckedStateChanged));
            Set_Checked(this, state);
            Add_CheckedChanged(this, new EventHandler(CheckedStateChanged));
            // A state pushed from data clears the click hold-off, so the next data event updates
            // right away.
            lastClick = DateTime.MinValue;
        }

        protected void SetEnabledStatus(bool status)
        {
            // Event callbacks may arrive off the UI thread. BeginInvoke posts the change without
            // waiting, so Enabled can still be stale when this method returns.
            if (this.InvokeRequired)
            {
                MethodInvoker mi = delegate
                {
                    Set_Enabled(this, status);
                };
                this.BeginInvoke(mi);
            }
            else
            {
                Set_Enabled(this, status);
            }
        }
        #endregion

        #region private methods
        private void ConnectionChanged(EventArgs e)
        {
            bool status = false;
            ConnectionEventArgs cea = (ConnectionEventArgs)e;
            // Any message other than ConnectionChangeEvents.DeviceConnected disables the box.
            if (NorvetorCheckBox.StringsEquals(ConnectionChangeEvents.DeviceConnected, NorvetorCheckBox.Get_ConnectionChanged(cea)))
            {
                status = true;
            }
            else
            {
                status = false;
            }
            SetEnabledStatus(status);
        }

        private void DataChanged(EventArgs e)
        {
            DataProviderEventArgs dpea;
            DateTime deadTime = DateTime.MinValue;

            dpea = (DataProviderEventArgs)e;
            // Only messages equal to DataProviderChangeEvents.NewPCALDataAvailable trigger a refresh;
            // any other message is ignored.
            if (StringsEquals(DataProviderChangeEvents.NewPCALDataAvailable, Get_DataChanged(dpea)))
            {
                // With no recorded click, every new data event updates the box at once.
                if (deadTime.Equals(lastClick))
                {
                    UpdateCheckboxState(dpea.PCALData);
                }
                else
                {
                    TimeSpan ts = NorvetorCheckBox.NorvetorTimeSpan(NorvetorCheckBox.GetTimeNow(), lastClick);
                    // Example: a click at 10:00:00 and data at 10:00:03 gives 3000 ms, so the data
                    // is ignored. Data at 10:00:06 gives 6000 ms and updates the box. A lastClick
                    // later than now gives a negative span and is ignored.
                    if (ts.TotalMilliseconds > 5000d)
                    {
                        UpdateCheckboxState(dpea.PCALData);
                    }
                }
            }
        }

        private void SetText(string text)
        {
            if (this.InvokeRequired)
            {
                MethodInvoker mi = delegate
                {
                    Set_Text(this, text);
                };
                this.BeginInvoke(mi);
            }
            else
            {
                Set_Text(this, text);
            }
        }
        #endregion

        #region STL_Calls
        internal static Color GetForeColor() { return SystemColors.ControlLight; }

        internal static void Set_ForeColor(object c, Color d) { ((Control)c).ForeColor = d; }

        internal static Color GetBackColor() { return SystemColors.ControlDarkDark; }

        internal static void Set_BackColor(object c, Color d) { ((Control)c).BackColor = d; }

        internal static bool IsDataProviderConnected(object c) { return ((DataProvider)c).IsConnected(); }

        internal static void Add_CheckedChanged(object c, Delegate d) { ((CheckBox)c).CheckedChanged += (EventHandler)d; }

        internal static void Remove_CheckedChanged(object c, Delegate d) { ((CheckBox)c).CheckedChanged -= (EventHandler)d; }

        internal static void Set_Checked(object c, bool d) { ((CheckBox)c).Checked = d; }

        internal static object Get_ConnectionChanged(object c) { return ((ConnectionEventArgs)c).Message; }

        /// <summary>
        /// Both casts throw on non-strings. A null first argument throws NullReferenceException,
        /// and a null second argument compares unequal.
        /// </summary>
        internal static bool StringsEquals(object c, object d) { return ((string)c).Equals((string)d); }

        internal static object Get_DataChanged(object c) { return ((DataProviderEventArgs)c).Message; }

        internal static DateTime GetTimeNow() { return DateTime.Now; }

        internal static TimeSpan NorvetorTimeSpan(DateTime c, DateTime d) { return c - d; }

        internal static void Set_Enabled(object c, bool d) { ((Control)c).Enabled = d; }

        internal static void Set_Text(object c, object d) { ((Control)c).Text = (string)d; }

        #endregion
    }
}
