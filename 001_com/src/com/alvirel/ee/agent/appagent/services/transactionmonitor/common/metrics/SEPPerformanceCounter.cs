/*
 * Builds the metric identifier for one service endpoint counter by joining a category path that
 * names the endpoint id with the counter type.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	using System;
	using AgentRawMetricIdentifier = com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricIdentifier;
	using CategoryNav = com.alvirel.ee.metrics.boot.CategoryNav;

	public class SEPPerformanceCounter
	{
		private long serviceEndPointId;
		private BTPerformanceCounterType? type;

		public SEPPerformanceCounter(long serviceEndPointId, BTPerformanceCounterType? type)
		{
			this.serviceEndPointId = serviceEndPointId;
			this.type = type;
		}

		public virtual AgentRawMetricIdentifier generateMetricIdentifier()
		{
			// The path is BTM, then Application Diagnostic Data, then SEP with the endpoint id as
			// text, so id 42 adds the link pair SEP and 42.
			CategoryNav categoryNav = new CategoryNav("BTM");
			categoryNav.addMetricLink("Application Diagnostic Data");
			categoryNav.addMetricLink("SEP", Convert.ToString(serviceEndPointId));
			return MetricCounterUtil.generateMetricIdentifier(BTPerformanceCounterTypeHelper.buildBTPerformanceCounter(categoryNav, type).getStringRepresentation(), type);
		}
	}

}
