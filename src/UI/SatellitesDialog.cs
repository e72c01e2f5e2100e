/*
 * Load registers DataChanged with the event registry and FormClosing removes it again, so
 * satellite data arrives only while the form is open. Each GSV message replaces every row with
 * that message's satellite list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Norvetor.Common.Device;
using Norvetor.Common.Device.NMEA;
using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;

namespace Norvetor.Common.UI
{
    /// <summary>
    /// Lists the satellites of the newest complete GSV set, refreshed while the dialog is open.
    /// </summary>
    internal class SatellitesDialog : Form
    {
        private ListView lvSatellites;
        private ColumnHeader chID;
        private ColumnHeader chElevation;
        private ColumnHeader chAzimuth;
        private ColumnHeader chSNR;
        private Button btnClose;

        internal SatellitesDialog()
        {
            InitializeComponent();
        }

        private void SatellitesDialog_Load(object sender, EventArgs e)
        {
            SingletonFactory<EventRegistry>.GetInstance().RegisterEventConsumer(typeof(DataProviderEventArgs), DataChanged);
        }

        private void SatellitesDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            SingletonFactory<EventRegistry>.GetInstance().UnregisterEventConsumer(typeof(DataProviderEventArgs), DataChanged);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void DataChanged(EventArgs e)
        {
            DataProviderEventArgs args = (DataProviderEventArgs)e;

            // Every other provider message is ignored, so the list changes only when new GSV data
            // arrives.
            if (DataProviderChangeEvents.NewGSVDataAvailable.Equals(args.Message))
            {
                ShowSatellites(args.GPGSVData.SatelliteList);
            }
        }

        private void ShowSatellites(List<GSVSatellite> satellites)
        {
            // Provider events arrive off the UI thread.
            if (lvSatellites.InvokeRequired)
            {
                // BeginInvoke queues the same call on the UI thread and returns without waiting.
                // There InvokeRequired is false, so the rows are filled on the second pass.
                lvSatellites.BeginInvoke(new MethodInvoker(() => ShowSatellites(satellites)));
                return;
            }

            // Clearing first drops satellites that are missing from the newest set instead of
            // leaving stale rows.
            lvSatellites.Items.Clear();
            // The four values go in the column order set up in InitializeComponent: ID, elevation,
            // azimuth, SNR.
            satellites.ForEach(s => lvSatellites.Items.Add(new ListViewItem(new[] { s.ID, s.Elevation, s.Azimuth, s.SNR })));
        }

        private void InitializeComponent()
        {
            lvSatellites = new ListView();
            chID = new ColumnHeader();
            chElevation = new ColumnHeader();
            chAzimuth = new ColumnHeader();
            chSNR = new ColumnHeader();
            btnClose = new Button();
            SuspendLayout();

            chID.Text = "ID";
            chElevation.Text = "Elevation";
            chAzimuth.Text = "Azimuth";
            chSNR.Text = "SNR";
            chID.Width = chElevation.Width = chAzimuth.Width = chSNR.Width = 70;

            lvSatellites.Columns.AddRange(new[] { chID, chElevation, chAzimuth, chSNR });
            lvSatellites.FullRowSelect = true;
            lvSatellites.Location = new Point(12, 12);
            lvSatellites.Name = "lvSatellites";
            lvSatellites.Size = new Size(300, 260);
            lvSatellites.TabIndex = 0;
            lvSatellites.View = View.Details;

            btnClose.BackColor = SystemColors.Control;
            btnClose.Location = new Point(237, 280);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(75, 23);
            btnClose.TabIndex = 1;
            btnClose.Text = "Close";
            btnClose.UseVisualStyleBackColor = false;
            btnClose.Click += new EventHandler(btnClose_Click);

            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.ControlDarkDark;
            CancelButton = btnClose;
            ClientSize = new Size(324, 312);
            Controls.Add(btnClose);
            Controls.Add(lvSatellites);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SatellitesDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Satellites";
            Load += new EventHandler(SatellitesDialog_Load);
            FormClosing += new FormClosingEventHandler(SatellitesDialog_FormClosing);
            ResumeLayout(false);
        }
    }
}
