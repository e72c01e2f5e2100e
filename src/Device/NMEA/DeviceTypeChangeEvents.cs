/*
 * Names the single event string used to signal a newly detected device type.
 */
namespace Norvetor.Common.Device.NMEA
{
	internal static class DeviceTypeChangeEvents
	{
		internal const string NewDeviceType = "NewDeviceType";
	}
}
