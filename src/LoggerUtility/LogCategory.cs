/*
 * Defines whether a log line is appended or replaces a line, and which area a log entry belongs
 * to, each area having a display description.
 */
namespace Norvetor.Common.LoggerUtility
{
	using System.ComponentModel;

	internal enum LineMode
	{
		AppendLine,
		ReplaceLine,
	}

	internal enum LogCategory
	{
		[Description("General")]
		General,
		[Description("Mount")]
		Mount,
		[Description("Communication")]
		Communication,
		[Description("NMEA")]
		NMEA,
		[Description("Updater")]
		Updater,
		/// <summary>
		/// The description differs from the member name here: FileWriter shows as "Utility", and
		/// AscomServer shows as "Server".
		/// </summary>
		[Description("Utility")]
		FileWriter,
		[Description("Ascom")]
		Ascom,
		[Description("Calibration")]
		Calibration,
		[Description("Server")]
		AscomServer,
	}
}
