/*
 * Event data that carries one kind of device payload at a time. Each constructor stores its
 * argument in the matching property and sets Message to the matching event constant. The other
 * payload properties stay null. The setters are private, so nothing outside the class can change
 * an instance after it is built. A listener reads Message to learn which single property holds the
 * data.
 */
using System;

namespace Norvetor.Common.Device
{
    internal class DataProviderEventArgs : EventArgs
    {
        /// <summary>
        /// Only the property matching the constructor that was used is set; every other payload
        /// property is null.
        /// </summary>
        internal FirmwareInformation FirmwareData { get; private set; }
        internal GPGGADto GPGGAData { get; private set; }
        internal GPSModuleDataDto GPSModuleData { get; private set; }
        internal GPGSADto GPGSAData { get; private set; }
        internal string Message { get; private set; }
        internal PCALDto PCALData { get; private set; }
        internal PXDRDto PXDRData { get; private set; }
        internal GPGSVDto GPGSVData { get; private set; }

        /// <summary>
        /// Overload resolution on the argument type picks the event kind, so a bare null literal
        /// would be ambiguous and fail to compile; a typed null still sets Message.
        /// </summary>
        internal DataProviderEventArgs(PXDRDto dto)
        {
            PXDRData = dto;
            // Message names the payload carried, as one of the DataProviderChangeEvents constants.
            Message = DataProviderChangeEvents.NewPXDRDataAvailable;
        }

        internal DataProviderEventArgs(PCALDto dto)
        {
            PCALData = dto;
            Message = DataProviderChangeEvents.NewPCALDataAvailable;
        }

        internal DataProviderEventArgs(GPGGADto dto)
        {
            GPGGAData = dto;
            Message = DataProviderChangeEvents.NewGGADataAvailable;
        }

        internal DataProviderEventArgs(GPGSADto dto)
        {
            GPGSAData = dto;
            Message = DataProviderChangeEvents.NewGSADataAvailable;
        }

        internal DataProviderEventArgs(FirmwareInformation data)
        {
            FirmwareData = data;
            Message = DataProviderChangeEvents.NewFirmwareDataAvailable;
        }

        internal DataProviderEventArgs(GPGSVDto dto)
        {
            GPGSVData = dto;
            Message = DataProviderChangeEvents.NewGSVDataAvailable;
        }

        internal DataProviderEventArgs(GPSModuleDataDto dto)
        {
            GPSModuleData = dto;
            Message = DataProviderChangeEvents.NewGPSModuleDataAvailable;
        }
    }
}
