namespace Norvetor.Common.Device.NMEA
{
    /// <summary>
    /// Class used for processing GSA NMEA Sentence
    /// </summary>
    internal class GSA : AbstractTicketData
    {
        #region Constructors

        internal GSA()
        {
            eventMessage = DataChangeEvents.NewGPGSADataAvailable;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns current fixation value
        /// </summary>
        public override string GetFixType()
        {
            // Raw text of the GSA fix-type field.
            return GetData(GSAStructure.FixType);
        }

        #endregion Methods
    }
}
