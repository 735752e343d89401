/*
 * Represents one component's performance counter, identified by reporting component id, counter
 * type and an optional async activity id. generateMetricIdentifier builds a metric path of "BTM",
 * "Application Summary" and "Component"/<id>, plus "Th"/<id> when an async id is set. It wraps
 * that path in a PerformanceCounter tagged with the type's numeric ID and turns its string form
 * into a raw metric identifier. Equality uses all three fields. recycle clears them for reuse, and
 * a separate flag tracks whether reuse is allowed.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.metrics.boot;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.enums;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	/// <summary>
	/// <para>Handles the counter data for a single component counter.</para>
	/// </summary>
	public class ComponentPerformanceCounter : IAgentCacheable
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.ComponentPerformanceCounter");

		protected internal long reportingComponentID;

		protected internal BTPerformanceCounterType? type;

		/// <summary>
		/// Shared empty array, so generateOtherMetricIdentifiers allocates nothing and reports zero
		/// extra identifiers.
		/// </summary>
		private static readonly AgentRawMetricIdentifier[] NO_METRIC_IDS = new AgentRawMetricIdentifier[0];

		/// <summary>
		/// Reported by canRecycle; stays false after construction or recycle until
		/// setCanRecycle(true) is called.
		/// </summary>
		protected internal bool canRecycleField;

		protected internal string asyncActivityAddId; //AD: this is Thread Addid async activity

		public ComponentPerformanceCounter(long reportingComponentID, string asyncActivityAddId, BTPerformanceCounterType? type)
		{
			this.reportingComponentID = reportingComponentID;
			this.type = type;
			this.asyncActivityAddId = asyncActivityAddId;
		}

		public virtual long getReportingComponentID()
		{
			return reportingComponentID;
		}

		public virtual BTPerformanceCounterType? getType()
		{
			return type;
		}

		/// <summary>
		/// Generates a performance counter root metric for the component:
		/// "BTM/Application Summary/Component/&lt;id&gt;", followed by the async activity id if one is set.
		/// </summary>
		/// <returns></returns>
		protected internal virtual CategoryNav generateMetricRoot()
		{
			CategoryNav rootMetric = new CategoryNav("BTM");
			rootMetric.addMetricLink("Application Summary");
			rootMetric.addMetricLink("Component", Convert.ToString(this.reportingComponentID));
			if (this.asyncActivityAddId != null && this.asyncActivityAddId != null)
			{
				rootMetric.addMetricLink("Th", this.asyncActivityAddId);
			}
			return rootMetric;
		}

		public virtual AgentRawMetricIdentifier[] generateOtherMetricIdentifiers()
		{
			return ComponentPerformanceCounter.NO_METRIC_IDS;
		}

		public virtual AgentRawMetricIdentifier generateMetricIdentifier()
		{
			// The metric root is rebuilt on every call, so a changed async id or component id
			// shows up in the next identifier.
			PerformanceCounter perfCounter = new PerformanceCounter(this.generateMetricRoot(), BTPerformanceCounterTypeHelper.getID(type));
			if (logger.IsTraceEnabled)
			{
				logger.Trace($"Component Performance counter generated [{perfCounter}]");
			}
			return MetricCounterUtil.generateMetricIdentifier(perfCounter.getStringRepresentation(), type);
		}

		public override int GetHashCode()
		{
			// With type hash h and async id hash a the result is 37*h + a; without an async id it
			// is just h. The component id is left out, so such counters share a hash and Equals
			// tells them apart.
			int hashcode = EnumHelper.getHashCode((int)(type.Value));
			if (asyncActivityAddId != null)
			{
				hashcode = (37 * hashcode) + asyncActivityAddId.GetHashCode();
			}
			return hashcode;
		}

		public override bool Equals(object o)
		{
			if (!(o is ComponentPerformanceCounter))
			{
				return false;
			}
			ComponentPerformanceCounter compPerfCounter = (ComponentPerformanceCounter) o;
			if (reportingComponentID != compPerfCounter.getReportingComponentID())
			{
				return false;
			}
			// Comparison of nullable enums: two null types count as equal here.
			if (type != compPerfCounter.getType())
			{
				return false;
			}

			if (!EqualsUtil.safeCompareObjects(asyncActivityAddId, compPerfCounter.asyncActivityAddId))
			{
				return false;
			}
			return true;
		}

		public override string ToString()
		{
			// Needs type to be set; after recycle it is null and type.Value throws
			// InvalidOperationException.
			return "Component Counter [" + EnumHelper.getName((int)type.Value, type) + "]";
		}

		public virtual void release()
		{
		}


		/// <summary>
		/// Resets every field to its default so a pooled instance can be filled again; canRecycle
		/// returns false afterwards.
		/// </summary>
		protected internal virtual void recycle()
		{
			reportingComponentID = 0L;
			type = null;
			asyncActivityAddId = null;
			canRecycleField = false;
		}

		public virtual void setCanRecycle(bool canRecycle)
		{
			canRecycleField = canRecycle;
		}

		public virtual bool canRecycle()
		{
			return canRecycleField;
		}

	}
}
