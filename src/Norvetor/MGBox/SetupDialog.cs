/*
 * Setup dialog for the device connection, data units, chart purge and export options. Init copies
 * the current values from the shared DataProvider and from user settings into the controls,
 * subscribes to connection, device-type and provider events, and enables or disables the device
 * buttons to match. Pressing OK saves the settings first and then pushes them to the provider, to
 * the parent's writers and to its chart. The subscriptions made in Init are removed in
 * FormClosing. Event handlers may arrive on a non-UI thread, so control updates go through Invoke
 * or BeginInvoke.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Norvetor.Common;
using Norvetor.Common.Device;
using Norvetor.Common.Device.DeviceCommands;
using Norvetor.Common.Device.NMEA;
using Norvetor.Common.Device.Serial;
using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;
using Norvetor.Common.UI;
using Norvetor.Common.Utilities;

namespace Norvetor.MGBox
{
    internal class SetupDialog : Form
    {
        /// <summary>
        /// Supplies the Boltwood writer, the point writer and the chart that OK and the folder
        /// buttons reconfigure.
        /// </summary>
        private MGBoxForm parent;

        /// <summary>
        /// Set from the singleton in Init, so it is null until Init runs. Every Configure method
        /// and DeviceConnected read it.
        /// </summary>
        DataProvider provider;

        private IContainer components;
        private Button btnOk;
        private Label label1;
        private SerialPortComboBox cbComPort;
        private CheckBox cbWriteBoltwoodFile;
        private Button btnUpdateFirmware;
        private Label label2;
        private Button btnASCOMConfigure;
        private GPSToMountCheckbox cbGPSToMount;
        private Button btnReboot;
        private Button btnRebootGPS;
        private Label label3;
        private DataSourceSelect cbDataSource;
        private UnitsSelect cbUnitsSelect;
        private Button btnCancel;
        private Label label4;
        private Label label5;
        private NumericUpDown nPurgeAfter;
        private CheckBox cbAutoExport;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Button btnSetBoltwoodLocation;
        private GroupBox groupBox3;
        private Button btnSetExportLocation;
        private GroupBox Data;
        private MeteoToMountCheckbox cbMeteoToMount;
        private ToolTip toolTip1;

        /// <summary>
        /// InitializeComponent must run before Init, because Init fills controls that it creates.
        /// </summary>
        internal SetupDialog(MGBoxForm parent)
        {
            InitializeComponent();
            this.parent = parent;
            Init();
        }

        private void BindWriteBoltwood()
        {
            // With OnPropertyChanged, toggling the box writes writeBoltwoodFile into the in-memory
            // settings at once. It reaches disk only when Save runs on OK.
            cbWriteBoltwoodFile.DataBindings.Add("Checked", Properties.Settings.Default, "writeBoltwoodFile", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// Resolves a COM ProgID from the driver name that AscomUtility found, creates the driver
        /// and reads its SetupDialog member through late binding. Any exception from that invoke is
        /// discarded. The button is enabled only while the selected data source is not Serial.
        /// </summary>
        private void btnASCOMConfigure_Click(object sender, EventArgs e)
        {
            Type type = null;
            object objDriver;

            EnumUtility.GetEnumFromString<DeviceType>(AssemblyInfo.GetApplicationName());
            type = Type.GetTypeFromProgID(AscomUtility.GetFoundDriverName());
            objDriver = Activator.CreateInstance(type);
            try { type.InvokeMember("SetupDialog", BindingFlags.GetProperty, null, objDriver, new object[0], System.Globalization.CultureInfo.InvariantCulture); } catch { }
        }

        /// <summary>
        /// SaveUserSettings runs first, so SetBoltwoodWriter reads the boltwoodExportLocation just
        /// saved. btnOk's DialogResult closes the dialog after this handler returns.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            SaveUserSettings();
            SetBoltwoodWriter();
            ConfigureConnectionMode();
            ConfigureDataUnits();
            ConfigureChart();
            ConfigureAutoExport();
        }

        private void btnReboot_Click(object sender, EventArgs e)
        {
            // The reboot is queued on the shared CommandQueue rather than sent directly. The
            // button is enabled only while connected to a device whose type is not None.
            SingletonFactory<CommandQueue>.GetInstance().AddCommand(MGBoxCommands.Reboot.GetCommand());
        }

        private void btnRebootGPS_Click(object sender, EventArgs e)
        {
            SingletonFactory<CommandQueue>.GetInstance().AddCommand(MGBoxCommands.RebootGPS.GetCommand());
        }

        /// <summary>
        /// A cancelled picker returns null and changes nothing. Otherwise the new folder applies to
        /// the writer at once but reaches disk only when OK saves, so Cancel does not undo the
        /// writer change.
        /// </summary>
        private void btnSetBoltwoodLocation_Click(object sender, EventArgs e)
        {
            string selectedPath = GetSelectedFolderPath(Properties.Settings.Default.boltwoodExportLocation);

            if (!string.IsNullOrEmpty(selectedPath))
            {
                Properties.Settings.Default.boltwoodExportLocation = selectedPath;
                parent.GetBoltwoodWriter().SetExportLocation(selectedPath);
            }
        }

        /// <summary>
        /// Same flow as the Boltwood folder, applied to the point writer's export location.
        /// </summary>
        private void btnSetExportLocation_Click(object sender, EventArgs e)
        {
            string selectedPath = GetSelectedFolderPath(Properties.Settings.Default.autoExportLocation);

            if (!string.IsNullOrEmpty(selectedPath))
            {
                Properties.Settings.Default.autoExportLocation = selectedPath;
                parent.GetPointWriter().SetExportLocation(selectedPath);
            }
        }

        private void btnUpdateFirmware_Click(object sender, EventArgs e)
        {
            using (FirmwareUpdateDialog dialog = new FirmwareUpdateDialog())
            {
                dialog.Init();
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Init calls this once with null arguments before attaching it as a handler. For Serial,
        /// FindStringExact returns -1 when the saved port is not listed, which leaves the port
        /// combo with no selection.
        /// </summary>
        private void cbDataSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbDataSource.SelectedItem.ToString().Equals(EnumUtility.GetDescriptionFromEnum(ConnectionMode.Serial)))
            {
                btnASCOMConfigure.Enabled = false;
                cbComPort.Enabled = true;
                cbComPort.SelectedIndex = cbComPort.FindStringExact(Properties.Settings.Default.connectionPort);
            }
            else
            {
                btnASCOMConfigure.Enabled = true;
                cbComPort.Enabled = false;
            }
        }

        private void ConfigureAutoExport()
        {
            parent.GetPointWriter().SetDoExport(cbAutoExport.Checked);
        }

        private void ConfigureChart()
        {
            // The value lies between 0 and 100000. The designer default of 24 is replaced by the
            // saved purgeAfter in Init.
            parent.GetChart().SetAutoPurgeValue(nPurgeAfter.Value);
        }

        /// <summary>
        /// Example: Serial with COM3 selected gives SetConnectionMode(Serial, "COM3"). Any other
        /// mode, or Serial with no port selected, passes an empty port.
        /// </summary>
        private void ConfigureConnectionMode()
        {
            ConnectionMode mode;
            string port = string.Empty;

            mode = (ConnectionMode)EnumUtility.GetEnumFromDescription(cbDataSource.SelectedItem.ToString(), typeof(ConnectionMode));

            if (!ConnectionMode.Serial.Equals(mode)) { port = string.Empty; } else {
                if (null != cbComPort.SelectedItem) { port = cbComPort.SelectedItem.ToString(); }
            }

            provider.SetConnectionMode(mode, port);
        }

        private void ConfigureDataUnits()
        {
            // The direct cast needs the combo's items to be DataUnits values, whereas
            // SaveUserSettings parses the same item from its string form.
            provider.SetDataUnits((DataUnits)cbUnitsSelect.SelectedItem);
        }

        private void ConfigureGPSModeSelect()
        {
            SingletonFactory<DataProvider>.GetInstance().GetConnectedDeviceType();
        }
        private void ConnectionChanged(EventArgs e)
        {
            ConnectionEventArgs args = (ConnectionEventArgs)e;
            // Any message other than DeviceConnected is treated as a disconnect.
            if (args != null) { if(ConnectionChangeEvents.DeviceConnected.Equals(args.Message)) { DeviceConnected(); } else { DeviceDisconnected(); } }
        }
        /// <summary>
        /// Only the mode-changed message matters here; it refreshes the reboot button's label.
        /// </summary>
        private void DataChanged(EventArgs e)
        {
            DataProviderEventArgs args = (DataProviderEventArgs)e;
            if (args != null) { if(DataProviderConstants.DATA_PROVIDER_MODE_CHANGED.Equals(args.Message)) { SetDisplayOptions(); } }
        }
        /// <summary>
        /// The firmware button needs only a live connection, while the reboot button also needs a
        /// known device type. This method only enables buttons; DeviceDisconnected is what disables
        /// them.
        /// </summary>
        private void DeviceConnected()
        {
            if (SingletonFactory<DataProvider>.GetInstance().IsConnected())
            {
                if (!DeviceType.None.Equals(provider.GetConnectedDeviceType()))
                {
                    EnableDisableControl(btnReboot, true);
                }

                EnableDisableControl(btnUpdateFirmware, true);
            }

            // Only device types after MGBox enable GPS reboot. Nothing here disables it again
            // except DeviceDisconnected.
            if (provider.GetConnectedDeviceType() > DeviceType.MGBox)
            {
                EnableDisableControl(btnRebootGPS, true);
            }

            ConfigureGPSModeSelect();
        }
        /// <summary>
        /// Called on disconnect events and from Init when the provider is not connected.
        /// </summary>
        private void DeviceDisconnected()
        {
            DisableButton(btnReboot);
            DisableButton(btnRebootGPS);
            DisableButton(btnUpdateFirmware);
        }
        /// <summary>
        /// A type change re-runs the connect checks so that buttons gated on the type, such as GPS
        /// reboot, can become enabled.
        /// </summary>
        private void DeviceTypeChanged(EventArgs e)
        {
            DeviceConnected();
        }
        /// <summary>
        /// BeginInvoke queues the change on the button's UI thread without waiting, so the button
        /// may still be enabled when this returns.
        /// </summary>
        private void DisableButton(Button button)
        {
            if (button.InvokeRequired)
            {
                button.BeginInvoke(new MethodInvoker(delegate { button.Enabled = false; }));
            }
            else
            {
                button.Enabled = false;
            }
        }
        private void EnableDisableControl(Control button, bool enabled)
        {
            if (button.InvokeRequired)
            {
                button.BeginInvoke(new MethodInvoker(delegate { button.Enabled = enabled; }));
            }
            else
            {
                button.Enabled = enabled;
            }
        }
        /// <summary>
        /// Opens at startPath and returns null if the user does not press OK.
        /// </summary>
        private string GetSelectedFolderPath(string startPath)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = "";
                dialog.SelectedPath = startPath;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    return dialog.SelectedPath;
                }
            }

            return null;
        }
        /// <summary>
        /// The data-source handler is called directly before it is attached, so the combo's initial
        /// fill does not trigger it. Calibration values are requested from the device each time the
        /// dialog opens.
        /// </summary>
        private void Init()
        {
            BindWriteBoltwood();

            provider = SingletonFactory<DataProvider>.GetInstance();
            cbDataSource.Init(provider.GetConnectionMode());
            cbUnitsSelect.Init(provider.GetDataUnits());
            cbComPort.Init(provider.GetConfiguredConnectionPortName());

            cbDataSource_SelectedIndexChanged(null, null);

            SingletonFactory<EventRegistry>.GetInstance().RegisterEventConsumer(typeof(ConnectionEventArgs), ConnectionChanged);
            SingletonFactory<EventRegistry>.GetInstance().RegisterEventConsumer(typeof(DeviceTypeEventArgs), DeviceTypeChanged);
            SingletonFactory<EventRegistry>.GetInstance().RegisterEventConsumer(typeof(DataProviderEventArgs), DataChanged);

            if (!SingletonFactory<DataProvider>.GetInstance().IsConnected())
            {
                DeviceDisconnected();
            } else {
                DeviceConnected();
            }

            provider.SendCommand(CommonCommands.GetCalibrationValues.GetCommand());
            cbDataSource.SelectedIndexChanged += cbDataSource_SelectedIndexChanged;
            cbAutoExport.Checked = Properties.Settings.Default.autoExport;
            nPurgeAfter.Value = Properties.Settings.Default.purgeAfter;
            ConfigureGPSModeSelect();
            cbMeteoToMount.Init();
            cbGPSToMount.Init();
            CenterToParent();
        }
        private void SaveUserSettings()
        {
            Properties.Settings.Default.connectionMode = (ConnectionMode)EnumUtility.GetEnumFromDescription(cbDataSource.SelectedItem.ToString(), typeof(ConnectionMode));
            // A negative index means no port is chosen, and the previously saved port is kept.
            if (cbComPort.SelectedIndex >= 0) { Properties.Settings.Default.connectionPort = cbComPort.SelectedItem.ToString(); }
            Properties.Settings.Default.dataUnits = EnumUtility.GetEnumFromString<DataUnits>(cbUnitsSelect.SelectedItem.ToString());
            Properties.Settings.Default.purgeAfter = nPurgeAfter.Value;
            Properties.Settings.Default.autoExport = cbAutoExport.Checked;
            Properties.Settings.Default.Save();
        }
        private void SetBoltwoodWriter()
        {
            // Writing starts with the folder from settings, which btnSetBoltwoodLocation may have
            // just changed.
            if (!cbWriteBoltwoodFile.Checked) { parent.GetBoltwoodWriter().StopWriting(); } else { parent.GetBoltwoodWriter().StartWriting(Properties.Settings.Default.boltwoodExportLocation); }
        }
        private void SetControlLabel(Control control, string label)
        {
            // Invoke blocks until the UI thread sets the text; when called on the UI thread, as
            // from Load, it runs inline.
            control.Invoke(new MethodInvoker(delegate { control.Text = label; }));
        }
        private void SetDisplayOptions()
        {
            // With device type None the label stays the base text; for any other type the enum's
            // name is appended to it.
            SetControlLabel(btnReboot, "Reboot Device" + (DeviceType.None.Equals(provider.GetConnectedDeviceType()) ? string.Empty : provider.GetConnectedDeviceType().ToString()));
        }
        /// <summary>
        /// Runs whether the dialog closes through OK or Cancel. It detaches everything Init
        /// attached and lets both mount checkboxes undo their Init.
        /// </summary>
        private void SetupDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            cbDataSource.SelectedIndexChanged -= cbDataSource_SelectedIndexChanged;
            SingletonFactory<EventRegistry>.GetInstance().UnregisterEventConsumer(typeof(ConnectionEventArgs), ConnectionChanged);
            SingletonFactory<EventRegistry>.GetInstance().UnregisterEventConsumer(typeof(DeviceTypeEventArgs), DeviceTypeChanged);
            SingletonFactory<EventRegistry>.GetInstance().UnregisterEventConsumer(typeof(DataProviderEventArgs), DataChanged);
            cbMeteoToMount.Cleanup();
            cbGPSToMount.Cleanup();
        }
        /// <summary>
        /// Load fires before the dialog is first shown, so the reboot label is set before the user
        /// sees it.
        /// </summary>
        private void SetupDialog_Load(object sender, EventArgs e)
        {
            SetDisplayOptions();
        }
        private void btnSatellites_Click(object sender, EventArgs e)
        {
            SatellitesDialog dialog = new SatellitesDialog();
            dialog.ShowDialog();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // components owns toolTip1, so disposing it releases the tooltip.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnOk is the AcceptButton, so Enter triggers OK. btnCancel closes the dialog through its
        /// DialogResult alone, with no handler and no save.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupDialog));
            this.btnOk = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cbWriteBoltwoodFile = new System.Windows.Forms.CheckBox();
            this.btnUpdateFirmware = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.btnASCOMConfigure = new System.Windows.Forms.Button();
            this.btnReboot = new System.Windows.Forms.Button();
            this.btnRebootGPS = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.nPurgeAfter = new System.Windows.Forms.NumericUpDown();
            this.cbAutoExport = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnSetBoltwoodLocation = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnSetExportLocation = new System.Windows.Forms.Button();
            this.Data = new System.Windows.Forms.GroupBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cbUnitsSelect = new Norvetor.Common.UI.UnitsSelect();
            this.cbComPort = new Norvetor.Common.UI.SerialPortComboBox();
            this.cbDataSource = new Norvetor.Common.UI.DataSourceSelect();
            this.cbMeteoToMount = new MeteoToMountCheckbox();
            this.cbGPSToMount = new GPSToMountCheckbox();
            ((System.ComponentModel.ISupportInitialize)(this.nPurgeAfter)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.Data.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOk.BackColor = System.Drawing.SystemColors.Control;
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(372, 348);
            this.btnOk.Margin = new System.Windows.Forms.Padding(4);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(100, 28);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "";
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.label1.Location = new System.Drawing.Point(8, 89);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "";
            // 
            // cbWriteBoltwoodFile
            // 
            this.cbWriteBoltwoodFile.AutoSize = true;
            this.cbWriteBoltwoodFile.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.cbWriteBoltwoodFile.Location = new System.Drawing.Point(21, 22);
            this.cbWriteBoltwoodFile.Margin = new System.Windows.Forms.Padding(4);
            this.cbWriteBoltwoodFile.Name = "cbWriteBoltwoodFile";
            this.cbWriteBoltwoodFile.Size = new System.Drawing.Size(146, 21);
            this.cbWriteBoltwoodFile.TabIndex = 3;
            this.cbWriteBoltwoodFile.Text = "";
            this.cbWriteBoltwoodFile.UseVisualStyleBackColor = true;
            // 
            // btnUpdateFirmware
            // 
            this.btnUpdateFirmware.BackColor = System.Drawing.SystemColors.Control;
            this.btnUpdateFirmware.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnUpdateFirmware.Location = new System.Drawing.Point(277, 85);
            this.btnUpdateFirmware.Margin = new System.Windows.Forms.Padding(4);
            this.btnUpdateFirmware.Name = "btnUpdateFirmware";
            this.btnUpdateFirmware.Size = new System.Drawing.Size(161, 28);
            this.btnUpdateFirmware.TabIndex = 4;
            this.btnUpdateFirmware.Text = "";
            this.btnUpdateFirmware.UseVisualStyleBackColor = false;
            this.btnUpdateFirmware.Click += new System.EventHandler(this.btnUpdateFirmware_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.label2.Location = new System.Drawing.Point(8, 21);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(91, 17);
            this.label2.TabIndex = 5;
            this.label2.Text = "";
            // 
            // btnASCOMConfigure
            // 
            this.btnASCOMConfigure.BackColor = System.Drawing.SystemColors.Control;
            this.btnASCOMConfigure.Enabled = false;
            this.btnASCOMConfigure.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnASCOMConfigure.Location = new System.Drawing.Point(102, 50);
            this.btnASCOMConfigure.Margin = new System.Windows.Forms.Padding(4);
            this.btnASCOMConfigure.Name = "btnASCOMConfigure";
            this.btnASCOMConfigure.Size = new System.Drawing.Size(162, 28);
            this.btnASCOMConfigure.TabIndex = 7;
            this.btnASCOMConfigure.Text = "";
            this.btnASCOMConfigure.UseVisualStyleBackColor = false;
            this.btnASCOMConfigure.Click += new System.EventHandler(this.btnASCOMConfigure_Click);
            // 
            // btnReboot
            // 
            this.btnReboot.BackColor = System.Drawing.SystemColors.Control;
            this.btnReboot.Enabled = false;
            this.btnReboot.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnReboot.Location = new System.Drawing.Point(277, 51);
            this.btnReboot.Margin = new System.Windows.Forms.Padding(4);
            this.btnReboot.Name = "btnReboot";
            this.btnReboot.Size = new System.Drawing.Size(161, 28);
            this.btnReboot.TabIndex = 10;
            this.btnReboot.Text = "";
            this.btnReboot.UseVisualStyleBackColor = false;
            this.btnReboot.Click += new System.EventHandler(this.btnReboot_Click);
            // 
            // btnRebootGPS
            // 
            this.btnRebootGPS.BackColor = System.Drawing.SystemColors.Control;
            this.btnRebootGPS.Enabled = false;
            this.btnRebootGPS.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnRebootGPS.Location = new System.Drawing.Point(277, 17);
            this.btnRebootGPS.Margin = new System.Windows.Forms.Padding(4);
            this.btnRebootGPS.Name = "btnRebootGPS";
            this.btnRebootGPS.Size = new System.Drawing.Size(161, 28);
            this.btnRebootGPS.TabIndex = 11;
            this.btnRebootGPS.Text = "";
            this.btnRebootGPS.UseVisualStyleBackColor = false;
            this.btnRebootGPS.Click += new System.EventHandler(this.btnRebootGPS_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.label3.Location = new System.Drawing.Point(7, 25);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(44, 17);
            this.label3.TabIndex = 13;
            this.label3.Text = "";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(11, 348);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 28);
            this.btnCancel.TabIndex = 17;
            this.btnCancel.Text = "";
            this.btnCancel.UseVisualStyleBackColor = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.label4.Location = new System.Drawing.Point(237, 25);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(118, 17);
            this.label4.TabIndex = 18;
            this.label4.Text = "";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.label5.Location = new System.Drawing.Point(409, 25);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(44, 17);
            this.label5.TabIndex = 20;
            this.label5.Text = "";
            // 
            // nPurgeAfter
            // 
            this.nPurgeAfter.Location = new System.Drawing.Point(356, 23);
            this.nPurgeAfter.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nPurgeAfter.Name = "nPurgeAfter";
            this.nPurgeAfter.Size = new System.Drawing.Size(52, 22);
            this.nPurgeAfter.TabIndex = 24;
            this.nPurgeAfter.Value = new decimal(new int[] {
            24,
            0,
            0,
            0});
            // 
            // cbAutoExport
            // 
            this.cbAutoExport.AutoSize = true;
            this.cbAutoExport.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.cbAutoExport.Location = new System.Drawing.Point(32, 22);
            this.cbAutoExport.Name = "cbAutoExport";
            this.cbAutoExport.Size = new System.Drawing.Size(127, 21);
            this.cbAutoExport.TabIndex = 26;
            this.cbAutoExport.Text = "";
            this.cbAutoExport.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnASCOMConfigure);
            this.groupBox1.Controls.Add(this.cbComPort);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cbDataSource);
            this.groupBox1.Controls.Add(this.btnRebootGPS);
            this.groupBox1.Controls.Add(this.btnUpdateFirmware);
            this.groupBox1.Controls.Add(this.btnReboot);
            this.groupBox1.Controls.Add(this.cbMeteoToMount);
            this.groupBox1.Controls.Add(this.cbGPSToMount);
            this.groupBox1.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(460, 166);
            this.groupBox1.TabIndex = 27;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnSetBoltwoodLocation);
            this.groupBox2.Controls.Add(this.cbWriteBoltwoodFile);
            this.groupBox2.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.groupBox2.Location = new System.Drawing.Point(12, 184);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(210, 92);
            this.groupBox2.TabIndex = 28;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "";
            // 
            // btnSetBoltwoodLocation
            // 
            this.btnSetBoltwoodLocation.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnSetBoltwoodLocation.Location = new System.Drawing.Point(21, 50);
            this.btnSetBoltwoodLocation.Name = "btnSetBoltwoodLocation";
            this.btnSetBoltwoodLocation.Size = new System.Drawing.Size(146, 28);
            this.btnSetBoltwoodLocation.TabIndex = 4;
            this.btnSetBoltwoodLocation.Text = "";
            this.btnSetBoltwoodLocation.UseVisualStyleBackColor = true;
            this.btnSetBoltwoodLocation.Click += new System.EventHandler(this.btnSetBoltwoodLocation_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.btnSetExportLocation);
            this.groupBox3.Controls.Add(this.cbAutoExport);
            this.groupBox3.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.groupBox3.Location = new System.Drawing.Point(252, 184);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(220, 92);
            this.groupBox3.TabIndex = 29;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "";
            // 
            // btnSetExportLocation
            // 
            this.btnSetExportLocation.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnSetExportLocation.Location = new System.Drawing.Point(30, 50);
            this.btnSetExportLocation.Name = "btnSetExportLocation";
            this.btnSetExportLocation.Size = new System.Drawing.Size(166, 28);
            this.btnSetExportLocation.TabIndex = 5;
            this.btnSetExportLocation.Text = "";
            this.btnSetExportLocation.UseVisualStyleBackColor = true;
            this.btnSetExportLocation.Click += new System.EventHandler(this.btnSetExportLocation_Click);
            // 
            // Data
            // 
            this.Data.Controls.Add(this.cbUnitsSelect);
            this.Data.Controls.Add(this.label3);
            this.Data.Controls.Add(this.label4);
            this.Data.Controls.Add(this.label5);
            this.Data.Controls.Add(this.nPurgeAfter);
            this.Data.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.Data.Location = new System.Drawing.Point(12, 282);
            this.Data.Name = "Data";
            this.Data.Size = new System.Drawing.Size(460, 60);
            this.Data.TabIndex = 30;
            this.Data.TabStop = false;
            this.Data.Text = "Data";
            // 
            // cbUnitsSelect
            // 
            this.cbUnitsSelect.BackColor = System.Drawing.SystemColors.Control;
            this.cbUnitsSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUnitsSelect.FormattingEnabled = true;
            this.cbUnitsSelect.Location = new System.Drawing.Point(59, 22);
            this.cbUnitsSelect.Margin = new System.Windows.Forms.Padding(4);
            this.cbUnitsSelect.Name = "cbUnitsSelect";
            this.cbUnitsSelect.Size = new System.Drawing.Size(164, 24);
            this.cbUnitsSelect.TabIndex = 16;
            // 
            // cbComPort
            // 
            this.cbComPort.BackColor = System.Drawing.SystemColors.Control;
            this.cbComPort.FormattingEnabled = true;
            this.cbComPort.Location = new System.Drawing.Point(102, 86);
            this.cbComPort.Margin = new System.Windows.Forms.Padding(4);
            this.cbComPort.Name = "cbComPort";
            this.cbComPort.Size = new System.Drawing.Size(161, 24);
            this.cbComPort.TabIndex = 2;
            // 
            // cbDataSource
            // 
            this.cbDataSource.BackColor = System.Drawing.SystemColors.Control;
            this.cbDataSource.FormattingEnabled = true;
            this.cbDataSource.Location = new System.Drawing.Point(103, 18);
            this.cbDataSource.Margin = new System.Windows.Forms.Padding(4);
            this.cbDataSource.Name = "cbDataSource";
            this.cbDataSource.Size = new System.Drawing.Size(160, 24);
            this.cbDataSource.TabIndex = 15;
            // 
            // cbMeteoToMount
            // 
            this.cbMeteoToMount.AutoSize = true;
            this.cbMeteoToMount.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.cbMeteoToMount.Enabled = false;
            this.cbMeteoToMount.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.cbMeteoToMount.Location = new System.Drawing.Point(240, 132);
            this.cbMeteoToMount.Margin = new System.Windows.Forms.Padding(4);
            this.cbMeteoToMount.Name = "cbMeteoToMount";
            this.cbMeteoToMount.Size = new System.Drawing.Size(199, 21);
            this.cbMeteoToMount.TabIndex = 9;
            this.cbMeteoToMount.Text = "";
            this.cbMeteoToMount.UseVisualStyleBackColor = true;
            // 
            // cbGPSToMount
            // 
            this.cbGPSToMount.AutoSize = true;
            this.cbGPSToMount.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.cbGPSToMount.Enabled = false;
            this.cbGPSToMount.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.cbGPSToMount.Location = new System.Drawing.Point(11, 132);
            this.cbGPSToMount.Margin = new System.Windows.Forms.Padding(4);
            this.cbGPSToMount.Name = "cbGPSToMount";
            this.cbGPSToMount.Size = new System.Drawing.Size(189, 21);
            this.cbGPSToMount.TabIndex = 8;
            this.cbGPSToMount.Text = "";
            this.cbGPSToMount.UseVisualStyleBackColor = true;
            // 
            // SetupDialog
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.ClientSize = new System.Drawing.Size(486, 389);
            this.Controls.Add(this.Data);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetupDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SetupDialog_FormClosing);
            this.Load += new System.EventHandler(this.SetupDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nPurgeAfter)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.Data.ResumeLayout(false);
            this.Data.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
