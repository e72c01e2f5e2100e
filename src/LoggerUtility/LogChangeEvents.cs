/*
 * Names the two event strings for a modified log and a new log entry.
 */
namespace Norvetor.Common.LoggerUtility
{
	internal static class LogChangeEvents
	{
		internal const string LogModified = "LogModified";
		internal const string LogNewEntry = "LogNewEntry";
	}
}
