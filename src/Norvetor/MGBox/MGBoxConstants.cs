/*
 * Provides three status strings as static readonly fields, which the static constructor fills
 * through GetString after calling Construct; being readonly, they cannot be reassigned after that.
 */
using System.Runtime.CompilerServices;

namespace Norvetor.MGBox
{
    static class MGBoxConstants
    {
        internal static readonly string DeviceConnected, NotAvailable, WaitingForDevice;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static MGBoxConstants()
        {
            Construct();
            DeviceConnected = (string)GetString(848);
            NotAvailable = (string)GetString(876);
            WaitingForDevice = (string)GetString(886);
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
