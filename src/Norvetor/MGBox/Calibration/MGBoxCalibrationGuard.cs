/*
 * Hooks into the shared calibration guard. Once registered, each piece of sent data is checked,
 * and only GPS-to-mount or meteo-to-mount commands get a verdict.
 */
using Norvetor.Common.Device;
using Norvetor.Common.Device.Calibration;
using Norvetor.Common.Device.DeviceCommands;
using Norvetor.Common.Factories;
using System.Runtime.CompilerServices;

namespace Norvetor.MGBox.Calibration
{
	internal class MGBoxCalibrationGuard
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RegisterGuard()
		{
			SingletonFactory<CalibrationGuard>.GetInstance().RegisterGuard(VerifyCalibrationApplied);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string BoolToString(bool value)
		{
			if (!value)
				return "DISABLED";
			return "ENABLED";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void VerifyCalibrationApplied(string data, IDataSource source)
		{
			// The source's current setting becomes ENABLED or DISABLED text. RemoveOrResend gets
			// this text with the data, and any other data is ignored.
			if (data.Contains(MGBoxCommands.SendGPSToMount.Command))
			{
				SingletonFactory<CalibrationGuard>.GetInstance().RemoveOrResend(BoolToString(source.GetSendGPSToMount()), data);
			}
			else if (data.Contains(MGBoxCommands.SendMeteoToMount.Command))
			{
				SingletonFactory<CalibrationGuard>.GetInstance().RemoveOrResend(BoolToString(source.GetSendMeteoToMount()), data);
			}
		}
	}
}
