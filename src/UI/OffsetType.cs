/*
 * Lists the three calibration offsets a user can set; each description holds the input prompt for
 * that offset.
 */
namespace Norvetor.Common.UI
{
	using System.ComponentModel;

	internal enum OffsetType
	{
		[Description("Please enter new temperature offset")]
		Temperature,
		[Description("Please enter new pressure offset")]
		Pressure,
		[Description("Please enter new humidity offset")]
		Humidity
	}
}
