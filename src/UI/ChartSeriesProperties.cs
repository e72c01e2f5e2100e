/*
 * Holds the settings and x/y points for one chart series. The constructor sets the name, color,
 * legend name and axis type once, and their private setters mean nothing else in the class changes
 * them. Points are kept in insertion order in one list that is created at construction and then
 * added to, removed from, counted or cleared. GetPointList hands out that same list, so callers'
 * changes affect the series.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms.DataVisualization.Charting;

namespace Norvetor.Common.UI
{
    internal class ChartSeriesProperties
    {
        /// <summary>
        /// Never null after construction. Duplicates are allowed: adding (1, 2) twice gives a count
        /// of 2.
        /// </summary>
        private List<ChartSeriesProperties.PointData> dataPoints;

        /// <summary>
        /// Uses the Charting AxisType enum, which chooses between the primary and the secondary
        /// axis.
        /// </summary>
        private AxisType axisType;

        private Color color;

        /// <summary>
        /// Stored exactly as passed, including null, because nothing here validates it.
        /// </summary>
        private string legendName;

        private string name;

        internal AxisType AxisType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.axisType;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.axisType = value;
            }
        }

        internal Color Color
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.color;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.color = value;
            }
        }

        internal string LegendName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.legendName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.legendName = value;
            }
        }

        internal string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.name;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.name = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ChartSeriesProperties(string name, Color color, string legendName, AxisType axisType)
        {
            this.Name = name;
            this.Color = color;
            this.LegendName = legendName;
            this.AxisType = axisType;
            // The list is created here so that Add, Clear and Count work right away instead of
            // throwing on a null list.
            this.dataPoints = new List<ChartSeriesProperties.PointData>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddDataPoint(double xPos, double yPos)
        {
            // Each call wraps the coordinates in a new PointData object, even when equal values
            // are already present.
            this.dataPoints.Add(new ChartSeriesProperties.PointData(xPos, yPos));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ClearDataPoints()
        {
            // Empties the shared list in place, so any list already returned by GetPointList also
            // becomes empty.
            this.dataPoints.Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetPointCount()
        {
            return this.dataPoints.Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<ChartSeriesProperties.PointData> GetPointList()
        {
            // Returns the live internal list, not a copy.
            return this.dataPoints;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void RemoveDataPoint(ChartSeriesProperties.PointData p)
        {
            // PointData does not override Equals, so matching is by reference. Only an instance
            // taken from GetPointList is found, and only its first occurrence is removed. A new
            // PointData(1, 2) matches nothing, and a miss is silently ignored.
            this.dataPoints.Remove(p);
        }

        /// <summary>
        /// Immutable x/y pair, because its private setters are called only by its constructor.
        /// </summary>
        public class PointData
        {
            private double xPos;

            private double yPos;

            public double XPos
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return this.xPos;
                }
                [MethodImpl(MethodImplOptions.NoInlining)]
                private set
                {
                    this.xPos = value;
                }
            }

            public double YPos
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return this.yPos;
                }
                [MethodImpl(MethodImplOptions.NoInlining)]
                private set
                {
                    this.yPos = value;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal PointData(double xPos, double yPos)
            {
                this.XPos = xPos;
                this.YPos = yPos;
            }
        }
    }
}
