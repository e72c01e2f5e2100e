// Stands in for the chart elements of System.Windows.Forms.DataVisualization.Charting (Mono's
// assembly throws from nearly every member): areas, axes, legends, series and points, with only the
// members that the program uses. They keep what they are given; Chart paints them.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum AxisType { Primary, Secondary }

    public enum ChartColorPalette { None, Pastel }

    public enum ChartElementType
    {
        Nothing, DataPoint, LegendArea, LegendHeader, LegendItem, LegendTitle,
        ScrollBarLargeDecrement, ScrollBarLargeIncrement, ScrollBarSmallDecrement, ScrollBarSmallIncrement,
        ScrollBarThumbTracker, ScrollBarZoomReset,
    }

    public enum ChartValueType { Auto, Time }

    public enum DateTimeIntervalType { Auto, Minutes }

    public enum Docking { Top, Right, Bottom, Left }

    public enum SeriesChartType { Line }

    /// <summary>
    /// An element found by its name in a NamedCollection.
    /// </summary>
    public abstract class ChartNamedElement
    {
        internal Chart Owner;

        public string Name { get; set; }
    }

    /// <summary>
    /// The chart's areas, series or legends; adding or removing one repaints the chart.
    /// </summary>
    public class NamedCollection<T> : Collection<T> where T : ChartNamedElement
    {
        private readonly Chart owner;

        internal NamedCollection(Chart owner)
        {
            this.owner = owner;
        }

        public T this[string name] => FindByName(name) ?? throw new ArgumentException("No chart element named " + name);

        public T FindByName(string name) => this.FirstOrDefault(e => e.Name == name);

        protected override void ClearItems()
        {
            base.ClearItems();
            owner.Invalidate();
        }

        protected override void InsertItem(int index, T item)
        {
            item.Owner = owner;
            base.InsertItem(index, item);
            owner.Invalidate();
        }
    }

    public class ChartArea : ChartNamedElement
    {
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        public Axis AxisY2 { get; } = new Axis();
        public Color BackColor { get; set; }
        public Cursor CursorX { get; } = new Cursor();
        public Cursor CursorY { get; } = new Cursor();
        public ElementPosition Position { get; } = new ElementPosition();

        /// <summary>
        /// Takes the axis bounds set since the last paint into account.
        /// </summary>
        public void RecalculateAxesScale() => Owner?.Invalidate();
    }

    public class Axis
    {
        // The visible range and the pixels it spans, set by Chart on each layout.
        internal double ViewMinimum, ViewMaximum;
        internal float PixelMinimum, PixelMaximum;

        public double Interval { get; set; }
        public DateTimeIntervalType IntervalType { get; set; }
        public bool IsMarginVisible { get; set; }
        public bool IsStartedFromZero { get; set; }
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public Color LineColor { get; set; }
        public Grid MajorGrid { get; } = new Grid();
        public double Maximum { get; set; } = double.NaN;
        public double Minimum { get; set; } = double.NaN;
        public Grid MinorGrid { get; } = new Grid();
        public string Name { get; set; }

        public double PixelPositionToValue(double position) =>
            ViewMinimum + (position - PixelMinimum) * (ViewMaximum - ViewMinimum) / (PixelMaximum - PixelMinimum);

        internal float ValueToPixelPosition(double value) =>
            (float)(PixelMinimum + (value - ViewMinimum) * (PixelMaximum - PixelMinimum) / (ViewMaximum - ViewMinimum));
    }

    public class LabelStyle
    {
        public Color ForeColor { get; set; }
        public string Format { get; set; }
    }

    public class Grid
    {
        public Color LineColor { get; set; }
        public int LineWidth { get; set; } = 1;
    }

    public class Cursor
    {
        public double Position { get; set; } = double.NaN;
    }

    /// <summary>
    /// Position and size in percent of the chart.
    /// </summary>
    public class ElementPosition
    {
        public float Height { get; set; } = 100f;
        public float Width { get; set; } = 100f;
        public float X { get; set; }
        public float Y { get; set; }
    }

    public class Legend : ChartNamedElement
    {
        public StringAlignment Alignment { get; set; }
        public Color BackColor { get; set; }
        public Docking Docking { get; set; }
        public bool Enabled { get; set; } = true;
        public Color ForeColor { get; set; }
        public bool IsDockedInsideChartArea { get; set; }
        public float MaximumAutoSize { get; set; }
    }

    public class Series : ChartNamedElement
    {
        public Series()
        {
            Points = new DataPointCollection(this);
        }

        public int BorderWidth { get; set; } = 1;
        public string ChartArea { get; set; }
        public SeriesChartType ChartType { get; set; }
        public Color Color { get; set; }
        public string Legend { get; set; }
        public ChartColorPalette Palette { get; set; }
        public DataPointCollection Points { get; }
        public ChartValueType XValueType { get; set; }
        public AxisType YAxisType { get; set; }
    }

    public class DataPoint
    {
        public DataPoint()
        {
        }

        public DataPoint(double xValue, double yValue)
        {
            XValue = xValue;
            YValues = new[] { yValue };
        }

        /// <summary>
        /// Empty means the series colour.
        /// </summary>
        public Color Color { get; set; }
        public double XValue { get; set; }
        public double[] YValues { get; set; } = new double[1];
    }

    /// <summary>
    /// A series' points; every change repaints the chart.
    /// </summary>
    public class DataPointCollection : Collection<DataPoint>
    {
        private readonly Series series;

        internal DataPointCollection(Series series)
        {
            this.series = series;
        }

        public int AddXY(double xValue, double yValue)
        {
            Add(new DataPoint(xValue, yValue));
            return Count - 1;
        }

        /// <summary>
        /// Replaces the points with one per item, read from the item's properties named
        /// xField and yFields.
        /// </summary>
        public void DataBind(IEnumerable dataSource, string xField, string yFields, string otherFields)
        {
            Items.Clear();
            foreach (object item in dataSource)
            {
                // In this stub, yFields is read as a single property name and otherFields is
                // ignored, whereas the library's DataBind takes a comma-separated list of Y fields
                // and binds further point properties from otherFields.
                Items.Add(new DataPoint(Read(item, xField), Read(item, yFields)));
            }

            series.Owner?.Invalidate();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            series.Owner?.Invalidate();
        }

        protected override void InsertItem(int index, DataPoint item)
        {
            base.InsertItem(index, item);
            series.Owner?.Invalidate();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            series.Owner?.Invalidate();
        }

        private static double Read(object item, string property) =>
            Convert.ToDouble(item.GetType().GetProperty(property).GetValue(item, null));
    }
}
