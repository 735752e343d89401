/*
 * Keeps three metric aggregators for one exit-call component: average response time, calls per
 * minute and errors per minute. Each is supplied once to the constructor and afterwards only read
 * back through getters. The errors aggregator is stored inside a per-instance
 * HttpClientAsyncExitInstrumentor.HttpExitComponentPerfData object rather than in a field of its
 * own.
 */
using System.Runtime.InteropServices;
using AlviRel.Coordinator.Instrumentors;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using MetricAggregator = com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot.IMetricAggregator;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
    public class ComponentExitCallPerformanceDataHolder
    {
        private MetricAggregator avgResponseTimeAggregator;
        private MetricAggregator callsPerMinAggregator;
        /// <summary>
        /// Created by this initializer so the constructor can write the errors aggregator into it;
        /// getErrorsPerMinAggregator reads it back from the same object.
        /// </summary>
        private HttpClientAsyncExitInstrumentor.HttpExitComponentPerfData errorsPerMinAggregator = new HttpClientAsyncExitInstrumentor.HttpExitComponentPerfData ();

        public ComponentExitCallPerformanceDataHolder (MetricAggregator avgResponseTimeAggregator,
            MetricAggregator callsPerMinAggregator,
            MetricAggregator errorsPerMinAggregator)
        {
            this.avgResponseTimeAggregator = avgResponseTimeAggregator;
            this.callsPerMinAggregator = callsPerMinAggregator;
            this.errorsPerMinAggregator.errorsPerMinAggregator = errorsPerMinAggregator;
        }

        public virtual MetricAggregator getAvgResponseTimeAggregator()
        {
            return avgResponseTimeAggregator;
        }

        public virtual MetricAggregator getCallsPerMinAggregator()
        {
            return callsPerMinAggregator;
        }

        public virtual MetricAggregator getErrorsPerMinAggregator()
        {
            return errorsPerMinAggregator.errorsPerMinAggregator;
        }

        internal sealed class EventGenerationServiceHolder
        {
            internal IEventGenerationService eventGenerationService;

            internal EventGenerationServiceHolder ()
            {
            }
        }

        /// <summary>
        /// LayoutKind.Auto lets the runtime choose the field layout; with a single field, this
        /// struct only wraps one string value.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        internal struct StringValue
        {
            internal string value;
        }
    }
}
