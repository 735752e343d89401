/*
 * Describes one business-transaction performance counter, a component ID plus a counter type, and
 * turns it into a metric identifier. generateMetricIdentifier builds a category path with
 * generateBTMetricRoot and names the counter through BTPerformanceCounterTypeHelper. It then
 * passes that path string and the type to MetricCounterUtil. Instances can be reused through the
 * static get overloads and release, which share one cache slot. Callers take an instance from get,
 * opt in with setCanRecycle(true), and call release when they are done with it.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.metrics.boot;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;
using System;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{

	public class BTPerformanceCounter : IAgentCacheable
	{
		public BTPerformanceCounter(long reportingComponentID, BTPerformanceCounterType? counterType)
		{
			this.reportingComponentID = reportingComponentID;
			this.type = counterType;
		}

		public BTPerformanceCounter(long reportingComponentID, BTPerformanceCounterType? counterType, IList<ComponentLink> callerChain) : this(reportingComponentID, counterType)
		{
			this.callerChain = callerChain;
		}

		private static readonly ILogger logger = new LazyLogger("com.alvirel.BTPerformanceCounter");

		protected internal long reportingComponentID;
		protected internal BTPerformanceCounterType? type;
		/// <summary>
		/// Holds at most one spare instance: get empties the slot when it takes an instance, and
		/// release refills it only while it is empty.
		/// </summary>
		private static ClearableThreadLocal<BTPerformanceCounter> cache = new ClearableThreadLocal<BTPerformanceCounter>();

		protected internal bool incompleteMetricName;
		protected internal IList<ComponentLink> callerChain;

		public virtual long getReportingComponentID()
		{
			return this.reportingComponentID;
		}

		public virtual BTPerformanceCounterType? getType()
		{
			return type;
		}

		public virtual IList<ComponentLink> getCallerChain()
		{
			return callerChain;
		}

		public virtual bool hasIncompleteMetricName()
		{
			return incompleteMetricName;
		}

		/// <summary>
		/// Equality uses reportingComponentID and type only, so counters that differ only in
		/// callerChain or incompleteMetricName are equal.
		/// </summary>
		public override bool Equals(object o)
		{
			if (this == o)
			{
				return true;
			}
			if (null == o || this.GetType() != o.GetType())
			{
				return false;
			}

			BTPerformanceCounter that = (BTPerformanceCounter)o;

			if (reportingComponentID != that.reportingComponentID)
			{
				return false;
			}
			if (type != that.type)
			{
				return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			// Folds the 64-bit ID into 32 bits by XOR-ing its high and low halves, e.g.
			// 0x1_0000_0002 gives 2 XOR 1 = 3, then result is 31 * 3 plus the type's hash; type
			// must be non-null or .Value throws.
			int result = (int)(reportingComponentID ^ (long)((ulong)reportingComponentID >> 32));
			result = 31 * result + EnumHelper.getHashCode((int)type.Value);
			return result;
		}

		public override string ToString()
		{
			return EnumHelper.getName<BTPerformanceCounterType>((int)type.Value, type);
		}

		protected internal virtual CategoryNav generateBTMetricRoot(long btID)
		{
			CategoryNav metricRoot = new CategoryNav("BTM");
			metricRoot.addMetricLink("BTs");
			metricRoot.addMetricLink("BT", Convert.ToString(btID));

			// For btID 42, no caller chain and component 7, the path is BTM, BTs, BT 42, Component
			// 7.
			bool skipTherecordingEntityID = false;
			if (this.callerChain != null)
			{
				ComponentLinkHelper.addToMetricString(metricRoot, this.callerChain);
				if (this.callerChain.Count > 0)
				{
					// Only the last link of the chain decides whether the component segment is
					// left out.
					skipTherecordingEntityID = this.callerChain[this.callerChain.Count - 1].isCapturingThreadFork();
				}
			}
			// When the chain ends in a thread-fork link, the path ends with that chain's links and
			// the component segment is not appended.
			if (!skipTherecordingEntityID)
			{
				metricRoot.addMetricLink("Component", Convert.ToString(reportingComponentID));
			}

			return metricRoot;
		}

		public virtual AgentRawMetricIdentifier generateMetricIdentifier(long btID)
		{
			CategoryNav metricPrefix = generateBTMetricRoot(btID);
			PerformanceCounter counter = createPerformanceCounter(metricPrefix);

			if (logger.IsTraceEnabled)
			{
				logger.Trace($"BT Metric Generated [{counter.getStringRepresentation()}]");
			}
			// The identifier depends on the full path string and also on the type, which is passed
			// separately.
			return MetricCounterUtil.generateMetricIdentifier(counter.getStringRepresentation(), type);
		}

		protected internal virtual PerformanceCounter createPerformanceCounter(CategoryNav metricPrefix)
		{
			return new PerformanceCounter(metricPrefix, BTPerformanceCounterTypeHelper.getID(type));
		}

		public virtual MetricAggregatorType? getAggregatorType()
		{
			return MetricCounterUtil.getMetricAggregatorType(this.type);
		}

		/// <summary>
		/// Reuses the cached instance when one exists and overwrites its ID, type and chain;
		/// otherwise it allocates a new one.
		/// </summary>
		public static BTPerformanceCounter get(long reportingComponentID, BTPerformanceCounterType? counterType, IList<ComponentLink> callerChain)
		{
			BTPerformanceCounter result = cache.get();
			if (result is null)
			{
				return new BTPerformanceCounter(reportingComponentID, counterType, callerChain);
			}
			// Empties the slot before handing the instance out, so a second get cannot return the
			// same object.
			cache.set(null);
			result.reportingComponentID = reportingComponentID;
			result.type = counterType;
			result.callerChain = callerChain;
			return result;
		}

		public static BTPerformanceCounter get(long reportingComponentID, BTPerformanceCounterType? counterType)
		{
			return get(reportingComponentID, counterType, null);
		}

		/// <summary>
		/// Does nothing unless setCanRecycle(true) was called, and drops the instance if another
		/// one already fills the slot.
		/// </summary>
		public virtual void release()
		{
			if (canRecycleField && cache.get() == null)
			{
				recycle();
				cache.set(this);
			}
		}

		/// <summary>
		/// Also clears canRecycleField, so each reuse needs a fresh setCanRecycle(true) before
		/// release will cache the instance again.
		/// </summary>
		protected internal virtual void recycle()
		{
			this.callerChain = null;
			this.canRecycleField = false;
			this.incompleteMetricName = false;
			this.reportingComponentID = -1;
			this.type = BTPerformanceCounterType.NO_OP;
		}

		protected internal bool canRecycleField;

		public virtual void setCanRecycle(bool canRecycle)
		{
			this.canRecycleField = canRecycle;
		}

		public virtual bool canRecycle()
		{
			return this.canRecycleField;
		}
	}

}
