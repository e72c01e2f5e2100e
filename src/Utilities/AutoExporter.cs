/*
 * Keeps the chart given at construction in a read-only field.
 */
namespace Norvetor.Common.Utilities
{
    using Norvetor.Common.UI;

    internal sealed class AutoExporter
    {
        private readonly NorvetorChart chart;

        public AutoExporter(NorvetorChart chart)
        {
            this.chart = chart;
        }
    }
}
