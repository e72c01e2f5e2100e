/*
 * Base class for data sources that each hold one comma-separated sentence. ProcessData splits the
 * raw text into fields, stamps the local time and raises a DataChangeEventArgs carrying
 * eventMessage and this instance through the shared EventRegistry. Subclasses read fields with
 * GetData and override the getters their sentence supplies. Getters that are not overridden return
 * a sentinel: empty string, NaN, -1, false or null.
 */
namespace Norvetor.Common.Device.NMEA
{
    using System;
    using System.Collections.Generic;
    using Norvetor.Common.Eventing;
    using Norvetor.Common.Factories;
    
    internal abstract class AbstractTicketData : IDataSource
    {
        /// <summary>
        /// Splitting "A,B,C" gives fields "A", "B" and "C", so position 1 is "B"; an empty input
        /// gives one empty field.
        /// </summary>
        protected static readonly char Separator = ',';
        
        /// <summary>
        /// Null until ProcessData first runs, and replaced as a whole on each call.
        /// </summary>
        protected string[] data;
        
        /// <summary>
        /// Not assigned here, so subclasses must set it before an event is raised, or handlers
        /// receive a null message.
        /// </summary>
        protected string eventMessage;
        
        /// <summary>
        /// Stays DateTime.MinValue until the first ProcessData call.
        /// </summary>
        protected DateTime lastUpdate;
        
        public virtual string GetAntennaAltitude()
        {
            return string.Empty;
        }
        
        public virtual string GetAntennaAltitudeUnits()
        {
            return string.Empty;
        }
        
        /// <summary>
        /// -1 marks a source that has no GPS mode.
        /// </summary>
        public virtual int GetCurrentGPSMode()
        {
            return -1;
        }
        
        public virtual double GetDewpoint()
        {
            return double.NaN;
        }
        
        public virtual string GetEWIndicator()
        {
            return string.Empty;
        }
        
        public virtual string GetFirmwareVersion()
        {
            return string.Empty;
        }
        
        public virtual string GetFixType()
        {
            return string.Empty;
        }
        
        public virtual string GetGPSModes()
        {
            return string.Empty;
        }
        
        public virtual double GetHumidity()
        {
            return double.NaN;
        }
        
        public virtual double GetHumidityOffset()
        {
            return double.NaN;
        }
        
        public DateTime GetLastUpdateTime()
        {
            return lastUpdate;
        }
        
        public virtual string GetLatitude()
        {
            return string.Empty;
        }
        
        public virtual string GetLongitude()
        {
            return string.Empty;
        }
        
        public virtual string GetNSIndicator()
        {
            return string.Empty;
        }
        
        public virtual double GetPressure()
        {
            return double.NaN;
        }
        
        public virtual double GetPressureOffset()
        {
            return double.NaN;
        }
        
        /// <summary>
        /// Returns null, not an empty list, so callers must check for it.
        /// </summary>
        public virtual List<GSVSatellite> GetSatelliteDetails()
        {
            return null;
        }
        
        public virtual string GetSatellitesUsed()
        {
            return string.Empty;
        }
        
        public virtual bool GetSendGPSToMount()
        {
            return false;
        }
        
        public virtual bool GetSendMeteoToMount()
        {
            return false;
        }
        
        public virtual double GetTemperature()
        {
            return double.NaN;
        }
        
        public virtual double GetTemperatureOffset()
        {
            return double.NaN;
        }
        
        public virtual string GetUTCTime()
        {
            return string.Empty;
        }
        
        internal void CreateEvent()
        {
            SingletonFactory<EventRegistry>.GetInstance().CreateEvent(new DataChangeEventArgs(eventMessage, this));
        }
        
        /// <summary>
        /// The enum member's underlying integer is used as the field index. An index past the end,
        /// such as 3 on a two-field sentence, or no data yet, both return an empty string instead
        /// of throwing.
        /// </summary>
        internal string GetData(Enum pos)
        {
            try {
                return data[Convert.ToInt32(pos)];
            }
            catch  {
                return string.Empty;
            }
        }
        
        /// <summary>
        /// The parameter hides the field, so this.data is needed for the assignment. A null
        /// argument throws before any state changes. The timestamp is set before CreateEvent so
        /// that handlers see the new update time.
        /// </summary>
        internal virtual void ProcessData(string data)
        {
            this.data = data.Split(new char[] {
                        Separator});
            lastUpdate = DateTime.Now;
            CreateEvent();
        }
        
        protected AbstractTicketData()
        {
        }
    }
}
