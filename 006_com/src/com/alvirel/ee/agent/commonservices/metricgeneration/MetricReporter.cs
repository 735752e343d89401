/*
 * Holds per-timeslice metric batches in a queue and reports them to the service's subscriber when
 * its run method is called. collectMetrics applies the optional post-processor, evicts the oldest
 * batches once the service's maximum queue length is reached, and appends the new batch. run works
 * from the head of the queue: it registers metrics that lack ids, publishes the batch, notifies
 * observers and removes it. A batch is looked at with peek and removed with poll only after it is
 * published, so a send failure leaves it at the head for a later run.
 */
using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.debug;
using com.alvirel.ee.agent.util.shared.bounded.collections;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using System;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.commonservices.metricgeneration
{
    /// A task that looks at the metric queue and reports it
    /// upward to the controller.
	public class MetricReporter : Observable, IAgentRunnable
	{
        /// <summary>
        /// Besides this queue's own bound, collectMetrics enforces the service's adjustable
        /// maximum.
        /// </summary>
        private readonly ADConcurrentLinkedQueue<MetricsForTimeslice> unprocessedMetrics =
            new SharedBoundedConcurrentLinkedQueue<MetricsForTimeslice>(500);

        private IMetricPostProcessor metricPostProcessor;
        private readonly IMetricGenerationService mgs;
        private readonly AgentType? agentType;

        public MetricReporter(IMetricGenerationService mgs, AgentType? agentType) {
            this.mgs = mgs;
            this.agentType = agentType;
        }

        public virtual void setMetricPostProcessor(IMetricPostProcessor IMetricPostProcessor)
        {
            metricPostProcessor = IMetricPostProcessor;
        }

        public virtual void collectMetrics(MetricsForTimeslice metrics) {
            if (mgs.getLogger().IsTraceEnabled) {
                mgs.getLogger().Trace("collecting metrics");
            }
            if (metricPostProcessor != null) {
                metrics = metricPostProcessor.process(metrics);
            }
            // The maximum is read again on every call. For example, with a maximum of 3 and three
            // batches queued, the oldest is removed and the new one added, leaving three.
            while (CollectionHelper.queueSize(unprocessedMetrics) >= mgs.getMaxPublishQueueLength()) {
                var droppedMetrics = unprocessedMetrics.remove();
                mgs.getLogger().Warn("Metric Reporter Queue full. Dropping metrics.");
                // Only app agents report dropped batches as debug events.
                if (agentType == AgentType.APP_AGENT) {
                    AgentDebugEventSenderProxy.getInstance().sendMetricDebugEventDropped(droppedMetrics);
                }
            }
            unprocessedMetrics.add(metrics);
        }

        internal virtual void clearQueue() {
            unprocessedMetrics.clear();
        }

        public virtual void run() {
            try {
                // Returns with the queue untouched while the subscriber is not initialized.
                if (!mgs.getSubscriber().isInitialized()) {
                    return;
                }
                MetricsForTimeslice toReport = unprocessedMetrics.peek();
                while (toReport != null) {
                    // While requests are disabled, each run discards only the head batch and
                    // returns, so the queue empties one batch per run.
                    if (!mgs.isMetricDataRequest()) {
                        if (mgs.getLogger().IsDebugEnabled) {
                        mgs.getLogger().Debug ("Metrics request disabled, unprocessed metric queue is drained but will not be sent to controller");
                        }
                        unprocessedMetrics.poll();
                        return;
                    }
                    if (mgs.getSubscriber() != null) {
                        try {
                            List<AgentRawMetricData> registeredMetrics = new List<AgentRawMetricData>();
                            // The merged list starts with already-identified metrics from the
                            // unregistered array, adds the batch's registered array, then adds the
                            // newly registered ones. The unregistered array is then emptied.
                            IList<AgentRawMetricData> unregisteredMetrics = mgs.separateUnregisteredMetrics(toReport, registeredMetrics);
                            IList<AgentRawMetricData> registeredMetricsResp = mgs.registerMetrics(unregisteredMetrics);
                            CollectionHelper.addAll<AgentRawMetricData>(registeredMetrics, CollectionHelper.asList<AgentRawMetricData>(toReport.getMetrics().getRegisteredMetrics()));
                            CollectionHelper.addAll<AgentRawMetricData>(registeredMetrics, registeredMetricsResp);
                            toReport.getMetrics().setRegisteredMetrics(CollectionHelper.collectionToArray<AgentRawMetricData>(registeredMetrics, new AgentRawMetricData[registeredMetrics.Count]));
                            toReport.getMetrics().setUnregisteredMetrics(AgentRawMetricData.EMPTY_ARRAY);
                        } catch (MetricRegistrationException e) {
                            mgs.getLogger().Error (e, "Error registering metrics");
                        }



                        // A MetricSendException thrown here skips the poll, so the batch stays at
                        // the head and is retried on the next run.
                        mgs.getSubscriber().publish(toReport);

                        // Observers see the batch after it is published; the changed mark is set
                        // first so the notification is delivered.
                        setChanged();
                        notifyObservers(toReport);

                        unprocessedMetrics.poll();
                    } else { // otherwise we would hold on to it.
                        unprocessedMetrics.poll();
                    }
                    toReport = unprocessedMetrics.peek();
                }
            } catch (MetricSendException e) {
                mgs.getLogger().Error(e, "Error sending metrics - will requeue for later transmission");
            } catch (Exception t) {
                mgs.getLogger().Error(t, "Error reporting metrics");
            }
        }
    }
}
