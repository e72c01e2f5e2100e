/*
 * Finds a serial device and keeps a connection to it. A three-second timer runs SearchDevice;
 * while no port is open, it reads the system's port names, keeps one search task per matching
 * port, drops tasks for ports that have gone, and starts every task on the thread pool. A task
 * that reports a device calls FoundDevice, which opens that port, raises a connected event and
 * queues a calibration request. When an opened port closes, the next tick calls Disconnect, which
 * raises a disconnected event, and searching resumes. Until SetConnectionMode sets a search port,
 * no port matches, so the search starts no tasks.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading.Tasks;
using System.Timers;
using Norvetor.Common.Device.DeviceCommands;
using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;
using Norvetor.Common.LoggerUtility;
using static Norvetor.Common.Properties.Resources;
using Timer = System.Timers.Timer;

namespace Norvetor.Common.Device.Serial
{
	internal class SerialPortConnector : AbstractDeviceConnection, IDisposable
	{
		#region Fields

		/// <summary>
		/// The search-port value that makes AddNewWorkers accept every port name.
		/// </summary>
		private static readonly string AutoDetect = StringConstants.USB_SEARCH;
		private ConnectionMode connectionMode;
		private SerialPort devicePort;
		private List<SerialSearchTask> findDeviceTasks;
		private string manualSearchPort;
		private Timer searchDeviceTimer;
		/// <summary>
		/// Whether Open succeeded; SearchDevice uses it to tell a port that dropped from one that
		/// was never opened.
		/// </summary>
		private bool wasConnected;
		private bool isConnected;

		#endregion

		#region Constructors

		/// <summary>
		/// The search timer's interval is longer than a search task's one-second read, so a tick
		/// does not start a task on a port that is still being read.
		/// </summary>
		internal SerialPortConnector()
		{
			findDeviceTasks = new List<SerialSearchTask>();
			searchDeviceTimer = new Timer(3000);
			searchDeviceTimer.Elapsed += SearchDevice;
		}

		#endregion

		#region Methods

		public void Dispose()
		{
			// Errors while closing the port are swallowed so that the timer below is still stopped
			// and disposed.
			try
			{
				if (devicePort != null)
				{
					devicePort.DataReceived -= new SerialDataReceiver().ProcessData;
					devicePort.DiscardInBuffer();
					devicePort.DiscardOutBuffer();
					devicePort.Close();
					devicePort.Dispose();
					devicePort = null;
				}
			}
			catch
			{
			}

			if (searchDeviceTimer != null)
			{
				searchDeviceTimer.Stop();
				searchDeviceTimer.Dispose();
				searchDeviceTimer = null;
			}
		}

		/// <summary>
		/// Only an open port is closed, and only then is the caller's reference set to null; a port
		/// that is already closed keeps its reference.
		/// </summary>
		internal static void CloseAndDisposePort(ref SerialPort port)
		{
			if (port != null && port.IsOpen)
			{
				port.DataReceived -= new SerialDataReceiver().ProcessData;
				port.DiscardInBuffer();
				port.DiscardOutBuffer();
				port.Close();
				port.Dispose();
				port = null;
			}
		}


		/// <summary>
		/// PortName is not set here; ConnectToDevice assigns it after this call.
		/// </summary>
		internal static void InitializePort(ref SerialPort port)
		{
			port.Handshake = SerialPortProperties.SerialHandShake;
			port.BaudRate = SerialPortProperties.SerialBaudRate;
			port.Parity = SerialPortProperties.SerialParity;
			port.DataBits = SerialPortProperties.SerialDataBits;
			port.StopBits = SerialPortProperties.SerialStopBits;
			port.ReadTimeout = SerialPortProperties.ReadTimeout;
			port.DtrEnable = SerialPortProperties.DtrEnable;
		}

		internal override void Disconnect()
		{
			// The port name is read before CloseAndDisposePort can null the field.
			LogInfo(string.Format(LogMessages.DeviceDisconnected, devicePort == null ? "unknown" : devicePort.PortName));
			CloseAndDisposePort(ref devicePort);
			// Clearing wasConnected stops the next tick from calling Disconnect again for the same
			// port.
			wasConnected = isConnected = false;
			SingletonFactory<EventRegistry>.GetInstance().CreateEvent(new ConnectionEventArgs(StringConstants.DISCONNECTED));
		}

		internal override void DisposeInstance()
		{
			Dispose();
		}

		/// <summary>
		/// Search tasks report from several threads; the first one connects, and a device found
		/// while a port is open is left alone.
		/// </summary>
		internal void FoundDevice(string port)
		{
			lock (findDeviceTasks)
			{
				if (devicePort != null && devicePort.IsOpen)
				{
					return;
				}

				LogDebug(LogMessages.EndingSearch);
				ConnectToDevice(port);
			}
		}

		internal override string GetConfiguredSearchPort()
		{
			return manualSearchPort;
		}

		internal override string GetPortName()
		{
			return devicePort != null && devicePort.IsOpen ? devicePort.PortName : string.Empty;
		}

		internal override bool IsConnected()
		{
			// Reads the flag, not IsOpen, so a port that has dropped still counts as connected
			// until the next tick's Disconnect.
			return devicePort != null && isConnected;
		}

		internal override void SendCommand(string command)
		{
			LogDebug(string.Format(LogMessages.SendingCommandToDevice, command));
			devicePort.Write(command);
		}

		internal override void SetConnectionMode(ConnectionMode mode, string searchPort)
		{
			if (IsConnected())
			{
				// A new mode or search port drops the current connection so that the next search
				// uses the new settings; identical settings keep it.
				if (!connectionMode.Equals(mode) || !manualSearchPort.Equals(searchPort))
				{
					Disconnect();
				}
			}

			connectionMode = mode;
			manualSearchPort = searchPort;
			LogDebug(StringConstants.CONNECTION_MODE + mode + StringConstants.SEARCH_PORT + searchPort);
		}

		internal override void StartSearch()
		{
			searchDeviceTimer.Start();
		}

		internal override void StopSearch()
		{
			searchDeviceTimer.Stop();
		}

		private void AddNewWorkers(string[] ports)
		{
			for (int i = 0; i < ports.Length; i++)
			{
				// Ports that already have a task are skipped, so each port has at most one worker
				// across ticks.
				if (findDeviceTasks.Find(t => ports[i].Equals(t.PortName)) != null)
				{
					continue;
				}

				// Example: with search port "COM3" and ports COM1 and COM3, only COM3 gets a
				// worker; with the auto-detect value, both get one.
				if (AutoDetect.Equals(manualSearchPort) || ports[i].Equals(manualSearchPort))
				{
					findDeviceTasks.Add(new SerialSearchTask(ports[i], this));
					LogDebug(string.Format(LogMessages.AddingWorker, ports[i]));
				}
			}
		}

		private void ConnectToDevice(string port)
		{
			LogInfo(string.Format(LogMessages.ConnectingToDevice, port));
			devicePort = new SerialPort();
			InitializePort(ref devicePort);
			devicePort.PortName = port;
			devicePort.DataReceived += new SerialDataReceiver().ProcessData;

			try
			{
				devicePort.Open();
				wasConnected = devicePort.IsOpen;
				// Set once Open has succeeded and before the event, so the handlers, such as the
				// device-type request loop, see the device as connected.
				isConnected = true;
				SingletonFactory<EventRegistry>.GetInstance().CreateEvent(new ConnectionEventArgs(StringConstants.CONNECTED, devicePort.PortName));
				// Calibration values are requested on every connect.
				SingletonFactory<CommandQueue>.GetInstance().AddCommand(CommonCommands.GetCalibrationValues.GetCommand());
			}
			catch (Exception e)
			{
				// If Open throws, isConnected is not set and the port stays closed, so the next
				// tick searches again.
				Logger.LogException(e, LogCategory.Communication);
			}
		}

		private void LogDebug(string message)
		{
			Logger.LogDebug(message, LogCategory.Communication);
		}

		private void LogInfo(string message)
		{
			Logger.LogInfo(message, LogCategory.Communication);
		}

		private void RemoveOldWorkers(string[] ports)
		{
			var  portNames = new List<string>(ports);
			// Iterates over a copy because removing items from the list that ForEach is walking
			// would throw.
			new List<SerialSearchTask>(findDeviceTasks).ForEach(t =>
			{
				if (!portNames.Contains(t.PortName))
				{
					LogDebug(string.Format(LogMessages.RemovingWorker, t.PortName));
					findDeviceTasks.Remove(t);
				}
			});
		}

		private void SearchDevice(object sender, ElapsedEventArgs e)
		{
			// Handles a port that was opened and has since closed: it is disconnected first, so
			// the connection event fires once before a new search starts.
			if (wasConnected && devicePort != null && !devicePort.IsOpen)
			{
				Disconnect();
			}

			// A search runs only while no port is open, which includes a port that Disconnect has
			// just released.
			if (devicePort == null || !devicePort.IsOpen)
			{
				string[] ports = SerialPort.GetPortNames();
				AddNewWorkers(ports);
				RemoveOldWorkers(ports);
				findDeviceTasks.ForEach(StartTask);
			}
		}

		private void StartTask(SerialSearchTask task)
		{
			// Each task runs on the thread pool, so several tasks can report at once;
			// FoundDevice's lock makes sure only the first one connects.
			Task.Factory.StartNew(task.FindDevice);
		}

		#endregion
	}
}
