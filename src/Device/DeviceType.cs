/*
 * Lists the supported box models. Each model is tagged with its update-file prefix, serial baud
 * rate, ASCOM driver name, display description and processor type. None carries no attributes, so
 * an attribute lookup on it finds nothing. Baud rates are stored as strings.
 */
namespace Norvetor.Common.Device
{
	using System.ComponentModel;

	using Norvetor.Common.Device.UpdateInformation;

	/// <summary>
	/// The box's start-up sentence ends with one of these member names, so the names must match
	/// that text.
	/// </summary>
	internal enum DeviceType
	{
		None,
		[UpdatePrefix("MBox")]
		[BaudRate("38400")]
		[AscomDriverName("ASCOM.MBox.ObservingConditions")]
		[Description("MBox")]
		[ProcessorType("atmega328p")]
		MBox,
		/// <summary>
		/// From MGBox on, every model names the same ASCOM driver; only MBox has its own.
		/// </summary>
		[UpdatePrefix("MGBox")]
		[BaudRate("38400")]
		[AscomDriverName("ASCOM.MGBox_Server.ObservingConditions")]
		[Description("MGBox")]
		[ProcessorType("atmega644p")]
		MGBox,
		[UpdatePrefix("MGBoxV2")]
		[BaudRate("57600")]
		[AscomDriverName("ASCOM.MGBox_Server.ObservingConditions")]
		[Description("MGBoxV2 Model 17-2")]
		[ProcessorType("atmega2560")]
		MGBoxV2,
		/// <summary>
		/// Has the same description and processor as MGBoxV2 apart from the suffix, but runs at
		/// 38400 baud instead of 57600.
		/// </summary>
		[UpdatePrefix("MGBoxV2_2109")]
		[BaudRate("38400")]
		[AscomDriverName("ASCOM.MGBox_Server.ObservingConditions")]
		[Description("MGBoxV2 Model 17-2 (2109)")]
		[ProcessorType("atmega2560")]
		MGBoxV2_2109,
		[UpdatePrefix("MGBoxV2_2307")]
		[BaudRate("115200")]
		[AscomDriverName("ASCOM.MGBox_Server.ObservingConditions")]
		[Description("MGBoxV2 Model 23-7")]
		[ProcessorType("atmega2560")]
		MGBoxV2_2307,
		[UpdatePrefix("MGPBox")]
		[BaudRate("57600")]
		[AscomDriverName("ASCOM.MGBox_Server.ObservingConditions")]
		[Description("MGPBox Model 17-3")]
		[ProcessorType("atmega2560")]
		MGPBox,
		[UpdatePrefix("MGPBox_2204")]
		[BaudRate("115200")]
		[AscomDriverName("ASCOM.MGBox_Server.ObservingConditions")]
		[Description("MGPBox Model 22-4")]
		[ProcessorType("atmega2560")]
		MGPBox_2204,
	}
}
