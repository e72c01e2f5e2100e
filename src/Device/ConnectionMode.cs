/*
 * Names the two ways a box can be reached: by serial port or through an ASCOM driver.
 */
namespace Norvetor.Common.Device
{
	using System.ComponentModel;

	internal enum ConnectionMode
	{
		[Description("Serial")]
		Serial,
		[Description("Ascom")]
		Ascom
	}
}
