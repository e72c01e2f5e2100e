/*
 * Shows the application log in a resizable window whose list is owner-drawn with severity colors,
 * and whose font size can be zoomed with Ctrl and the mouse wheel. ShowLogWindow moves to the
 * form's thread to show the window and subscribe LogChanged to the event registry for
 * LogEventArgs, then queues a full reload from the Logger singleton. Hiding the window
 * unsubscribes it. While subscribed, each new or modified entry is queued onto the list's thread,
 * where it is inserted at the top or replaces the top row. Window position, size, font size and
 * both checkbox choices live in the application settings.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;
using Norvetor.Common.Properties;
using Norvetor.Common.Utilities;

namespace Norvetor.Common.LoggerUtility
{
  internal partial class LogForm : Form
  {
    private ContextMenuStrip contextMenu;
    private bool autoSave;

    internal bool AutoSave
    {
      get { return autoSave; }
      set { autoSave = value; }
    }

    internal LogForm()
    {
      InitializeComponent();
      // The list font starts at the saved size; lbLog_MouseWheel changes it later.
      this.lbLog.Font = new Font(this.lbLog.Font.FontFamily, Settings.Default.logFontSize);
      this.contextMenu = new LogContextMenu();
      // Create the window handle so that Invoke can be used before the form is first shown.
      IntPtr handle = this.Handle;
    }

    /// <summary>
    /// Writes all pending setting changes to storage, including location and size that were only
    /// assigned in memory on hide or close.
    /// </summary>
    internal void Cleanup()
    {
      Settings.Default.Save();
    }

    /// <summary>
    /// Invoke blocks until the show or hide has run on the form's thread. RefreshLogInformation
    /// then only queues the reload, so the reload runs after subscription.
    /// </summary>
    internal void ShowLogWindow(
      bool show)
    {
      if (show)
      {
        this.Invoke(new System.Windows.Forms.MethodInvoker(this.ShowAndSubscribe));
        this.RefreshLogInformation();
      }
      else
      {
        this.Invoke(new System.Windows.Forms.MethodInvoker(this.HideAndUnsubscribe));
      }
    }

    private void btnClose_Click(
      object sender,
      EventArgs e)
    {
      // These values are held in memory only until a later Settings.Save.
      Settings.Default.logWindowLocation = this.Location;
      Settings.Default.logWindowSize = this.Size;
      this.Hide();
    }

    private void cbDebug_CheckedChanged(
      object sender,
      EventArgs e)
    {
      // Persists the choice and rebuilds the whole list so existing debug rows appear or vanish.
      Settings.Default.showDebugMessagesInLogWindow = this.cbDebug.Checked;
      Settings.Default.Save();
      this.RefreshLogInformation();
    }

    private void cbLogAutoSave_CheckedChanged(
      object sender,
      EventArgs e)
    {
      Settings.Default.autoSaveLog = this.cbLogAutoSave.Checked;
      Settings.Default.Save();
      // When checked, the log file goes in the log folder. When unchecked, the path is cleared by
      // passing null.
      if (this.cbLogAutoSave.Checked)
      {
        Logger.SetLogFilePath(Path.Combine(
          FolderInformation.GetLogFolderPath(),
          FolderInformation.LogFilename));
      }
      else
      {
        Logger.SetLogFilePath(null);
      }
    }

    /// <summary>
    /// Returns true only if the form's full rectangle fits inside one screen's working area, so a
    /// window spanning two monitors or partly off-screen counts as not on screen.
    /// </summary>
    private bool IsOnScreen(
      System.Windows.Forms.Form form)
    {
      Screen[] allScreens = System.Windows.Forms.Screen.AllScreens;
      for (int index = 0; index < allScreens.Length; ++index)
      {
        Screen screen = allScreens[index];
        System.Drawing.Rectangle formBounds = new System.Drawing.Rectangle(form.Left, form.Top, form.Width, form.Height);
        System.Drawing.Rectangle workingArea = screen.WorkingArea;
        if (workingArea.Contains(formBounds))
          return true;
      }
      return false;
    }

    private void lbLog_DrawItem(
      object sender,
      DrawItemEventArgs e)
    {
      // The index is negative when there is no item to draw, for example when the list is empty.
      if (e.Index < 0)
        return;
      e.DrawBackground();
      Graphics graphics = e.Graphics;
      LogItem item = (LogItem) ((ListBox) sender).Items[e.Index];
      // Notice is bold in the light system color, Warning and Error use the colors from the
      // settings, and every other severity is plain light text.
      if (item.Severity == LogSeverity.Notice)
      {
        graphics.DrawString(
          item.LogText,
          new Font(e.Font.FontFamily, e.Font.Size, FontStyle.Bold),
          new SolidBrush(SystemColors.ControlLight),
          new PointF(e.Bounds.X, e.Bounds.Y));
      }
      else if (item.Severity == LogSeverity.Warning)
      {
        graphics.DrawString(
          item.LogText,
          e.Font,
          new SolidBrush(Settings.Default.logWarningColor),
          new PointF(e.Bounds.X, e.Bounds.Y));
      }
      else if (item.Severity == LogSeverity.Error)
      {
        graphics.DrawString(
          item.LogText,
          e.Font,
          new SolidBrush(Settings.Default.logErrorColor),
          new PointF(e.Bounds.X, e.Bounds.Y));
      }
      else
      {
        graphics.DrawString(
          item.LogText,
          e.Font,
          new SolidBrush(SystemColors.ControlLight),
          new PointF(e.Bounds.X, e.Bounds.Y));
      }
      e.DrawFocusRectangle();
    }

    private void lbLog_MeasureItem(
      object sender,
      MeasureItemEventArgs e)
    {
      int padding = 0;
      if (Settings.Default.logFontSize >= 11.75)
        padding = 2;
      if (Settings.Default.logFontSize >= 14.25)
        padding = 3;
      // Row height follows the font size. For example, 8.25 gives 8+7+0=15, 12 gives 12+7+2=21,
      // and 15 gives 15+7+3=25.
      e.ItemHeight = (int) Settings.Default.logFontSize + 7 + padding;
    }

    private void lbLog_MouseWheel(
      object sender,
      EventArgs e)
    {
      // Without Ctrl, the wheel scrolls the list as usual. With Ctrl, marking the event handled
      // stops the scroll and the wheel zooms instead.
      if (!ModifierKeys.HasFlag(Keys.Control))
        return;
      ((HandledMouseEventArgs) e).Handled = true;
      float step = 0.5f;
      // Each notch changes the size by 0.5; shrinking stops once another step would reach zero, so
      // 0.5 is the smallest size.
      if (((HandledMouseEventArgs) e).Delta >= 0)
        Settings.Default.logFontSize = Settings.Default.logFontSize + step;
      else if (Settings.Default.logFontSize - step > 0f)
        Settings.Default.logFontSize = Settings.Default.logFontSize - step;
      // The old font is disposed only after the list holds the new one.
      Font font = this.lbLog.Font;
      this.lbLog.Font = new Font(this.lbLog.Font.FontFamily, Settings.Default.logFontSize);
      font.Dispose();
      this.lbLog.Refresh();
    }

    private void listBox_MouseUp(
      object sender,
      MouseEventArgs e)
    {
      if (e.Button != MouseButtons.Right)
        return;
      this.contextMenu.Show((Control) sender, e.Location);
    }

    private void Log_FormClosing(
      object sender,
      FormClosingEventArgs e)
    {
      // A user close only hides the form, so it can be shown again. Any other close reason lets it
      // close after keeping its bounds.
      if (e.CloseReason == CloseReason.UserClosing)
      {
        this.Hide();
        e.Cancel = true;
      }
      else
      {
        Settings.Default.logWindowLocation = this.Location;
        Settings.Default.logWindowSize = this.Size;
      }
    }

    private void Log_Load(
      object sender,
      EventArgs e)
    {
      this.Location = Settings.Default.logWindowLocation;
      // The saved size is kept only if the saved location fits one screen and is not at or left of
      // and above the origin. Otherwise the form is centered at 680 by 380.
      if (this.IsOnScreen(this))
      {
        System.Drawing.Point location = this.Location;
        if (location.X > 0 || location.Y > 0)
        {
          this.Size = Settings.Default.logWindowSize;
          return;
        }
      }
      this.CenterToScreen();
      this.WindowState = FormWindowState.Normal;
      this.Size = new System.Drawing.Size(680, 380);
    }

    private void LogChanged(EventArgs e)
    {
      // The context carries the form and event into the parameterless delegate queued by
      // BeginInvoke.
      LogChangeContext context = new LogChangeContext();
      context.form = this;
      context.args = (LogEventArgs) e;
      // Debug entries are dropped while the Debug box is unchecked. Messages that are neither new
      // nor modified are ignored.
      if (context.args.Item.Severity == LogSeverity.Debug && !this.cbDebug.Checked)
        return;
      if (LogChangeEvents.LogNewEntry.Equals(context.args.Message))
      {
        this.lbLog.BeginInvoke(new MethodInvoker(context.InsertItem));
      }
      else if (LogChangeEvents.LogModified.Equals(context.args.Message))
      {
        this.lbLog.BeginInvoke(new MethodInvoker(context.ReplaceItem));
      }
    }

    private void ShowAndSubscribe()
    {
      this.Show();
      this.BringToFront();
      // Setting Checked raises the CheckedChanged handlers only when the value changes. That can
      // save settings, reload the list or set the log file path before subscribing.
      this.cbDebug.Checked = Settings.Default.showDebugMessagesInLogWindow;
      this.cbLogAutoSave.Checked = Settings.Default.autoSaveLog;
      SingletonFactory<EventRegistry>.GetInstance().RegisterEventConsumer(typeof(LogEventArgs), new Action<EventArgs>(this.LogChanged));
    }

    private void HideAndUnsubscribe()
    {
      Settings.Default.logWindowLocation = this.Location;
      Settings.Default.logWindowSize = this.Size;
      this.Hide();
      SingletonFactory<EventRegistry>.GetInstance().UnregisterEventConsumer(typeof(LogEventArgs), new Action<EventArgs>(this.LogChanged));
    }

    private void ReloadLogItems()
    {
      this.lbLog.Items.Clear();
      // The Logger filters out debug items when the box is unchecked.
      object[] items = SingletonFactory<Logger>.GetInstance().GetAllLogItems(this.cbDebug.Checked).ToArray();
      this.lbLog.Items.AddRange(items);
      this.lbLog.Invalidate();
    }

    private sealed class LogChangeContext
    {
      public LogEventArgs args;
      public LogForm form;

      internal void InsertItem()
      {
        // The check is repeated because the box may be toggled between queuing and running.
        if (this.args.Item.Severity == LogSeverity.Debug && !this.form.cbDebug.Checked)
          return;
        this.form.lbLog.Items.Insert(0, this.args.Item);
        // Past the limit, the row at the limit index is removed only if it is a debug entry. So at
        // most one row goes per insert, and older non-debug rows stay.
        if (this.form.lbLog.Items.Count <= Logger.MAX_DEBUG_LOG_ITEMS)
          return;
        if (((LogItem) this.form.lbLog.Items[Logger.MAX_DEBUG_LOG_ITEMS]).Severity == LogSeverity.Debug)
          this.form.lbLog.Items.RemoveAt(Logger.MAX_DEBUG_LOG_ITEMS);
      }

      internal void ReplaceItem()
      {
        this.form.ReplaceLogLine(this.args.Item);
      }
    }

    private void RefreshLogInformation()
    {
      this.lbLog.BeginInvoke(new System.Windows.Forms.MethodInvoker(this.ReloadLogItems));
    }

    private void ReplaceLogLine(
      LogItem li)
    {
      // Modified entries replace row 0, the row where InsertItem puts the newest entry. Only that
      // row's rectangle is redrawn.
      this.lbLog.Items[0] = li;
      this.lbLog.Invalidate(this.lbLog.GetItemRectangle(0));
    }

    protected override void Dispose(
      bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }
  }
}
