using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using ILogger = AlviRel.Log.ILogger;
using LazyLogger = AlviRel.Log.LazyLogger;





namespace com.alvirel.ee.agent.appagent.services.analytics
{
	/// <summary>
	/// Provides the acquired analyticsAutoDataCollector throughout the agent.
	/// </summary>
	public class AnalyticsAutoDataCollectorProvider
	{
		/// <returns> the singleton instance of the {@link AnalyticsAutoDataCollector} class </returns>
		public static AnalyticsAutoDataCollectorProvider getProviderInstance()
		{
			// The nested holder class creates the singleton the first time it is touched, and the
			// runtime's type initialization makes that creation happen once.
			return ProviderHelper.PROVIDER_INSTANCE;
		}

		/// <summary>
		/// This volatile variable is accessed frequently by the getter provided in the next method.
		/// Access to the variable itself is atomic, however ensuring atomicity when doing non-monotonic changes at the same time
		/// is necessary.
		/// </summary>
		private volatile IAnalyticsAutoDataCollector collectorInstance = NO_OP_COLLECTOR_INSTANCE;

		/// <summary>
		/// The constructor is private, so getProviderInstance is the only way to obtain the
		/// provider.
		/// </summary>
		private AnalyticsAutoDataCollectorProvider()
		{
		}

		/// <summary>
		/// The no-op instance of the auto-data collector. Instances of the interface may be moot, and otherwise
		/// uninitialized, and thus would necessitate a null check each time the instance must be retrieved. This threadsafe
		/// solution is used, asserting that it is constantly wasteful to have to test for a non-initialized auto-data collector.
		/// </summary>
		private static readonly IAnalyticsAutoDataCollector NO_OP_COLLECTOR_INSTANCE = new AnalyticsNoOpAutoDataCollector();

		/// <returns> the initialized or no-op instance of an analytics auto-data collector </returns>
		public virtual IAnalyticsAutoDataCollector acquireAutoDataCollector()
		{
			// Never returns null, because configureCollector swaps null for the no-op instance, so
			// callers need no null check.
			return collectorInstance;
		}


		private static readonly ILogger logger = new LazyLogger("com.alvirel.analytics.AnalyticsAutoDataCollectorProvider");

		public virtual void configureCollector(IAnalyticsAutoDataCollector collector)
		{
			// A null collector resets the provider to the no-op instance instead of storing null.
			if (collector == null)
			{
				collectorInstance = NO_OP_COLLECTOR_INSTANCE;
				logger.Info("Setting auto data collector to no-op collector.");
				return;
			}
			// A single volatile write, so readers see either the old collector or the new one,
			// never a partial state.
			collectorInstance = collector;
			logger.Info("Setting auto data collector to new collector.");
		}

		/// <summary>
		/// Helper class that acts as another interface in fulfilling the case for an analytics auto data collector.
		/// Needed especially in cases of original null initialization for fast path access in getting the collector
		/// </summary>
		public class AnalyticsNoOpAutoDataCollector : IAnalyticsAutoDataCollector
		{
			/// <summary>
			/// Does nothing on purpose; callers can invoke it unconditionally on the no-op path.
			/// </summary>
			public virtual void collectStackTrace()
			{ }
		}

		private class ProviderHelper
		{
			public static readonly AnalyticsAutoDataCollectorProvider PROVIDER_INSTANCE = new AnalyticsAutoDataCollectorProvider();
		}
	}

}
