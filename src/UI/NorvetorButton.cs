/*
 * Gives a Button a dark system background when it is built and keeps visual-style back colour on.
 * The static helpers cast a plain object to the control type before each property is set.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Norvetor.Common.UI
{
    internal class NorvetorButton : Button
    {
        internal NorvetorButton()
        {
            SetBackColor(this, GetBackColor());
            Set_UseVisualStyleBackColor(this, true);
        }

        #region STL_Calls

        internal static Color GetBackColor() { return SystemColors.ControlDarkDark; }

        internal static void SetBackColor(object c, Color d) { ((Control)c).BackColor = d; }

        internal static void Set_UseVisualStyleBackColor(object c, bool d) { ((ButtonBase)c).UseVisualStyleBackColor = d; }

        #endregion
    }
}
