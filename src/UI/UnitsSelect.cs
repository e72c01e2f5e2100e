/*
 * Combo box bound to every DataUnits value, selecting the one passed to Init.
 */
using System;
using System.Windows.Forms;
using Norvetor.Common.Device;

namespace Norvetor.Common.UI
{
    class UnitsSelect : NorvetorComboBox
    {
        internal void Init(DataUnits current)
        {
            DataSource = Enum.GetValues(typeof(DataUnits));
            SelectedItem = current;
        }
    }
}
