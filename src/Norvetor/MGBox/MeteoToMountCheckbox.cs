/*
 * Ties a checkbox to the SendMeteoToMount setting in both directions. A change in the checked
 * state queues a device command. An incoming PCALDto sets the checkbox from its SendMeteoToMount
 * value.
 */
using Norvetor.Common.Device;
using Norvetor.Common.Factories;
using Norvetor.Common.UI;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Norvetor.MGBox
{
    public class MeteoToMountCheckbox : NorvetorCheckBox
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MeteoToMountCheckbox()
          : base()
        {
            label = (string)MGBoxConstants.GetString(2920);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void CheckedStateChanged(object sender, EventArgs e)
        {
            this.lastClick = DateTime.Now;
            // Checked is sent as 1 and unchecked as 0, through the shared CommandQueue singleton
            // rather than directly.
            SingletonFactory<CommandQueue>.GetInstance().AddCommand(MGBoxCommands.SendMeteoToMount.GetCommand(this.Checked ? 1 : 0));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void UpdateCheckboxState(PCALDto dto)
        {
            // When called off the UI thread, the update is posted with BeginInvoke, which returns
            // without waiting for it to run.
            if (this.InvokeRequired)
                this.BeginInvoke(new MethodInvoker(() => this.SetCheckboxState(dto.SendMeteoToMount)));
            else
                this.SetCheckboxState(dto.SendMeteoToMount);
        }
    }
}
