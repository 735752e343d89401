/*
 * Captures one metrics timeslice as its start timestamp plus a map from metric name to metric
 * value, both filled once in the constructor. convert walks the registered metrics of the
 * timeslice and keys each value by its identifier's name. getDate does not return the stored field
 * directly; it builds a new DateTime from the tick count that ClockUtils.getTime derives from it.
 */
using System;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.debug.nonboot.events
{
	public class DebugMetricsForTimeslice : AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = -7320827353369401746L;
		private readonly ADMap<string, RawMetricValue> metrics;
		private readonly DateTime date;

		public DebugMetricsForTimeslice(MetricsForTimeslice timeslice)
		{
			this.date = timeslice.getTimesliceStartTimestamp();
			this.metrics = convert(timeslice.getMetrics());
		}

		public virtual ADMap<string, RawMetricValue> getMetrics()
		{
			return this.metrics;
		}

		public virtual DateTime getDate()
		{
			// The long from ClockUtils.getTime is passed to the DateTime(long ticks) constructor.
			return new DateTime(ClockUtils.getTime(date));
		}

		private ADMap<string, RawMetricValue> convert(RawMetrics metrics)
		{
			ADMap<string, RawMetricValue> result = new ADHashMap<string, RawMetricValue>();
			foreach (AgentRawMetricData metric in metrics.getRegisteredMetrics())
			{
				result.put(metric.getMetricIdentifier().getName(), metric.getMetricValue());
			}
			return result;
		}
	}
}
