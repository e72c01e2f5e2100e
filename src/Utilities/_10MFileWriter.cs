/*
 * Writes one line per record, stamped with the current time. It logs the no-message warning before
 * each record.
 */
using System;
using Norvetor.Common.Device;
using System.Runtime.CompilerServices;

namespace Norvetor.Common.Utilities
{
	internal class _10MFileWriter : FileWriter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void CreateData(PXDRDto dto)
		{
			string data;
			WriteLogEntry(HardwareCommunicationProperties.NoMessageWarning);
			// Pressure is divided by 100 before formatting, so 101325 is written as 1013.25.
			data = String.Format(HardwareCommunicationProperties.Log10MDataFormat, DateTime.Now.ToString(HardwareCommunicationProperties.DateTimeFormatWithDot4), (dto.Pressure / 100d).ToString(HardwareCommunicationProperties.Float2dotFormat), dto.Temperature.ToString(HardwareCommunicationProperties.Float2dotFormat));
			WriteToFile(exportLocation, data);
		}
	}
}
