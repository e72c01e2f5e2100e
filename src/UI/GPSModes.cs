/*
 * Lists the satellite-system combinations offered as GPS modes, each with a readable description;
 * every mode includes GPS.
 */
namespace Norvetor.Common.UI
{
	using System.ComponentModel;

	internal enum GPSModes
	{
		[Description("GPS")]
		GPS,
		[Description("GPS and GLONASS")]
		GPSGLO,
		[Description("GPS and BeiDou")]
		GPSBEI,
		[Description("GPS and Galileo")]
		GPSGAL,
		[Description("GPS, Galileo and GLONASS")]
		GPSGALGLO,
		[Description("GPS, Galileo and Beidou")]
		GPSGALBEI,
	}
}
