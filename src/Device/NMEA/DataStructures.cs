/*
 * Holds the constants for parsing the box's comma-separated sentences. These are the event names
 * raised per sentence type, the prefixes that route each sentence, and enums whose values are
 * field positions after splitting on commas. Field 0 is always the sentence tag, so data positions
 * start at 1 or later.
 */
namespace Norvetor.Common.Device.NMEA
{
	internal static class DataChangeEvents
	{
		internal const string NewGPGGADataAvailable = "NewGPGGADataAvailable";
		internal const string NewGPGSADataAvailable = "NewGPGSADataAvailable";
		internal const string NewGPGSVDataAvailable = "NewGPGSVDataAvailable";
		internal const string NewGPSDataAvailable = "NewGPSDataAvailable";
		internal const string NewPCALDataAvailable = "NewPCALDataAvailable";
		internal const string NewPXDRDataAvailable = "NewPXDRDataAvailable";
	}

	/// <summary>
	/// Sentence prefixes and start-up texts that NMEAProcessor routes on. GGA, GSA and GSV are
	/// matched after the talker prefix, the others from the '$'.
	/// </summary>
	internal static class NMEA
	{
		internal const string QueueGGA = "GGA";
		internal const string QueueGSA = "GSA";
		internal const string QueueGSV = "GSV";
		internal const string QueuePXDR = "$PXDR";
		internal const string QueuePCAL = "$PCAL";
		internal const string QueueGPS = "$GPS";
		internal const string QueueSEND_GPS = "$SEND_GPS";
		internal const string QueueGMS = "$GMS";
		internal const string QueueALLEXT = "$ALLEXT";
		/// <summary>
		/// Found in the box's start-up sentence, which ends with " - " and the DeviceType name.
		/// </summary>
		internal const string DeviceStartUp = "Device start up";
		internal const string MeteoStartUp = "Meteo start up";
	}

	/// <summary>
	/// For "$GPGGA,123519,4807.038,N,01131.000,E,1,08,..." a comma split gives UTCTime "123519" at
	/// index 1, Latitude at 2, NSIndicator "N" at 3, and SatellitesUsed "08" at 7.
	/// </summary>
	internal enum GGAStructure
	{
		UTCTime = 1,
		Latitude = 2,
		NSIndicator = 3,
		Longitude = 4,
		EWIndicator = 5,
		FixIndicator = 6,
		SatellitesUsed = 7,
		HDOP = 8,
		AntAltitude = 9,
		AntAltitudeUnits = 10,
		GeodialSep = 11,
		GeodialSepUnits = 12,
		AgeOfDiffCorr = 13,
	}

	/// <summary>
	/// Only fields 2 and 4 are mapped; the fields between them are not read through this enum.
	/// </summary>
	internal enum GPSStructure
	{
		SupportedModes = 2,
		CurrentMode = 4
	}

	internal enum GSAStructure
	{
		FixType = 2,
	}

	/// <summary>
	/// Each GSV sentence holds up to four satellites in blocks of four fields (PRN, elevation,
	/// azimuth, SNR), so satellite n starts at 4 + 4·(n−1); for example, the third starts at 12.
	/// </summary>
	internal enum GSVStructure
	{
		NumberOfMessages = 1,
		MessageNumber = 2,
		NumberOfSatellites = 3,
		PRNNumber1 = 4,
		Elevation1 = 5,
		Azimuth1 = 6,
		SNR1 = 7,
		PRNNumber2 = 8,
		Elevation2 = 9,
		Azimuth2 = 10,
		SNR2 = 11,
		PRNNumber3 = 12,
		Elevation3 = 13,
		Azimuth3 = 14,
		SNR3 = 15,
		PRNNumber4 = 16,
		Elevation4 = 17,
		Azimuth4 = 18,
		SNR4 = 19,
	}

	/// <summary>
	/// Values sit at every second field from 2 to 10, so the odd positions are not mapped.
	/// </summary>
	internal enum PCALStructure
	{
		PressureOffset = 2,
		TemperatureOffset = 4,
		HumidityOffset = 6,
		SendMeteoToMount = 8,
		SendGPSToMount = 10,
	}

	/// <summary>
	/// Readings come in groups of four fields, with value and unit first: pressure at 2–3,
	/// temperature at 6–7, humidity at 10–11 and dewpoint at 14–15. Firmware stands alone at 17
	/// with no unit field.
	/// </summary>
	internal enum PXDRStructure
	{
		Pressure = 2,
		PressureUnits = 3,
		Temperature = 6,
		TemperatureUnits = 7,
		Humidity = 10,
		HumidityUnits = 11,
		Dewpoint = 14,
		DewpointUnits = 15,
		Firmware = 17,
	}
}
