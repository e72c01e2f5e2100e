/*
 * Connects the app to the shared update service. The constructor gives the Updater its source and
 * subscribes UpdateEvent to updater events, so it must run before CheckForUpdate for results to be
 * handled. A Complete message starts the extracted file from the temp folder and exits the app.
 * UpdateCheckComplete unsubscribes the handler. AppUpdaterProperties builds the update source
 * address once, in its static constructor.
 */
using Norvetor.Common;
using Norvetor.Common.Eventing;
using Norvetor.Common.Factories;
using Norvetor.Common.LoggerUtility;
using Norvetor.Common.Update;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

namespace Norvetor.MGBox.AppUpdate
{
	internal class AppUpdater
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal AppUpdater(string updateSource)
		{
			SingletonFactory<Updater>.GetInstance().SetUpdateSource(updateSource);
			SingletonFactory<EventRegistry>.GetInstance().RegisterEventConsumer(typeof(UpdaterEventArgs), UpdateEvent);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void CheckForUpdate()
		{
			SingletonFactory<Updater>.GetInstance().CheckForUpdate();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LaunchUpdate(string updateFile)
		{
			try
			{
				Logger.LogInfo(AppUpdaterProperties.LaunchingUpdate, LogCategory.General);
				Process.Start(updateFile);
				// Exit is reached only if Process.Start succeeds; if the start throws, the app
				// keeps running and the error is only logged.
				Application.Exit();
			}
			catch (Exception e)
			{
				Logger.LogError("Error during update process!", LogCategory.Updater);
				Logger.LogException(e, LogCategory.Updater);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateEvent(EventArgs e)
		{
			// The registry is keyed on typeof(UpdaterEventArgs), so every event reaching this consumer is
			// expected to be UpdaterEventArgs; any other type would make this cast throw.
			UpdaterEventArgs args = (UpdaterEventArgs) e;
			if (UpdaterChangeEvents.Complete.Equals(args.Message))
			{
				Thread.Sleep(1000);
				// The extracted file name is taken as relative to the current user's temp folder.
				LaunchUpdate(Path.Combine(Path.GetTempPath(), args.ExtractedFileName));
			}
			else if (UpdaterChangeEvents.UpdateCheckComplete.Equals(args.Message))
			{
				// If all updates are finished, unregister this consumer
				SingletonFactory<EventRegistry>.GetInstance().UnregisterEventConsumer(typeof(UpdaterEventArgs), UpdateEvent);
			}
		}
	}

	internal static class AppUpdaterProperties
	{
		internal const string LaunchingUpdate = "Starting update";
		internal static readonly string UpdateSourceHTTPS;

		static AppUpdaterProperties()
		{
			// The product name is cut from four characters past its first space: for "Abc DefGhi"
			// the space is at 3, so the substring starts at 7, giving "Ghi".
			UpdateSourceHTTPS = string.Concat("UPDATE_SOURCE_PREFIX", Application.ProductName.Substring(Application.ProductName.IndexOf(" ") + 4), MGBoxText.updatePath);
		}
	}
}
