using System.Threading;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Norvetor.Common.Threading
{
	internal class AbortableBackgroundWorker : BackgroundWorker
	{
		private Thread workerThread;

		/// <summary>
		/// This background worker is able to have its thread stopped by Abort();
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal AbortableBackgroundWorker()
		{
			WorkerSupportsCancellation = true;
		}

		/// <summary>
		/// When this worker has been Abort()'ed, it will cancel to finish instead of to freeze the UI
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnDoWork(DoWorkEventArgs e)
		{
			// Keeps the running thread so Abort can reach it while the work runs; it is set anew on
			// every run and dropped when the run ends.
			workerThread = Thread.CurrentThread;
			try
			{
				base.OnDoWork(e);
			}
			catch (ThreadAbortException)
			{
				// Resetting the abort lets the worker finish as cancelled, so RunWorkerCompleted
				// still fires rather than the thread dying mid-work.
				e.Cancel = true;
				Thread.ResetAbort();
			}
			finally
			{
				workerThread = null;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Abort()
		{
			// Does nothing if no work is running or the thread was already aborted.
			if (workerThread != null)
			{
				workerThread.Abort();
				workerThread = null;
			}
		}
	}
}
