/*
 * Represents one built-in info-point counter by pairing the base id with an
 * InfoPointPerformanceCounterType, and turns them into a metric identifier through
 * MetricCounterUtil. The identifier is built on first request and cached in savedMetricId.
 * Equality and hashing extend the base versions with the counter type.
 */
using s8 = System;
using s6 = System.Collections.Generic;
using com.alvirel.ee.agent.commonservices.metricgeneration;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.metrics;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.controller.api.constants;



namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics{

	/// <summary>OOB performance counters for Info Points.</summary>
	public class OOBInfoPointMetricPerformanceCounter : InfoPointPerformanceCounter
	{
	    private readonly InfoPointPerformanceCounterType? type;

		public OOBInfoPointMetricPerformanceCounter(string id, InfoPointPerformanceCounterType? type) : base(id)
		{
			this.type = type;
		}


		public override AgentRawMetricIdentifier generateMetricIdentifier()
		{
			// Built only on the first call; later calls return the same cached object.
			if (savedMetricId == null)
			{
				com.alvirel.ee.metrics.boot.PerformanceCounter appAgentCtr = new com.alvirel.ee.metrics.boot.PerformanceCounter(generateMetricRoot(), InfoPointPerformanceCounterTypeHelper.getID(type));
				if (logger.IsTraceEnabled)
				{
					logger.Trace($"Application Counter Generated [{appAgentCtr}]");
				}
				// The counter's string form becomes the metric name, and type selects the
				// aggregator and rollup settings.
				savedMetricId = MetricCounterUtil.generateMetricIdentifier(appAgentCtr.getStringRepresentation(), type);
			}
			return savedMetricId;
		}

		public override string ToString()
		{
			return "Application Counter [" + global::com.alvirel.ee.util.enums.EnumHelper.getName<InfoPointPerformanceCounterType>((int)type.Value, type) + "]";
		}


		public override int GetHashCode()
		{
			int result = base.GetHashCode();
			// A null type hashes as 17, which keeps hashing consistent with Equals, where two null
			// types compare equal.
			result = 31 * result + (type != null ? com.alvirel.ee.util.enums.EnumHelper.getHashCode((int)type.Value) : 17);
			return result;
		}

		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			// The exact runtime types must match, so an instance of a subclass never equals an
			// instance of this class.
			if (o == null || this.GetType() != o.GetType())
			{
				return false;
			}
			if (!base.Equals(o))
			{
				return false;
			}

			OOBInfoPointMetricPerformanceCounter that = (OOBInfoPointMetricPerformanceCounter) o;

			if (type != that.type)
			{
				return false;
			}

			return true;
		}
	}

}
