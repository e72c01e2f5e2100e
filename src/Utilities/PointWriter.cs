using Norvetor.Common.Device;
using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;
using Norvetor.Common.LoggerUtility;
using Norvetor.Common.UI;
using System;
using System.IO;

namespace Norvetor.Common.Utilities
{
    /// <summary>
    /// Writes RX data to CSV.
    /// </summary>
    internal sealed class PointWriter
    {
        private bool doExport;
        private string exportPath;

        /// <summary>
        /// Each instance registers its own handler on construction, so a second writer for the same
        /// path would append every reading twice.
        /// </summary>
        public PointWriter(bool state, string path)
        {
            exportPath = path;
            SetDoExport(state);
            SubscribeToEvents();
        }

        /// <summary>
        /// Set the state.
        /// </summary>
        /// <param name="state"></param>
        public void SetDoExport(bool state)
        {
            doExport = state;
        }

        /// <summary>
        /// Set the directory.
        /// </summary>
        /// <param name="path"></param>
        public void SetExportLocation(string path)
        {
            exportPath = path;
        }

        /// <summary>
        /// Starts subscriber
        /// </summary>
        public void SubscribeToEvents()
        {
            // Every DataProviderEventArgs event reaches PXDRDataChanged, which acts only on the
            // NewPXDRDataAvailable message.
            SingletonFactory<EventRegistry>.GetInstance().RegisterEventConsumer(typeof(DataProviderEventArgs), PXDRDataChanged);
        }

        /// <summary>
        /// Creates the file if it doesn't exist.
        /// </summary>
        private void CreateFileIfNeeded()
        {
            if (!File.Exists(GetFileFullName()))
            {
                WriteHeader();
            }
        }

        /// <summary>
        /// Returns the full filename path for the output CSV.
        /// </summary>
        /// <returns></returns>
        private string GetFileFullName()
        {
            // A null or empty export path falls back to the program's Export folder.
            var newDirectory = string.IsNullOrEmpty(exportPath) ? FolderInformation.GetExportFolderPath() : exportPath;
            // The date is part of the name, so a new file, with its own header, begins each day.
            return Path.Combine(newDirectory, "TPHH_Log_for_" + DateTime.Now.ToString("yyyy_MM_dd") + ".csv");
        }

        /// <summary>
        /// Writes data to the output CSV.
        /// </summary>
        /// <param name="e"></param>
        private void PXDRDataChanged(EventArgs e)
        {
            PXDRDto pxdr;

            // Events keep arriving while export is off; they are simply ignored.
            if (doExport)
            {
                // This runs before the message check, so any event while exporting can create the
                // file with only its header.
                CreateFileIfNeeded();

                pxdr = ((DataProviderEventArgs)e).PXDRData;

                if (DataProviderChangeEvents.NewPXDRDataAvailable.Equals(((DataProviderEventArgs)e).Message))
                {
                    string time = DateTime.Now.ToString("HH:mm:ss'.'fff");

                    try
                    {
                        using (StreamWriter writer = new StreamWriter(GetFileFullName(), true))
                        {
                            // Pressure is divided by 100 before writing, e.g. 101325 is written as
                            // 1013.25.
                            writer.WriteLine(string.Format("{0},{1},{2},{3},{4}", time, pxdr.Temperature, pxdr.Pressure / 100.0, pxdr.Dewpoint, pxdr.Humidity));
                        }
                    }
                    catch
                    {
                        Logger.LogDebug("Failed to write file.", LogCategory.General);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the header fields.
        /// </summary>
        private void WriteHeader()
        {
            try
            {
                // Overwrite mode is used here because this is reached only when the file does not
                // exist yet.
                using (StreamWriter writer = new StreamWriter(GetFileFullName(), false))
                {
                    writer.WriteLine(string.Concat("Time", ",", ChartProperties.Temperature.Name, ",", ChartProperties.Pressure.Name, ",", ChartProperties.Dewpoint.Name, ",", ChartProperties.Humidity.Name));
                }
            }
            catch
            {
                Logger.LogDebug("Failed to write file.", LogCategory.General);
            }
        }
    }
}
