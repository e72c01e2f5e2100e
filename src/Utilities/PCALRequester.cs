/*
 * Polls for calibration values by queuing a calibration command every five seconds while the
 * shared data provider reports a connection.
 */
using System.Runtime.CompilerServices;
using System.Threading;
using Norvetor.Common.Device;
using Norvetor.Common.Device.DeviceCommands;
using Norvetor.Common.Factories;

namespace Norvetor.Common.Utilities
{
    internal partial class PCALRequester
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void RequestPCALData()
        {
            // The loop has no exit condition, so RequestPCALData occupies its calling thread
            // indefinitely.
            while (true)
            {
                if (SingletonFactory<DataProvider>.GetInstance().IsConnected())
                {
                    SingletonFactory<CommandQueue>.GetInstance().AddCommand(CommonCommands.GetCalibrationValues.GetCommand());
                }
                // Sleeping happens whether or not a connection exists, so a new connection is
                // noticed within about five seconds.
                Thread.Sleep(5000);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PCALRequester()
        {
            cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.cY46Wz();
            Pu4(this);
        }
    }
}
