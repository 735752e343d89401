/*
 * Stands in for a metric sender while the agent is disabled. Publishing and registration each just
 * write a debug line and drop their input, and isInitialized always reports false.
 */
using System.Collections.Generic;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics;
using com.alvirel.util.org.apache.log4j;

namespace com.alvirel.ee.agent.appagent.kernel.controller.metrics
{
	public class NullMetricSender : IMetricSender
	{
		internal Logger log = Logger.getLogger(kernel.spi.ProcessorReporterConstants.LOGGER_NAME_METRICS);

		public NullMetricSender()
		{
			log.debug("Initialized.");
		}

		public virtual void publish(IMetricCollection metrics)
		{
			log.debug("Not publishing metric data, since AlviRel agent is disabled");
		}

		public virtual void registerMetrics(IList<IMetricKey> unregisteredMetrics, IAggregatorFactory aggregatorFactory)
		{
			log.debug("Ignoring request to register metrics.");
		}

		/// <summary>
		/// Because this is always false, anything that checks readiness never treats this sender as
		/// initialized.
		/// </summary>
		public virtual bool isInitialized()
		{
			return false;
		}
	}
}
