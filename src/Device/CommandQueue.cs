namespace Norvetor.Common.Device
{
    using Norvetor.Common.Device.Calibration;
    using Norvetor.Common.Factories;
    using Norvetor.Common.LoggerUtility;
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.Timers;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Represents a queue for commands that need to be sent to a device.
    /// </summary>
    internal class CommandQueue : SingletonFactory<CommandQueue>, IDisposable
    {
        #region Private Fields
        /// <summary>
        /// Provides a thread-safe queue for storing commands.
        /// </summary>
        private ConcurrentQueue<string> commandQueue;

        /// <summary>
        /// The timer for sending commands.
        /// </summary>
        private System.Timers.Timer sendCommandTimer;
        #endregion



        #region Private Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandQueue"/> class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private CommandQueue()
        {
            this.commandQueue = new ConcurrentQueue<string>();

            this.sendCommandTimer = new System.Timers.Timer();
            // Interval is in milliseconds. System.Timers.Timer raises Elapsed on a thread-pool
            // thread, so the queue is accessed from several threads.
            this.sendCommandTimer.Interval = 500;

            this.sendCommandTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.SendCommandToDevice);
        }
        #endregion



        #region Dispose
        /// <summary>
        /// Disposes the object and releases resources.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            this.sendCommandTimer.Stop();
            this.sendCommandTimer.Elapsed -= new System.Timers.ElapsedEventHandler(this.SendCommandToDevice);
            this.sendCommandTimer.Dispose();
            this.sendCommandTimer = null;

            // Disposing the queue also disposes the shared calibration guard instance.
            CalibrationGuard.GetInstance().Dispose();
        }
        #endregion



        #region Public Methods
        /// <summary>
        /// Adds a command to the command queue.
        /// </summary>
        /// <param name="command">The command to add. Type <see cref="String" /></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddCommand(string command)
        {
            // A command equal to one still waiting is dropped, so it is neither logged nor passed
            // to the calibration guard a second time. Once it has been dequeued and sent, the same
            // text can be queued again.
            if (this.commandQueue.Contains(command))
            {
                return;
            }

            this.LogDebug($"+++ CommandQueue [AddCommand] {command}");
            this.commandQueue.Enqueue(command);

            CalibrationGuard.GetInstance().AddGuardedSetting(command);

            // Starting an already running timer is skipped, so adding commands while sending is
            // under way does not trigger an extra tick. The lock keeps a tick that found the queue
            // empty from stopping the timer after this check.
            lock (this.commandQueue)
            {
                if (!this.sendCommandTimer.Enabled)
                {
                    this.sendCommandTimer.Start();
                }
            }
        }

        /// <summary>
        /// Tells whether commands are still waiting to be sent: the send timer runs until the tick
        /// that sends the last one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool HasPendingCommands()
        {
            return this.sendCommandTimer.Enabled;
        }

        /// <summary>
        /// Clears all commands from the command queue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ClearCommands()
        {
            // Dequeues one item at a time until the queue is empty. A command added from another
            // thread during this loop is removed as well.
            while (!this.commandQueue.IsEmpty)
            {
                this.commandQueue.TryDequeue(out var _);
            }
        }
        #endregion



        #region Private Methods

        /// <summary>
        ///  Sends a log message to the Logger
        /// </summary>
        /// <param name="message">Message to be logged. Type <see cref="string"/></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LogDebug(string message)
        {
            Logger.LogDebug(message, LogCategory.Communication);
        }

        /// <summary>
        /// Sends a command to the device.
        /// </summary>
        /// <param name="sender">Sender of the event. Type <see cref="Object" /></param>
        /// <param name="e">Event arguments. Type <see cref="ElapsedEventArgs" /></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SendCommandToDevice(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Takes at most one command per tick, so commands go out no faster than one every 500
            // ms, in the order they were queued. An empty queue sends nothing.
            if (this.commandQueue.TryDequeue(out var command))
            {
                DataProvider.GetInstance().SendCommand(command);
            }

            // The timer stops once the queue is drained; AddCommand restarts it when a new command
            // arrives.
            lock (this.commandQueue)
            {
                if (this.commandQueue.IsEmpty)
                {
                    this.sendCommandTimer.Stop();
                }
            }
        }

        #endregion
    }
}
