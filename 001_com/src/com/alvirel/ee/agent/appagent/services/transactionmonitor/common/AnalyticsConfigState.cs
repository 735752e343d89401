/*
 * Holds analytics configuration, two sets of nullable long IDs and a map of log appender settings
 * by string key, each replaced whole by its setter and read back by its getter.
 */
using System;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public class AnalyticsConfigState
	{
		private ADHashSet<Nullable<long>> analyticsBTs;
		private ADHashSet<Nullable<long>> logGuidInjectionBTs;
		/// <summary>
		/// Volatile, so another thread reading it sees the latest map set; the two set fields get
		/// no such guarantee here.
		/// </summary>
		private volatile ADMap<String, ILogAppenderConfig> logAppenderConfigMap;

		/// <summary>
		/// Getters return the stored reference itself, which is null until the matching setter
		/// runs.
		/// </summary>
		public virtual ADHashSet<Nullable<long>> getAnalyticsBTs()
		{
			return analyticsBTs;
		}

		public virtual ADHashSet<Nullable<long>> getLogGuidInjectionBTs()
		{
			return logGuidInjectionBTs;
		}

		public virtual ADMap<String, ILogAppenderConfig> getLogAppenderConfigMap()
		{
			return logAppenderConfigMap;
		}

		public virtual void setLogGuidInjectionBTs(ADHashSet<Nullable<long>> logGuidInjectionBTs)
		{
			this.logGuidInjectionBTs = logGuidInjectionBTs;
		}

		public virtual void setLogAppenderConfigMap(ADMap<String, ILogAppenderConfig> logAppenderConfigMap)
		{
			this.logAppenderConfigMap = logAppenderConfigMap;
		}
		public virtual void setAnalyticsBTs(ADHashSet<Nullable<long>> analyticsBTs)
		{
			this.analyticsBTs = analyticsBTs;
		}
	}
}
