using System.IO.Ports;
using Norvetor.Common.Device.Serial;

namespace Norvetor.Common.UI
{
    class SerialPortComboBox : NorvetorComboBox
    {
        internal void Init(string current)
        {
            // The auto-detect entry comes first, then every serial port the system lists.
            Items.Add(SerialPortProperties.AutoDetectName);
            Items.AddRange(SerialPort.GetPortNames());
            SelectedItem = current;
        }
    }
}
