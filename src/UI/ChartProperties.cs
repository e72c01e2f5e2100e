/*
 * Holds the shared chart settings: axis names and label formats, file-dialog filters and default
 * file names, colors, range values and four series descriptions. The static constructor builds the
 * four series once, before the class is first used, and the chart context menu reads the filters,
 * file names and each series' name and point list from here. The colors, ranges, palette and
 * series are static but not readonly, so a change made by any code applies to every later reader.
 */
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;


namespace Norvetor.Common.UI
{
    internal static class ChartProperties

    {
        // Internal constants
        internal const string
            ChartAreaName = "Sensor data",
            ChartXAxisLabelStyle = "HH:mm",
            ChartXAxisName = "Time",
            ChartY2AxisLabelStyle = "{0:0}",
            ChartY2AxisName = "Pressure",
            ChartYAxisLabelStyle = "{0:0}",
            ChartYAxisName = "Temperature",
            CSVFileFilter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*",
            CSVFileName = "SensorData",
            FileSaveError = "Failed to save file",
            GraphFileFilter = "JPG files (*.jpg)|*.jpg|All files (*.*)|*.*",
            GraphFileName = "Graph.jpg";

        /// <summary>
        /// Read together with XAxisIntervalType, this sets the time-axis step to three minutes.
        /// </summary>
        internal const int
            XAxisInterval = 3;

        internal const DateTimeIntervalType
            XAxisIntervalType = DateTimeIntervalType.Minutes;


        // Internal variables
        internal static Color
            BackgroundColor = Color.Black,
            DesignLineColor = Color.FromArgb(120, 0, 255, 0);

        internal static short
            ChartRange = 15,
            ChartRightBuffer = 2;

        internal static ChartColorPalette
            ColorPalette = ChartColorPalette.Pastel;

        internal static ChartSeriesProperties
            Dewpoint,
            Humidity,
            Pressure,
            Temperature;


        // Static constructor, run once before the class is first used
        static ChartProperties()
        {
            Dewpoint = new ChartSeriesProperties("Dew point", Color.FromArgb(237, 246, 4), "Pt. dew 'pt.'C", AxisType.Primary);
            Humidity = new ChartSeriesProperties("Humidity", Color.Black, "RH 'RH'%", AxisType.Primary);
            // Pressure is the only series on the secondary axis, the axis whose name constant is
            // Pressure. The other three share the primary axis.
            Pressure = new ChartSeriesProperties("Pressure", Color.FromArgb(0, 128, 255), "Pt. val 'hPa'", AxisType.Secondary);
            Temperature = new ChartSeriesProperties("Temperature", Color.FromArgb(255, 64, 64), "T 'pt.'C", AxisType.Primary);
        }
    }
}
