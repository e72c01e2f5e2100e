/*
 * A combo box whose background starts as the system control color.
 */
using System.Drawing;
using System.Windows.Forms;


namespace Norvetor.Common.UI
{
    internal class NorvetorComboBox : ComboBox

    {
        internal NorvetorComboBox()
        {
            this.BackColor = SystemColors.Control;
        }
    }
}
