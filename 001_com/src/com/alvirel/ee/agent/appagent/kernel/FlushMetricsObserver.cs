/*
 * Counts down a latch when an observed metrics report has the target timeslice start, or once a
 * report limit is reached.
 */
using System;
using AlviRel.Common;
using AlviRel.Utils.Wrappers;

using Metrics = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.MetricsForTimeslice;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public class FlushMetricsObserver : Observer
    {
        private readonly CountDownLatch flushMetricsLatch;
        private readonly DateTime targetTimeslice;
        private int counter;

        public FlushMetricsObserver(CountDownLatch latch, DateTime target, int maxCycleLimit)
        {
            flushMetricsLatch = latch;
            targetTimeslice = target;
            counter = maxCycleLimit;
        }

        public virtual void update(Observable o, object arg)
        {
            try
            {
                Metrics metrics = (Metrics)arg;

                AgentOutput.WriteLine("Metric reported: " + metrics.getTimesliceStartTimestamp().ToString());
                // Pre-decrement: with maxCycleLimit 3, the third report counts down even without a
                // timestamp match, and so does every report after it.
                if (--counter <= 0 || targetTimeslice.Equals(metrics.getTimesliceStartTimestamp()))
                {
                    flushMetricsLatch.countDown();
                }
            }
            catch (Exception ex)
            {
                // A failed cast or call is printed, not rethrown, and that report leaves the
                // counter and latch unchanged.
                com.alvirel.ee.agent.util.thread.ThreadUtil.printStackTrace(ex);
            }
        }
    }
}
