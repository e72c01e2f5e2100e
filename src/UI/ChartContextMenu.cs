using System;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Norvetor.Common.LoggerUtility;

using static Norvetor.Common.UI.ChartProperties;


namespace Norvetor.Common.UI
{
    /// <summary>
    /// Right-click menu bound to one chart; the chart passed in must be a NorvetorChart or Reload
    /// throws an invalid cast.
    /// </summary>
    internal class ChartContextMenu : ContextMenu

    {
        private System.Windows.Forms.DataVisualization.Charting.Chart parent;


        // Constructor
        internal ChartContextMenu(System.Windows.Forms.DataVisualization.Charting.Chart parent)
        {
            this.parent = parent;

            MenuItems.Add("Save chart as JPG", new EventHandler(SaveChartAsJPG));

            MenuItems.Add("Export data points", new EventHandler(ExportDataPoints));

            MenuItems.Add("Reload", new EventHandler(ClearChart));
        }


        // Methods
        private void ClearChart(Object sender, EventArgs e)
        {
            ((NorvetorChart)parent).ClearPoints();
        }


        /// <summary>
        /// The export runs on a background task so a large file write does not block the UI thread;
        /// an exception that ends it is logged.
        /// </summary>
        private void ExportDataPoints(Object sender, EventArgs e)
        {
            SaveFileDialog savefile = new SaveFileDialog();

            savefile.Filter = CSVFileFilter;
            savefile.FileName = CSVFileName;

            if (savefile.ShowDialog() == DialogResult.OK)
            {
                // The dialog has already closed, so only its file name is read from the task.
                _ = Task.Factory.StartNew(() => SaveSeriesToFile(savefile.FileName))
                    .ContinueWith(t => Logger.LogException(t.Exception.InnerException, LogCategory.General), TaskContinuationOptions.OnlyOnFaulted);
            }
        }


        private void SaveChartAsJPG(Object sender, EventArgs e)
        {
            SaveFileDialog savefile = new SaveFileDialog();

            savefile.Filter = GraphFileFilter;
            savefile.FileName = GraphFileName;

            if (savefile.ShowDialog() == DialogResult.OK)
            {
                // Saving runs on the UI thread, since the chart control is owned by it.
                parent.SaveImage(savefile.FileName, ImageFormat.Jpeg);
            }
        }


        // This function can be called directly if a save location is known in advance
        private void SaveSeriesToFile(string filename)
        {
            string graphstring;


            // Next, we'll populate the point data string with one row per data point, using the smallest of the available points
            int mindata;
            // Each series may hold a different number of points, so rows are capped at the
            // shortest list.
            var tempdata = ChartProperties.Temperature.GetPointList();
            var presdata = ChartProperties.Pressure.GetPointList();
            var dewpdata = ChartProperties.Dewpoint.GetPointList();
            var humidata = ChartProperties.Humidity.GetPointList();
            string pointtext;
            string timetext;
            DateTime time;

            // With counts of 20, 18, 20 and 19 this gives 18 rows; if any series is empty, only
            // the header is written.
            mindata = Math.Min(tempdata.Count, Math.Min(presdata.Count, Math.Min(dewpdata.Count, humidata.Count)));

            var stringbuilder = new StringBuilder();

            // First, lets generate the header line content for all series
            graphstring = "Time," + ChartProperties.Temperature.Name + ",Time," + ChartProperties.Pressure.Name + ",Time," + ChartProperties.Dewpoint.Name + ",Time," + ChartProperties.Humidity.Name + "\r\n";

            // The header and each row end in "\r\n" of their own.
            _ = stringbuilder.Append(graphstring);

            for (var loop = 0; loop < mindata; loop++)
            {
                // Every row uses the temperature point's time, on the assumption that all four
                // series are sampled together.
                time = DateTime.FromOADate(tempdata[loop].XPos);
                timetext = time.ToString("MM/dd/yyyy HH:mm:ss");
                // Time values are quoted because they contain a space and slashes; readings are
                // written with a dot for decimals, whatever the culture.
                pointtext = string.Format(CultureInfo.InvariantCulture, "\"{0}\",{1},\"{2}\",{3},\"{4}\",{5},\"{6}\",{7}\r\n", timetext, tempdata[loop].YPos, timetext, presdata[loop].YPos, timetext, dewpdata[loop].YPos, timetext, humidata[loop].YPos);

                _ = stringbuilder.Append(pointtext);
            }

            // Finally, once all the lines are in place, we can write the file
            using (var graphfile = new StreamWriter(filename, false))
            {
                graphfile.Write(stringbuilder.ToString());
            }
        }
    }
}
