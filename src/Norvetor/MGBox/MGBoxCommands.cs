/*
 * Holds the MGBox device commands as static DeviceCommand fields, each built in the static
 * constructor from a string obtained by passing an integer to GetString. Both constructors call
 * Construct before doing anything else, and the instance constructor then hands the new object to
 * zsR.
 */
using Norvetor.Common.Device.DeviceCommands;
using System.Runtime.CompilerServices;

namespace Norvetor.MGBox
{
    partial class MGBoxCommands : CommonCommands
    {
        /// <summary>
        /// These fields are not readonly and stay null until the static constructor assigns each of
        /// them once.
        /// </summary>
        internal static DeviceCommand GetInitalTimeSync, GPSOff, GPSOn, GetMountFW, GetMountModel, Pulse, Reboot, RebootGPS, SendGPSToMount, SendMeteoToMount, SetGPSMode, UpdateSensorData;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MGBoxCommands() : base()
        {
            // Construct runs first in both constructors, here ahead of zsR(this).
            Construct();
            zsR(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static MGBoxCommands()
        {
            Construct();
            GetInitalTimeSync = new DeviceCommand((string)GetString(664));
            GetMountFW = new DeviceCommand((string)GetString(678));
            GetMountModel = new DeviceCommand((string)GetString(692));
            GPSOff = new DeviceCommand((string)GetString(706));
            GPSOn = new DeviceCommand((string)GetString(722));
            Pulse = new DeviceCommand((string)GetString(736));
            Reboot = new DeviceCommand((string)GetString(750));
            RebootGPS = new DeviceCommand((string)GetString(766));
            SendGPSToMount = new DeviceCommand((string)GetString(788));
            SendMeteoToMount = new DeviceCommand((string)GetString(796));
            SetGPSMode = new DeviceCommand((string)GetString(804));
            UpdateSensorData = new DeviceCommand((string)GetString(822));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Construct()
        {
            cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.cY46Wz();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetString(int c)
        {
            return btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(c);
        }
    }
}
