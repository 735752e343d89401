/*
 * Describes one backend metric by exit type, optional subtype and counter type, and turns it into
 * a raw metric identifier. The path is BTM, Application Summary, Backends, then the subtype for
 * generic exit types or the exit type name for all others, with the counter type id as the leaf.
 * release clears every field and the recycle flag.
 */
using System;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.metrics.boot;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics

{

	/// <summary>
	/// Represents the Performance Counter for a backend call.
	/// 
	/// Backend calls carry forward three pieces of information:
	/// 1. Backend Type (jdbc, web, solr, memcache,... etc)
	/// 2. Call Type ( Avg response time, calls/min, errors )
	/// 3. Interval ( Current Min, Last Min, Long time ) Not yet supported
	/// </summary>
	public class BackendPerformanceCounter : com.alvirel.ee.agent.util.IAgentCacheable
	{
		private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.tm.BackendPerformanceCounter");

		protected internal Nullable<BTPerformanceCounterType> counterType;

		protected internal Nullable<TransactionExitPointType> exitType;

		protected internal string exitSubtype;

		protected internal bool canRecycleField;


		public BackendPerformanceCounter(Nullable<TransactionExitPointType> exitType, string exitSubtype, Nullable<BTPerformanceCounterType> counterType)
		{
			this.exitType = exitType;
			this.exitSubtype = exitSubtype;
			this.counterType = counterType;
			 // New counters start non-recyclable; only setCanRecycle turns that on.
			 canRecycleField = false;
		}

		public virtual Nullable<BTPerformanceCounterType> getType()
		{
			return counterType;
		}

		public virtual Nullable<TransactionExitPointType> getExitType()
		{
			return exitType;
		}

		public virtual AgentRawMetricIdentifier generateMetricIdentifier()
		{
			// Example: an average-response-time counter for a non-generic exit type gives the path
			// above plus the type's id as the leaf.
			PerformanceCounter perfCounter = new PerformanceCounter(generateMetricRoot(), BTPerformanceCounterTypeHelper.getID(counterType));
			if (logger.IsTraceEnabled)
			{
				logger.Trace($"Backend Performance counter generated [{perfCounter}]");
			}

			return MetricCounterUtil.generateMetricIdentifier(perfCounter.getStringRepresentation(), counterType);
		}

		protected internal virtual CategoryNav generateMetricRoot()
		{
			CategoryNav catNav = new CategoryNav("BTM");
			catNav.addMetricLink("Application Summary");
			catNav.addMetricLink("Backends");

			// Generic exit types are told apart by their subtype, so the subtype string becomes
			// the path element; other types use the enum's ToString.
			if (ExitTypeConfiguration.isGenericExitType(exitType, exitSubtype))
			{
				catNav.addMetricLink(exitSubtype);
			}
			else
			{
				catNav.addMetricLink(exitType.ToString());
			}
			return catNav;
		}

		public virtual void release()
		{
			// Clears all state, including the recycle flag, so a released counter must be set up
			// again before reuse.
			exitSubtype = null;
			exitType = null;
			counterType = null;
			canRecycleField = false;
		}

		public virtual void setCanRecycle(bool canRecycle)
		{
			this.canRecycleField = canRecycle;

		}

		public virtual bool canRecycle()
		{
			return canRecycleField;
		}
	}

}
