/*
 * Shows an update prompt with the current and new version strings and a read-only changelog,
 * offering Install and Close buttons. The constructor builds the controls, fills them from its
 * arguments and subscribes UpdaterEvent to the shared EventRegistry singleton. FormClosing removes
 * that subscription, so every way the window closes drops it: either button, the Escape key, or
 * UpdaterEvent itself. The button's DialogResult, Yes for Install and No for Close, records which
 * choice closed the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norvetor.Common.Factories;
using Norvetor.Common.Update;
using System.Runtime.CompilerServices;
using Norvetor.Common.Eventing;

namespace Norvetor.Common.UI
{
    internal partial class AutoUpdaterDialog : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnInstall;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lCurVersion;
        private System.Windows.Forms.Label lNewVersion;
        private System.Windows.Forms.TextBox tbChangelog;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal AutoUpdaterDialog(string curVersion, string newVersion, string changeLog)
        {
            TIR(this);
            InitializeComponent();
            lCurVersion.Text = curVersion;
            lNewVersion.Text = newVersion;
            tbChangelog.Text = changeLog;
            btnInstall.Focus();
            // The subscription is added after the labels are filled, so the handler never runs
            // against uninitialized controls; it stays until FormClosing removes it.
            SingletonFactory<EventRegistry>.GetInstance().RegisterEventConsumer(ResolveType(33554488), new Action<EventArgs>(UpdaterEvent));
            CenterToScreen();
        }

        private static string GetText(int id)
        {
            return (string)btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(id);
        }

        private static Type ResolveType(int token)
        {
            return Type.GetTypeFromHandle(JIeEb4un8IMKPGyRAi.M3rVYw9C4dON5ByYfI.bY46gG(token));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AutoUpdaterDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Unregistering passes a new delegate for the same method and instance, not the one
            // passed at registration.
            SingletonFactory<EventRegistry>.GetInstance().UnregisterEventConsumer(ResolveType(33554488), new Action<EventArgs>(UpdaterEvent));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnInstall_Click(object sender, EventArgs e)
        {
            // Both buttons are disabled first so nothing can be clicked again while the form
            // closes with DialogResult Yes.
            btnInstall.Enabled = false;
            btnClose.Enabled = false;
            Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdaterEvent(EventArgs e)
        {
            // The cast throws InvalidCastException if another EventArgs type is delivered.
            var data = (UpdaterEventArgs)e;
            if (GetText(5454).Equals(data.Message))
            {
                // The event may be raised off the UI thread, and Invoke runs Close on the thread
                // that owns the form.
                Invoke(new MethodInvoker(delegate
                {
                    Close();
                }));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// CancelButton is btnClose, so Escape runs btnClose_Click.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(ResolveType(33554510));
            btnInstall = new Button();
            btnClose = new Button();
            label1 = new Label();
            label2 = new Label();
            label3 = new Label();
            lCurVersion = new Label();
            lNewVersion = new Label();
            tbChangelog = new TextBox();
            SuspendLayout();

            btnInstall.BackColor = SystemColors.Control;
            btnInstall.DialogResult = System.Windows.Forms.DialogResult.Yes;
            btnInstall.Location = new System.Drawing.Point(329, 420);
            btnInstall.Name = GetText(10696);
            btnInstall.Size = new Size(75, 23);
            btnInstall.TabIndex = 2;
            btnInstall.Text = GetText(10720);
            btnInstall.UseVisualStyleBackColor = false;
            btnInstall.Click += new EventHandler(this.btnInstall_Click);

            btnClose.BackColor = SystemColors.Control;
            btnClose.DialogResult = System.Windows.Forms.DialogResult.No;
            btnClose.Location = new Point(410, 420);
            btnClose.Name = GetText(140);
            btnClose.Size = new Size(75, 23);
            btnClose.TabIndex = 3;
            btnClose.Text = GetText(160);
            btnClose.UseVisualStyleBackColor = false;
            btnClose.Click += new EventHandler(this.btnClose_Click);

            label1.AutoSize = true;
            label1.Font = new Font(GetText(174), 20.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label1.ForeColor = SystemColors.ControlLight;
            label1.Location = new Point(12, 9);
            label1.Name = GetText(248);
            label1.Size = new Size(308, 31);
            label1.TabIndex = 4;
            label1.Text = GetText(10738);

            label2.AutoSize = true;
            label2.Font = new Font(GetText(174), 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label2.ForeColor = SystemColors.ControlLight;
            label2.Location = new Point(15, 53);
            label2.Name = GetText(3442);
            label2.Size = new Size(112, 13);
            label2.TabIndex = 5;
            label2.Text = GetText(10786);

            label3.AutoSize = true;
            label3.Font = new Font(GetText(174), 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label3.ForeColor = SystemColors.ControlLight;
            label3.Location = new Point(179, 53);
            label3.Name = GetText(3648);
            label3.Size = new Size(81, 13);
            label3.TabIndex = 6;
            label3.Text = GetText(10830);

            lCurVersion.AutoSize = true;
            lCurVersion.ForeColor = SystemColors.ControlLight;
            lCurVersion.Location = new Point(133, 53);
            lCurVersion.Name = GetText(10858);
            lCurVersion.Size = new Size(40, 13);
            lCurVersion.TabIndex = 7;
            lCurVersion.Text = GetText(10884);

            lNewVersion.AutoSize = true;
            lNewVersion.ForeColor = SystemColors.ControlLight;
            lNewVersion.Location = new Point(266, 53);
            lNewVersion.Name = GetText(10902);
            lNewVersion.Size = new Size(40, 13);
            lNewVersion.TabIndex = 8;
            lNewVersion.Text = GetText(10884);

            tbChangelog.Location = new Point(18, 69);
            tbChangelog.Multiline = true;
            tbChangelog.Name = GetText(10928);
            tbChangelog.ReadOnly = true;
            tbChangelog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            tbChangelog.Size = new Size(467, 345);
            tbChangelog.TabIndex = 10;
            tbChangelog.TabStop = false;
            tbChangelog.WordWrap = false;

            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = SystemColors.ControlDarkDark;
            CancelButton = btnClose;
            ClientSize = new Size(500, 453);
            Controls.Add(tbChangelog);
            Controls.Add(lNewVersion);
            Controls.Add(lCurVersion);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(btnClose);
            Controls.Add(btnInstall);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(GetText(580))));
            this.MaximizeBox = false;
            this.Name = GetText(10954);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = GetText(10992);
            this.FormClosing += new FormClosingEventHandler(this.AutoUpdaterDialog_FormClosing);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
