/*
 * Constructs a form whose size, icon, name and background come from InitializeComponent.
 */
using System.Windows.Forms;

namespace Norvetor.Common.UI
{
    internal partial class NorvetorForm : Form
    {
        internal NorvetorForm()
        {
            InitializeComponent();
        }
    }
}
