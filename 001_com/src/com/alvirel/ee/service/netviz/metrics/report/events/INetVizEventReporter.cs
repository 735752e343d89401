/*
 * Declares reporting a whole collection of network visibility events in one call.
 */
using System.Collections.Generic;
using com.alvirel.ee.service.netviz.dto.metrics;

namespace com.alvirel.ee.service.netviz.metrics.report.events
{
    public interface INetVizEventReporter
    {
        void report(ICollection<Events> eventsList);
    }
}
