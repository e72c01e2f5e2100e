namespace Norvetor.Common.UI
{
    /// <summary>
    /// Label that shows one live sensor reading.
    /// </summary>
    internal class SensorDataLabel : NorvetorLabel
    {
    }
}
