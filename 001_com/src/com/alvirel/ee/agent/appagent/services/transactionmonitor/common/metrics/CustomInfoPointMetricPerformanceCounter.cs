/*
 * Identifies a custom info point metric by the base id, a counter name and a custom counter type.
 * It builds its metric identifier once and keeps it in the base class's savedMetricId for later
 * calls.
 */
using AlviRel.Log;
using System;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.metrics.boot;
using com.alvirel.ee.util.enums;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	public class CustomInfoPointMetricPerformanceCounter : InfoPointPerformanceCounter
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.infopoints.CustomInfoPointMetricPerformanceCounter");
		private readonly CustomInfoPointPerformanceCounterType? type;
		private string counterName;

		public CustomInfoPointMetricPerformanceCounter(string id, CustomInfoPointPerformanceCounterType? type, string counterName) : base(id)
		{
			this.type = type;
			this.counterName = counterName;
		}

		public override AgentRawMetricIdentifier generateMetricIdentifier()
		{
			// The first call builds and stores the identifier; later calls return the stored
			// value.
			if (savedMetricId == null)
			{
				PerformanceCounter performanceCounter = new PerformanceCounter(generateMetricRoot(), counterName);
				if (logger.IsTraceEnabled)
				{
					logger.Trace($"Application Counter Generated [{performanceCounter}]");
				}
				savedMetricId = MetricCounterUtil.generateMetricIdentifier(performanceCounter.getStringRepresentation(), type);
			}
			return savedMetricId;
		}

		public override int GetHashCode()
		{
			int result = base.GetHashCode();
			// Mixes in the type with the usual 31 multiplier, with a null type standing as 17;
			// e.g. a base hash of 5 and no type gives 31 * 5 + 17 = 172.
			result = 31 * result + (type == null ? 17 : EnumHelper.getHashCode((int)type));
			return result;
		}

		public override bool Equals(object o)
		{
			if (ReferenceEquals(this, o))
			{
				return true;
			}
			// Requires the exact same runtime type, so an instance of a subclass never equals an
			// instance of this class.
			if (o == null || GetType() != o.GetType())
			{
				return false;
			}
			if (!base.Equals(o))
			{
				return false;
			}

			CustomInfoPointMetricPerformanceCounter that = (CustomInfoPointMetricPerformanceCounter) o;

			// Equality uses the id through the base class plus counterName and type, so counters
			// that differ only in type are not equal.
			return counterName.Equals(that.counterName) && type == that.type;
		}
	}
}
