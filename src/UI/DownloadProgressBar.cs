using System;
using System.Drawing;
using System.Windows.Forms;
using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;
using Norvetor.Common.Update;

namespace Norvetor.Common.UI
{
    /// <summary>
    /// Follows the updater's download percentages and closes when the download is complete.
    /// </summary>
    internal class DownloadProgressBar : Form
    {
        private ProgressBar pbDownload;

        internal DownloadProgressBar()
        {
            InitializeComponent();
            // The handle is created before registering, so a download that completes before the
            // form is shown can still queue its Close.
            IntPtr handle = this.Handle;
            SingletonFactory<EventRegistry>.GetInstance().RegisterEventConsumer(typeof(UpdaterEventArgs), UpdaterEvent);
        }

        private void DownloadProgressBar_FormClosing(object sender, FormClosingEventArgs e)
        {
            SingletonFactory<EventRegistry>.GetInstance().UnregisterEventConsumer(typeof(UpdaterEventArgs), UpdaterEvent);
        }

        private void UpdaterEvent(EventArgs e)
        {
            UpdaterEventArgs args = (UpdaterEventArgs)e;

            // The bar is already gone when the application has closed for the update it launched.
            if (!IsHandleCreated)
            {
                return;
            }

            if (UpdaterChangeEvents.Changed.Equals(args.Message))
            {
                BeginInvoke(new MethodInvoker(() => pbDownload.Value = args.DownloadPercentage));
            }
            else if (UpdaterChangeEvents.Complete.Equals(args.Message))
            {
                BeginInvoke(new MethodInvoker(Close));
            }
        }

        private void InitializeComponent()
        {
            pbDownload = new ProgressBar();
            SuspendLayout();

            pbDownload.Location = new Point(12, 12);
            pbDownload.Name = "pbDownload";
            pbDownload.Size = new Size(360, 23);
            pbDownload.TabIndex = 0;

            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.ControlDarkDark;
            ClientSize = new Size(384, 47);
            Controls.Add(pbDownload);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DownloadProgressBar";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Downloading...";
            FormClosing += new FormClosingEventHandler(DownloadProgressBar_FormClosing);
            ResumeLayout(false);
        }
    }
}
