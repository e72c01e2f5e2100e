using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Norvetor.Common.Device;
using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;

using System.Windows.Forms.DataVisualization.Charting;


namespace Norvetor.Common.UI {
    class NorvetorChart : System.Windows.Forms.DataVisualization.Charting.Chart {

        #region Member Variables
        /// <summary>
        /// The x-axis label interval in minutes for each zoom step.
        /// </summary>
        private int[] axisIntervals = { 3, 5, 10, 20, 30, 60, 120 };
        private decimal purgeValue;
        private System.Windows.Forms.Label rangeLabel;
        private int zoomIndex;
        /// <summary>
        /// The visible time span in seconds for each zoom step, from 15 minutes to 24 hours.
        /// </summary>
        private double[] zoomValues = { 900, 1800, 3600, 7200, 14400, 43200, 86400 };
        #endregion

        #region Methods

        /// <summary>
        /// Decreases the reference frame of the chart
        /// </summary>
        public void DecreaseChartZoom() {
            // zoomIndex stops at the lower bound, so repeated calls at the end only refresh the
            // axes and label.
            if(zoomIndex > this.zoomValues.GetLowerBound(0)) {
                zoomIndex--;
            }

            SetChartZoom();
        }

        /// <summary>
        /// Increases the reference frame of the chart
        /// </summary>
        public void IncreaseChartZoom() {
            // zoomIndex stops at the upper bound, so repeated calls at the end only refresh the
            // axes and label.
            if(zoomIndex < this.zoomValues.GetUpperBound(0)) {
                zoomIndex++;
            }

            SetChartZoom();
        }

        /// <summary>
        /// Removes all the DataPoints from the chart series, and the humidity list
        /// </summary>
        internal void ClearPoints() {

			ClearPoints( ChartProperties.Temperature );
			ClearPoints( ChartProperties.Pressure );
			ClearPoints( ChartProperties.Dewpoint );
			lock (ChartProperties.Humidity) {
				ChartProperties.Humidity.ClearDataPoints();
			}

            // The placeholder points are added again after clearing, so an empty chart keeps its
            // starting y range.
            AddEmptyPoints();
		}

        /// <summary>
        /// Displays the datapoints value when on is hovered over
        /// </summary>
		internal void GetPointText( object sender, ToolTipEventArgs e ) {

            DataPoint point;

            if ( e.HitTestResult.ChartElementType != System.Windows.Forms.DataVisualization.Charting.ChartElementType.DataPoint ) {
                return;
            }

            point = e.HitTestResult.Series.Points[e.HitTestResult.PointIndex];

                //
                // Set the tool tip text for the series we are hovering over
                //

            if ( ChartProperties.Temperature.Name.Equals( e.HitTestResult.Series.Name ) == true ) {

				// XValue is stored as an OLE Automation date, so FromOADate turns it back into a
				// clock time for the tooltip.
				e.Text = string.Format( "{0:HH:mm}\r\n{1:#0.0} °C", DateTime.FromOADate( point.XValue ), point.YValues[0] );

            } else if ( ChartProperties.Pressure.Name.Equals( e.HitTestResult.Series.Name ) == true ) {

				e.Text = string.Format( "{0:HH:mm}\r\n{1} hPa", DateTime.FromOADate( point.XValue ), point.YValues[0] );

            } else if ( ChartProperties.Dewpoint.Name.Equals( e.HitTestResult.Series.Name ) == true ) {

				e.Text = string.Format( "{0:HH:mm}\r\n{1:#0.0} °C", DateTime.FromOADate( point.XValue ), point.YValues[0] );

            }
        }

        /// <summary>
        /// Initializes all the chart areas, legends and series
        /// </summary>
		internal void Init() {

            //
            // Clear existing data
            //

            this.ChartAreas.Clear();
            this.Series.Clear();
            this.Legends.Clear();

            //
            // Setup chart properties
            //

            this.BackColor = ChartProperties.BackgroundColor;

            //
            // Setup series, area and legends
            //

            SetupChartArea();
            SetupChartLegends();
            SetupChartSeries();
			// The context menu takes this chart, so the series and areas must already exist when
			// it is created.
			this.ContextMenu = new ChartContextMenu( this );

            // The placeholders need the series, so they are added only after SetupChartSeries.
            AddEmptyPoints();
            SetChartXAxisMaximumMinimum();
            // The label is created before SetChartRangeLabel, which writes to rangeLabel.Text.
            CreateRangeLabel();
            SetChartRangeLabel();

            //
            // Register required events
            //

			SingletonFactory<EventRegistry>.GetInstance().RegisterEventConsumer( typeof( DataProviderEventArgs ), PXDRDataChanged );
			this.MouseWheel += new MouseEventHandler( this.MouseWheelEvent );
			this.MouseMove += new MouseEventHandler( this.MouseMoveEvent );
		}

        /// <summary>
        /// Sets the number of hours that have to pass in order for the datapoint to be removed.
        /// </summary>
        /// <param name="value"></param>
		internal void SetAutoPurgeValue( decimal value ) {

			this.purgeValue = value;

		}

        #endregion

        #region Private Methods

        /// <summary>
        /// Adds a datapoint to the supplied ChartSeriesProperties object.
        /// </summary>
        private void AddDataPoint( ChartSeriesProperties series, double x, double y ) {

            // Readings arrive through the event registry, possibly off the UI thread; the call is
            // re-posted to the control's thread and this call returns, so the point is added later
            // and out of the caller's flow.
            if(this.InvokeRequired == true) {

                this.BeginInvoke( new MethodInvoker( () => {
                    this.AddDataPoint( series, x, y );
                } ) );

                return;
            }

            series.AddDataPoint( x, y );

            var chartSeries = this.Series.FindByName(series.Name);
            List<ChartSeriesProperties.PointData> pointList = series.GetPointList();
            // DataBind replaces every point in the chart series with the current list, so the
            // black placeholder points from AddEmptyPoints disappear from this series once its
            // first real reading arrives.
            chartSeries.Points.DataBind( pointList, "XPos", "YPos", string.Empty );

                //
                // Remove data points that are outside of the range
                //

            Task.Factory.StartNew(() => {

                this.BeginInvoke( new MethodInvoker( () => {

                    this.PurgePointsIfNeeded(series);
                    this.Update();
                    this.RestorePointColor(series, chartSeries);
                    this.SetChartXAxisMaximumMinimum();

                } ) );
            } );
		}

        /// <summary>
        /// This is a hack. Hopefully, changing ChartArea.AxisX.MinimumAutoSize = 0.5 from the 
        /// default value of 0 will remove this need.
        /// </summary>
        /// <remarks>
        /// Add empty point so the first reporting is not squished on the y-axix
        /// </remarks>
        private void AddEmptyPoints() {

            // Adds one point per series at the current time so the first real reading has a y
            // range to sit in. Temperature is placed at 15 and pressure at 1013, drawn black; dew
            // point gets none.
            int index;

            index = this.Series[ChartProperties.Temperature.Name].Points.AddXY(DateTime.Now.ToOADate(), 15d);
            this.Series[ChartProperties.Temperature.Name].Points[index].Color = Color.Black;

            index = this.Series[ChartProperties.Pressure.Name].Points.AddXY(DateTime.Now.ToOADate(), 1013d);
            this.Series[ChartProperties.Pressure.Name].Points[index].Color = Color.Black;
        }

        /// <summary>
        /// Creates the label that shows the visible range of the chart
        /// </summary>
        private void CreateRangeLabel() {
			this.rangeLabel = new Label();
			this.rangeLabel.Location = new System.Drawing.Point( 36, 229 );
			this.rangeLabel.BackColor = Color.Transparent; // Make it transparent
			this.rangeLabel.Parent = this; // Put it inside our chart form.
			this.rangeLabel.ForeColor = Color.FromArgb( 120, 0, 160, 0 );
		}

        /// <summary>
        /// Removes all the DataPoints from the series belonging to the specified properties
        /// </summary>
		private void ClearPoints( ChartSeriesProperties properties ) {
			properties.ClearDataPoints();
			this.Series.FindByName( properties.Name ).Points.Clear();
		}

        /// <summary>
        /// Returns a legend item
        /// </summary>
		private Legend CreateChartLegend( string legendName, float maximumAutoSize ) {

			var legend = new Legend();

			legend.Name = legendName;
			legend.Alignment = System.Drawing.StringAlignment.Far; // align to the far side
			legend.IsDockedInsideChartArea = false; // Don't dock inside because we want the chart area to be the full size.
			legend.MaximumAutoSize = maximumAutoSize; // This controls how much the character area takes up.
			legend.Docking = System.Windows.Forms.DataVisualization.Charting.Docking.Right; // Dock to the right.
			legend.BackColor = SystemColors.Control;
			legend.Enabled = true;
			// This overrides the BackColor set a few lines above.
			legend.BackColor = ChartProperties.BackgroundColor;
			legend.ForeColor = ChartProperties.DesignLineColor;
			
            return legend;
		}

        /// <summary>
        /// Returns a expected chart series
        /// </summary>
		private Series CreateChartSeries( ChartSeriesProperties properties ) {

			var series = new Series();

			series.Name = properties.Name;
			series.BorderWidth = 2;
			// Looks up the area by name, so SetupChartArea must run before this.
			series.ChartArea = this.ChartAreas[ChartProperties.ChartAreaName].Name;
			series.ChartType = SeriesChartType.Line;
			series.Legend = properties.LegendName;
			series.YAxisType = properties.AxisType;
			series.XValueType = ChartValueType.Time;
			series.Palette = ChartProperties.ColorPalette;
			series.Color = properties.Color;

            //
            // The series needs to be returned rather then added to the chart so the base 
            // chart can add the series following parent checks.
            //

			return series;
		}

        /// <summary>
        /// Sets a mouse move event for the chart.
        /// </summary>
        /// <remarks>
        /// This should perform similar to https://msdn.microsoft.com/en-us/library/dd456678.aspx
        /// </remarks>
		private void MouseMoveEvent( object sender, MouseEventArgs e ) {

			var chart = (Chart)sender;
			var result = chart.HitTest( e.X, e.Y );
			var chartArea = chart.ChartAreas[0];

            switch(result.ChartElementType) {
            case System.Windows.Forms.DataVisualization.Charting.ChartElementType.Nothing:
            case System.Windows.Forms.DataVisualization.Charting.ChartElementType.ScrollBarZoomReset:
            case System.Windows.Forms.DataVisualization.Charting.ChartElementType.ScrollBarLargeIncrement:
            case System.Windows.Forms.DataVisualization.Charting.ChartElementType.ScrollBarSmallIncrement:
            case System.Windows.Forms.DataVisualization.Charting.ChartElementType.ScrollBarThumbTracker:
            case System.Windows.Forms.DataVisualization.Charting.ChartElementType.ScrollBarSmallDecrement:
            case System.Windows.Forms.DataVisualization.Charting.ChartElementType.ScrollBarLargeDecrement:
            case System.Windows.Forms.DataVisualization.Charting.ChartElementType.LegendItem:
            case System.Windows.Forms.DataVisualization.Charting.ChartElementType.LegendArea:
            case System.Windows.Forms.DataVisualization.Charting.ChartElementType.LegendTitle:
            case System.Windows.Forms.DataVisualization.Charting.ChartElementType.LegendHeader:

                // NaN hides the crosshair when the mouse is over empty space, the scrollbar or the
                // legend.
                chartArea.CursorX.Position = double.NaN;
                chartArea.CursorY.Position = double.NaN;
                this.Parent.Cursor = Cursors.Arrow;
                break;

            default:

                // The crosshair follows the mouse only while the data provider is connected, but
                // the cross cursor is shown either way.
                if(SingletonFactory<DataProvider>.GetInstance().IsConnected()) {
                    chartArea.CursorX.Position = chartArea.AxisX.PixelPositionToValue(e.X);
                    chartArea.CursorY.Position = chartArea.AxisY.PixelPositionToValue(e.Y);
                }

                this.Parent.Cursor = Cursors.Cross;
                break;
            }
		}

        /// <summary>
        /// An event to handle delta mouse changes and zoom accordingly.
        /// </summary>
		private void MouseWheelEvent( object sender, System.Windows.Forms.MouseEventArgs e ) {
			// Scrolling the wheel forward (positive delta) moves to the next lower zoom entry, and
			// scrolling back moves to the next higher one.
			if (e.Delta > 0) {
				this.DecreaseChartZoom();
			} else { 
				this.IncreaseChartZoom();
			}
		}

        /// <summary>
        /// Remove DataPoints outside of the specified purge value.
        /// </summary>
		private void PurgePointsIfNeeded( ChartSeriesProperties series ) {

			// Zero or a negative value turns purging off, and points are then kept without limit.
			if ( purgeValue > decimal.Zero ) {

				// The matches are collected into a separate list first, so RemoveDataPoint does
				// not change the list that FindAll is walking.
				List<ChartSeriesProperties.PointData> seriesList = series.GetPointList().FindAll( ( p ) => {
					// The cutoff is recomputed for every point. With purgeValue 6 and now at
					// 12:00, points stamped before 06:00 are removed.
					return p.XPos < DateTime.Now.AddHours( -(double)this.purgeValue ).ToOADate();
				});

				if ( seriesList.Count > 0 )
					seriesList.ForEach( (p) => {
						series.RemoveDataPoint(p);
					} );
			}
		}

        /// <summary>
        /// Event to add DataPoints when new data is available.
        /// </summary>
        private void PXDRDataChanged(EventArgs e) {

			PXDRDto data = ((DataProviderEventArgs)e).PXDRData;

            // Only the PXDR reading message drives the chart; every other provider message is
            // dropped after the cast, so the cast runs even for messages that are ignored.
            if(!DataProviderChangeEvents.NewPXDRDataAvailable.Equals(((DataProviderEventArgs)e).Message)) {
                return;
            }

            this.AddDataPoint(ChartProperties.Temperature, DateTime.Now.ToOADate(), data.Temperature);
            // Pressure is divided by 100 before plotting, so a reading of 101325 becomes 1013.25
            // hPa and matches the unit in the tooltip.
            this.AddDataPoint(ChartProperties.Pressure, DateTime.Now.ToOADate(), data.Pressure / 100.0);
            this.AddDataPoint(ChartProperties.Dewpoint, DateTime.Now.ToOADate(), data.Dewpoint);

            // Humidity is kept in its properties object but has no chart series, so it is only
            // stored and purged, never drawn.
            lock (ChartProperties.Humidity) {
                ChartProperties.Humidity.AddDataPoint(DateTime.Now.ToOADate(), data.Humidity);
            }

            // This purge runs on a worker task, unlike the chart series purges, which are
            // marshalled to the UI thread; the lock keeps the next reading out of the list
            // meanwhile.
            Task.Factory.StartNew(() => {
                lock (ChartProperties.Humidity) {
                    this.PurgePointsIfNeeded(ChartProperties.Humidity);
                }
            } );
        }

        /// <summary>
        /// A hack to account for a bug in the chart that makes the selected point the chart
        /// color. This hack restores the previously used chart color.
        /// </summary>
        private void RestorePointColor(ChartSeriesProperties series, Series chartSeries) {

            System.Collections.Generic.List<ChartSeriesProperties.PointData> seriesList = series.GetPointList();
            seriesList.ForEach( (p) => {
                int i = seriesList.IndexOf(p);

                if(i >= 0) {
                    chartSeries.Points[i].Color = series.Color;
                }
            } );
        }

        /// <summary>
        /// Sets the visible range of date/time data displayed.
        /// </summary>
        private void SetChartRangeLabel() {

            // zoomValues are in seconds. For example, 1800 shows as "30 min", and 7200 is not
            // below 3600 so it shows as "2 hours".
            if(zoomValues[zoomIndex] < 60d * 60) {

                this.rangeLabel.Text = string.Format( "{0} min", zoomValues[zoomIndex]/60);

            } else { 

                this.rangeLabel.Text = string.Format( "{0} hours", zoomValues[zoomIndex]/60/60);

            }
		}

        /// <summary>
        /// Sets the maximum and minimum visible value of the chart area's x axis to the current time
        /// and the current time - the specifed range.
        /// </summary>
        private void SetChartXAxisMaximumMinimum() {

            if(this.InvokeRequired == true) {

                this.BeginInvoke( new MethodInvoker( () => {

                    this.SetChartXAxisMaximumMinimum();

                } ) );

            } else {

                System.DateTime maxTime = DateTime.Now.AddSeconds(ChartProperties.ChartRightBuffer);
                this.ChartAreas[ChartProperties.ChartAreaName].AxisX.Maximum = maxTime.ToOADate();

                // The left edge is now minus the current zoom span in seconds, and the right edge
                // is now plus ChartRightBuffer seconds, so the window trails the clock.
                System.DateTime minTime = DateTime.Now.AddSeconds(-this.zoomValues[zoomIndex]);
                this.ChartAreas[ChartProperties.ChartAreaName].AxisX.Minimum = minTime.ToOADate();

                this.ChartAreas[ChartProperties.ChartAreaName].RecalculateAxesScale();
            }
        }

        private void SetChartZoom() {

            // axisIntervals and zoomValues are read at the same zoomIndex, so both arrays must have
            // the same length.
            this.ChartAreas[ChartProperties.ChartAreaName].AxisX.Interval = this.axisIntervals[zoomIndex];
            this.SetChartXAxisMaximumMinimum();
            this.ChartAreas[ChartProperties.ChartAreaName].RecalculateAxesScale();
            this.Update();
            this.SetChartRangeLabel();
        }

        /// <summary>
        /// Sets up labels and areas of the chart
        /// </summary>
		private void SetupChartArea() {
			var ca = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
			ca.Name = ChartProperties.ChartAreaName;
			ca.Position.X = 1f;
			ca.Position.Y = 1f;
			ca.Position.Width = 98f;
			ca.Position.Height = 85f;
			ca.BackColor = SystemColors.Control;

			//
			// Configure X Axis
			//
            ca.AxisX.Interval = ChartProperties.XAxisInterval;
            ca.AxisX.IntervalType = ChartProperties.XAxisIntervalType;
            ca.AxisX.Name = "AxisX";
            ca.AxisX.LabelStyle.Format = ChartProperties.ChartXAxisLabelStyle;
            ca.AxisX.MajorGrid.LineWidth = 0;
            ca.AxisX.IsStartedFromZero = false;
            // These are only starting bounds; SetChartXAxisMaximumMinimum later replaces them
            // based on zoomIndex.
            ca.AxisX.Minimum = DateTime.Now.AddSeconds(-ChartProperties.ChartRange).ToOADate();
            ca.AxisX.Maximum = DateTime.Now.AddSeconds(ChartProperties.ChartRightBuffer).ToOADate();

			//
			// Configure Y Axis
			//
            ca.AxisY.Name = "AxisY";
			// NaN leaves the y-axis bounds to the chart's automatic scaling.
			ca.AxisY.Minimum = Double.NaN;
			ca.AxisY.Maximum = Double.NaN;
            ca.AxisY.Interval = 5d;
			ca.AxisY.LabelStyle.Format = "0.###";
            ca.AxisY.IsStartedFromZero = false;
            ca.AxisY.IsMarginVisible = true;

			//
			// Configure secondary Y Axis
			//
            ca.AxisY2.Name = "AxisY2";
			ca.AxisY2.Minimum = Double.NaN;
			ca.AxisY2.Maximum = Double.NaN;
            ca.AxisY2.Interval = 3d;
			ca.AxisY2.LabelStyle.Format = "0.###";
            ca.AxisY2.MajorGrid.LineWidth = 0;
			ca.AxisY2.IsStartedFromZero = false;
            ca.AxisY2.IsMarginVisible = true;

			//
			// Configure colors
			//
			ca.BackColor = ChartProperties.BackgroundColor;
			ca.AxisX.LineColor = ChartProperties.DesignLineColor;
			ca.AxisY.LineColor = ChartProperties.DesignLineColor;
			ca.AxisY2.LineColor = ChartProperties.DesignLineColor;
			ca.AxisX.MinorGrid.LineColor = ChartProperties.DesignLineColor;
			ca.AxisY.MinorGrid.LineColor = ChartProperties.DesignLineColor;
			ca.AxisY2.MinorGrid.LineColor = ChartProperties.DesignLineColor;
			ca.AxisX.MajorGrid.LineColor = ChartProperties.DesignLineColor;
			ca.AxisY.MajorGrid.LineColor = ChartProperties.DesignLineColor;
			ca.AxisY2.MajorGrid.LineColor = ChartProperties.DesignLineColor;
			ca.AxisX.LabelStyle.ForeColor = ChartProperties.DesignLineColor;
			ca.AxisY.LabelStyle.ForeColor = ChartProperties.DesignLineColor;
			ca.AxisY2.LabelStyle.ForeColor = ChartProperties.DesignLineColor;

            //
            // Initialize the chart area
            //

			this.ChartAreas.Add( ca );
		}

        /// <summary>
        /// Sets up the legends. 
        /// </summary>
		private void SetupChartLegends() {
			this.Legends.Add( CreateChartLegend( ChartProperties.Temperature.LegendName, 35f ) );
			this.Legends.Add( CreateChartLegend( ChartProperties.Pressure.LegendName, 35f ) );
			this.Legends.Add( CreateChartLegend( ChartProperties.Dewpoint.LegendName, 40f ) );
		}

        /// <summary>
        /// Setus up the series.
        /// </summary>
		private void SetupChartSeries() {
			this.Series.Add( CreateChartSeries( ChartProperties.Temperature ) );
			this.Series.Add( CreateChartSeries( ChartProperties.Pressure ) );
			this.Series.Add( CreateChartSeries( ChartProperties.Dewpoint ) );
		}
		#endregion
	}

}
