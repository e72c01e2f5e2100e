/*
 * Label for editing a calibration offset by double-click: if the shared data provider reports a
 * connection, a dialog prefilled with the label's numeric text asks for a value, which is logged
 * and turned into a device command on the shared command queue.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Norvetor.Common.Device;
using Norvetor.Common.Device.DeviceCommands;
using Norvetor.Common.Factories;
using Norvetor.Common.LoggerUtility;
using Norvetor.Common.Properties;
using Norvetor.Common.Utilities;

namespace Norvetor.Common.UI
{
    class OffsetLabel : NorvetorLabel
    {
        internal DeviceCommand DeviceCommand { get; set; }
        internal OffsetType OffsetType { get; set; }

        internal OffsetLabel()
        {
            this.MouseDoubleClick += EnterOffsetValue;
        }

        #region Methods

        /// <summary>
        /// Maps the three calibration commands to their unit strings for the log line; any other
        /// command gives an empty string.
        /// </summary>
        static string GetDescription(object command)
        {
            if (command.Equals(CommonCommands.SetTemperatureCalibration))
            {
                return Resources.OffsetUnits;
            }

            if (command.Equals(CommonCommands.SetPressureCalibration))
            {
                return Resources.PressureOffsetUnits;
            }

            if (command.Equals(CommonCommands.SetHumidityCalibration))
            {
                return Resources.HumidityOffsetUnits;
            }

            return string.Empty;
        }
        
        void EnterOffsetValue(object sender, MouseEventArgs e)
        {
            if (!SingletonFactory<DataProvider>.GetInstance().IsConnected())
            {
                return;
            }
            
            var inputDialog = new InputDialog(OffsetType.GetDescriptionFromEnum(), GetNumbers()); 
            
            if (inputDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            
            Logger.LogInfo(string.Format(Resources.SetOffsetCommand, GetDescription(DeviceCommand), inputDialog.GetOffset()), LogCategory.General);
            // The entered offset is scaled by ten before the command is built, so an offset of 2
            // is sent as 20.
            var command = DeviceCommand.GetCommand(inputDialog.GetOffset() * 10);
            
            SingletonFactory<CommandQueue>.GetInstance().AddCommand(command);
        }
        
        string GetNumbers()
        {
            // Keeps only digits and dots, so a text of "12.5 °C" yields "12.5".
            return new string(Text.Where(c => char.IsDigit(c) || '.'.Equals(c)).ToArray());
        }
        
        #endregion Methods 
    }
}
