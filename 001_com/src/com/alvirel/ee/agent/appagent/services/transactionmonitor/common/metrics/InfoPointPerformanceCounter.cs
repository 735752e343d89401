/*
 * Abstract base for information point counters: each subclass builds its metric identifier in
 * generateMetricIdentifier and can extend the BTM, IPs, IP(id) category path from
 * generateMetricRoot. Equality and hashing in this base use only the runtime type and the info
 * point ID.
 */
using System;

using AlviRel.Log;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.metrics.boot;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	/// <summary>Common abstraction used across diff type of metrics for information point.</summary>
	public abstract class InfoPointPerformanceCounter
	{
		protected internal static readonly ILogger logger = new LazyLogger("com.alvirel.infopoints.InfoPointPerformanceCounter");

		private readonly string infoPointID;

		protected internal AgentRawMetricIdentifier savedMetricId;

		public InfoPointPerformanceCounter(string id)
		{
			infoPointID = id;
		}

		public abstract AgentRawMetricIdentifier generateMetricIdentifier();

		protected internal virtual CategoryNav generateMetricRoot()
		{
			CategoryNav cn = new CategoryNav("BTM");
			cn.addMetricLink("IPs");
			cn.addMetricLink("IP", infoPointID);
			return cn;
		}

		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			if (o == null || GetType() != o.GetType())
			{
				return false;
			}
			if (this == null)
			{
				return false;
			}
			InfoPointPerformanceCounter that = (InfoPointPerformanceCounter)o;
			// The earlier GetType check has already rejected counters of a different subclass, so
			// only the IDs remain to compare.
			return infoPointID.Equals(that.infoPointID);
		}

		public override int GetHashCode()
		{
			// A null ID hashes to zero.
			return infoPointID != null ? infoPointID.GetHashCode() : 0;
		}
	}
}
