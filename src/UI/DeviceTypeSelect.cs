/*
 * Combo box of device types: when the product name contains the MBox resource text it offers only
 * MBox, otherwise every type above None, shown by its description, then it selects the caller's
 * current type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Norvetor.Common.Device;
using Norvetor.Common.Properties;
using Norvetor.Common.Utilities;

namespace Norvetor.Common.UI
{
    class DeviceTypeSelect: NorvetorComboBox
    {
        internal void Init(DeviceType current)
        {
            var dict = new Dictionary<string, string>();
            if (Application.ProductName.Contains(Resources.MBox))
            {
                DataSource = Enum.GetValues(typeof(DeviceType)).Cast<DeviceType>().Where(d => d == DeviceType.MBox).ToArray();
            }
            else
            {
                Enum.GetValues(typeof(DeviceType)).Cast<DeviceType>().Where(d => d > DeviceType.None).ToList().ForEach(e => dict.Add(e.ToString(), e.GetDescriptionFromEnum()));

                DisplayMember = Resources.ValueKey;
                ValueMember = Resources.KeyKey;
                DataSource = new BindingSource(dict, null);
            }
            
            // Picks the pair whose key parses back to current; with no match, or with the empty
            // dictionary left by the MBox branch, this is the default pair.
            SelectedItem = dict.SingleOrDefault(p => Enum.Parse(typeof(DeviceType), p.Key).Equals(current));
        }
    }
}
