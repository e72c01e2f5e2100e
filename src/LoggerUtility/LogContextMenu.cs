/*
 * Builds the log's right-click menu with Copy, Save and a Configure submenu that holds error and
 * warning color items. The copy and save handlers fetch the shared Logger from SingletonFactory
 * and read all its entries as one string. Copy puts that string on the clipboard, and Save writes
 * it to a chosen file. The color items open a picker seeded with the current setting, store any
 * picked color in application settings, and then refresh the logger's form.
 */
#region using Directives

using System;
using System.IO;
using System.Windows.Forms;
using Norvetor.Common.Factories;
using Color = System.Drawing.Color;

#endregion

namespace Norvetor.Common.LoggerUtility
{
    //
    //    LogContextMenu
    //    Encapsulates the context menu to be used by Logger.
    //
    internal class LogContextMenu : ContextMenuStrip
    {
        #region Private Members

        private ToolStripMenuItem Configure;
        private ToolStripMenuItem CopyToClipboard;
        private ToolStripMenuItem SaveToFile;
        private ToolStripMenuItem SetErrorColor;
        private ToolStripMenuItem SetWarningColor;

        #endregion

        #region Constructors

        internal LogContextMenu() => InitializeComponent();

        #endregion

        #region Private Methods

        private void CopyLogToClipboard(object sender, EventArgs e)
        {
            var encapsulatedLogger = SingletonFactory<Logger>.GetInstance();
            var logContents = encapsulatedLogger.GetLogEntriesAsString();

            Clipboard.SetDataObject(logContents);
        }

        /// <summary>
        /// Returns the chosen color, or Color.Empty when the dialog is closed without OK. Callers
        /// read Empty as "keep the current color".
        /// </summary>
        private Color GetNewFontColor(Color currentColor)
        {
            using (var dialog = new ColorDialog())
            {
                dialog.Color = currentColor;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    return dialog.Color;
                }
            }

            return Color.Empty;
        }

        /// <summary>
        /// The two color items are added only to Configure's dropdown, not to the top level. The
        /// separator splits the log actions from Configure.
        /// </summary>
        private void InitializeComponent()
        {
            SaveToFile = new ToolStripMenuItem();
            CopyToClipboard = new ToolStripMenuItem();
            SetErrorColor = new ToolStripMenuItem();
            SetWarningColor = new ToolStripMenuItem();
            Configure = new ToolStripMenuItem();

            SuspendLayout();
            //
            // SaveToFile
            //
            SaveToFile.Name = "SaveToFile";
            SaveToFile.Size = new System.Drawing.Size(90, 22);
            SaveToFile.Text = "Save...";
            SaveToFile.Click += SaveLogToFile;
            //
            // CopyToClipboard
            //
            CopyToClipboard.Name = "CopyToClipboard";
            CopyToClipboard.Size = new System.Drawing.Size(90, 22);
            CopyToClipboard.Text = "Copy";
            CopyToClipboard.Click += CopyLogToClipboard;
            //
            // SetErrorColor
            //
            SetErrorColor.Name = "SetErrorColor";
            SetErrorColor.Size = new System.Drawing.Size(100, 22);
            SetErrorColor.Text = "Err Color";
            SetErrorColor.Click += SetErrorColorHandler;
            //
            // SetWarningColor
            //
            SetWarningColor.Name = "SetWarningColor";
            SetWarningColor.Size = new System.Drawing.Size(100, 22);
            SetWarningColor.Text = "Warn Color";
            SetWarningColor.Click += SetWarningColorHandler;
            //
            // Configure
            //
            Configure.Name = "Configure";
            Configure.Size = new System.Drawing.Size(90, 22);

            Configure.DropDownItems.AddRange(new ToolStripItem[] {SetErrorColor, SetWarningColor});

            Configure.Text = "Configure";
            //
            // LogContextMenu
            //
            Items.AddRange(new ToolStripItem[]
            {
                CopyToClipboard, SaveToFile, new ToolStripSeparator(), Configure
            });

            Size = new System.Drawing.Size(129, 92);

            ResumeLayout(false);
        }

        private void SaveLogToFile(object sender, EventArgs e)
        {
            using (var dialog = new SaveFileDialog())
            {
                dialog.Filter = "Text|*.txt|Разширение лог файлов(*.log)|*.log";
                dialog.Title = "Save Log";

                dialog.ShowDialog();

                // Writes only when the dialog leaves a non-empty file name. File.WriteAllText
                // replaces any existing file.
                if (!string.IsNullOrEmpty(dialog.FileName))
                {
                    var encapsulatedLogger = SingletonFactory<Logger>.GetInstance();
                    var logContents = encapsulatedLogger.GetLogEntriesAsString();

                    File.WriteAllText(dialog.FileName, logContents);
                }
            }
        }

        private void SetErrorColorHandler(object sender, EventArgs e)
        {
            var color = GetNewFontColor(Properties.Settings.Default.logErrorColor);
            // A cancelled picker returns Empty, so the stored color stays the same, but the form
            // is still refreshed.
            if (color != Color.Empty)
            {
                Properties.Settings.Default.logErrorColor = color;
            }
            var encapsulatedLogger = SingletonFactory<Logger>.GetInstance();
            encapsulatedLogger.GetLogForm().Refresh();
        }

        private void SetWarningColorHandler(object sender, EventArgs e)
        {
            var color = GetNewFontColor(Properties.Settings.Default.logWarningColor);
            if (color != Color.Empty)
            {
                Properties.Settings.Default.logWarningColor = color;
            }
            var encapsulatedLogger = SingletonFactory<Logger>.GetInstance();
            encapsulatedLogger.GetLogForm().Refresh();
        }

        #endregion
    }
}
