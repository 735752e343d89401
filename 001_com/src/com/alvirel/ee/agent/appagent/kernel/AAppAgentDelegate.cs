/*
 * Extends the base delegate's table of business-transaction performance counters with seven
 * end-user monitoring counters, each mapped to a display name that carries its unit.
 */
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.util.csspecific.collections;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.kernel {
    public abstract class AAppAgentDelegate : AAgentDelegate {

        public override void setBTPerfCounters(ADMap<BTPerformanceCounterType, string> counters) {
            // The base entries are put first, so these end-user entries are written after them
            // into the same caller-supplied map.
            base.setBTPerfCounters(counters);
            counters.put(BTPerformanceCounterType.EUM_EUART, "End User Average Response Time (ms)");
            counters.put(BTPerformanceCounterType.EUM_RENDERTIME, "End User Page Render Average Response Time (ms)");
            counters.put(BTPerformanceCounterType.EUM_SLOW, "End User Slow Requests Per Minute");
            counters.put(BTPerformanceCounterType.EUM_NETWORK_ART, "End User Network Average Response Time (ms)");
            counters.put(BTPerformanceCounterType.EUM_DOWNLOAD_TIME, "End User Download Average Response Time (ms)");
            counters.put(BTPerformanceCounterType.EUM_DOWNLOAD_SIZE, "End User Average Download Size (bytes)");
            counters.put(BTPerformanceCounterType.EUM_VSLOW, "End User Very Slow Requests Per Minute");
        }
    }
}
