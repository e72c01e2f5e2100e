using System.Drawing;
using System.Windows.Forms;

namespace Norvetor.Common.UI
{
    /// <summary>
    /// Label that starts with the dark ControlDarkDark back color and light text.
    /// </summary>
    internal class NorvetorLabel : Label
    {
        internal NorvetorLabel()
        {
            this.BackColor = SystemColors.ControlDarkDark;
            this.ForeColor = SystemColors.ControlLight;
        }
    }
}
