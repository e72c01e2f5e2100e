using System;
using System.Linq;
using Norvetor.Common.Device;
using Norvetor.Common.Utilities;

namespace Norvetor.Common.UI
{
    class DataSourceSelect : NorvetorComboBox
    {
        internal void Init(ConnectionMode current)
        {
            // Lists the description of every connection mode, then preselects the current one.
            Items.AddRange(Enum.GetValues(typeof(ConnectionMode)).Cast<ConnectionMode>().Select(m => (object)m.GetDescriptionFromEnum()).ToArray());
            SelectedItem = current.GetDescriptionFromEnum();
        }
    }
}
