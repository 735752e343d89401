/*
 * Static entry point that forwards every call to one shared AgentSchedulerManagerInstance, built
 * with its parameterless constructor when the class is first used, so no pool exists until init
 * runs. Callers set up pools with init and then, as needed, the proxy and BCI initializers, fetch
 * pools through the getters, and stop them with shutdownNow. The getters go through the instance's
 * checks, so a getter whose pool has not been created yet throws InvalidOperationException rather
 * than returning null.
 */
using System;
using AlviRel.Log;

namespace com.alvirel.ee.agent.configuration.impl
{
	using IAgentSchedulerManager = com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager;
	using AgentThreadListener = com.alvirel.ee.agent.configuration.spi.AgentThreadListener;
	using IAgentScheduledExecutorService = com.alvirel.ee.util.spi.IAgentScheduledExecutorService;
	using IAgentScheduledThreadPoolExecutor = com.alvirel.ee.util.spi.IAgentScheduledThreadPoolExecutor;
	using BoundsPolicy = com.alvirel.ee.util.collections.bounded.BoundsPolicy;
	using ICustomAction = com.alvirel.ee.util.collections.bounded.safety.ICustomAction;
	using ILogger = AlviRel.Log.ILogger;
	
    [System.Obsolete]
	internal class AgentSchedulerManager
	{

		/// <summary>
		/// Returns the same shared instance that every static method here forwards to.
		/// </summary>
		public static IAgentSchedulerManager getInstance()
		{
			return INSTANCE;
		}

		/// <summary>
		/// Requires init or initProxyCoreScheduler to have run first, because the instance builds
		/// these three pools with the factory that those calls store; before that the factory field
		/// is still null.
		/// </summary>
		public static void initProxySchedulers(int asyncMsgThreadCount, int asyncReqThreadCount, int shutdownReqThreadCount, ILogger logger)
		{
			INSTANCE.initProxySchedulers(asyncMsgThreadCount, asyncReqThreadCount, shutdownReqThreadCount, logger);
		}

		/// <summary>
		/// Replaces the factory held by the instance and calls its init before building the control
		/// request pool, so pools created after this come from the new factory.
		/// </summary>
		public static void initProxyCoreScheduler(int reqThreadCount, ILogger logger, AgentSchedulerThreadPoolExecutorFactory schedulerThreadPoolExecutorFactory)
		{
			INSTANCE.initProxyCoreScheduler(reqThreadCount, logger, schedulerThreadPoolExecutorFactory);
		}

		/// <summary>
		/// Must be called before the common getters work, since it creates the global, metric,
		/// transient event, hotspot, top backends and hostname pools. Calling it again creates new
		/// pools and overwrites the references without shutting the old ones down.
		/// </summary>
		public static IAgentSchedulerManager init(ILogger logger, AgentSchedulerThreadPoolExecutorFactory schedulerThreadPoolExecutorFactory)
		{
			INSTANCE.init(logger, schedulerThreadPoolExecutorFactory);
			return INSTANCE;
		}

		/// <summary>
		/// Only the first call creates the pool; later calls keep the existing pool and ignore
		/// poolSize until the instance's terminateBCITransformProcessor clears it.
		/// </summary>
		public static void initBCITransformProcessor(int poolSize, ILogger logger)
		{
			INSTANCE.initBCITransformProcessor(poolSize, logger);
		}

		/// <summary>
		/// Stops every held pool and then notifies the thread listeners; if any pool failed to
		/// stop, a wrapped exception is thrown before the listeners are notified.
		/// </summary>
		public static void shutdownNow()
		{
			INSTANCE.shutdownNow();
		}

		public static void addThreadListener(AgentThreadListener listener)
		{
			INSTANCE.addThreadListener(listener);
		}

		public static IAgentScheduledExecutorService getTransientEventChannelScheduler()
		{
			return INSTANCE.getTransientEventChannelScheduler();
		}

		/// <summary>
		/// Lets callers test whether init has run without catching the exception that
		/// getAgentGlobalScheduler throws before it.
		/// </summary>
		public static bool isAgentGlobalSchedulerInitialized()
		{
			return INSTANCE.isAgentGlobalSchedulerInitialized();
		}

		public static IAgentScheduledThreadPoolExecutor getAgentGlobalScheduler()
		{
			return INSTANCE.getAgentGlobalScheduler();
		}

		/// <summary>
		/// Returns the global scheduler object, which the instance also hands out as the outlier
		/// evaluator.
		/// </summary>
		public static IAgentScheduledExecutorService getBtRegistration()
		{
			return INSTANCE.getBtRegistration();
		}

		public static IAgentScheduledExecutorService getAgentOutlierEvaluator()
		{
			return INSTANCE.getAgentOutlierEvaluator();
		}

		public static IAgentScheduledThreadPoolExecutor getSampler()
		{
			return INSTANCE.getSampler();
		}

		public static IAgentScheduledThreadPoolExecutor getCoalescableScheduler()
		{
			return INSTANCE.getCoalescableScheduler();
		}

		public static IAgentScheduledThreadPoolExecutor getBCITransformProcessor()
		{
			return INSTANCE.getBCITransformProcessor();
		}

		public static IAgentScheduledThreadPoolExecutor getSampleProcessor()
		{
			return INSTANCE.getSampleProcessor();
		}

		public static IAgentScheduledExecutorService getAgentHotspotScheduler()
		{
			return INSTANCE.getAgentHotspotScheduler();
		}

		/// <summary>
		/// Returns the same object as getAgentMetricReporter, so tasks for both roles share one
		/// pool.
		/// </summary>
		public static IAgentScheduledExecutorService getAgentMetricAggregator()
		{
			return INSTANCE.getAgentMetricAggregator();
		}

		public static IAgentScheduledExecutorService getAgentMetricReporter()
		{
			return INSTANCE.getAgentMetricReporter();
		}

		public static IAgentScheduledExecutorService getTopBackendsProcessor()
		{
			return INSTANCE.getTopBackendsProcessor();
		}

		public static IAgentScheduledExecutorService getProxyAsyncMsgProcessor()
		{
			return INSTANCE.getProxyAsyncMsgProcessor();
		}

		public static IAgentScheduledExecutorService getProxyAsyncReqProcessor()
		{
			return INSTANCE.getProxyAsyncReqProcessor();
		}

		public static IAgentScheduledExecutorService getProxyControlReqProcessor()
		{
			return INSTANCE.getProxyControlReqProcessor();
		}

		public static IAgentScheduledExecutorService getProxyShutdownReqProcessor()
		{
			return INSTANCE.getProxyShutdownReqProcessor();
		}

		// singleton
		private static readonly IAgentSchedulerManager INSTANCE = new AgentSchedulerManagerInstance();
	}
}
