/*
 * Declares the read-only view a data provider gives of GPS position, fix and satellite details,
 * meteo readings, calibration offsets and the flags for sending GPS and meteo data to the mount.
 * It also declares the sentinel values and event-name strings that go with that view. Position,
 * fix and time values come back as strings, meteo readings and offsets as doubles, and the current
 * GPS mode as an int.
 */
namespace Norvetor.Common.Device
{
	using System;
	using System.Collections.Generic;
	using Norvetor.Common.Device.NMEA;

	internal interface IDataSource
	{
		string GetAntennaAltitude();
		string GetAntennaAltitudeUnits();
		int GetCurrentGPSMode();
		double GetDewpoint();
		string GetEWIndicator();
		string GetFirmwareVersion();
		string GetFixType();
		string GetGPSModes();
		double GetHumidity();
		double GetHumidityOffset();
		DateTime GetLastUpdateTime();
		string GetLatitude();
		string GetLongitude();
		string GetNSIndicator();
		double GetPressure();
		double GetPressureOffset();
		List<GSVSatellite> GetSatelliteDetails();
		string GetSatellitesUsed();
		bool GetSendGPSToMount();
		bool GetSendMeteoToMount();
		double GetTemperature();
		double GetTemperatureOffset();
		string GetUTCTime();
	}

	internal static class InvalidData
	{
		/// <summary>
		/// Firmware and pressure both use zero as their marker value.
		/// </summary>
		public const double InvalidFirmware = 0.00;
		public const double InvalidPressure = 0.000;
		/// <summary>
		/// Absolute zero in Celsius stands for a temperature with no valid reading.
		/// </summary>
		public const double InvalidTemperature = -273.15;
		public const double InvalidValue = -1000000.000;
	}

	internal static class DataProviderChangeEvents
	{
		internal const string NewFirmwareDataAvailable = "NewFirmwareDataAvailable";
		internal const string NewGGADataAvailable = "NewGGADataAvailable";
		internal const string NewGSADataAvailable = "NewGSADataAvailable";
		internal const string NewGSVDataAvailable = "NewGSVDataAvailable";
		/// <summary>
		/// This and NewPXDRDataAvailable have the same text as the same-named constants in
		/// DataChangeEvents, so those strings compare equal.
		/// </summary>
		internal const string NewPCALDataAvailable = "NewPCALDataAvailable";
		internal const string NewPXDRDataAvailable = "NewPXDRDataAvailable";
		internal const string NewGPSModuleDataAvailable = "NewGPSModuleDataAvailable";
	}

	internal static class DataProviderConstants
	{
		internal const string DATA_PROVIDER_MODE_CHANGED = "DataProviderModeChanged";
	}
}
