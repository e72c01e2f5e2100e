/*
 * Lists log severity levels, including a separate DebugGPS level besides Debug.
 */
namespace Norvetor.Common.LoggerUtility
{
	internal enum LogSeverity
	{
		Info,
		Notice,
		Warning,
		Error,
		Debug,
		DebugGPS,
	}
}
