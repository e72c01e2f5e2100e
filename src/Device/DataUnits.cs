/*
 * Lists the two unit systems a value can be given in, metric and imperial.
 */
namespace Norvetor.Common.Device
{
	internal enum DataUnits
	{
		Metric,
		Imperial,
	}
}
