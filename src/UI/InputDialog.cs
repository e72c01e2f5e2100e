/*
 * A small modal WinForms prompt that shows a message, pre-fills a default value and asks for a
 * signed decimal number. Key filtering allows digits, one minus sign and one decimal separator.
 * Apply, or Enter, closes with OK only when the box is not empty, and the caller then reads the
 * number through GetOffset.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Norvetor.MGBox;

namespace Norvetor.Common.UI
{
  internal class InputDialog : Form
  {
    private IContainer components;
    private Button btnApply;
    private Button btnCancel;
    private Label label1;
    private TextBox tbInput;

    internal InputDialog(string message, string defaultTextBoxValue)
    {
      InitializeComponent();
      label1.Text = message;
      ActiveControl = tbInput;
      tbInput.Text = defaultTextBoxValue;
      // Selecting the whole default text lets the first keystroke replace it.
      tbInput.SelectionStart = 0;
      tbInput.SelectionLength = tbInput.Text.Length;
      CenterToParent();
    }

    internal double GetOffset()
    {
      double result;
      if (double.TryParse(tbInput.Text, out result))
        return result;
      // Text that does not parse in the current culture yields -10000.0, for example a lone "-",
      // which Apply still accepts.
      return -10000.0;
    }

    private void btnApply_Click(object sender, EventArgs e)
    {
      if (!string.IsNullOrEmpty(tbInput.Text))
      {
        DialogResult = DialogResult.OK;
        Close();
      }
      else
      {
        MessageBox.Show(Program.RM.GetString("errorEmptyOffsetMessage"),
          Program.RM.GetString("titleEmptyOffset"), MessageBoxButtons.OK);
      }
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    private void tbInput_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Control characters such as Backspace and Ctrl+V pass unfiltered.
      if (char.IsControl(e.KeyChar))
        return;
      NumberFormatInfo currentInfo = NumberFormatInfo.CurrentInfo;
      char ch = Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
      if (!char.IsDigit(e.KeyChar) && e.KeyChar != '-' && e.KeyChar != ch)
        e.Handled = true;
      // This checks for an existing minus anywhere in the text, whatever the caret position.
      if (e.KeyChar == '-' && (sender as TextBox).Text.IndexOf('-') > -1)
        e.Handled = true;
      char separator = currentInfo.NumberDecimalSeparator[0];
      if (e.KeyChar == separator && (sender as TextBox).Text.IndexOf(separator) > -1)
        e.Handled = true;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      btnApply = new Button();
      btnCancel = new Button();
      label1 = new Label();
      tbInput = new TextBox();
      SuspendLayout();
      btnApply.DialogResult = DialogResult.None;
      btnApply.Location = new System.Drawing.Point(16, 55);
      btnApply.Name = "btnApply";
      btnApply.Size = new System.Drawing.Size(75, 23);
      btnApply.TabIndex = 0;
      btnApply.Text = Program.RM.GetString("btnApplyText");
      btnApply.UseVisualStyleBackColor = true;
      btnApply.Click += new EventHandler(btnApply_Click);
      btnCancel.DialogResult = DialogResult.Cancel;
      btnCancel.Location = new System.Drawing.Point(153, 55);
      btnCancel.Name = "btnCancel";
      btnCancel.Size = new System.Drawing.Size(75, 23);
      btnCancel.TabIndex = 1;
      btnCancel.Text = Program.RM.GetString("btnCancelText");
      btnCancel.UseVisualStyleBackColor = true;
      btnCancel.Click += new EventHandler(btnCancel_Click);

      label1.Font = new System.Drawing.Font(Font.FontFamily, 9.25f);
      label1.ForeColor = System.Drawing.SystemColors.ControlLight;
      label1.Location = new System.Drawing.Point(13, 7);
      label1.Name = "label1";
      label1.Size = new System.Drawing.Size(221, 19);
      label1.TabIndex = 2;
      label1.Text = Program.RM.GetString("inputDialogLabel");
      label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

      tbInput.BackColor = System.Drawing.SystemColors.Control;
      tbInput.Location = new System.Drawing.Point(16, 29);
      tbInput.Name = "tbInput";
      tbInput.Size = new System.Drawing.Size(212, 20);
      tbInput.TabIndex = 3;
      tbInput.KeyPress += new KeyPressEventHandler(tbInput_KeyPress);

      AcceptButton = btnApply;
      AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
      AutoScaleMode = AutoScaleMode.Font;
      BackColor = System.Drawing.SystemColors.ControlDarkDark;
      CancelButton = btnCancel;
      ClientSize = new System.Drawing.Size(240, 86);
      Controls.Add(tbInput);
      Controls.Add(label1);
      Controls.Add(btnCancel);
      Controls.Add(btnApply);
      FormBorderStyle = FormBorderStyle.FixedSingle;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "InputDialog";
      ShowIcon = false;
      Text = Program.RM.GetString("inputDialogTitle");
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
