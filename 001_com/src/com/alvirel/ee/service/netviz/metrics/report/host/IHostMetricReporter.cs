/*
 * Declares reporting one snapshot of host metrics per call.
 */
using com.alvirel.ee.service.netviz.dto.metrics;

namespace com.alvirel.ee.service.netviz.metrics.report.host
{
    public interface IHostMetricReporter
    {
        void report(HostMetrics hostMetrics);
    }
}
