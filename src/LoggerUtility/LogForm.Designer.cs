using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;
using Norvetor.Common.Properties;
using Norvetor.Common.Utilities;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norvetor.Common.LoggerUtility 
{
    internal partial class LogForm 
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.btnClose = new System.Windows.Forms.Button();
            this.lbLog = new System.Windows.Forms.ListBox();
            this.cbDebug = new System.Windows.Forms.CheckBox();
            this.cbLogAutoSave = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(576, 309);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lbLog
            // 
            this.lbLog.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.lbLog.BackColor = SystemColors.ControlDarkDark;
            this.lbLog.DrawMode = DrawMode.OwnerDrawVariable;
            this.lbLog.FormattingEnabled = true;
            this.lbLog.IntegralHeight = false;
            this.lbLog.Location = new System.Drawing.Point(13, 13);
            this.lbLog.Name = "lbLog";
            this.lbLog.Size = new System.Drawing.Size(638, 290);
            this.lbLog.TabIndex = 1;
            this.lbLog.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbLog_DrawItem);
            this.lbLog.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.lbLog_MeasureItem);
            this.lbLog.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBox_MouseUp);
            this.lbLog.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.lbLog_MouseWheel);
            // 
            // cbDebug
            // 
            this.cbDebug.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.cbDebug.AutoSize = true;
            this.cbDebug.ForeColor = SystemColors.ControlLight;
            this.cbDebug.Location = new System.Drawing.Point(89, 313);
            this.cbDebug.Name = "cbDebug";
            this.cbDebug.Size = new System.Drawing.Size(58, 17);
            this.cbDebug.TabIndex = 5;
            this.cbDebug.Text = "Debug";
            this.cbDebug.UseVisualStyleBackColor = true;
            this.cbDebug.CheckedChanged += new System.EventHandler(this.cbDebug_CheckedChanged);
            // 
            // cbLogAutoSave
            // 
            this.cbLogAutoSave.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.cbLogAutoSave.AutoSize = true;
            this.cbLogAutoSave.ForeColor = SystemColors.ControlLight;
            this.cbLogAutoSave.Location = new System.Drawing.Point(12, 313);
            this.cbLogAutoSave.Name = "cbLogAutoSave";
            this.cbLogAutoSave.Size = new System.Drawing.Size(71, 17);
            this.cbLogAutoSave.TabIndex = 6;
            this.cbLogAutoSave.Text = "Autosave";
            this.cbLogAutoSave.UseVisualStyleBackColor = true;
            this.cbLogAutoSave.CheckedChanged += new System.EventHandler(this.cbLogAutoSave_CheckedChanged);
            // 
            // LogForm
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = SystemColors.ControlDarkDark;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(663, 340);
            this.Controls.Add(this.cbLogAutoSave);
            this.Controls.Add(this.cbDebug);
            this.Controls.Add(this.lbLog);
            this.Controls.Add(this.btnClose);
            this.Icon = ((System.Drawing.Icon)(Resources.Workbench_Debug));
            this.Name = "Log";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Application Log";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Log_FormClosing);
            this.Load += new System.EventHandler(this.Log_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.ListBox lbLog;
        private System.Windows.Forms.CheckBox cbDebug;
        private System.Windows.Forms.CheckBox cbLogAutoSave;
    }
}
