/*
 * Init must run before the dialog is shown, because it fills the device type and update
 * information that the Update button uses later. When Update is clicked, UpdaterEvent is
 * registered only for the length of the StartFirmwareUpdate call. The Complete message received in
 * that time stores the extracted file name. The dialog then passes that file, the device type and
 * the port read before the download to DeviceFirmwareUpdater, and closes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Norvetor.Common.Device;
using Norvetor.Common.Device.UpdateInformation;
using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;
using Norvetor.Common.Update;
using Norvetor.Common.Utilities;

namespace Norvetor.Common.UI
{
    /// <summary>
    /// Shows the connected box's firmware against the newest published one, and installs it.
    /// </summary>
    internal class FirmwareUpdateDialog : Form
    {
        private Button btnUpdate;
        private Button btnClose;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label lDeviceType;
        private Label lCurVersion;
        private Label lNewVersion;
        private TextBox tbChangelog;

        /// <summary>
        /// Set by Init and used again in btnUpdate_Click to pick the firmware writer.
        /// </summary>
        private DeviceType deviceType;
        /// <summary>
        /// Stays null until an updater Complete message arrives; while it is null, clicking Update
        /// flashes nothing and the dialog stays open.
        /// </summary>
        private string extractedFile;
        private DeviceUpdateInformation updateInformation;

        internal FirmwareUpdateDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads the box's type and firmware from the DataProvider, and the newest version and its
        /// changelog from the update information.
        /// </summary>
        internal void Init()
        {
            DataProvider provider = SingletonFactory<DataProvider>.GetInstance();
            Updater updater = SingletonFactory<Updater>.GetInstance();

            deviceType = provider.GetConnectedDeviceType();
            // The null-conditional hands a null prefix on when the device type carries no
            // UpdatePrefixAttribute, instead of throwing here.
            updateInformation = new DeviceUpdateInformation(deviceType.GetAttribute<UpdatePrefixAttribute>()?.Prefix);

            lDeviceType.Text = deviceType.GetDescriptionFromEnum();
            // An unknown firmware leaves the label empty rather than failing.
            lCurVersion.Text = provider.GetFirmwareInformation()?.Version()?.ToString();
            lNewVersion.Text = updater.GetLatestFirmwareVersion(updateInformation.FirmwareVersionStandard);
            tbChangelog.Text = updater.GetChangelog(updateInformation.FirmwareChangelogStandard);
        }

        /// <summary>
        /// StartFirmwareUpdate returns when its progress bar closes; the file extracted by then is
        /// written to the box.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // The port is read before the download starts, so the flash goes to the port the box
            // used when Update was clicked.
            string port = SingletonFactory<DataProvider>.GetInstance().GetConnectionPortName();

            // Registered only around the update call, so Complete messages from other updates,
            // outside this click, don't set extractedFile.
            SingletonFactory<EventRegistry>.GetInstance().RegisterEventConsumer(typeof(UpdaterEventArgs), UpdaterEvent);
            SingletonFactory<Updater>.GetInstance().StartFirmwareUpdate(new UpdaterDownloadInformation(updateInformation.FirmwareDownloadStandard, updateInformation.FirmwareVersionStandardMD5, Path.Combine(Path.GetTempPath(), "Firmware.zip")));
            SingletonFactory<EventRegistry>.GetInstance().UnregisterEventConsumer(typeof(UpdaterEventArgs), UpdaterEvent);

            if (extractedFile != null)
            {
                new DeviceFirmwareUpdater(extractedFile, deviceType, port).StartUpdate();
                Close();
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void UpdaterEvent(EventArgs e)
        {
            UpdaterEventArgs args = (UpdaterEventArgs)e;

            if (UpdaterChangeEvents.Complete.Equals(args.Message))
            {
                extractedFile = args.ExtractedFileName;
            }
        }

        private void InitializeComponent()
        {
            btnUpdate = new Button();
            btnClose = new Button();
            label1 = new Label();
            label2 = new Label();
            label3 = new Label();
            lDeviceType = new Label();
            lCurVersion = new Label();
            lNewVersion = new Label();
            tbChangelog = new TextBox();
            SuspendLayout();

            btnUpdate.BackColor = SystemColors.Control;
            btnUpdate.Location = new Point(329, 420);
            btnUpdate.Name = "btnUpdate";
            btnUpdate.Size = new Size(75, 23);
            btnUpdate.TabIndex = 0;
            btnUpdate.Text = "Update";
            btnUpdate.UseVisualStyleBackColor = false;
            btnUpdate.Click += new EventHandler(btnUpdate_Click);

            btnClose.BackColor = SystemColors.Control;
            btnClose.Location = new Point(410, 420);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(75, 23);
            btnClose.TabIndex = 1;
            btnClose.Text = "Close";
            btnClose.UseVisualStyleBackColor = false;
            btnClose.Click += new EventHandler(btnClose_Click);

            label1.AutoSize = true;
            label1.ForeColor = SystemColors.ControlLight;
            label1.Location = new Point(15, 15);
            label1.Name = "label1";
            label1.Text = "Device:";

            label2.AutoSize = true;
            label2.ForeColor = SystemColors.ControlLight;
            label2.Location = new Point(15, 35);
            label2.Name = "label2";
            label2.Text = "Installed firmware:";

            label3.AutoSize = true;
            label3.ForeColor = SystemColors.ControlLight;
            label3.Location = new Point(15, 55);
            label3.Name = "label3";
            label3.Text = "Newest firmware:";

            lDeviceType.AutoSize = true;
            lDeviceType.ForeColor = SystemColors.ControlLight;
            lDeviceType.Location = new Point(133, 15);
            lDeviceType.Name = "lDeviceType";

            lCurVersion.AutoSize = true;
            lCurVersion.ForeColor = SystemColors.ControlLight;
            lCurVersion.Location = new Point(133, 35);
            lCurVersion.Name = "lCurVersion";

            lNewVersion.AutoSize = true;
            lNewVersion.ForeColor = SystemColors.ControlLight;
            lNewVersion.Location = new Point(133, 55);
            lNewVersion.Name = "lNewVersion";

            tbChangelog.Location = new Point(18, 80);
            tbChangelog.Multiline = true;
            tbChangelog.Name = "tbChangelog";
            tbChangelog.ReadOnly = true;
            tbChangelog.ScrollBars = ScrollBars.Both;
            tbChangelog.Size = new Size(467, 334);
            tbChangelog.TabStop = false;
            tbChangelog.WordWrap = false;

            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.ControlDarkDark;
            CancelButton = btnClose;
            ClientSize = new Size(500, 453);
            Controls.Add(tbChangelog);
            Controls.Add(lNewVersion);
            Controls.Add(lCurVersion);
            Controls.Add(lDeviceType);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(btnClose);
            Controls.Add(btnUpdate);
            MaximizeBox = false;
            Name = "FirmwareUpdateDialog";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Firmware Update";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
