using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Norvetor.Common.UI
{
	partial class NorvetorForm
	{
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NorvetorForm));
			SuspendLayout();
            Set_Size(this, GetSize());
            SetIcon(this, GetObject(resources, "FORM_ICON"));
            SetName(this, "FORM_NAME");
		    ResumeLayout(false);
            SetColor(this, GetColor());
		}

        #region STL_Calls

        internal static Color GetColor() { return SystemColors.ControlDarkDark; }

        internal static void SetColor(object c, Color d) { ((Control)c).BackColor = d; }

        internal static void SetName(object c, object d) { ((Control)c).Name = (string)d; }

        internal static void SetIcon(object c, object d) { ((Form)c).Icon = (System.Drawing.Icon)d; }

        internal static object GetObject(object c, object d) { return ((System.Resources.ResourceManager)c).GetObject((string)d); }

        internal static void Set_Size(object c, System.Drawing.Size d) { ((Form)c).ClientSize = d; }

        internal static System.Drawing.Size GetSize() { return new System.Drawing.Size(555, 355); }
        #endregion
    }
}
