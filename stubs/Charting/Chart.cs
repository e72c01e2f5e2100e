// Stands in for the Chart control of System.Windows.Forms.DataVisualization.Charting, whose Mono
// build throws from nearly every member. It paints each series as lines over its area's axis range,
// saves that picture, answers HitTest with the nearest drawn point and raises GetToolTipText while
// the mouse is over one.
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class Chart : Control, ISupportInitialize
    {
        /// <summary>
        /// Pixels between the mouse and a drawn point that still count as a hit.
        /// </summary>
        private const float HitRadius = 6f;

        private readonly ToolTip toolTip = new ToolTip();
        private string toolTipText;

        public Chart()
        {
            ChartAreas = new NamedCollection<ChartArea>(this);
            Legends = new NamedCollection<Legend>(this);
            Series = new NamedCollection<Series>(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public event EventHandler<ToolTipEventArgs> GetToolTipText;

        public NamedCollection<ChartArea> ChartAreas { get; }
        public NamedCollection<Legend> Legends { get; }
        public NamedCollection<Series> Series { get; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// The nearest drawn point within a few pixels, or Nothing.
        /// </summary>
        public HitTestResult HitTest(int x, int y)
        {
            var result = new HitTestResult();
            float nearest = HitRadius;

            foreach (ChartArea area in ChartAreas)
            {
                Layout(area);
                foreach (Series series in SeriesOf(area))
                {
                    Axis axisY = series.YAxisType == AxisType.Secondary ? area.AxisY2 : area.AxisY;
                    for (int i = 0; i < series.Points.Count; i++)
                    {
                        float distance = Distance(area.AxisX.ValueToPixelPosition(series.Points[i].XValue) - x, axisY.ValueToPixelPosition(series.Points[i].YValues[0]) - y);
                        if (distance <= nearest)
                        {
                            nearest = distance;
                            result = new HitTestResult { ChartElementType = ChartElementType.DataPoint, PointIndex = i, Series = series };
                        }
                    }
                }
            }

            return result;
        }

        public void SaveImage(string imageFileName, ImageFormat format)
        {
            using (var bitmap = new Bitmap(Math.Max(1, Width), Math.Max(1, Height)))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    PaintChart(graphics);
                }

                bitmap.Save(imageFileName, format);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            string text = null;
            HitTestResult result = HitTest(e.X, e.Y);
            if (result.ChartElementType == ChartElementType.DataPoint)
            {
                // Text starts empty here, and only data points raise GetToolTipText; the real
                // Chart also raises it for other elements and starts with the element's ToolTip
                // text.
                var args = new ToolTipEventArgs(e.X, e.Y, string.Empty, result);
                GetToolTipText?.Invoke(this, args);
                text = args.Text;
            }

            if (text == toolTipText)
            {
                return;
            }

            toolTipText = text;
            if (string.IsNullOrEmpty(text))
            {
                toolTip.Hide(this);
            }
            else
            {
                toolTip.Show(text, this, e.X + 12, e.Y + 12);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            PaintChart(e.Graphics);
        }

        private static float Distance(float dx, float dy) => (float)Math.Sqrt(dx * dx + dy * dy);

        /// <summary>
        /// Sets an axis' visible range: its own bounds where set, else the range of the values,
        /// with a margin where asked.
        /// </summary>
        private static void Scale(Axis axis, double[] values, float pixelMinimum, float pixelMaximum)
        {
            double minimum = double.IsNaN(axis.Minimum) ? (values.Length > 0 ? values.Min() : 0d) : axis.Minimum;
            double maximum = double.IsNaN(axis.Maximum) ? (values.Length > 0 ? values.Max() : 1d) : axis.Maximum;
            if (maximum <= minimum)
            {
                minimum -= 1d;
                maximum += 1d;
            }
            else if (axis.IsMarginVisible)
            {
                double margin = (maximum - minimum) * 0.05;
                minimum = double.IsNaN(axis.Minimum) ? minimum - margin : minimum;
                maximum = double.IsNaN(axis.Maximum) ? maximum + margin : maximum;
            }

            axis.ViewMinimum = minimum;
            axis.ViewMaximum = maximum;
            axis.PixelMinimum = pixelMinimum;
            axis.PixelMaximum = pixelMaximum;
        }

        /// <summary>
        /// The area's plot rectangle, inside its position, with room for the axis labels.
        /// </summary>
        private RectangleF PlotRectangle(ChartArea area) =>
            RectangleF.FromLTRB(
                Width * area.Position.X / 100f + 45f,
                Height * area.Position.Y / 100f + 5f,
                Width * (area.Position.X + area.Position.Width) / 100f - 45f,
                Height * (area.Position.Y + area.Position.Height) / 100f);

        private void Layout(ChartArea area)
        {
            RectangleF plot = PlotRectangle(area);
            Series[] series = SeriesOf(area).ToArray();
            Scale(area.AxisX, series.SelectMany(s => s.Points).Select(p => p.XValue).ToArray(), plot.Left, plot.Right);
            Scale(area.AxisY, ValuesOn(series, AxisType.Primary), plot.Bottom, plot.Top);
            Scale(area.AxisY2, ValuesOn(series, AxisType.Secondary), plot.Bottom, plot.Top);
        }

        private void PaintChart(Graphics graphics)
        {
            graphics.Clear(BackColor);

            foreach (ChartArea area in ChartAreas)
            {
                Layout(area);
                RectangleF plot = PlotRectangle(area);
                using (var brush = new SolidBrush(area.BackColor))
                using (var pen = new Pen(area.AxisX.LineColor))
                {
                    graphics.FillRectangle(brush, plot);
                    graphics.DrawRectangle(pen, plot.X, plot.Y, plot.Width, plot.Height);
                }

                PaintLabels(graphics, area, plot);

                Region clip = graphics.Clip;
                graphics.SetClip(plot);
                foreach (Series series in SeriesOf(area))
                {
                    // Every series is drawn as lines with 4-pixel dots whatever its ChartType; the
                    // real Chart draws each series by its ChartType, which defaults to Column.
                    Axis axisY = series.YAxisType == AxisType.Secondary ? area.AxisY2 : area.AxisY;
                    PointF[] points = series.Points.Select(p => new PointF(area.AxisX.ValueToPixelPosition(p.XValue), axisY.ValueToPixelPosition(p.YValues[0]))).ToArray();
                    using (var pen = new Pen(series.Color, series.BorderWidth))
                    {
                        if (points.Length > 1)
                        {
                            graphics.DrawLines(pen, points);
                        }
                    }

                    for (int i = 0; i < points.Length; i++)
                    {
                        using (var brush = new SolidBrush(series.Points[i].Color.IsEmpty ? series.Color : series.Points[i].Color))
                        {
                            graphics.FillEllipse(brush, points[i].X - 2f, points[i].Y - 2f, 4f, 4f);
                        }
                    }
                }

                graphics.Clip = clip;
            }
        }

        /// <summary>
        /// Time labels every interval along the x axis, the y axes' bounds at their sides, and the
        /// series names in their colours.
        /// </summary>
        private void PaintLabels(Graphics graphics, ChartArea area, RectangleF plot)
        {
            Axis x = area.AxisX;
            using (var brush = new SolidBrush(x.LabelStyle.ForeColor))
            {
                // The x interval is always read as minutes of OLE Automation dates, and labels
                // always show as dates. The real Chart follows the axis' interval type and the
                // series' value type. For example, an interval of 10 gives a step of 10/1440 days.
                double step = x.Interval > 0 ? x.Interval / (24d * 60d) : x.ViewMaximum - x.ViewMinimum;
                for (double value = Math.Ceiling(x.ViewMinimum / step) * step; value <= x.ViewMaximum; value += step)
                {
                    graphics.DrawString(DateTime.FromOADate(value).ToString(x.LabelStyle.Format), Font, brush, x.ValueToPixelPosition(value) - 15f, plot.Bottom + 2f);
                }

                // Each y axis gets only its two bounds as labels in this stub, and no legend box
                // is drawn; the series names are written inside the plot instead.
                graphics.DrawString(area.AxisY.ViewMaximum.ToString(area.AxisY.LabelStyle.Format), Font, brush, plot.Left - 44f, plot.Top);
                graphics.DrawString(area.AxisY.ViewMinimum.ToString(area.AxisY.LabelStyle.Format), Font, brush, plot.Left - 44f, plot.Bottom - 12f);
                graphics.DrawString(area.AxisY2.ViewMaximum.ToString(area.AxisY2.LabelStyle.Format), Font, brush, plot.Right + 2f, plot.Top);
                graphics.DrawString(area.AxisY2.ViewMinimum.ToString(area.AxisY2.LabelStyle.Format), Font, brush, plot.Right + 2f, plot.Bottom - 12f);
            }

            float top = plot.Top + 2f;
            foreach (Series series in SeriesOf(area))
            {
                using (var brush = new SolidBrush(series.Color))
                {
                    graphics.DrawString(series.Name, Font, brush, plot.Left + 4f, top);
                }

                top += Font.Height;
            }
        }

        private System.Collections.Generic.IEnumerable<Series> SeriesOf(ChartArea area) => Series.Where(s => s.ChartArea == area.Name);

        private static double[] ValuesOn(Series[] series, AxisType axis) =>
            series.Where(s => s.YAxisType == axis).SelectMany(s => s.Points).Select(p => p.YValues[0]).ToArray();
    }

    public class HitTestResult
    {
        public ChartElementType ChartElementType { get; set; }
        public int PointIndex { get; set; }
        public Series Series { get; set; }
    }

    public class ToolTipEventArgs : EventArgs
    {
        public ToolTipEventArgs(int x, int y, string text, HitTestResult result)
        {
            X = x;
            Y = y;
            Text = text;
            HitTestResult = result;
        }

        public HitTestResult HitTestResult { get; }
        public string Text { get; set; }
        public int X { get; }
        public int Y { get; }
    }
}
