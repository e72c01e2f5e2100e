// Stands in for the runtime of the obfuscator that the first commit calls but does not hold. It
// decodes nothing: a string lookup hands back the id's own decimal digits, the initializer and the
// instance hooks do nothing, and the type lookup hands back the class that asks.
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace btFy13pd5uf4WC4h18
{
    internal static class kgbOBx7BanbFa22Hp9
    {
        /// <summary>
        /// Returns the id's own decimal digits as its placeholder text.
        /// </summary>
        internal static string ol99ukmDA(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}

namespace cJxwT5Abi5ieaPFhYb
{
    internal static class VGBw0HDkD6ecRxNgrT
    {
        /// <summary>
        /// Does nothing.
        /// </summary>
        internal static void cY46Wz()
        {
        }
    }
}

namespace JIeEb4un8IMKPGyRAi
{
    internal static class M3rVYw9C4dON5ByYfI
    {
        /// <summary>
        /// Maps no token: hands back the type of the class that asks.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.RuntimeTypeHandle bY46gG(int token)
        {
            return new StackFrame(1).GetMethod().DeclaringType.TypeHandle;
        }
    }
}

namespace Norvetor.MGBox
{
    partial class MGBoxCommands
    {
        static void zsR(object instance)
        {
        }
    }
}

namespace Norvetor.Common.UI
{
    internal partial class AutoUpdaterDialog
    {
        static void TIR(object instance)
        {
        }
    }
}

namespace Norvetor.Common.Utilities
{
    internal partial class PCALRequester
    {
        static void Pu4(object instance)
        {
        }
    }
}
