/*
 * Runs the main window that shows live sensor readings, GPS data and connection state for a
 * device. The constructor starts calibration monitoring, handles command-line mode (which exits),
 * builds the controls and restores settings. It also initializes the shared DataProvider and
 * registers this form with the EventRegistry for data, connection and device-type events. Those
 * events can arrive off the UI thread, so every label and button change goes through helpers that
 * queue the update with BeginInvoke when needed. Closing through the close button disposes the
 * shared singletons and the Boltwood writer, then saves the window position.
 */
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Norvetor.Common;
using Norvetor.Common.Device;
using Norvetor.Common.Device.Calibration;
using Norvetor.Common.Device.DeviceCommands;
using Norvetor.Common.Device.NMEA;
using Norvetor.Common.Device.Serial;
using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;
using Norvetor.Common.LoggerUtility;
using Norvetor.Common.UI;
using Norvetor.Common.Utilities;
using Norvetor.MGBox.AppUpdate;
using Norvetor.MGBox.Calibration;
using Norvetor.MGBox.CommandLine;
using Norvetor.MGBox.FirmwareUpdate;
using Norvetor.MGBox.Properties;
using Norvetor.MGBox.SensorMonitor;
namespace Norvetor.MGBox
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms.DataVisualization.Charting;

	class MGBoxForm : NorvetorForm
    {
        #region Static Fields

        /// <summary>
        /// Source handed to AppUpdater in the constructor; the product name is appended to a fixed
        /// base.
        /// </summary>
        internal static readonly string UpdateSourceHTTPS = "https://updates.example/" + Application.ProductName + "HTTPSUpdateFiles";

        #endregion

        #region Instance Fields

        /// <summary>
        /// Built at the end of the constructor from the auto-export settings, then subscribed to
        /// events; other code reaches it through GetPointWriter.
        /// </summary>
        private readonly PointWriter pointWriter;
        /// <summary>
        /// Always created, but it only starts writing when the writeBoltwoodFile setting is on; it
        /// is disposed by the close button.
        /// </summary>
        private BoltwoodWriter boltwoodWriter;
        /// <summary>
        /// The thirteen value labels that DeviceDisconnected resets to "not available"; the
        /// connection state and details labels are not in it and are set separately.
        /// </summary>
        private List<Label> dataLabels;
        private System.ComponentModel.IContainer components;
        private Norvetor.Common.UI.SensorDataLabel lTemperature;
        private Norvetor.Common.UI.SensorDataLabel lPressure;
        private Norvetor.Common.UI.SensorDataLabel lHumidity;
        private Norvetor.Common.UI.SensorDataLabel lDewpoint;
        private Norvetor.Common.UI.NorvetorButton btnClose;
        private Norvetor.Common.UI.NorvetorButton btnSetup;
        private Norvetor.Common.UI.NorvetorButton btnLog;
        private Norvetor.Common.UI.NorvetorButton btnPulse;
        private Norvetor.Common.UI.NorvetorLabel norvetorLabel1;
        private Norvetor.Common.UI.NorvetorLabel norvetorLabel2;
        private Norvetor.Common.UI.NorvetorLabel norvetorLabel3;
        private Norvetor.Common.UI.NorvetorLabel norvetorLabel4;
        private Norvetor.Common.UI.NorvetorLabel norvetorLabel5;
        private Norvetor.Common.UI.NorvetorLabel norvetorLabel6;
        private Norvetor.Common.UI.NorvetorLabel norvetorLabel7;
        private Norvetor.Common.UI.NorvetorLabel lConnectionState;
        private Norvetor.Common.UI.NorvetorLabel lConnectionDetails;
        private Norvetor.Common.UI.NorvetorLabel lGPSFix;
        private Norvetor.Common.UI.NorvetorLabel label14;
        private Norvetor.Common.UI.NorvetorLabel lSatellites;
        private Norvetor.Common.UI.NorvetorLabel lSatellitesHeader;
        private Norvetor.Common.UI.NorvetorLabel lGPSUTC;
        private Norvetor.Common.UI.NorvetorLabel lGPSElev;
        private Norvetor.Common.UI.NorvetorLabel lGPSLong;
        private Norvetor.Common.UI.NorvetorLabel lGPSLat;
        private Norvetor.Common.UI.NorvetorLabel label11;
        private Norvetor.Common.UI.NorvetorLabel label10;
        private Norvetor.Common.UI.NorvetorLabel label9;
        private Norvetor.Common.UI.NorvetorLabel label6;
        private Norvetor.Common.UI.OffsetLabel lHumidityOffset;
        private Norvetor.Common.UI.OffsetLabel lPressureOffset;
        private Norvetor.Common.UI.OffsetLabel lTemperatureOffset;
        private Norvetor.Common.UI.NorvetorChart dataChart;
        private System.Windows.Forms.ToolTip toolTip1;
        #endregion

        #region Properties

        /// <summary>
        /// Number of processes with this executable's name found at construction, this one
        /// included; used only to build the window title.
        /// </summary>
        private int InstanceCount { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Order matters here: InitializeComponent must run before any control is touched, and
        /// dataLabels must exist before DeviceDisconnected walks it.
        /// </summary>
        internal MGBoxForm()
        {
            // The guard is registered and monitoring starts before the command-line check, so it
            // is also active when the process runs in command-line mode.
            new MGBoxCalibrationGuard().RegisterGuard();
            SingletonFactory<CalibrationGuard>.GetInstance().StartMonitoring();

            var args = Environment.GetCommandLineArgs();
            // args[0] is the program path, so a length above 1 means at least one user argument;
            // the process then exits before any window is built.
            if (args.Length > 1)
            {
                Logger.LogInfo("Command line args: " + string.Join(",", args), LogCategory.General);
                new CommandLineProcessor().ProcessCommandLine(args);
                Environment.Exit(0);
            }

            this.InitializeComponent();

            // Check how many instances of this application are currently running by counting the 
            // number of processes with the application's name.
            var instances = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location));

            this.InstanceCount = instances.Length;

            if (this.InstanceCount == 1)
            {
                this.Text = Application.ProductName + " v" + Application.ProductVersion.Substring(0, 7);
            }
            else
            {
                this.Text = Application.ProductName + " v" + Application.ProductVersion.Substring(0, 7) + " (" + this.InstanceCount.ToString() + ")";
            }

            Logger.LogInfo("Application started with title: " + this.Text, LogCategory.General);

            // KeyPreview lets the form's KeyDown handler (ChangeChartZoom) see keys even when a
            // child control has focus.
            this.KeyPreview = true;
            this.dataChart.Init();
            this.dataChart.SetAutoPurgeValue(Settings.Default.purgeAfter);

            // Units, connection mode and port all come from saved settings; the event consumers
            // are registered right after.
            SingletonFactory<DataProvider>.GetInstance().Init(Settings.Default.dataUnits, Settings.Default.connectionMode, Settings.Default.connectionPort);

            // Consumers are keyed by event-args type; each handler receives plain EventArgs and
            // casts it to the type it was registered for.
            SingletonFactory<EventRegistry>.GetInstance().RegisterEventConsumer(typeof(DataProviderEventArgs), this.DataChanged);
            SingletonFactory<EventRegistry>.GetInstance().RegisterEventConsumer(typeof(ConnectionEventArgs), this.ConnectionChanged);
            SingletonFactory<EventRegistry>.GetInstance().RegisterEventConsumer(typeof(DeviceTypeEventArgs), this.DeviceTypeChanged);

            new AppUpdater(UpdateSourceHTTPS).CheckForUpdate();

            // The writer's output file lives in the user's temp folder under a fixed name.
            new _10MFileWriter().StartWriting(Path.Combine(Path.GetTempPath(), Constants.TempFile10M));
            // PCAL data is requested on a thread-pool task that is not awaited, so the constructor
            // does not wait for the device's reply.
            Task.Factory.StartNew(() => new PCALRequester().RequestPCALData());

            this.dataLabels = new List<Label> { this.lTemperature, this.lPressure, this.lHumidity, this.lDewpoint,
                                                this.lTemperatureOffset, this.lPressureOffset, this.lHumidityOffset,
                                                this.lGPSLat, this.lGPSLong, this.lGPSElev, this.lGPSFix, this.lGPSUTC, this.lSatellites,  };

            this.ConfigureOffsetLabels();
            // Puts every value label into its "not available" state and hides the pulse button
            // until a device reports in.
            this.DeviceDisconnected();

            this.boltwoodWriter = new BoltwoodWriter();
            if (Settings.Default.writeBoltwoodFile)
            {
                this.boltwoodWriter.StartWriting(Settings.Default.boltwoodExportLocation);
            }

            this.pointWriter = new PointWriter(Settings.Default.autoExport, Settings.Default.autoExportLocation);
            // Subscribing hooks the writer to events so it can export points as they arrive.
            this.pointWriter.SubscribeToEvents();
        }

		#endregion

		#region Methods

		/// <summary>MainForm_Load the main form load.</summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The e.</param>
		private void MainForm_Load(object sender, EventArgs e)
        {
            // Restores the saved position before the on-screen check below.
            Location = Settings.Default.mainWindowLocation;

            // Falls back to centering when the saved window is not wholly inside one screen's
            // working area, or when both coordinates are zero or less, as with a default position
            // of (0,0).
            if (!IsOnScreen(this) || (this.Location.X <= 0 && this.Location.Y <= 0))
            {
                CenterToScreen();
                this.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Returns true only if the whole form rectangle fits in a single screen's working area; a
        /// window straddling two monitors counts as off-screen.
        /// </summary>
        private bool IsOnScreen(Form form)
        {
            var screens = Screen.AllScreens;
            foreach (var screen in screens)
            {
                var formRectangle = new Rectangle(form.Left, form.Top, form.Width, form.Height);

                var screenRectangle = screen.WorkingArea;

                if (screenRectangle.Contains(formRectangle))
                {
                    return true;
                }
            }

            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Accessors that let other code reach objects this form owns.
        /// </summary>
        public BoltwoodWriter GetBoltwoodWriter()
        {
            return boltwoodWriter;
        }

        public NorvetorChart GetChart()
        {
            return dataChart;
        }

        public PointWriter GetPointWriter()
        {
            return pointWriter;
        }

        /// <summary>
        /// Shuts the shared services down in order (data provider, command queue, event registry,
        /// logger), then the Boltwood writer, and only then saves the window location and closes.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            SingletonFactory<DataProvider>.GetInstance().Dispose();
            SingletonFactory<CommandQueue>.GetInstance().Dispose();
            SingletonFactory<EventRegistry>.GetInstance().Dispose();
            SingletonFactory<Logger>.GetInstance().Dispose();
            this.boltwoodWriter.Dispose();

            Settings.Default.mainWindowLocation = this.Location;
            Settings.Default.Save();

            this.Close();
        }

        private void btnLog_Click(object sender, EventArgs e)
        {
            SingletonFactory<Logger>.GetInstance().ShowLogWindow(false);
        }

        private void btnPulse_Click(object sender, EventArgs e)
        {
            // Queues a pulse command built with the argument 1500d; the command queue does the
            // actual sending.
            SingletonFactory<CommandQueue>.GetInstance().AddCommand(MGBoxCommands.Pulse.GetCommand(1500d));
        }

        private void btnSetup_Click(object sender, EventArgs e)
        {
            // The dialog gets this form as its argument and is disposed by the using block once it
            // closes.
            using (var dialog = new SetupDialog(this))
            {
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// The comma key zooms the chart out and the period key zooms in; every other key is
        /// ignored.
        /// </summary>
        private void ChangeChartZoom(object sender, KeyEventArgs e)
        {
            var key = e.KeyCode;

            if (key.Equals(Keys.Oemcomma))
            {
                this.GetChart().DecreaseChartZoom();
            }
            else if (key.Equals(Keys.OemPeriod))
            {
                this.GetChart().IncreaseChartZoom();
            }
        }

        /// <summary>
        /// Pairs each offset label with its offset type and the calibration command for that
        /// quantity.
        /// </summary>
        private void ConfigureOffsetLabels()
        {
            this.lHumidityOffset.OffsetType = OffsetType.Humidity;
            this.lPressureOffset.OffsetType = OffsetType.Pressure;
            this.lTemperatureOffset.OffsetType = OffsetType.Temperature;

            this.lHumidityOffset.DeviceCommand = CommonCommands.SetHumidityCalibration;
            this.lPressureOffset.DeviceCommand = CommonCommands.SetPressureCalibration;
            this.lTemperatureOffset.DeviceCommand = CommonCommands.SetTemperatureCalibration;
        }

        /// <summary>ConnectionChanged the connection changed.</summary>
        /// <param name="e">The ConnectionEventArgs.</param>
        private void ConnectionChanged(EventArgs e)
        {
            // Safe only because this handler is registered for ConnectionEventArgs alone.
            var data = (ConnectionEventArgs)e;

            // Any message other than DeviceConnected is treated as a disconnect and resets the
            // display.
            if (ConnectionChangeEvents.DeviceConnected.Equals(data.Message))
            {
                this.SetLabelText(this.lConnectionState, MGBoxConstants.DeviceConnected);
                this.SetLabelText(this.lConnectionDetails, data.PortName);

                // The firmware check runs only for serial connections and on a background task, so
                // the handler returns at once.
                if (SingletonFactory<DataProvider>.GetInstance().GetConnectionMode() == ConnectionMode.Serial)
                {
                    Task.Factory.StartNew(() => new FirmwareUpdateChecker().CheckForUpdate());
                }
            }
            else
            {
                this.DeviceDisconnected();
            }
        }

        /// <summary>DataChanged the data changed.</summary>
        /// <param name="e">The DataProviderEventArgs.</param>
        private void DataChanged(EventArgs e)
        {
            // Messages without a case here are ignored.
            var data = (DataProviderEventArgs)e;

            switch (data.Message)
            {
                case DataProviderChangeEvents.NewGGADataAvailable:
                    this.UpdateGPGGAData(data);
                    break;

                case DataProviderChangeEvents.NewGSADataAvailable:
                    this.UpdateGPGSAData(data);
                    break;

                case DataProviderChangeEvents.NewPCALDataAvailable:
                    this.UpdatePCALData(data);
                    break;

                case DataProviderChangeEvents.NewPXDRDataAvailable:
                    this.UpdatePXDRData(data);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The chart builds the tooltip text for the point under the pointer.
        /// </summary>
        private void dataChart_GetToolTipText(object sender, ToolTipEventArgs e)
        {
            this.dataChart.GetPointText(sender, e);
        }

        /// <summary>DeviceDisconnected the device disconnected.</summary>
        private void DeviceDisconnected()
        {
            // The pulse button stays hidden until a device-type event reports MGPBox or later.
            this.dataLabels.ForEach(l => this.SetLabelText(l, MGBoxConstants.NotAvailable));

            this.SetLabelText(this.lConnectionState, MGBoxConstants.WaitingForDevice);
            // Clearing the details means the next connection's port name becomes the text that
            // UpdatePXDRData appends the firmware version to.
            this.SetLabelText(this.lConnectionDetails, string.Empty);
            this.SetButtonVisibility(this.btnPulse, false);
        }

        /// <summary>DeviceTypeChanged the device type changed.</summary>
        private void DeviceTypeChanged(EventArgs e)
        {
            // This relies on the DeviceType enum order. Every value declared at or after MGPBox
            // enables the pulse button.
            if (((DeviceTypeEventArgs)e).Type >= DeviceType.MGPBox)
            {
                // This only ever shows the button; hiding it happens in DeviceDisconnected.
                this.SetButtonVisibility(this.btnPulse, true);
            }
        }

        private void SetButtonVisibility(Button button, bool isVisible)
        {
            // Device events can arrive on non-UI threads. BeginInvoke queues the update onto the
            // form's thread and returns at once, so the change is not yet visible when the call
            // returns.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => SetButtonVisibility(button, isVisible)));
                return;
            }

            button.Visible = isVisible;
        }

        /// <summary>
        /// Checks the label's own InvokeRequired and, off the UI thread, re-enters itself through
        /// BeginInvoke so the text is set on the thread that owns the label.
        /// </summary>
        private void SetLabelText(Label label, string value)
        {
            if (label.InvokeRequired)
            {
                label.BeginInvoke(new MethodInvoker(() => this.SetLabelText(label, value)));

                return;
            }

            label.Text = value;
        }

        /// <summary>
        /// Same queue-and-retry pattern as SetLabelText, applied to visibility.
        /// </summary>
        private void SetLabelVisibility(Label label, bool isVisible)
        {
            if (label.InvokeRequired)
            {
                label.BeginInvoke(new MethodInvoker(() => this.SetLabelVisibility(label, isVisible)));

                return;
            }

            label.Visible = isVisible;
        }

        /// <summary>
        /// The UTC time passes through GPSTranslator before display; satellites, latitude,
        /// longitude and altitude are shown as the DTO gives them.
        /// </summary>
        private void UpdateGPGGAData(DataProviderEventArgs data)
        {
            GPGGADto gpgga = data.GPGGAData;

            this.SetLabelText(this.lSatellites, gpgga.SatellitesUsed);
            this.SetLabelText(this.lGPSUTC, GPSTranslator.UTCTime(gpgga.UTCTime));
            
            this.SetLabelText(this.lGPSLat, gpgga.Latitude);
            this.SetLabelText(this.lGPSLong, gpgga.Longitude);
            this.SetLabelText(this.lGPSElev, gpgga.AntennaAltitude);
        }

        /// <summary>
        /// Only the fix type is taken from a GSA sentence.
        /// </summary>
        private void UpdateGPGSAData(DataProviderEventArgs data)
        {
            this.SetLabelText(this.lGPSFix, data.GPGSAData.FixType);
        }

        /// <summary>
        /// Offset strings come preformatted from the PCAL DTO and go straight to the three offset
        /// labels.
        /// </summary>
        private void UpdatePCALData(DataProviderEventArgs data)
        {
            PCALDto pcal = data.PCALData;
            this.SetLabelText(this.lHumidityOffset, pcal.HumidityOffsetString);
            this.SetLabelText(this.lPressureOffset, pcal.PressureOffsetString);
            this.SetLabelText(this.lTemperatureOffset, pcal.TemperatureOffsetString);
        }

        private void UpdatePXDRData(DataProviderEventArgs data)
        {
            // Runs on the form's thread, after a connection's queued port name, so the firmware
            // version is checked against the text that the label shows.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => this.UpdatePXDRData(data)));
                return;
            }

            PXDRDto pxdr = data.PXDRData;

            this.SetLabelText(this.lTemperature, pxdr.TemperatureString);
            this.SetLabelText(this.lHumidity, pxdr.HumidityString);
            this.SetLabelText(this.lPressure, pxdr.PressureString);
            this.SetLabelText(this.lDewpoint, pxdr.DewpointString);

            // The Contains check appends the version only once: "COM3" with version "2.1" becomes
            // "COM3 / 2.1", and later readings find "2.1" already present and leave the text
            // alone.
            if (!this.lConnectionDetails.Text.Contains(pxdr.FirmwareVersion))
            {
                this.SetLabelText(this.lConnectionDetails, this.lConnectionDetails.Text + " / " + pxdr.FirmwareVersion);
            }
        }
        
        /// <summary>
        /// Wired to double-clicks on both the satellite count and its header; the dialog is modal
        /// and disposed when it closes.
        /// </summary>
        private void OpenSatelliteDetails(object sender, MouseEventArgs e)
        {
            using (SatellitesDialog dialog = new SatellitesDialog())
            {
                dialog.ShowDialog();
            }
        }

        #endregion
        
		/// <summary>Initializes the component.</summary>
		private void InitializeComponent()
        {
            dataChart = new Norvetor.Common.UI.NorvetorChart();
            btnClose = new Norvetor.Common.UI.NorvetorButton();
            toolTip1 = new System.Windows.Forms.ToolTip();
            btnSetup = new Norvetor.Common.UI.NorvetorButton();
            btnLog = new Norvetor.Common.UI.NorvetorButton();
            btnPulse = new Norvetor.Common.UI.NorvetorButton();
            norvetorLabel1 = new Norvetor.Common.UI.NorvetorLabel();
            norvetorLabel2 = new Norvetor.Common.UI.NorvetorLabel();
            norvetorLabel3 = new Norvetor.Common.UI.NorvetorLabel();
            norvetorLabel4 = new Norvetor.Common.UI.NorvetorLabel();
            norvetorLabel5 = new Norvetor.Common.UI.NorvetorLabel();
            norvetorLabel6 = new Norvetor.Common.UI.NorvetorLabel();
            lGPSUTC = new Norvetor.Common.UI.NorvetorLabel();
            lGPSElev = new Norvetor.Common.UI.NorvetorLabel();
            lGPSLong = new Norvetor.Common.UI.NorvetorLabel();
            lGPSLat = new Norvetor.Common.UI.NorvetorLabel();
            norvetorLabel7 = new Norvetor.Common.UI.NorvetorLabel();
            lConnectionState = new Norvetor.Common.UI.NorvetorLabel();
            lConnectionDetails = new Norvetor.Common.UI.NorvetorLabel();
            lGPSFix = new Norvetor.Common.UI.NorvetorLabel();
            label14 = new Norvetor.Common.UI.NorvetorLabel();
            lPressureOffset = new Norvetor.Common.UI.OffsetLabel();
            label11 = new Norvetor.Common.UI.NorvetorLabel();
            label10 = new Norvetor.Common.UI.NorvetorLabel();
            lSatellites = new Norvetor.Common.UI.NorvetorLabel();
            lSatellitesHeader = new Norvetor.Common.UI.NorvetorLabel();
            label9 = new Norvetor.Common.UI.NorvetorLabel();
            label6 = new Norvetor.Common.UI.NorvetorLabel();
            lHumidityOffset = new Norvetor.Common.UI.OffsetLabel();
            lTemperatureOffset = new Norvetor.Common.UI.OffsetLabel();
            lDewpoint = new Norvetor.Common.UI.SensorDataLabel();
            lHumidity = new Norvetor.Common.UI.SensorDataLabel();
            lPressure = new Norvetor.Common.UI.SensorDataLabel();
            lTemperature = new Norvetor.Common.UI.SensorDataLabel();
            ((System.ComponentModel.ISupportInitialize)(dataChart)).BeginInit();
            SuspendLayout();
            // 
            // dataChart
            // 
            dataChart.BackColor = System.Drawing.Color.Black;
            dataChart.Location = new System.Drawing.Point(17, 11);
            dataChart.Margin = new System.Windows.Forms.Padding(4);
            dataChart.Name = "dataChart";
            dataChart.Size = new System.Drawing.Size(687, 319);
            dataChart.TabIndex = 58;
            dataChart.Text = "dataChart";
            dataChart.GetToolTipText += dataChart_GetToolTipText;
            // 
            // btnClose
            // 
            btnClose.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            btnClose.Location = new System.Drawing.Point(592, 575);
            btnClose.Margin = new System.Windows.Forms.Padding(4);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(100, 28);
            btnClose.TabIndex = 4;
            btnClose.Text = "btnClose";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // btnSetup
            // 
            btnSetup.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            btnSetup.Location = new System.Drawing.Point(592, 539);
            btnSetup.Margin = new System.Windows.Forms.Padding(4);
            btnSetup.Name = "btnSetup";
            btnSetup.Size = new System.Drawing.Size(100, 28);
            btnSetup.TabIndex = 5;
            btnSetup.Text = "btnSetup";
            btnSetup.UseVisualStyleBackColor = true;
            btnSetup.Click += btnSetup_Click;
            // 
            // btnLog
            // 
            btnLog.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            btnLog.Location = new System.Drawing.Point(592, 502);
            btnLog.Margin = new System.Windows.Forms.Padding(4);
            btnLog.Name = "btnLog";
            btnLog.Size = new System.Drawing.Size(100, 28);
            btnLog.TabIndex = 6;
            btnLog.Text = "btnLog";
            btnLog.UseVisualStyleBackColor = true;
            btnLog.Click += btnLog_Click;
            // 
            // btnPulse
            // 
            btnPulse.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            btnPulse.Location = new System.Drawing.Point(592, 466);
            btnPulse.Margin = new System.Windows.Forms.Padding(4);
            btnPulse.Name = "btnPulse";
            btnPulse.Size = new System.Drawing.Size(100, 28);
            btnPulse.TabIndex = 7;
            btnPulse.Text = "btnPulse";
            btnPulse.UseVisualStyleBackColor = true;
            btnPulse.Click += btnPulse_Click;
            // 
            // norvetorLabel1
            // 
            norvetorLabel1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            norvetorLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            norvetorLabel1.ForeColor = System.Drawing.SystemColors.ControlLight;
            norvetorLabel1.Location = new System.Drawing.Point(43, 337);
            norvetorLabel1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            norvetorLabel1.Name = "norvetorLabel1";
            norvetorLabel1.Size = new System.Drawing.Size(133, 21);
            norvetorLabel1.TabIndex = 8;
            norvetorLabel1.Text = "norvetorLabel1";
            norvetorLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // norvetorLabel2
            // 
            norvetorLabel2.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            norvetorLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            norvetorLabel2.ForeColor = System.Drawing.SystemColors.ControlLight;
            norvetorLabel2.Location = new System.Drawing.Point(241, 337);
            norvetorLabel2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            norvetorLabel2.Name = "norvetorLabel2";
            norvetorLabel2.Size = new System.Drawing.Size(133, 21);
            norvetorLabel2.TabIndex = 9;
            norvetorLabel2.Text = "norvetorLabel2";
            norvetorLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // norvetorLabel3
            // 
            norvetorLabel3.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            norvetorLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            norvetorLabel3.ForeColor = System.Drawing.SystemColors.ControlLight;
            norvetorLabel3.Location = new System.Drawing.Point(413, 337);
            norvetorLabel3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            norvetorLabel3.Name = "norvetorLabel3";
            norvetorLabel3.Size = new System.Drawing.Size(133, 21);
            norvetorLabel3.TabIndex = 10;
            norvetorLabel3.Text = "norvetorLabel3";
            norvetorLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // norvetorLabel4
            // 
            norvetorLabel4.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            norvetorLabel4.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            norvetorLabel4.ForeColor = System.Drawing.SystemColors.ControlLight;
            norvetorLabel4.Location = new System.Drawing.Point(576, 337);
            norvetorLabel4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            norvetorLabel4.Name = "norvetorLabel4";
            norvetorLabel4.Size = new System.Drawing.Size(133, 21);
            norvetorLabel4.TabIndex = 11;
            norvetorLabel4.Text = "norvetorLabel4";
            norvetorLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // norvetorLabel5
            // 
            norvetorLabel5.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            norvetorLabel5.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            norvetorLabel5.ForeColor = System.Drawing.SystemColors.ControlLight;
            norvetorLabel5.Location = new System.Drawing.Point(43, 400);
            norvetorLabel5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            norvetorLabel5.Name = "norvetorLabel5";
            norvetorLabel5.Size = new System.Drawing.Size(133, 21);
            norvetorLabel5.TabIndex = 12;
            norvetorLabel5.Text = "norvetorLabel5";
            norvetorLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // norvetorLabel6
            // 
            norvetorLabel6.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            norvetorLabel6.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            norvetorLabel6.ForeColor = System.Drawing.SystemColors.ControlLight;
            norvetorLabel6.Location = new System.Drawing.Point(241, 400);
            norvetorLabel6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            norvetorLabel6.Name = "norvetorLabel6";
            norvetorLabel6.Size = new System.Drawing.Size(133, 21);
            norvetorLabel6.TabIndex = 13;
            norvetorLabel6.Text = "norvetorLabel6";
            norvetorLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lGPSUTC
            // 
            lGPSUTC.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            lGPSUTC.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lGPSUTC.ForeColor = System.Drawing.SystemColors.ControlLight;
            lGPSUTC.Location = new System.Drawing.Point(413, 578);
            lGPSUTC.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lGPSUTC.Name = "lGPSUTC";
            lGPSUTC.Size = new System.Drawing.Size(133, 28);
            lGPSUTC.TabIndex = 45;
            lGPSUTC.Text = "lGPSUTC";
            lGPSUTC.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lGPSElev
            // 
            lGPSElev.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            lGPSElev.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lGPSElev.ForeColor = System.Drawing.SystemColors.ControlLight;
            lGPSElev.Location = new System.Drawing.Point(241, 501);
            lGPSElev.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lGPSElev.Name = "lGPSElev";
            lGPSElev.Size = new System.Drawing.Size(133, 28);
            lGPSElev.TabIndex = 44;
            lGPSElev.Text = "lGPSElev";
            lGPSElev.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lGPSLong
            // 
            lGPSLong.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            lGPSLong.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lGPSLong.ForeColor = System.Drawing.SystemColors.ControlLight;
            lGPSLong.Location = new System.Drawing.Point(-5, 578);
            lGPSLong.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lGPSLong.Name = "lGPSLong";
            lGPSLong.Size = new System.Drawing.Size(228, 28);
            lGPSLong.TabIndex = 43;
            lGPSLong.Text = "lGPSLong";
            lGPSLong.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lGPSLat
            // 
            lGPSLat.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            lGPSLat.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lGPSLat.ForeColor = System.Drawing.SystemColors.ControlLight;
            lGPSLat.Location = new System.Drawing.Point(-5, 502);
            lGPSLat.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lGPSLat.Name = "lGPSLat";
            lGPSLat.Size = new System.Drawing.Size(228, 28);
            lGPSLat.TabIndex = 42;
            lGPSLat.Text = "lGPSLat";
            lGPSLat.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // norvetorLabel7
            // 
            norvetorLabel7.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            norvetorLabel7.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            norvetorLabel7.ForeColor = System.Drawing.SystemColors.ControlLight;
            norvetorLabel7.Location = new System.Drawing.Point(413, 400);
            norvetorLabel7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            norvetorLabel7.Name = "norvetorLabel7";
            norvetorLabel7.Size = new System.Drawing.Size(133, 21);
            norvetorLabel7.TabIndex = 14;
            norvetorLabel7.Text = "norvetorLabel7";
            norvetorLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lConnectionState
            // 
            lConnectionState.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            lConnectionState.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            lConnectionState.ForeColor = System.Drawing.SystemColors.ControlLight;
            lConnectionState.Location = new System.Drawing.Point(568, 400);
            lConnectionState.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lConnectionState.Name = "lConnectionState";
            lConnectionState.Size = new System.Drawing.Size(148, 21);
            lConnectionState.TabIndex = 15;
            lConnectionState.Text = "lConnectionState";
            lConnectionState.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lConnectionDetails
            // 
            lConnectionDetails.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            lConnectionDetails.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            lConnectionDetails.ForeColor = System.Drawing.SystemColors.ControlLight;
            lConnectionDetails.Location = new System.Drawing.Point(568, 425);
            lConnectionDetails.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lConnectionDetails.Name = "lConnectionDetails";
            lConnectionDetails.Size = new System.Drawing.Size(148, 21);
            lConnectionDetails.TabIndex = 16;
            lConnectionDetails.Text = "lConnectionDetails";
            lConnectionDetails.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lGPSFix
            // 
            lGPSFix.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            lGPSFix.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lGPSFix.ForeColor = System.Drawing.SystemColors.ControlLight;
            lGPSFix.Location = new System.Drawing.Point(413, 502);
            lGPSFix.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lGPSFix.Name = "lGPSFix";
            lGPSFix.Size = new System.Drawing.Size(133, 28);
            lGPSFix.TabIndex = 49;
            lGPSFix.Text = "lGPSFix";
            lGPSFix.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label14
            // 
            label14.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            label14.ForeColor = System.Drawing.SystemColors.ControlLight;
            label14.Location = new System.Drawing.Point(413, 469);
            label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(133, 21);
            label14.TabIndex = 48;
            label14.Text = "GPS Fix:";
            label14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lPressureOffset
            // 
            lPressureOffset.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            lPressureOffset.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lPressureOffset.ForeColor = System.Drawing.SystemColors.ControlLight;
            lPressureOffset.Location = new System.Drawing.Point(241, 425);
            lPressureOffset.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lPressureOffset.Name = "lPressureOffset";
            lPressureOffset.Size = new System.Drawing.Size(133, 21);
            lPressureOffset.TabIndex = 55;
            lPressureOffset.Text = "lPressureOffset";
            lPressureOffset.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label11
            // 
            label11.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            label11.ForeColor = System.Drawing.SystemColors.ControlLight;
            label11.Location = new System.Drawing.Point(413, 546);
            label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(133, 21);
            label11.TabIndex = 41;
            label11.Text = "GPS UTC Time:";
            label11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label10
            // 
            label10.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            label10.ForeColor = System.Drawing.SystemColors.ControlLight;
            label10.Location = new System.Drawing.Point(241, 469);
            label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(133, 21);
            label10.TabIndex = 40;
            label10.Text = "GPS Elev:";
            label10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lSatellites
            // 
            lSatellites.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            lSatellites.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lSatellites.ForeColor = System.Drawing.SystemColors.ControlLight;
            lSatellites.Location = new System.Drawing.Point(279, 578);
            lSatellites.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lSatellites.Name = "lSatellites";
            lSatellites.Size = new System.Drawing.Size(57, 28);
            lSatellites.TabIndex = 47;
            lSatellites.Text = "lSatellites";
            lSatellites.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            toolTip1.SetToolTip(lSatellites, "lSatellites");
            lSatellites.MouseDoubleClick += OpenSatelliteDetails;
            // 
            // lSatellitesHeader
            // 
            lSatellitesHeader.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            lSatellitesHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            lSatellitesHeader.ForeColor = System.Drawing.SystemColors.ControlLight;
            lSatellitesHeader.Location = new System.Drawing.Point(243, 546);
            lSatellitesHeader.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lSatellitesHeader.Name = "lSatellitesHeader";
            lSatellitesHeader.Size = new System.Drawing.Size(129, 21);
            lSatellitesHeader.TabIndex = 46;
            lSatellitesHeader.Text = "# of Satellites:";
            lSatellitesHeader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            toolTip1.SetToolTip(lSatellitesHeader, "lSatellitesHeader");
            lSatellitesHeader.MouseDoubleClick += OpenSatelliteDetails;
            // 
            // label9
            // 
            label9.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            label9.ForeColor = System.Drawing.SystemColors.ControlLight;
            label9.Location = new System.Drawing.Point(-5, 469);
            label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(228, 21);
            label9.TabIndex = 39;
            label9.Text = "GPS Latitude:";
            label9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label6
            // 
            label6.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            label6.ForeColor = System.Drawing.SystemColors.ControlLight;
            label6.Location = new System.Drawing.Point(29, 546);
            label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(160, 21);
            label6.TabIndex = 38;
            label6.Text = "GPS Longitude:";
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lHumidityOffset
            // 
            lHumidityOffset.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            lHumidityOffset.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lHumidityOffset.ForeColor = System.Drawing.SystemColors.ControlLight;
            lHumidityOffset.Location = new System.Drawing.Point(413, 425);
            lHumidityOffset.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lHumidityOffset.Name = "lHumidityOffset";
            lHumidityOffset.Size = new System.Drawing.Size(133, 21);
            lHumidityOffset.TabIndex = 56;
            lHumidityOffset.Text = "lHumidityOffset";
            lHumidityOffset.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lTemperatureOffset
            // 
            lTemperatureOffset.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            lTemperatureOffset.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lTemperatureOffset.ForeColor = System.Drawing.SystemColors.ControlLight;
            lTemperatureOffset.Location = new System.Drawing.Point(43, 425);
            lTemperatureOffset.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lTemperatureOffset.Name = "lTemperatureOffset";
            lTemperatureOffset.Size = new System.Drawing.Size(133, 21);
            lTemperatureOffset.TabIndex = 54;
            lTemperatureOffset.Text = "lTemperatureOffset";
            lTemperatureOffset.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lDewpoint
            // 
            lDewpoint.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            lDewpoint.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            lDewpoint.ForeColor = System.Drawing.SystemColors.ControlLight;
            lDewpoint.Location = new System.Drawing.Point(576, 363);
            lDewpoint.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lDewpoint.Name = "lDewpoint";
            lDewpoint.Size = new System.Drawing.Size(133, 31);
            lDewpoint.TabIndex = 3;
            lDewpoint.Text = "lDewpoint";
            lDewpoint.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lHumidity
            // 
            lHumidity.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            lHumidity.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            lHumidity.ForeColor = System.Drawing.SystemColors.ControlLight;
            lHumidity.Location = new System.Drawing.Point(413, 363);
            lHumidity.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lHumidity.Name = "lHumidity";
            lHumidity.Size = new System.Drawing.Size(133, 31);
            lHumidity.TabIndex = 2;
            lHumidity.Text = "lHumidity";
            lHumidity.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lPressure
            // 
            lPressure.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            lPressure.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            lPressure.ForeColor = System.Drawing.SystemColors.ControlLight;
            lPressure.Location = new System.Drawing.Point(241, 363);
            lPressure.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lPressure.Name = "lPressure";
            lPressure.Size = new System.Drawing.Size(133, 31);
            lPressure.TabIndex = 1;
            lPressure.Text = "lPressure";
            lPressure.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lTemperature
            // 
            lTemperature.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            lTemperature.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            lTemperature.ForeColor = System.Drawing.SystemColors.ControlLight;
            lTemperature.Location = new System.Drawing.Point(43, 363);
            lTemperature.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lTemperature.Name = "lTemperature";
            lTemperature.Size = new System.Drawing.Size(133, 31);
            lTemperature.TabIndex = 0;
            lTemperature.Text = "lTemperature";
            lTemperature.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // MainForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(719, 617);
            Controls.Add(dataChart);
            Controls.Add(lHumidityOffset);
            Controls.Add(lPressureOffset);
            Controls.Add(lTemperatureOffset);
            Controls.Add(lGPSFix);
            Controls.Add(label14);
            Controls.Add(lSatellites);
            Controls.Add(lSatellitesHeader);
            Controls.Add(lGPSUTC);
            Controls.Add(lGPSElev);
            Controls.Add(lGPSLong);
            Controls.Add(lGPSLat);
            Controls.Add(label11);
            Controls.Add(label10);
            Controls.Add(label9);
            Controls.Add(label6);
            Controls.Add(lConnectionDetails);
            Controls.Add(lConnectionState);
            Controls.Add(norvetorLabel7);
            Controls.Add(norvetorLabel6);
            Controls.Add(norvetorLabel5);
            Controls.Add(norvetorLabel4);
            Controls.Add(norvetorLabel3);
            Controls.Add(norvetorLabel2);
            Controls.Add(norvetorLabel1);
            Controls.Add(btnPulse);
            Controls.Add(btnLog);
            Controls.Add(btnSetup);
            Controls.Add(btnClose);
            Controls.Add(lDewpoint);
            Controls.Add(lHumidity);
            Controls.Add(lPressure);
            Controls.Add(lTemperature);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Margin = new System.Windows.Forms.Padding(4);
            Name = "MainForm";
            Text = "MainForm";
            Load += MainForm_Load;
            KeyDown += ChangeChartZoom;
            ((System.ComponentModel.ISupportInitialize)(dataChart)).EndInit();
            ResumeLayout(false);
        }
	}
}
